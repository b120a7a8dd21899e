// Stand-in for Android.Graphics (Color, Bitmap, Typeface loaded from an asset), Android.Graphics.Drawables
// (BitmapDrawable, StateListDrawable picking its drawable by state) and the Android.Resource.Attribute ids of
// Xamarin.Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
    }

    public class Bitmap : Java.Lang.Object
    {
        private readonly int[] _pixels;
        private readonly int _width;

        private Bitmap(int width, int height)
        {
            _width = width;
            _pixels = new int[width * height];
        }

        /// <summary>
        /// The config argument is ignored here; pixels are held as ints whatever config is given.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public void EraseColor(int color)
        {
            Array.Fill(_pixels, color);
        }

        /// <summary>
        /// No bounds check here: an x past the width reads the next row (x 5, y 0 on a 4-wide
        /// bitmap gives pixel 1 of row 1), where Android throws IllegalArgumentException.
        /// </summary>
        public int GetPixel(int x, int y) => _pixels[y * _width + x];

        public sealed class Config
        {
            public static readonly Config Argb8888 = new Config();
        }
    }

    public class Typeface : Java.Lang.Object
    {
        private static readonly Dictionary<string, Typeface> Cache = new Dictionary<string, Typeface>();

        private Typeface()
        {
        }

        /// <summary>Loads a TrueType/OpenType font from the assets; fonts made from the same asset are cached (as on Android).</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue(path, out var cached))
                {
                    return cached;
                }
                byte[] head = new byte[4];
                try
                {
                    using (var stream = mgr.Open(path))
                    {
                        stream.ReadExactly(head);
                    }
                }
                catch (IOException)
                {
                    throw new Java.Lang.RuntimeException("Font asset not found " + path);
                }
                // Only the four-byte tag is checked here, whereas Android parses the whole font.
                if (!head.SequenceEqual(new byte[] { 0, 1, 0, 0 }) && !head.SequenceEqual("OTTO"u8.ToArray()))
                {
                    throw new Java.Lang.RuntimeException("native typeface cannot be made");
                }
                return Cache[path] = new Typeface();
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public virtual Drawable Current => this;

        public virtual bool SetState(int[] stateSet) => false;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class StateListDrawable : Drawable
    {
        private readonly List<(int[] StateSpec, Drawable Drawable)> _states = new List<(int[], Drawable)>();
        private Drawable _current;

        public override Drawable Current => _current;

        public void AddState(int[] stateSet, Drawable drawable)
        {
            _states.Add((stateSet, drawable));
        }

        /// <summary>Shows the first drawable whose spec matches: each positive id present, each negative one absent.</summary>
        public override bool SetState(int[] stateSet)
        {
            var match = _states.FirstOrDefault(s => s.StateSpec.All(id => id > 0 ? stateSet.Contains(id) : !stateSet.Contains(-id)));
            bool changed = match.Drawable != _current;
            _current = match.Drawable;
            return changed;
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Attribute
        {
            public const int StateEnabled = 16842910;
            public const int StatePressed = 16842919;
        }
    }
}
