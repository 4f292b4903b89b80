/*
 * Shows one "Loading..." progress dialog on the top activity and closes it later. The dialog is
 * kept in a static field, so each Show replaces the instance that Dismiss acts on.
 */
using Android.App;
using Android.Content;

using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using QuanoDor.Interfaces;

namespace QuanoDor.Droid.Helpers
{
	public class ProgressDialogueHelper : IProgressDialogue
	{
		

		static ProgressDialog _dialog;

		public void Show()
		{
            var ctx = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            _dialog = new ProgressDialog(ctx);

			_dialog.SetMessage("Loading...");
			_dialog.Show();
		}

		public void Dismiss()
		{
			// Show must have run before this, since _dialog starts out null.
			if (_dialog.IsShowing)
			{
				_dialog.Dismiss();

			}
		}
	}
}
