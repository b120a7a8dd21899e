/*
 * Hosts the Forms app on Android. OnCreate configures the window and culture, initialises the UI
 * libraries, registers itself and two service connections, then loads App. On Poynt hardware,
 * OnResume binds two services and OnPause unbinds them; every OnResume passes launch data on.
 */
namespace Quarevia.PaymentTerminal.Droid
{
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.OS;
	using Autofac;
	using Droid.Services;
	using FFImageLoading.Forms.Platform;
	using Quarevia.PaymentTerminal.Services;
	using Rg.Plugins.Popup;
	using System;
	using System.Globalization;
	using Xamarin.Forms;
	using Xamarin.Forms.Platform.Android;
	using ZXing.Net.Mobile.Forms.Android;

	[
		Activity(Name = "com.quarevia.PaymentTerminal.MainActivity",
			Label = "Payment Terminal",
			MainLauncher = false,
			ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
			ScreenOrientation = ScreenOrientation.Portrait,
			LaunchMode = LaunchMode.SingleTask)
	]
	public class MainActivity : FormsAppCompatActivity
	{
		/// <summary>
		/// Static, so the same connection objects are registered in the container and bound and
		/// unbound across activity instances.
		/// </summary>
		private static readonly SecondScreenService SecondScreenService = new SecondScreenService();
		private static readonly PrintService PrintReceiptService = new PrintService();
		/// <summary>
		/// Contains is case-sensitive, so only an upper-case "POYNT" in the manufacturer string
		/// matches.
		/// </summary>
		private static bool IsPoynt => Build.Manufacturer.Contains("POYNT");

		protected override void OnCreate(Bundle bundle)
		{
			// Both layouts must be set before base.OnCreate, which reads them.
			TabLayoutResource = Resource.Layout.Tabbar;
			ToolbarResource = Resource.Layout.Toolbar;

			base.OnCreate(bundle);

			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				this.Window.AddFlags(Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);
			}

			if (IsPoynt)
			{
				this.Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
				this.Window.ClearFlags(Android.Views.WindowManagerFlags.ForceNotFullscreen);

				CultureInfo newCultureInfo = new CultureInfo("fr-CH");
				// Clone gives writable copies, because the current cultures may be read-only; only
				// NumberFormat is taken from fr-CH.
				CultureInfo myCurrentCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
				CultureInfo myCurrentUICulture = (CultureInfo)CultureInfo.CurrentUICulture.Clone();
				myCurrentCulture.NumberFormat = newCultureInfo.NumberFormat;
				myCurrentUICulture.NumberFormat = newCultureInfo.NumberFormat;
				CultureInfo.DefaultThreadCurrentCulture = myCurrentCulture;
				CultureInfo.DefaultThreadCurrentUICulture = myCurrentUICulture;
			}

			// Forms flags must be set before Forms.Init.
			Forms.SetFlags("FastRenderers_Experimental");
			CachedImageRenderer.Init(true);
			Popup.Init(this, bundle);
			Forms.Init(this, bundle);
			ZXingBarcodeImageViewRenderer.Init();

			AppSetup appSetup = new AppSetup();
			// These go on the builder before App receives appSetup, so App's container can resolve
			// them.
			appSetup.ContainerBuilder.RegisterInstance(this).As<Activity>();
			appSetup.ContainerBuilder.RegisterInstance(SecondScreenService).As<ISecondScreenService>().SingleInstance();
			appSetup.ContainerBuilder.RegisterInstance(PrintReceiptService).As<IPrintService>().SingleInstance();

			this.LoadApplication(new App(appSetup));
		}

		protected override void OnResume()
		{
			base.OnResume();

			if (IsPoynt)
			{
				// These bindings pair with the unbinds in OnPause, so they exist only while the
				// activity is in the foreground.
				this.BindService(new Intent("co.poynt.os.services.v1.IPoyntSecondScreenService"), SecondScreenService, Bind.AutoCreate);
				this.BindService(new Intent("co.poynt.os.services.v1.IPoyntReceiptPrintingService"), PrintReceiptService, Bind.AutoCreate);
			}

			// Intent data takes priority; the splash value is cleared so it is used at most once.
			var intentData = this.Intent?.Data?.ToString() ?? SplashActivity.LauncherData;
			SplashActivity.LauncherData = null;
			// The launch task is not awaited, so OnResume returns without waiting for it.
			App.Container.Resolve<ILaunchService>().LoadAsync(intentData).ConfigureAwait(false);
		}

		protected override void OnPause()
		{
			if (IsPoynt)
			{
				// Unbinds both Poynt services before base.OnPause, in reverse of the binding
				// order.
				this.UnbindService(PrintReceiptService);
				this.UnbindService(SecondScreenService);
			}

			base.OnPause();
		}
	}
}
