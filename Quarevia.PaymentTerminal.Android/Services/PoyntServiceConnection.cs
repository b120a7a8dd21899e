namespace Quarevia.PaymentTerminal.Droid.Services
{
	using Android.Content;
	using Android.OS;

	/// <summary>
	/// Connection to a Poynt service the main activity binds while resumed.
	/// </summary>
	public abstract class PoyntServiceConnection : Java.Lang.Object, IServiceConnection
	{
		/// <summary>
		/// Null until the service connects and again after it disconnects.
		/// </summary>
		private IBinder service;

		public void OnServiceConnected(ComponentName name, IBinder service)
		{
			this.service = service;
		}

		public void OnServiceDisconnected(ComponentName name)
		{
			this.service = null;
		}
	}
}
