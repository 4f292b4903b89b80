/*
 * Help and feedback screen, shown in MainViewModel's navigation_help container. It is bound to
 * SettingsViewModel, uses help_feedback_view as its layout, and sets ShowHamburgerMenu before the
 * base fragment builds the view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using QuanoDor.Droid.Fragments.Base;
using QuanoDor.ViewModels;
using QuanoDor.ViewModels.Settings;

namespace QuanoDor.Droid.Fragments.Settings
{
	[MvxFragmentPresentation(typeof(MainViewModel),Resource.Id.navigation_help)]
    [Register("QuanoDor.Droid.Fragments.Settings")]
    public class HelpFeedbackFragment :BaseFragment<SettingsViewModel>
	{
		protected override int FragmentId => Resource.Layout.help_feedback_view;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ShowHamburgerMenu = true;
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}
}
