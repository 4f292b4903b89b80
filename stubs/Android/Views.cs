// Stand-in for Android.Views and Android.Widget: a view tree with ids, visibility, text, images and
// click listeners. Nothing is drawn; the device prints what is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Device;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Start = 8388611,
        End = 8388613
    }

    public class View : Java.Lang.Object
    {
        IOnClickListener _listener;

        public View(Context context, IAttributeSet attrs)
        {
            // The attributes are not read here, unlike Android's View constructor; the id and
            // visibility of inflated views are set afterwards by Layouts.Build.
            Context = context;
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public ViewGroup Parent { get; internal set; }
        public bool Focusable { get; set; } = true;
        public bool FocusableInTouchMode { get; set; } = true;
        public IBinder WindowToken => Phone.Current.WindowToken;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Color BackgroundColor { get; private set; }
        public event EventHandler Click;

        /// <summary>Shown when it and every parent up to its window are visible.</summary>
        internal bool Shown => Visibility == ViewStates.Visible && (Parent == null || Parent.Shown);

        public void SetOnClickListener(IOnClickListener listener)
        {
            _listener = listener;
        }

        public bool PerformClick()
        {
            if (_listener == null && Click == null)
                return false;
            // Both the listener and the Click handlers run, whereas in Xamarin.Android the Click
            // event rides on the single click listener, so SetOnClickListener would replace it.
            _listener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// Width and height are dropped, while Android keeps them in the width and height
            /// fields.
            /// </summary>
            public LayoutParams(int width, int height)
            {
            }
        }

        public int ChildCount => Children.Count;

        public View GetChildAt(int index)
        {
            return Children[index];
        }

        public void AddView(View child)
        {
            // A child that already has a parent is moved here, where Android throws an
            // IllegalStateException.
            child.Parent?.RemoveView(child);
            child.Parent = this;
            Children.Add(child);
        }

        public void RemoveView(View child)
        {
            if (Children.Remove(child))
                child.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in Children.ToList())
                RemoveView(child);
        }

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }
    }

    public class LayoutInflater
    {
        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        /// <summary>Builds the layout's views; attached to a root, the root is given back as Android does.</summary>
        public View Inflate(int resource, ViewGroup root)
        {
            return Layouts.Inflate(Context, resource, root, root != null, null);
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        bool IsChecked { get; }
        IMenuItem SetChecked(bool @checked);
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
    }

    public class MenuInflater
    {
        public MenuInflater(Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            Layouts.InflateMenu(menuRes, (Menu)menu);
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        string _text = "";

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Text and hint are taken as written, so a reference such as @string/name is not
            // resolved to its string as it is on Android.
            _text = attrs?.GetAttributeValue("text") ?? "";
            Hint = attrs?.GetAttributeValue("hint");
        }

        internal string Hint { get; }
        internal Color TextColor { get; private set; }
        internal bool CursorVisible { get; private set; } = true;
        internal event EventHandler TextChanged;

        /// <summary>Setting it tells the text watchers, before, during and after, as Android does.</summary>
        public string Text
        {
            get => _text;
            set
            {
                string old = _text, text = value ?? "";
                foreach (var w in _watchers.ToList())
                    w.BeforeTextChanged(new SpannableString(old), 0, old.Length, text.Length);
                _text = text;
                foreach (var w in _watchers.ToList())
                    w.OnTextChanged(new SpannableString(text), 0, old.Length, text.Length);
                foreach (var w in _watchers.ToList())
                    w.AfterTextChanged(new SpannableString(text));
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            _watchers.Add(watcher);
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetCursorVisible(bool visible)
        {
            CursorVisible = visible;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            string src = attrs?.GetAttributeValue("src");
            if (src != null)
                ImageResource = Phone.Current.Res.Find("Drawable", src);
        }

        internal int ImageResource { get; private set; }
        /// <summary>The url of a picture loaded into it (Picasso), "!" in front when loading failed.</summary>
        internal string Picture { get; set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            Picture = null;
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    /// <summary>Shown by the device over the screen from ShowAsDropDown until Dismiss.</summary>
    public class PopupWindow
    {
        public PopupWindow(Context context)
        {
        }

        public bool Focusable { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public View ContentView { get; set; }
        public bool IsShowing => Phone.Current.Popup == this;

        public void SetBackgroundDrawable(Drawable background)
        {
        }

        public void ShowAsDropDown(View anchor, int xoff, int yoff, GravityFlags gravity)
        {
            // Anchor, offsets and gravity are ignored, and only one popup is shown at a time: a
            // second replaces the first, which Android would keep showing.
            Phone.Current.Popup = this;
        }

        public void Dismiss()
        {
            if (IsShowing)
                Phone.Current.Popup = null;
        }
    }
}
