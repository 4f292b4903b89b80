/*
 * Shows a white-on-dark snackbar on the top activity's content view for ISnackbar callers. The
 * white text comes from a color span over the whole message, and the snackbar stays for 3000
 * milliseconds.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using QuanoDor.Interfaces;

namespace QuanoDor.Droid.Helpers
{
	public class SnackbarMessage :ISnackbar
	{
		public void Show(string msg)
		{

            var ctx = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            // The ?. gives null when MvvmCross has no current activity.
            var view = ctx?.FindViewById<View>(Android.Resource.Id.Content);
            var textString = new SpannableString(msg);
			textString.SetSpan(new ForegroundColorSpan(Color.White), 0, msg.Length, SpanTypes.ExclusiveExclusive);
			// The int argument is a custom duration in milliseconds, not one of the LENGTH
			// constants.
			var snackbar = Snackbar.Make(view, textString, 3000);
		
			snackbar.View.SetBackgroundColor(new Color(39,39,39));
			snackbar.Show();

		}
	}
}
