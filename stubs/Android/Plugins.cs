// Stand-in for the Init calls of the Forms plugins: FFImageLoading (CachedImageRenderer), Rg.Plugins.Popup (Popup)
// and ZXing.Net.Mobile (ZXingBarcodeImageViewRenderer). The app shows no image, popup or barcode on the stand-in
// host, so there is nothing for them to set up.
using Android.Content;
using Android.OS;

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        /// <summary>
        /// Empty here; FFImageLoading's Init sets up its renderer.
        /// </summary>
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context, Bundle bundle)
        {
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class ZXingBarcodeImageViewRenderer
    {
        public static void Init()
        {
        }
    }
}
