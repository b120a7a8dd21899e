// Stand-in for Xamarin.Forms (Application, Forms.Init/SetFlags, Color with its HSL arithmetic, Button, pages, the
// renderer registration) and Xamarin.Forms.Platform.Android (FormsAppCompatActivity, which shows the main page through
// the registered renderers, ToAndroid, the AppCompat button and navigation page renderers).
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using AColor = Android.Graphics.Color;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using AWidget = Android.Widget;

namespace Xamarin.Forms
{
    public class Application
    {
        public static Application Current { get; set; }

        public Page MainPage { get; set; }
    }

    /// <summary>Registers the app's renderer for an element type.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type elementType, Type rendererType)
        {
            ElementType = elementType;
            RendererType = rendererType;
        }

        public Type ElementType { get; }

        public Type RendererType { get; }
    }

    public static class Forms
    {
        private static bool _flagsSet;

        public static bool IsInitialized { get; private set; }

        public static void SetFlags(params string[] flags)
        {
            if (_flagsSet)
            {
                return;
            }
            if (IsInitialized)
            {
                throw new InvalidOperationException("SetFlags must be called before Init");
            }
            // The flag names are dropped here; Xamarin.Forms keeps them to turn on the named
            // features.
            _flagsSet = true;
        }

        public static void Init(Context activity, Bundle bundle)
        {
            // Init only marks Forms as initialized here; the activity and bundle are not used.
            IsInitialized = true;
        }
    }

    public struct Color
    {
        private readonly bool _isDefault;

        public Color(double r, double g, double b, double a = 1)
        {
            R = Clamp(r);
            G = Clamp(g);
            B = Clamp(b);
            A = Clamp(a);
            _isDefault = false;
        }

        private Color(bool isDefault)
        {
            R = G = B = A = -1;
            _isDefault = isDefault;
        }

        public static Color Default => new Color(true);

        public static Color White => new Color(1, 1, 1);

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public Color AddLuminosity(double delta)
        {
            if (_isDefault)
            {
                throw new InvalidOperationException("Invalid on Color.Default");
            }
            double max = Math.Max(R, Math.Max(G, B)), min = Math.Min(R, Math.Min(G, B));
            double l = (max + min) / 2, s = 0, h = 0, d = max - min;
            if (l > 0 && d > 0)
            {
                s = d / (l <= 0.5 ? max + min : 2 - max - min);
                double r2 = (max - R) / d, g2 = (max - G) / d, b2 = (max - B) / d;
                h = (R == max ? (G == min ? 5 + b2 : 1 - g2) : G == max ? (B == min ? 1 + r2 : 3 - b2) : (R == min ? 3 + g2 : 5 - r2)) / 6;
            }
            return FromHsla(h, s, l + delta, A);
        }

        public static Color FromHsla(double h, double s, double l, double a)
        {
            h = Clamp(h);
            s = Clamp(s);
            l = Clamp(l);
            if (l == 0 || s == 0)
            {
                return new Color(l, l, l, a);
            }
            double t2 = l <= 0.5 ? l * (1 + s) : l + s - l * s, t1 = 2 * l - t2;
            double Channel(double t)
            {
                t = t < 0 ? t + 1 : t > 1 ? t - 1 : t;
                return 6 * t < 1 ? t1 + (t2 - t1) * t * 6 : 2 * t < 1 ? t2 : 3 * t < 2 ? t1 + (t2 - t1) * (2.0 / 3 - t) * 6 : t1;
            }
            return new Color(Channel(h + 1.0 / 3), Channel(h), Channel(h - 1.0 / 3), a);
        }

        public static bool operator ==(Color a, Color b) => a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;

        public static bool operator !=(Color a, Color b) => !(a == b);

        public override bool Equals(object obj) => obj is Color other && this == other;

        public override int GetHashCode() => HashCode.Combine(R, G, B, A);

        private static double Clamp(double value) => Math.Min(1, Math.Max(0, value));
    }

    public class VisualElement : INotifyPropertyChanged
    {
        private Color _backgroundColor = Color.Default;

        public event PropertyChangedEventHandler PropertyChanged;

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                _backgroundColor = value;
                // PropertyChanged fires on every set here, even when the color is unchanged; a
                // Xamarin.Forms bindable property raises it only on a change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BackgroundColor)));
            }
        }
    }

    public class View : VisualElement
    {
    }

    public class Button : View
    {
    }

    public class Page : VisualElement
    {
        /// <summary>
        /// A plain property here: setting Title raises no PropertyChanged, unlike the bindable
        /// Page.Title of Xamarin.Forms.
        /// </summary>
        public string Title { get; set; }
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public class NavigationPage : Page
    {
        public NavigationPage(Page root)
        {
            CurrentPage = root;
        }

        public Page CurrentPage { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>The renderer of the main page, which holds the renderer of the button on its page.</summary>
        public global::Android.Views.ViewGroup ContentView { get; private set; }

        public void LoadApplication(Application application)
        {
            if (!Forms.IsInitialized)
            {
                throw new InvalidOperationException("Call Forms.Init (Activity, Bundle) before LoadApplication.");
            }
            Application.Current = application ?? throw new ArgumentNullException(nameof(application));
            ContentView = CreateRenderer(application.MainPage);
            if (application.MainPage is NavigationPage navigationPage && navigationPage.CurrentPage is ContentPage contentPage)
            {
                ContentView.AddView(CreateRenderer(contentPage.Content));
            }
        }

        private global::Android.Views.ViewGroup CreateRenderer(VisualElement element)
        {
            // Only an exact ElementType match in the activity's assembly is found; an element
            // whose type only derives from a registered one, or has no registration, makes First
            // throw, where Xamarin.Forms walks base types and falls back to its own renderers.
            var registration = GetType().Assembly.GetCustomAttributes<ExportRendererAttribute>().First(export => export.ElementType == element.GetType());
            var renderer = (IVisualElementRenderer)Activator.CreateInstance(registration.RendererType, this);
            renderer.SetElement(element);
            return (global::Android.Views.ViewGroup)renderer;
        }
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class ButtonRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        public event EventHandler<PropertyChangedEventArgs> ElementPropertyChanged;

        public Button Element { get; private set; }

        public AWidget.Button Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (Button)element;
            // The old element's PropertyChanged is not detached here, and a non-Button element
            // throws InvalidCastException rather than the ArgumentException of Xamarin.Forms.
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<Button>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (e.NewElement != null && Control == null)
            {
                Control = new AWidget.Button(Context);
                AddView(Control);
            }
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ElementPropertyChanged?.Invoke(this, e);
        }
    }

    public class NavigationPageRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public NavigationPageRenderer(Context context) : base(context)
        {
        }

        public NavigationPage Element { get; private set; }

        /// <summary>Shows the page: the toolbar (from ToolbarResource) is added, then gets the current page's title.</summary>
        public void SetElement(VisualElement element)
        {
            Element = (NavigationPage)element;
            // ToolbarResource is not read here: the toolbar is built in code, not inflated from
            // that layout.
            var toolbar = new AToolbar(Context);
            AddView(toolbar);
            toolbar.Title = Element.CurrentPage.Title;
        }
    }
}
