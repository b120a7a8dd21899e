// Stand-in for Xamarin.Android's Java interop types (Java.Lang.Object, Android.Runtime.IJavaObject) and the Java
// exceptions the host throws.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>Releases the managed peer only; the Java object lives on while Java holds it (as on Android).</summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
