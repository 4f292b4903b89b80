// Stand-in for the Android support libraries (V4 fragments and compat helpers, V7 app compat,
// toolbar and recycler view, the design library's navigation view and snackbar).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Device;
using Java.Lang;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public bool HasOptionsMenu { get; set; }
        internal int ContainerId;
        internal bool Resumed;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            return Phone.Current.ShowRationale(permission);
        }
    }

    /// <summary>
    /// The fragments of one activity: one per container, replaced ones kept on the back stack
    /// without their views, as Android's FragmentManager does.
    /// </summary>
    public class FragmentManager
    {
        readonly FragmentActivity _host;
        readonly List<Fragment> _added = new List<Fragment>();
        readonly Stack<(Fragment Shown, Fragment Replaced)> _backStack = new Stack<(Fragment, Fragment)>();

        internal FragmentManager(FragmentActivity host)
        {
            _host = host;
        }

        public IList<Fragment> Fragments => _added.ToList();

        /// <summary>
        /// This stub does the replace at once, running OnCreate and OnCreateView inside this call,
        /// while Android queues a fragment transaction and runs it on a later turn of the UI
        /// thread.
        /// </summary>
        internal void Replace(int containerId, Fragment fragment, bool addToBackStack)
        {
            var replaced = _added.FirstOrDefault(f => f.ContainerId == containerId);
            if (replaced != null)
            {
                RemoveView(replaced);
                if (!addToBackStack)
                    Destroy(replaced);
            }
            if (addToBackStack)
                _backStack.Push((fragment, replaced));
            fragment.Activity = _host;
            fragment.ContainerId = containerId;
            fragment.OnCreate(null);
            AddView(fragment);
        }

        internal void Remove(Fragment fragment)
        {
            if (_backStack.Count > 0 && _backStack.Peek().Shown == fragment)
                PopBackStack();
            else if (_added.Contains(fragment))
            {
                RemoveView(fragment);
                Destroy(fragment);
            }
        }

        internal bool PopBackStack()
        {
            if (_backStack.Count == 0)
                return false;
            var (shown, replaced) = _backStack.Pop();
            RemoveView(shown);
            Destroy(shown);
            if (replaced != null)
                AddView(replaced);
            return true;
        }

        void AddView(Fragment fragment)
        {
            var container = _host.FindViewById<ViewGroup>(fragment.ContainerId);
            _added.Add(fragment);
            fragment.View = fragment.OnCreateView(LayoutInflater.From(_host), container, null);
            if (fragment.View != null)
                container.AddView(fragment.View);
            if (_host.Resumed)
                Resume(fragment);
        }

        void RemoveView(Fragment fragment)
        {
            Pause(fragment);
            fragment.OnDestroyView();
            fragment.View?.Parent?.RemoveView(fragment.View);
            fragment.View = null;
            _added.Remove(fragment);
        }

        static void Destroy(Fragment fragment)
        {
            fragment.OnDestroy();
            fragment.OnDetach();
            fragment.Activity = null;
        }

        static void Resume(Fragment fragment)
        {
            if (fragment.Resumed)
                return;
            fragment.Resumed = true;
            fragment.OnResume();
        }

        static void Pause(Fragment fragment)
        {
            if (!fragment.Resumed)
                return;
            fragment.Resumed = false;
            fragment.OnPause();
        }

        internal void ResumeAll()
        {
            _added.ToList().ForEach(Resume);
        }

        internal void PauseAll()
        {
            _added.ToList().ForEach(Pause);
        }

        internal void DestroyAll()
        {
            foreach (var fragment in _added.ToList())
            {
                RemoveView(fragment);
                Destroy(fragment);
            }
            foreach (var (_, replaced) in _backStack.Where(e => e.Replaced != null))
                Destroy(replaced);
            _backStack.Clear();
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStack())
                base.OnBackPressed();
        }
    }

    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission)
        {
            return Phone.Current.ShowRationale(permission);
        }

        /// <summary>The device asks the user (Allow/Deny); the answer reaches OnRequestPermissionsResult.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            Phone.Current.RequestPermissions(activity, permissions, requestCode);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id)
        {
            return Phone.Current.Res.Color(id);
        }

        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Phone.Current.IsGranted(permission) ? Permission.Granted : Permission.Denied;
        }
    }

    public class FileProvider
    {
        /// <summary>A content uri for a file of external storage, for an authority the manifest declares.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!Phone.Current.Res.Authorities.Contains(authority))
                throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            string root = System.IO.Path.GetFullPath(Phone.Current.Storage);
            if (!file.AbsolutePath.StartsWith(root + System.IO.Path.DirectorySeparatorChar))
                throw new ArgumentException("Failed to find configured root that contains " + file.AbsolutePath);
            string relative = file.AbsolutePath.Substring(root.Length + 1).Replace(System.IO.Path.DirectorySeparatorChar, '/');
            // This stub always puts "external" after the authority as the path name, while the
            // real FileProvider takes that name from the provider's paths XML.
            return Android.Net.Uri.Parse("content://" + authority + "/external/" + Uri.EscapeDataString(relative).Replace("%2F", "/"));
        }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>First child is the content; the others are drawers, shown only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal bool Open { get; private set; }

        /// <summary>
        /// This stub ignores gravity, so any call opens the drawer, while Android opens only the
        /// drawer at that edge.
        /// </summary>
        public void OpenDrawer(int gravity)
        {
            Open = true;
        }

        public void CloseDrawers()
        {
            Open = false;
        }
    }
}

