namespace Quarevia.PaymentTerminal.Droid.Services
{
	using Android.Content;
	using Android.OS;
	using Quarevia.PaymentTerminal.Services;

	/// <summary>
	/// Connection to the Poynt service the main activity binds while resumed.
	/// </summary>
	public class PrintService : Java.Lang.Object, IServiceConnection, IPrintService
	{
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
