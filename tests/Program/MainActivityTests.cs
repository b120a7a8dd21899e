using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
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
using Xunit;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using Attr = Android.Resource.Attribute;

namespace Quarevia.Tests.Program
{
    /// <summary>
    /// The empty class only carries the collection definition; its name is the test class name that
    /// the Collection attribute below refers to.
    /// </summary>
    [CollectionDefinition(nameof(MainActivityTests), DisableParallelization = true)]
    public class MainActivityCollection
    {
    }

    /// <summary>The app on the stand-in Android host: culture and App.Container are process-wide, so these run alone.</summary>
    [Collection(nameof(MainActivityTests))]
    public class MainActivityTests : IDisposable
    {
        /// <summary>Starts the app as the launcher does, through SplashActivity, and plugs the terminal's hardware.</summary>
        private static MainActivity Start(string maker, string data)
        {
            // Set before the splash is created, so code run during creation sees it; P1 shows that
            // POYNT, unlike other makers, gets full screen and a culture.
            Build.Manufacturer = maker;
            // A null launcher string gives an intent with no data Uri, the same as a plain
            // launcher start.
            var splash = new SplashActivity { Intent = new Intent(Intent.ActionView, data == null ? null : Android.Net.Uri.Parse(data)) };
            splash.PerformCreate(null);
            // App.Container is read only after PerformCreate, which P1 shows is the point where
            // the container exists.
            var main = (MainActivity)splash.StartedActivity;
            ((SimulatedAccessFactory)App.Container.Resolve<IAccessFactory>()).Plug("Serial", null, new SimulatedLegic2000Reader());
            ((SimulatedAccessFactory)App.Container.Resolve<IAccessFactory>()).Plug("Nfc", null, new SimulatedNfcReader());
            ((SimulatedBeaconPorts)App.Container.Resolve<IDeviceAccessMonitor>()).Plug("ttyUSB1", new SimulatedTwintBeacon("001122334455", "2.2.0.0"));
            // The devices are plugged but not opened; opening them is left to the resume.
            return main;
        }

        private static async Task ResumeAsync(MainActivity main)
        {
            main.PerformResume();
            // One 20-second budget covers both waits together, not 20 seconds each.
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
            {
                await App.Container.Resolve<ICardReaders>().WaitAnyActiveAsync(timeout.Token);
                await App.Container.Resolve<IBeacons>().WaitAnyActiveAsync(timeout.Token);
            }
        }

        public void Dispose()
        {
            // A Poynt start sets a default culture, and the samsung case of P1 expects it to be
            // null, so leaving it set would change later tests.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = null;
            // LauncherData is static and a start with data sets it; clearing it keeps P2's check
            // from seeing an earlier test's value.
            SplashActivity.LauncherData = null;
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
            {
                // The null-conditional calls cover a test that failed before the container was
                // built.
                var cardReaders = App.Container?.Resolve<ICardReaders>();
                var beacons = App.Container?.Resolve<IBeacons>();
                // When cardReaders is null the lifted comparison is false, so nothing is closed.
                if (cardReaders?.Count > 0)
                {
                    // Dispose is synchronous, so the close is waited on in place within the shared
                    // 20-second token.
                    cardReaders.CloseAsync(timeout.Token).Wait();
                }
                if (beacons?.Count > 0)
                {
                    beacons.CloseAsync(timeout.Token).Wait();
                }
            }
        }

        [Theory]
        [InlineData("POYNT", true)]
        [InlineData("samsung", false)]
        public void P1_CreateBuildsTheContainerAndLoadsTheApp(string maker, bool poynt)
        {
            var main = Start(maker, null);

            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            Assert.Same(main, App.Container.Resolve<Activity>());
            Assert.IsType<CardReaders>(App.Container.Resolve<ICardReaders>());
            Assert.IsType<Beacons>(App.Container.Resolve<IBeacons>());
            foreach (var service in new[] { typeof(ILaunchService), typeof(IKeyboardService), typeof(IDevice), typeof(ISecureStorage), typeof(ISecondScreenService), typeof(IPrintService) })
            {
                Assert.NotNull(App.Container.Resolve(service));
            }
            // Only the Poynt maker puts the window into full screen.
            Assert.Equal(poynt, main.Window.Attributes.Flags.HasFlag(WindowManagerFlags.Fullscreen));
            // The culture is compared by how it formats 1234.5, not by name; for samsung the
            // default culture must stay null.
            Assert.Equal(poynt ? 1234.5.ToString("N1", new CultureInfo("fr-CH")) : null, CultureInfo.DefaultThreadCurrentCulture == null ? null : 1234.5.ToString("N1", CultureInfo.DefaultThreadCurrentCulture));
        }

