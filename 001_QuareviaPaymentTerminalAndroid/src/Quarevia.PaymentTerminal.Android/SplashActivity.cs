namespace Quarevia.PaymentTerminal.Droid
{
	using Android.App;

	public class SplashActivity : Activity
	{
		/// <summary>
		/// Gets or sets the data the app was launched with, until the main activity loads it.
		/// </summary>
		public static string LauncherData { get; set; }
	}
}
