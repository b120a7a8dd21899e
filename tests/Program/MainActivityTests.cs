using System;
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
using XColor = Xamarin.Forms.Color;

namespace Quarevia.Tests.Program
{
    [CollectionDefinition(nameof(MainActivityTests), DisableParallelization = true)]
    public class MainActivityCollection
    {
    }

    /// <summary>The app on the stand-in Android host: culture and App.Container are process-wide, so these run alone.</summary>
    [Collection(nameof(MainActivityTests))]
    public class MainActivityTests : IDisposable
    {
        private static MainActivity Create(string maker, string data)
        {
            Build.Manufacturer = maker;
            var main = new MainActivity { Intent = new Intent(Intent.ActionView, data == null ? null : Android.Net.Uri.Parse(data)) };
            main.PerformCreate(null);
            ((SimulatedAccessFactory)App.Container.Resolve<IAccessFactory>()).Plug("Serial", null, new SimulatedLegic2000Reader());
            ((SimulatedAccessFactory)App.Container.Resolve<IAccessFactory>()).Plug("Nfc", null, new SimulatedNfcReader());
            ((SimulatedBeaconPorts)App.Container.Resolve<IDeviceAccessMonitor>()).Plug("ttyUSB1", new SimulatedTwintBeacon("001122334455", "2.2.0.0"));
            return main;
        }

        private static async Task ResumeAsync(MainActivity main)
        {
            main.PerformResume();
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
            {
                await App.Container.Resolve<ICardReaders>().WaitAnyActiveAsync(timeout.Token);
                await App.Container.Resolve<IBeacons>().WaitAnyActiveAsync(timeout.Token);
            }
        }

        public void Dispose()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = null;
            SplashActivity.LauncherData = null;
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
            {
                var cardReaders = App.Container?.Resolve<ICardReaders>();
                var beacons = App.Container?.Resolve<IBeacons>();
                if (cardReaders?.Count > 0)
                {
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
            var main = Create(maker, null);

            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            Assert.Same(main, App.Container.Resolve<Activity>());
            Assert.IsType<CardReaders>(App.Container.Resolve<ICardReaders>());
            Assert.IsType<Beacons>(App.Container.Resolve<IBeacons>());
            foreach (var service in new[] { typeof(ILaunchService), typeof(IKeyboardService), typeof(IDevice), typeof(ISecureStorage), typeof(ISecondScreenService), typeof(IPrintService) })
            {
                Assert.NotNull(App.Container.Resolve(service));
            }
            Assert.Equal(poynt, main.Window.Attributes.Flags.HasFlag(WindowManagerFlags.Fullscreen));
            Assert.Equal(poynt ? 1234.5.ToString("N1", new CultureInfo("fr-CH")) : null, CultureInfo.DefaultThreadCurrentCulture == null ? null : 1234.5.ToString("N1", CultureInfo.DefaultThreadCurrentCulture));
        }

        [Theory]
        [InlineData("quarevia://pay?amount=12.50", null)]
        [InlineData(null, "quarevia://splash")]
        public async Task P2_ResumeBindsPoyntServicesAndOpensReadersAndBeacons(string intentData, string launcherData)
        {
            var main = Create("POYNT", intentData);
            SplashActivity.LauncherData = launcherData;

            await ResumeAsync(main);

            Assert.Equal(2, main.BoundServices.Count);
            Assert.Equal(intentData ?? launcherData, ((LaunchService)App.Container.Resolve<ILaunchService>()).Data);
            Assert.Null(SplashActivity.LauncherData);
            Assert.True(App.Container.Resolve<ICardReaders>().AnyActive);
            Assert.True(App.Container.Resolve<IBeacons>().AnyActive);
        }

        [Fact]
        public async Task P3_PauseUnbindsPoyntServices()
        {
            var main = Create("POYNT", null);
            await ResumeAsync(main);

            main.PerformPause();

            Assert.Empty(main.BoundServices);
        }

        [Fact]
        public void P4_BackgroundActivityFinishesWhenResumed()
        {
            var background = new BackgroundActivity { Intent = new Intent("android.hardware.usb.action.USB_DEVICE_ATTACHED") };
            background.PerformCreate(null);

            background.PerformResume();

            Assert.True(background.IsFinishing);
        }

        [Theory]
        [InlineData(0.2, 0.4, 0.6, 0xFF336699, 0xFF23476B, 0xFF4784C1)]
        [InlineData(-1, -1, -1, 0x01010101, 0xFFE0E0E0, 0xFFFFFFFF)]
        public void P5_ButtonBackgroundIsAStateListFromItsColour(double r, double g, double b, uint released, uint pressed, uint disabled)
        {
            var renderer = new ButtonRenderer(new MainActivity());

            renderer.SetElement(new Xamarin.Forms.Button { BackgroundColor = r < 0 ? XColor.Default : new XColor(r, g, b) });

            var background = (StateListDrawable)renderer.Control.Background;
            uint Pixel(params int[] state)
            {
                background.SetState(state);
                return (uint)((BitmapDrawable)background.Current).Bitmap.GetPixel(0, 0);
            }
            Assert.Equal(released, Pixel(Attr.StateEnabled));
            Assert.Equal(pressed, Pixel(Attr.StatePressed, Attr.StateEnabled));
            Assert.Equal(disabled, Pixel());
        }

        [Fact]
        public void P6_ToolbarTitleGetsTheGothicTypeface()
        {
            var renderer = new NavigationPageRenderer(new MainActivity());

            renderer.SetElement(new Xamarin.Forms.NavigationPage(new Xamarin.Forms.Page { Title = "Payment" }));

            var toolbar = renderer.Children.OfType<AToolbar>().Single();
            var later = new TextView(renderer.Context);
            toolbar.AddView(later);
            Assert.Same(Typeface.CreateFromAsset(renderer.Context.Assets, "gothic.ttf"), ((TextView)toolbar.Children[0]).Typeface);
            Assert.Null(later.Typeface);
        }
    }
}
