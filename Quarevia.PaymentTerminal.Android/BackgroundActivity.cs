/*
 * Receives NFC tag and USB attach intents through its filters and closes itself as soon as it
 * resumes, with NoHistory keeping it off the back stack.
 */
namespace Quarevia.PaymentTerminal.Droid
{
	using Android.App;
	using Android.Content.PM;
	using Android.OS;

	[
		Activity(MainLauncher = false,
			NoHistory = true,
			Theme = "@style/Theme.Splash",
			ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
			ScreenOrientation = ScreenOrientation.Portrait,
			LaunchMode = LaunchMode.SingleTask),
		IntentFilter(new string[] { "android.nfc.action.TAG_DISCOVERED" }),
		IntentFilter(new[] { "android.hardware.usb.action.USB_DEVICE_ATTACHED" }),
		MetaData("android.nfc.action.TAG_DISCOVERED", Resource = "@xml/nfc_tech_filter"),
		MetaData("android.hardware.usb.action.USB_DEVICE_ATTACHED", Resource = "@xml/device_filter")
	]
	public class BackgroundActivity : Activity
	{
		protected override void OnResume()
		{
			base.OnResume();
			// Finishing here means the activity never stays on screen.
			this.Finish();
		}
	}
}
