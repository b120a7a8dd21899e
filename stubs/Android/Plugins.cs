// Stand-in for the Init calls of the Forms plugins: FFImageLoading (CachedImageRenderer), Rg.Plugins.Popup (Popup)
// and ZXing.Net.Mobile (ZXingBarcodeImageViewRenderer).
using Android.Content;
using Android.OS;

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool? FastRenderers { get; private set; }

        public static void Init(bool? enableFastRenderer)
        {
            FastRenderers = enableFastRenderer;
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static Context Context { get; private set; }

        public static void Init(Context context, Bundle bundle)
        {
            Context = context;
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class ZXingBarcodeImageViewRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
