// Stand-in for Android.Views (Window and its flags, View, ViewGroup with its child-added callback), Android.Widget
// (TextView, Button) and the support library's Android.Support.V7.Widget.Toolbar of Xamarin.Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400,
        ForceNotFullscreen = 0x800,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();

        public void AddFlags(WindowManagerFlags flags)
        {
            Attributes.Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Attributes.Flags &= ~flags;
        }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Drawable Background { get; set; }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public IReadOnlyList<View> Children => _children;

        /// <summary>
        /// The child's parent is not checked here: Android throws IllegalStateException when the
        /// child already has a parent, while this stub adds it again.
        /// </summary>
        public void AddView(View child)
        {
            _children.Add(child);
            OnViewAdded(child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }
    }
}

namespace Android.Widget
{
    public class TextView : Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public Typeface Typeface { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Views.ViewGroup
    {
        private Android.Widget.TextView _titleTextView;

        public Toolbar(Context context) : base(context)
        {
        }

        /// <summary>The title text view is made and added the first time a title is set.</summary>
        public string Title
        {
            get => _titleTextView?.Text;
            set
            {
                // An empty or null title set after a non-empty one keeps the title view here with
                // empty text, whereas the support Toolbar removes it from its children.
                if (_titleTextView == null && !string.IsNullOrEmpty(value))
                {
                    _titleTextView = new Android.Widget.TextView(Context);
                    AddView(_titleTextView);
                }
                if (_titleTextView != null)
                {
                    _titleTextView.Text = value;
                }
            }
        }
    }
}
