/*
 * Shows alert dialogs on whichever activity MvvmCross reports as topmost, so shared code can raise
 * alerts through IAlertDialogue. One overload shows only a title and message. The other adds
 * positive and negative buttons and blocks back and outside dismissal, so the dialog closes only
 * through those buttons. Neither overload reports which button was pressed.
 */
using Android.App;
using Android.Content;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using QuanoDor.Interfaces;

namespace QuanoDor.Droid.Helpers
{
	public class AndroidDialogService : IAlertDialogue
	{
		Context activity;
		/// <summary>
		/// Has no buttons, so it is cancelable: back and outside touches close it.
		/// </summary>
		public void Show(string title, string message)
		{
            // The activity is looked up on each call, so the dialog attaches to the screen
            // currently on top.
            var ctx = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

			AlertDialog.Builder alert = new AlertDialog.Builder(ctx);
			alert.SetTitle(title);
			alert.SetMessage(message);
			alert.SetCancelable(true);
			
			alert.Create().Show();

		}

        public void Show(string title, string message,string okBtnText,string cancelBtntext)
        {
            var ctx = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            AlertDialog.Builder alert = new AlertDialog.Builder(ctx);
            alert.SetTitle(title);
            alert.SetMessage(message);
            // Not cancelable, so only the two buttons below can close this dialog.
            alert.SetCancelable(false);
            // Both button handlers do nothing; AlertDialog closes itself after either click.
            alert.SetPositiveButton(okBtnText, (sender, args) => {
               
                return;
            });
            alert.SetNegativeButton(cancelBtntext, (sender, args)=>{

                    return;

            });
            alert.Create().Show();
        }
    }
}
