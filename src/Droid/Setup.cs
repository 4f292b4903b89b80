using Acr.UserDialogs;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using QuanoDor.Droid.Helpers;
using QuanoDor.Interfaces;

namespace QuanoDor.Droid
{
	/// <summary>
	/// Creates App and registers the Android helpers behind the app's interfaces. They are built on
	/// first use, when an activity is current.
	/// </summary>
	public class Setup : MvxAndroidSetup
	{
		public Setup(Context applicationContext) : base(applicationContext)
		{
		}

		protected override IMvxApplication CreateApp()
		{
			return new App();
		}

		protected override void InitializeLastChance()
		{
			base.InitializeLastChance();
			UserDialogs.Init(() => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity);
			Mvx.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
			Mvx.LazyConstructAndRegisterSingleton<ISharedPref, SharedPrefHelper>();
			Mvx.LazyConstructAndRegisterSingleton<ISnackbar, SnackbarMessage>();
			Mvx.LazyConstructAndRegisterSingleton<IImgPicker, ImgPickerHelper>();
			Mvx.LazyConstructAndRegisterSingleton<IProgressDialogue, ProgressDialogueHelper>();
		}
	}
}
