// Stand-in for MvvmCross 5's Android part: setup and splash screen, bound activities and fragments,
// the binding context that inflates bound layouts, and the list views and recycler adapter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Device;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
        }
    }
}

namespace MvvmCross.Binding.Droid.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
    }

    /// <summary>
    /// Inflates layouts whose "MvxBind" attributes it binds to its DataContext; a new DataContext
    /// binds them all again.
    /// </summary>
    public class MvxAndroidBindingContext : IMvxAndroidBindingContext, IMvxLayoutInflaterHolder
    {
        readonly List<Device.Binding> _bindings = new List<Device.Binding>();
        object _dataContext;

        public MvxAndroidBindingContext(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
        {
            Context = context;
            _dataContext = source;
        }

        /// <summary>The context of the views it inflates; a fragment sets its activity here.</summary>
        internal Context Context { get; set; }
        /// <summary>
        /// This stub always returns the context itself and ignores the layoutInflaterHolder passed
        /// to the constructor, unlike MvvmCross, whose binding context keeps and returns the holder
        /// it is given.
        /// </summary>
        public IMvxLayoutInflaterHolder LayoutInflaterHolder => this;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                _bindings.ForEach(b => b.Attach(value));
            }
        }

        public View BindingInflate(int resourceId, ViewGroup viewGroup)
        {
            return Layouts.Inflate(Context, resourceId, viewGroup, viewGroup != null, this);
        }

        internal void Add(Device.Binding binding)
        {
            _bindings.Add(binding);
            binding.Attach(_dataContext);
        }
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    public class MvxFrameControl : FrameLayout
    {
        public MvxFrameControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// A plain property in this stub: setting it binds nothing, unlike MvvmCross's
        /// MvxFrameControl, whose content is bound to its DataContext.
        /// </summary>
        public object DataContext { get; set; }
    }

    /// <summary>A row for every item, inflated from the item template and bound to the item.</summary>
    public class MvxListView : ViewGroup
    {
        IEnumerable _itemsSource;

        public MvxListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ItemTemplateId = Phone.Current.Res.Find("Layout", attrs?.GetAttributeValue("MvxItemTemplate"));
        }

        public int ItemTemplateId { get; set; }
        public ICommand ItemClick { get; set; }
        internal List<object> Items { get; } = new List<object>();

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= OnChanged;
                _itemsSource = value;
                if (value is INotifyCollectionChanged changing)
                    changing.CollectionChanged += OnChanged;
                Rebuild();
            }
        }

        void OnChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        void Rebuild()
        {
            RemoveAllViews();
            Items.Clear();
            foreach (var item in _itemsSource ?? new object[0])
            {
                var context = new MvxAndroidBindingContext(Context, null, item);
                AddView(context.BindingInflate(ItemTemplateId, null));
                Items.Add(item);
            }
        }

        internal void Tap(int row)
        {
            ItemClick?.Execute(Items[row]);
        }
    }

    /// <summary>
    /// Shows its selected item. Like Android's, it selects the first item when items arrive and
    /// tells of it on the next turn of the UI thread; an item it does not hold is not selected.
    /// </summary>
    public class MvxSpinner : View
    {
        IEnumerable _itemsSource;
        object _selectedItem;

        public MvxSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal event EventHandler SelectedItemChanged;

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                _itemsSource = value;
                _selectedItem = value?.Cast<object>().FirstOrDefault();
                Phone.Current.Ui.Post(() => SelectedItemChanged?.Invoke(this, EventArgs.Empty));
            }
        }

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (value == null || _itemsSource?.Cast<object>().Contains(value) != true)
                    return;
                _selectedItem = value;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    using MvvmCross.Binding.Droid.BindingContext;

    public class MvxFragment : Android.Support.V4.App.Fragment, IMvxBindingContextOwner, IMvxView
    {
        IMvxViewModel _viewModel;

        public IMvxBindingContext BindingContext { get; set; } = new MvxAndroidBindingContext(null, null);

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                BindingContext.DataContext = value;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((MvxAndroidBindingContext)BindingContext).Context = inflater.Context;
            return null;
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    using Android.Support.V7.App;
    using MvvmCross.Binding.Droid.BindingContext;

    public class MvxAppCompatActivity : AppCompatActivity, IMvxBindingContextOwner, IMvxView
    {
        IMvxViewModel _viewModel;

        public MvxAppCompatActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, null);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                BindingContext.DataContext = value;
            }
        }

        public override void SetContentView(int layoutResId)
        {
            SetContentView(this.BindingInflate(layoutResId, null));
        }
    }

    public class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    using MvvmCross.Binding.Droid.BindingContext;

    public class MvxRecyclerView : Android.Support.V7.Widget.RecyclerView
    {
        /// <summary>
        /// This stub starts with no adapter, so setting ItemsSource before Adapter throws a
        /// NullReferenceException, unlike MvvmCross's MvxRecyclerView, which creates a default
        /// MvxRecyclerAdapter when it is constructed.
        /// </summary>
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new MvxRecyclerAdapter Adapter
        {
            get => (MvxRecyclerAdapter)GetAdapter();
            set => SetAdapter(value);
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }
    }

    public interface IMvxRecyclerViewHolder
    {
        object DataContext { get; set; }
    }

    public class MvxRecyclerViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder, IMvxRecyclerViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }
    }

    /// <summary>Rows from ItemsSource; a change of a collection that tells of changes redraws them.</summary>
    public abstract class MvxRecyclerAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        IEnumerable _itemsSource;

        /// <summary>
        /// This stub is abstract and has no OnCreateViewHolder, so a subclass must create its own
        /// holders, unlike MvvmCross's concrete MvxRecyclerAdapter, which inflates them from its
        /// item template.
        /// </summary>
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext;
        }

        public IMvxAndroidBindingContext BindingContext { get; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= OnChanged;
                _itemsSource = value;
                if (value is INotifyCollectionChanged changing)
                    changing.CollectionChanged += OnChanged;
                NotifyDataSetChanged();
            }
        }

        public override int ItemCount => _itemsSource?.Cast<object>().Count() ?? 0;

        void OnChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }

        public virtual object GetItem(int viewPosition)
        {
            return _itemsSource.Cast<object>().ElementAt(viewPosition);
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            ((IMvxRecyclerViewHolder)holder).DataContext = GetItem(position);
        }
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates
{
    public abstract class MvxTemplateSelector<TItem>
    {
        public int GetItemViewType(object forItemObject)
        {
            return SelectItemViewType((TItem)forItemObject);
        }

        public abstract int GetItemLayoutId(int fromViewType);
        protected abstract int SelectItemViewType(TItem forItemObject);
    }
}

