// Stand-in for Android.App (Activity and its lifecycle as the host drives it, the manifest attributes) and
// Android.Content.PM (the attribute enums) of Xamarin.Android.
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        private bool _calledSuper;

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        /// <summary>The activity this one started last: the host has created it and drives the rest of its lifecycle.</summary>
        public Activity StartedActivity { get; private set; }

        /// <summary>Starts an activity of the app with an explicit intent: the host creates it (onCreate).</summary>
        public void StartActivity(Type type)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = new Intent(this, type);
            activity.PerformCreate(null);
            StartedActivity = activity;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            _calledSuper = true;
        }

        protected virtual void OnResume()
        {
            _calledSuper = true;
        }

        protected virtual void OnPause()
        {
            _calledSuper = true;
        }

        // What the framework calls (ActivityThread via Instrumentation): each step must call through to super.
        public void PerformCreate(Bundle savedInstanceState) => Perform(() => OnCreate(savedInstanceState), "onCreate");

        public void PerformResume() => Perform(OnResume, "onResume");

        public void PerformPause() => Perform(OnPause, "onPause");

        private void Perform(Action step, string name)
        {
            _calledSuper = false;
            step();
            if (!_calledSuper)
            {
                throw new SuperNotCalledException("Activity " + GetType().Name + " did not call through to super." + name + "()");
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Resource { get; set; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum LaunchMode
    {
        SingleTask = 2
    }
}

namespace Android.Util
{
    public class SuperNotCalledException : Exception
    {
        public SuperNotCalledException(string message) : base(message)
        {
        }
    }
}
