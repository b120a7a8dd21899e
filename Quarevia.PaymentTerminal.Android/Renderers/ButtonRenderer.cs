/*
 * Gives each Xamarin.Forms Button on Android a background that changes with its state, derived
 * from its BackgroundColor. When the renderer receives an element, and again whenever
 * BackgroundColor changes, UpdateBackground builds a StateListDrawable from three single-pixel
 * bitmaps (released, pressed and disabled) and sets it as the native control's background.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using FFImageLoading.Forms.Platform;
using Quarevia.PaymentTerminal.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AWidget = Android.Widget;

[assembly: ExportRenderer(typeof(Button), typeof(ButtonRenderer))]

namespace Quarevia.PaymentTerminal.Droid.Renderers
{
    public class ButtonRenderer : Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            UpdateBackground();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(Button.BackgroundColor))
            {
                UpdateBackground();
            }
        }

        private void UpdateBackground()
        {
            // Without a native control there is nothing to paint, and Control.Background below
            // would fail.
            if (Control == null)
            {
                return;
            }

            using (var drawable = new StateListDrawable())
            {
                // BitmapDrawable stretches a 1x1 bitmap over the whole button, so each one acts as
                // a solid color fill.
                using (var released = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888))
                using (var disabled = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888))
                using (var pressed = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888))
                {
                    released.EraseColor(Element.BackgroundColor.ToAndroid()
                                              .ToArgb());
                    // Default is not a real color, so the shaded variants start from white
                    // instead. For example, a color at luminosity 0.5 is drawn at 0.38 when
                    // pressed and 0.62 when disabled. The released state still uses the raw value.
                    var backgroundColor = Element.BackgroundColor == global::Xamarin.Forms.Color.Default ? global::Xamarin.Forms.Color.White : Element.BackgroundColor;
                    disabled.EraseColor(backgroundColor.AddLuminosity(0.12).ToAndroid()
                                              .ToArgb());
                    pressed.EraseColor(backgroundColor.AddLuminosity(-0.12).ToAndroid()
                                              .ToArgb());

                    drawable.AddState(new[]
                    {
                        -global::Android.Resource.Attribute.StatePressed,
                        global::Android.Resource.Attribute.StateEnabled
                    }, new BitmapDrawable(Context.Resources, released));
                    drawable.AddState(new[]
                    {
                        global::Android.Resource.Attribute.StatePressed,
                        global::Android.Resource.Attribute.StateEnabled
                    }, new BitmapDrawable(Context.Resources, pressed));
                    // StateListDrawable uses the first entry whose states match. This entry
                    // catches any disabled button, pressed or not, because both entries above
                    // require the enabled state.
                    drawable.AddState(new[]
                    {
                        -global::Android.Resource.Attribute.StateEnabled
                    }, new BitmapDrawable(Context.Resources, disabled));

                    Control.Background = drawable;
                }
            }
        }
    }
}
