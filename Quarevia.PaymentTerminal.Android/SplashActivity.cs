namespace Quarevia.PaymentTerminal.Droid
{
	using Android.App;
	using Android.OS;

	[
		Activity(MainLauncher = true,
			NoHistory = true,
			Theme = "@style/Theme.Splash")
	]
	public class SplashActivity : Activity
	{
		/// <summary>
		/// Gets or sets the data the app was launched with, until the main activity loads it.
		/// </summary>
		public static string LauncherData { get; set; }

		/// <summary>
		/// NoHistory together with Finish keeps the splash out of the back stack. The launch data
		/// goes through LauncherData because the main activity is started without it.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			LauncherData = this.Intent?.Data?.ToString();
			this.StartActivity(typeof(MainActivity));
			this.Finish();
		}
	}
}
