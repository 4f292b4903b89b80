/*
 * Shows the downloaded-file screen in the main screen's content frame, inflating
 * downloaded_file_view through the base fragment after turning on the back arrow and setting the
 * title.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using QuanoDor.Droid.Fragments.Base;
using QuanoDor.ViewModels;

namespace QuanoDor.Droid.Fragments.DownloadedFile
{
	/// <summary>
	/// Shows a downloaded file's name and where it is kept.
	/// </summary>
	[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
	[Register("QuanoDor.Droid.Fragments.DownloadedFile")]
	public class DownloadedFileFragment : BaseFragment<DownloadedFileViewModel>
	{
		protected override int FragmentId => Resource.Layout.downloaded_file_view;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ShowBackArrow = true;
			// ViewModel must already be set when this runs, because the title is read from it
			// before the base class builds the view.
			Title = ViewModel.FileName;
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}
}
