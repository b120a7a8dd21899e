// Stand-in for the Android host starting the app: it launches MainActivity with an intent whose data comes from the
// arguments, on a device whose maker is given (POYNT by default), drives create, resume and pause as Android does,
// and in between wakes BackgroundActivity as a USB attach would. Usage: [intent data] [maker]
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Autofac;
using Quarevia.PaymentTerminal;
using Quarevia.PaymentTerminal.Droid;
using Quarevia.PaymentTerminal.Services;
using Quarevia.SDK.CardReader.CardReader;
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.Contracts.DeviceAccess;
using Quarevia.SDK.Twint.Beacon;
using Quarevia.Stubs.Devices;
using Quarevia.Stubs.Devices.Legic2000;
using Quarevia.Stubs.Devices.Nfc;
using Quarevia.Stubs.Devices.Twint;

namespace Quarevia.Stubs.Launcher
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            Build.Manufacturer = args.Length > 1 ? args[1] : "POYNT";
            var data = args.Length > 0 ? Android.Net.Uri.Parse(args[0]) : null;
            var main = new MainActivity { Intent = new Intent(Intent.ActionView, data) };

            main.PerformCreate(null);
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

            main.PerformPause();
            var background = new BackgroundActivity { Intent = new Intent("android.hardware.usb.action.USB_DEVICE_ATTACHED") };
            background.PerformCreate(null);
            background.PerformResume();
            Console.WriteLine($"USB attach: BackgroundActivity finishing {background.IsFinishing}");
            main.PerformResume();
            await ShowAsync(cardReaders, beacons);

            main.PerformPause();
            Console.WriteLine($"paused: {main.BoundServices.Count} Poynt services bound");
            return cardReaders.AnyActive && beacons.AnyActive ? 0 : 1;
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
