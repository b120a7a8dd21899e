// Stand-in for Android.Content (Context with service binding, Intent, IServiceConnection), Android.Content.Res
// (Resources, AssetManager reading the app's Assets folder) and Android.Net.Uri of Xamarin.Android.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        private readonly List<IServiceConnection> _boundServices = new List<IServiceConnection>();

        public Resources Resources { get; } = new Resources();

        public AssetManager Assets { get; } = new AssetManager();

        /// <summary>One process, one context: the host runs the app's components in this one.</summary>
        public Context ApplicationContext => this;

        /// <summary>The connections the system holds bound for this context.</summary>
        public IReadOnlyList<IServiceConnection> BoundServices => _boundServices;

        public bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            _boundServices.Add(conn);
            conn.OnServiceConnected(new ComponentName(), new Binder());
            return true;
        }

        public void UnbindService(IServiceConnection conn)
        {
            if (!_boundServices.Remove(conn))
            {
                throw new Java.Lang.IllegalArgumentException("Service not registered: " + conn);
            }
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        /// <summary>An explicit intent for a component of the app: no action, no data.</summary>
        public Intent(Context packageContext, Type type) : this((string)null)
        {
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }
    }

    public interface IServiceConnection : Runtime.IJavaObject
    {
        void OnServiceConnected(ComponentName name, IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    public class ComponentName : Java.Lang.Object
    {
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
    }

    public class AssetManager : Java.Lang.Object
    {
        /// <summary>Opens a file of the app's Assets folder (copied next to the program).</summary>
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _uriString;

        private Uri(string uriString)
        {
            _uriString = uriString;
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public override string ToString() => _uriString;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder : Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        LollipopMr1 = 22
    }

    /// <summary>The device's make; the host sets it for the device it plays.</summary>
    public static class Build
    {
        public static string Manufacturer { get; set; } = "unknown";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.LollipopMr1;
        }
    }
}
