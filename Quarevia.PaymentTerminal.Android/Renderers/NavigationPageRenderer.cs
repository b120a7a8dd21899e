/*
 * Sets a custom font on the navigation bar title. When the base renderer adds its Toolbar as a
 * child view, this renderer keeps a reference to it and listens for views added to it. The first
 * TextView to appear gets the gothic.ttf typeface from the app's assets. The listener then removes
 * itself, so later TextViews keep their default font.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Forms.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AWidget = Android.Widget;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(Quarevia.PaymentTerminal.Droid.Renderers.NavigationPageRenderer))]

namespace Quarevia.PaymentTerminal.Droid.Renderers
{
    public class NavigationPageRenderer : Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer
    {
        private Android.Support.V7.Widget.Toolbar _toolbar;

        public NavigationPageRenderer(Context context) : base(context)
        {
        }

        public override void OnViewAdded(Android.Views.View child)
        {
            base.OnViewAdded(child);

            if (child is Android.Support.V7.Widget.Toolbar toolbar)
            {
                _toolbar = toolbar;
                _toolbar.ChildViewAdded += OnToolbarChildViewAdded;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The handler may already be gone after the first TextView, and removing it again is
            // harmless. Detaching it keeps the toolbar from calling into this disposed renderer.
            if (disposing && _toolbar != null)
            {
                _toolbar.ChildViewAdded -= OnToolbarChildViewAdded;
                _toolbar = null;
            }
        }

        private void OnToolbarChildViewAdded(object sender,
                                             ViewGroup.ChildViewAddedEventArgs e)
        {
            if (e.Child is TextView textView)
            {
                var typeface = Typeface.CreateFromAsset(e.Parent.Context.ApplicationContext.Assets, "gothic.ttf");
                textView.Typeface = typeface;
                // Unsubscribing here means only one TextView is restyled for each captured
                // toolbar.
                _toolbar.ChildViewAdded -= OnToolbarChildViewAdded;
            }
        }
    }
}
