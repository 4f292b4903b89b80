/*
 * Builds the navigation drawer for the main screen. It inflates a bound layout and reads the
 * stored user profile JSON from shared preferences. It then fills the drawer header with either
 * the profile image or the view model's initials. Item taps come back through
 * OnNavigationItemSelected, which resets the checked items, runs the logout command for the second
 * item and passes the id to Navigate. Navigate closes the drawer on the hosting MainActivity,
 * waits briefly, and opens the settings screen only for the help item.
 */
using System.Threading.Tasks;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Util;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using QuanoDor.Droid.Helpers;
using QuanoDor.ViewModels;
using System;
using QuanoDor.Models;
using QuanoDor.Droid.Views;
using QuanoDor;
using static Android.Support.Design.Widget.NavigationView;
using Android.Content;
using Square.Picasso;
using Android.Support.V4.App;
using Newtonsoft.Json.Linq;
using MvvmCross.Platform;
using QuanoDor.Interfaces;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Core.Navigation;
using QuanoDor.ViewModels.Settings;

namespace QuanoDor.Droid.Fragments.Menu
{
    /// <summary>
    /// MvvmCross places this fragment in the nav_host_fragment container of the activity that shows
    /// MainViewModel, and does not add it to the back stack.
    /// </summary>
    [MvxFragmentPresentation( typeof(MainViewModel), Resource.Id.nav_host_fragment, false)]


    [Register("Test_Demo.Droid.Fragments.Menu")]
    public class MenuFragment : MvxFragment<MenuViewModel>, IOnNavigationItemSelectedListener
    {
        private NavigationView _navigationView;
        private FrameLayout _framelayout;
        private TextView _nameofuser;
        /// <summary>
        /// The inflater context of this fragment's view.
        /// </summary>
        private Context activity;
        private ImageView _userimage;
        public string UserImage { get; set; }

        public new MenuViewModel ViewModel
        {
            get => base.ViewModel;
            set => base.ViewModel = value;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The result of base.OnCreateView is not used; this bound inflation produces the view
            // that is returned.
            var root = this.BindingInflate(Resource.Layout.menu_fragment, null);
            activity = inflater.Context;
            // Profile JSON must already be stored under UserProfileData, because JObject.Parse
            // needs valid JSON.
            var resultsObject = JObject.Parse(Mvx.Resolve<ISharedPref>().GetString("UserProfileData"));

            UserImage = (String)resultsObject["image"];
            _navigationView = root.FindViewById<NavigationView>(Resource.Id.navigation_view);



            // Header view 0 holds the initials frame, the name text and the image that are toggled
            // below.
            View view = _navigationView.GetHeaderView(0);
            _framelayout = view.FindViewById<FrameLayout>(Resource.Id.framelayout);
            _nameofuser = view.FindViewById<TextView>(Resource.Id.name_user);
            _userimage = view.FindViewById<ImageView>(Resource.Id.userimage);


            // The listener is registered before the first item is selected, so that call goes
            // through the same path as a tap.
            _navigationView.SetNavigationItemSelectedListener(this);

            // A null tint list keeps each menu icon in its own colors instead of a single tint.
            _navigationView.ItemIconTintList = null;

            // Turn on the first item by default
            OnNavigationItemSelected(_navigationView.Menu.GetItem(0).SetChecked(true));

            // A missing or empty image value shows the initials frame and hides the image view.
            if (string.IsNullOrEmpty(UserImage))
            {
                _framelayout.Visibility = Android.Views.ViewStates.Visible;
                _userimage.Visibility = Android.Views.ViewStates.Gone;
                _nameofuser.Text = ViewModel.Initials;
            }
            else
            {
                _framelayout.Visibility = Android.Views.ViewStates.Gone;
                _userimage.Visibility = Android.Views.ViewStates.Visible;
                // The stored image path is appended to a fixed host, and NoFade makes Picasso show
                // the image without a fade-in.
                Picasso.With(activity).
                 Load("http://www.chatportal.example"+UserImage).NoFade().
                     Into(_userimage);
            }
            return root;
        }

        public bool OnNavigationItemSelected(IMenuItem item)
        {
            Log.Debug("Tag", "Navigation item: " + item.ItemId);
            // The first item is checked and the second unchecked on every selection, whichever
            // item was tapped.
            _navigationView.Menu.GetItem(0).SetChecked(true);

            _navigationView.Menu.GetItem(1).SetChecked(false);
            // The second menu item acts as logout; Navigate still runs for it afterwards.
            if (item.ItemId == _navigationView.Menu.GetItem(1).ItemId)
            {
                ViewModel.LogoutCommand.Execute(null);

            }
            Navigate(item.ItemId);
            return true;
        }
        /// <summary>
        /// The cast requires the host activity to be MainActivity. The 250 ms delay lets the drawer
        /// start closing before the next screen opens, and ids other than nav_help only close the
        /// drawer.
        /// </summary>
        private async Task Navigate(int itemId)
        {
            ((MainActivity)Activity).DrawerLayout.CloseDrawers();

            await Task.Delay(TimeSpan.FromMilliseconds(250));
            if (itemId == Resource.Id.nav_help)
                await Mvx.Resolve<IMvxNavigationService>().Navigate<SettingsViewModel>();
        }


    }
}
