using Android.App;
using Android.OS;
using MvvmCross.Droid.Support.V7.AppCompat;
using QuanoDor.ViewModels;

namespace QuanoDor.Droid.Views
{
	/// <summary>
	/// The mentors, and the members and rooms of the mentor picked, bound to MentorListViewModel.
	/// </summary>
	[Activity(Label = "Mentors")]
	public class MentorListView : MvxAppCompatActivity<MentorListViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.mentor_list_view);
		}

		/// <summary>
		/// The chat room changes unread counts and statuses while this screen is covered, so its
		/// rows are bound again when it shows.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
			ViewModel.RaisePropertyChanged(nameof(MentorListViewModel.MembersRootObj));
		}
	}
}