namespace MvvmCross.Droid.Views.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxFragmentPresentationAttribute : Attribute
    {
        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, int fragmentContentId = Android.Resource.Id.Content, bool addToBackStack = false)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
        }

        public Type ActivityHostViewModelType { get; set; }
        public int FragmentContentId { get; set; }
        public bool AddToBackStack { get; set; }
        public bool IsCacheableFragment { get; set; } = true;
    }
}

namespace MvvmCross.Droid.Platform
{
    using MvvmCross.Core.Navigation;
    using MvvmCross.Platform.Core;
    using MvvmCross.Platform.Droid.Platform;

    /// <summary>Registers the platform's services, creates the app and lets the app's setup add its own.</summary>
    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        protected Context ApplicationContext { get; }

        protected abstract IMvxApplication CreateApp();

        protected virtual void InitializeLastChance()
        {
        }

        internal void Initialize()
        {
            var phone = Phone.Current;
            Mvx.RegisterSingleton<IMvxNavigationService>(phone.Presenter);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(phone.Presenter);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(phone.Presenter);
            var app = CreateApp();
            app.Initialize();
            Mvx.RegisterSingleton(app);
            InitializeLastChance();
        }
    }
}

namespace MvvmCross.Droid.Views
{
    using MvvmCross.Droid.Platform;

    /// <summary>Runs the app's setup (its MvxAndroidSetup) when created, then the app start once it shows.</summary>
    public abstract class MvxSplashScreenActivity : Android.App.Activity
    {
        bool _started;

        protected internal override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var setupType = GetType().Assembly.GetTypes().Single(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract);
            ((MvxAndroidSetup)Activator.CreateInstance(setupType, ApplicationContext)).Initialize();
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (_started)
                return;
            _started = true;
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }
}
