// Stand-in for the Android host starting the app: as Android's launcher does, it starts SplashActivity with an intent
// whose data comes from the arguments, on a device whose maker is given (POYNT by default), then drives the activity
// it started (MainActivity) through resume and pause as Android does, shows what the renderers drew, and in between
// wakes BackgroundActivity as the USB attach of a second beacon would. Usage: [intent data] [maker]
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Autofac;
using Quarevia.PaymentTerminal;
using Quarevia.PaymentTerminal.Droid;
using Quarevia.PaymentTerminal.Droid.Renderers;
using Quarevia.PaymentTerminal.Services;
using Quarevia.SDK.CardReader.CardReader;
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.Contracts.DeviceAccess;
using Quarevia.SDK.Twint.Beacon;
using Quarevia.Stubs.Devices;
using Quarevia.Stubs.Devices.Legic2000;
using Quarevia.Stubs.Devices.Nfc;
using Quarevia.Stubs.Devices.Twint;
using Attr = Android.Resource.Attribute;

namespace Quarevia.Stubs.Launcher
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // On Android, Build.Manufacturer is read-only and reported by the device; here it is
            // assigned from the second argument, with POYNT when that argument is absent.
            Build.Manufacturer = args.Length > 1 ? args[1] : "POYNT";
            var data = args.Length > 0 ? Android.Net.Uri.Parse(args[0]) : null;
            // Android's launcher starts an app with ACTION_MAIN and no data. Here the intent is
            // ACTION_VIEW carrying the first argument as its data, as when a link or another app
            // opens the activity; with no arguments, the data is null.
            var splash = new SplashActivity { Intent = new Intent(Intent.ActionView, data) };

            splash.PerformCreate(null);
            var main = (MainActivity)splash.StartedActivity;
            Console.WriteLine($"splash finishing {splash.IsFinishing}, kept {SplashActivity.LauncherData}, started {main.GetType().Name}");
            Console.WriteLine($"created: maker {Build.Manufacturer}, window flags {main.Window.Attributes.Flags}, 1234.5 shows as {1234.5:N1}");
            // the terminal's hardware: a Legic 2000 reader on a USB serial port, the NFC controller, a Twint beacon
            ((SimulatedAccessFactory)App.Container.Resolve<IAccessFactory>()).Plug("Serial", null, new SimulatedLegic2000Reader());
            ((SimulatedAccessFactory)App.Container.Resolve<IAccessFactory>()).Plug("Nfc", null, new SimulatedNfcReader());
            ((SimulatedBeaconPorts)App.Container.Resolve<IDeviceAccessMonitor>()).Plug("ttyUSB1", new SimulatedTwintBeacon("001122334455", "2.2.0.0"));

            main.PerformResume();
            Console.WriteLine($"resumed with {((LaunchService)App.Container.Resolve<ILaunchService>()).Data}: {main.BoundServices.Count} Poynt services bound");
            var cardReaders = App.Container.Resolve<ICardReaders>();
            var beacons = App.Container.Resolve<IBeacons>();
            await ShowAsync(cardReaders, beacons);
            ShowRenderers(main);

            ((SimulatedBeaconPorts)App.Container.Resolve<IDeviceAccessMonitor>()).Plug("ttyUSB2", new SimulatedTwintBeacon("001122334466", "2.2.0.0"));
            main.PerformPause();
            var background = new BackgroundActivity { Intent = new Intent("android.hardware.usb.action.USB_DEVICE_ATTACHED") };
            background.PerformCreate(null);
            background.PerformResume();
            Console.WriteLine($"USB attach: BackgroundActivity finishing {background.IsFinishing}");
            main.PerformResume();
            var bothBeaconsOnline = SpinWait.SpinUntil(() => beacons.Count == 2 && beacons.All(b => b.IsActive), TimeSpan.FromSeconds(10));
            await ShowAsync(cardReaders, beacons);

            main.PerformPause();
            Console.WriteLine($"paused: {main.BoundServices.Count} Poynt services bound");
            return cardReaders.AnyActive && bothBeaconsOnline ? 0 : 1;
        }

        private static void ShowRenderers(MainActivity main)
        {
            var title = (TextView)main.ContentView.Children.OfType<Android.Support.V7.Widget.Toolbar>().Single().Children[0];
            Console.WriteLine($"toolbar title \"{title.Text}\" in gothic.ttf: {title.Typeface == Typeface.CreateFromAsset(main.Assets, "gothic.ttf")}");
            var background = (StateListDrawable)main.ContentView.Children.OfType<ButtonRenderer>().Single().Control.Background;
            foreach (var (name, state) in new[] { ("released", new[] { Attr.StateEnabled }), ("pressed", new[] { Attr.StatePressed, Attr.StateEnabled }), ("disabled", new int[0]) })
            {
                background.SetState(state);
                Console.WriteLine($"button {name}: #{((BitmapDrawable)background.Current).Bitmap.GetPixel(0, 0):X8}");
            }
        }

        private static async Task ShowAsync(ICardReaders cardReaders, IBeacons beacons)
        {
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
            {
                try
                {
                    await Task.WhenAll(cardReaders.WaitAnyActiveAsync(timeout.Token), beacons.WaitAnyActiveAsync(timeout.Token));
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine("not all active within 10 s");
                }
            }
            foreach (var cardReader in cardReaders)
            {
                Console.WriteLine($"card reader {cardReader.ReaderConfiguration?.ModelType} on {cardReader.ReaderConfiguration?.PortType}: {cardReader.ReaderState?.State} ({cardReader.ReaderState?.TypeOfState})");
            }
            foreach (var beacon in beacons)
            {
                Console.WriteLine($"beacon: {beacon.Status}, firmware {beacon.FirmwareVersion}");
            }
        }
    }
}