        [Fact]
        public async Task P2_ResumeLoadsTheSplashLaunchDataBindsPoyntServicesAndOpensReadersAndBeacons()
        {
            var main = Start("POYNT", "quarevia://pay?amount=12.50");
            // After creation and before resume, the launch data is held in the static field.
            Assert.Equal("quarevia://pay?amount=12.50", SplashActivity.LauncherData);

            await ResumeAsync(main);

            // On Poynt the resume binds two services.
            Assert.Equal(2, main.BoundServices.Count);
            Assert.Equal("quarevia://pay?amount=12.50", ((LaunchService)App.Container.Resolve<ILaunchService>()).Data);
            // The resume moves the data into LaunchService and clears the static field, so the
            // same data is not delivered twice.
            Assert.Null(SplashActivity.LauncherData);
            Assert.True(App.Container.Resolve<ICardReaders>().AnyActive);
            Assert.True(App.Container.Resolve<IBeacons>().AnyActive);
        }

        [Fact]
        public async Task P3_PauseUnbindsPoyntServices()
        {
            var main = Start("POYNT", null);
            await ResumeAsync(main);

            main.PerformPause();

            // Pausing releases every service the resume bound.
            Assert.Empty(main.BoundServices);
        }

        [Fact]
        public async Task P4_AUsbAttachFinishesBackgroundActivityAndTheResumeOpensTheAttachedBeacon()
        {
            var main = Start("POYNT", null);
            await ResumeAsync(main);
            var beacons = App.Container.Resolve<IBeacons>();
            var statuses = new ConcurrentQueue<BeaconStatus>();
            // The handler is attached to the first beacon only, to show that it is never closed
            // while the second one is added.
            beacons.Single().StatusChanged += (s, e) => statuses.Enqueue(e.Status);
            ((SimulatedBeaconPorts)App.Container.Resolve<IDeviceAccessMonitor>()).Plug("ttyUSB2", new SimulatedTwintBeacon("001122334466", "2.2.0.0"));
            main.PerformPause();
            // An activity started for a USB attach intent, created while the main activity is
            // paused.
            var background = new BackgroundActivity { Intent = new Intent("android.hardware.usb.action.USB_DEVICE_ATTACHED") };
            background.PerformCreate(null);

            background.PerformResume();
            main.PerformResume();

            // The background activity finishes itself on resume instead of staying in front.
            Assert.True(background.IsFinishing);
            // SpinUntil returns false on timeout, so the assert fails if the new beacon is not
            // opened within 20 seconds.
            Assert.True(SpinWait.SpinUntil(() => beacons.Count == 2 && beacons.All(b => b.IsActive), TimeSpan.FromSeconds(20)));
            Assert.DoesNotContain(BeaconStatus.Close, statuses);
        }

        [Fact]
        public void P5_TheMainPageButtonBackgroundIsAStateListFromItsColour()
        {
            var main = Start("POYNT", null);

            // The main page has exactly one button; Single throws if there are none or several.
            var renderer = main.ContentView.Children.OfType<ButtonRenderer>().Single();
            var background = (StateListDrawable)renderer.Control.Background;
            // Sets the drawable's state and reads the top-left pixel of the bitmap chosen for that
            // state.
            uint Pixel(params int[] state)
            {
                background.SetState(state);
                return (uint)((BitmapDrawable)background.Current).Bitmap.GetPixel(0, 0);
            }
            Assert.Equal(0x01010101u, Pixel(Attr.StateEnabled));
            // The pressed and enabled state is a light grey, fully opaque.
            Assert.Equal(0xFFE0E0E0u, Pixel(Attr.StatePressed, Attr.StateEnabled));
            // With no state flags set, the drawable shows opaque white.
            Assert.Equal(0xFFFFFFFFu, Pixel());

            // Changing the element's colour replaces the native background, so it is read again
            // before the next check.
            renderer.Element.BackgroundColor = new Xamarin.Forms.Color(1, 0, 0);
            background = (StateListDrawable)renderer.Control.Background;
            // Red (1, 0, 0) becomes opaque ARGB 0xFFFF0000 in the enabled state.
            Assert.Equal(0xFFFF0000u, Pixel(Attr.StateEnabled));
        }

        [Fact]
        public void P6_TheMainPageToolbarTitleGetsTheGothicTypeface()
        {
            var main = Start("POYNT", null);

            var toolbar = main.ContentView.Children.OfType<AToolbar>().Single();
            // A view added after creation, used to show that the typeface goes only to the title
            // that already exists.
            var later = new TextView(main);
            toolbar.AddView(later);
            Assert.Equal("Payment Terminal", ((TextView)toolbar.Children[0]).Text);
            // Assert.Same relies on CreateFromAsset returning the same instance for the same asset
            // in this host.
            Assert.Same(Typeface.CreateFromAsset(main.Assets, "gothic.ttf"), ((TextView)toolbar.Children[0]).Typeface);
            // The later view keeps no typeface, so the font is not applied to views added later.
            Assert.Null(later.Typeface);
        }
    }
}
