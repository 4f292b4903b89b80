using Android.App;
using Android.OS;
using MvvmCross.Droid.Views;
using Plugin.CurrentActivity;

namespace QuanoDor.Droid
{
	/// <summary>
	/// The launcher: runs Setup, then the app start shows the login screen or the mentor list.
	/// </summary>
	[Activity(Label = "QuanoDor", MainLauncher = true, NoHistory = true)]
	public class SplashScreen : MvxSplashScreenActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			// The current-activity plugin must know an activity before SharedPrefHelper is built.
			CrossCurrentActivity.Current.Init(this, bundle);
			base.OnCreate(bundle);
		}
	}
}