namespace Android.Support.V7.App
{
    using Android.Support.V4.App;
    using Android.Support.V7.Widget;

    public class AppCompatActivity : FragmentActivity
    {
        /// <summary>The toolbar that carries the options menu.</summary>
        internal Toolbar ActionBarToolbar { get; private set; }

        public void SetSupportActionBar(Toolbar toolbar)
        {
            ActionBarToolbar = toolbar;
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Title { get; set; }
        internal int NavigationIcon { get; private set; }
        internal View.IOnClickListener NavigationListener { get; private set; }

        public void SetNavigationIcon(int resId)
        {
            NavigationIcon = resId;
        }

        public void SetNavigationOnClickListener(View.IOnClickListener listener)
        {
            NavigationListener = listener;
        }
    }

    /// <summary>
    /// Builds a holder for every row of its adapter, bound, when the adapter says its data changed
    /// (on the next turn of the UI thread, as a layout pass). Its layout manager says which rows
    /// are on screen.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        Adapter _adapter;
        LayoutManager _layoutManager;
        bool _layoutRequested;

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal List<ViewHolder> Holders { get; } = new List<ViewHolder>();

        public Adapter GetAdapter()
        {
            return _adapter;
        }

        public void SetAdapter(Adapter adapter)
        {
            _adapter = adapter;
            adapter.Observer = this;
            RequestLayout();
        }

        public LayoutManager GetLayoutManager()
        {
            return _layoutManager;
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            layout.Recycler = this;
        }

        public void AddOnScrollListener(OnScrollListener listener)
        {
            _scrollListeners.Add(listener);
        }

        public void ScrollToPosition(int position)
        {
            (_layoutManager as LinearLayoutManager)?.ScrollTo(position);
        }

        /// <summary>The user scrolls the list to its top.</summary>
        internal void ScrollToTop()
        {
            (_layoutManager as LinearLayoutManager)?.ScrollTo(0);
            foreach (var listener in _scrollListeners.ToList())
                listener.OnScrolled(this, 0, -1);
        }

        internal void RequestLayout()
        {
            if (_layoutRequested)
                return;
            _layoutRequested = true;
            Phone.Current.Ui.Post(Layout);
        }

        void Layout()
        {
            _layoutRequested = false;
            RemoveAllViews();
            Holders.Clear();
            for (int position = 0; _adapter != null && position < _adapter.ItemCount; position++)
            {
                var holder = _adapter.OnCreateViewHolder(this, _adapter.GetItemViewType(position));
                holder.Position = position;
                _adapter.OnBindViewHolder(holder, position);
                Holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Observer;

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged()
            {
                Observer?.RequestLayout();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
            public int Position { get; internal set; } = -1;
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Recycler;
        }
    }

    /// <summary>A vertical list of which eight rows fit on the screen.</summary>
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        internal const int Rows = 8;
        int _first;

        public LinearLayoutManager(Context context)
        {
        }

        public int ItemCount => Recycler?.GetAdapter()?.ItemCount ?? 0;
        int First => Math.Max(0, Math.Min(_first, ItemCount - Rows));

        public int FindFirstVisibleItemPosition()
        {
            return ItemCount == 0 ? -1 : First;
        }

        public int FindLastVisibleItemPosition()
        {
            return ItemCount == 0 ? -1 : Math.Min(ItemCount, First + Rows) - 1;
        }

        public int FindLastCompletelyVisibleItemPosition()
        {
            // In this stub every visible row is whole, so this equals the last visible position;
            // Android leaves out a row that is cut off at the edge.
            return FindLastVisibleItemPosition();
        }

        internal void ScrollTo(int position)
        {
            if (position < First)
                _first = position;
            else if (position > FindLastVisibleItemPosition())
                _first = position - Rows + 1;
            else
                _first = First;
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class NavigationView : FrameLayout
    {
        IOnNavigationItemSelectedListener _listener;

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }

        internal View Header { get; set; }
        public IMenu Menu { get; } = new Menu();
        public ColorStateList ItemIconTintList { get; set; }

        public View GetHeaderView(int index)
        {
            return index == 0 ? Header : null;
        }

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener)
        {
            _listener = listener;
        }

        internal void Select(int index)
        {
            _listener?.OnNavigationItemSelected(Menu.GetItem(index));
        }
    }

    /// <summary>A message at the bottom of its activity's screen for the duration given, in milliseconds.</summary>
    public class Snackbar
    {
        readonly string _text;
        readonly int _duration;
        readonly Context _context;

        Snackbar(ICharSequence text, int duration, Context context)
        {
            _text = text.ToString();
            _duration = duration;
            _context = context;
            View = new FrameLayout(context, null);
        }

        public View View { get; }

        public static Snackbar Make(View view, ICharSequence text, int duration)
        {
            if (view == null)
                throw new ArgumentException("No suitable parent found from the given view. Please provide a valid view.");
            // This stub only checks for null and takes the view's context, while Android walks up
            // from the view to find a suitable parent to attach to.
            return new Snackbar(text, duration, view.Context);
        }

        public void Show()
        {
            // This stub reads the duration only as milliseconds, so Android's LENGTH_SHORT (-1)
            // and LENGTH_LONG (0) give a message that has already expired, while Android maps them
            // to short and long display times.
            Phone.Current.Snack = (_text, DateTime.UtcNow.AddMilliseconds(_duration), _context);
        }
    }
}
