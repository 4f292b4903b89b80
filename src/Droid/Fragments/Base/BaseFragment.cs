using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using QuanoDor.Droid.Views;

namespace QuanoDor.Droid.Fragments.Base
{
	/// <summary>
	/// A page of MainActivity. Inflates FragmentId bound to its view model and sets the shared
	/// toolbar: Title when one is given, and a hamburger that opens the drawer or a back arrow.
	/// </summary>
	public abstract class BaseFragment : MvxFragment
	{
		/// <summary>
		/// The MainActivity of the page created last.
		/// </summary>
		public static MainActivity mainActivity;

		protected abstract int FragmentId { get; }
		protected bool ShowHamburgerMenu { get; set; }
		protected bool ShowBackArrow { get; set; }
		protected string Title { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			var view = this.BindingInflate(FragmentId, null);
			mainActivity = (MainActivity)Activity;
			var toolbar = mainActivity.FindViewById<Toolbar>(Resource.Id.toolbar);
			if (Title != null)
				toolbar.Title = Title;
			if (ShowHamburgerMenu || ShowBackArrow)
			{
				toolbar.SetNavigationIcon(ShowHamburgerMenu ? Resource.Drawable.ic_menu : Resource.Drawable.abc_ic_ab_back_material);
				toolbar.SetNavigationOnClickListener(new NavigationClickListener(ShowHamburgerMenu));
			}
			return view;
		}

		class NavigationClickListener : Java.Lang.Object, View.IOnClickListener
		{
			readonly bool _opensDrawer;

			public NavigationClickListener(bool opensDrawer)
			{
				_opensDrawer = opensDrawer;
			}

			public void OnClick(View v)
			{
				if (_opensDrawer)
					mainActivity.DrawerLayout.OpenDrawer((int)GravityFlags.Start);
				else
					mainActivity.OnBackPressed();
			}
		}
	}

	public abstract class BaseFragment<TViewModel> : BaseFragment where TViewModel : class, IMvxViewModel
	{
		public new TViewModel ViewModel
		{
			get => (TViewModel)base.ViewModel;
			set => base.ViewModel = value;
		}
	}
}
