using Android.App;
using Android.OS;
using MvvmCross.Droid.Support.V7.AppCompat;
using QuanoDor.ViewModels;

namespace QuanoDor.Droid.Views
{
	/// <summary>
	/// User name, password, user type and the login button, bound to LoginViewModel.
	/// </summary>
	[Activity(Label = "Login")]
	public class LoginView : MvxAppCompatActivity<LoginViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.login_view);
		}
	}
}
