/*
 * Starts the MvvmCross app: every creatable type whose name ends in "Service" is registered as a
 * lazy singleton under its interfaces, and a stored login flag picks the first screen.
 */
using MvvmCross.Core;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;

namespace QuanoDor
{
    public class App : MvxApplication
    {
        #region Fields
        /// <summary>
        /// Static flags shared app-wide; the mentor-list start path sets isNeedToCallWs to true
        /// again before showing that screen.
        /// </summary>
        public static bool isNeedToCallWs = true;
        public static bool isDialogOpen = false;
        #endregion
        public App()
        {
            #region IoC
            this.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();
            RegisterAppStart(new CustomAppStart());
            #endregion
        }
    }

    public class CustomAppStart : MvxNavigatingObject, IMvxAppStart
    {
        #region Mvx IOC

        public void Start(object hint = null)
        {
            QuanoDor.Interfaces.ISharedPref sharedPref = MvvmCross.Platform.Mvx.Resolve<QuanoDor.Interfaces.ISharedPref>();
            // Only a stored IsLoginKey that is true opens the mentor list; a missing key or a
            // false value both lead to the login screen.
            if (sharedPref.IsContains("IsLoginKey"))
            {
                if (sharedPref.GetBool("IsLoginKey"))
                {
                    InvokeOnMainThread(() => {
                        App.isNeedToCallWs = true;
                        ShowViewModel<QuanoDor.ViewModels.MentorListViewModel>();
                    });
                }
                else
                {
                    ShowViewModel<QuanoDor.ViewModels.LoginViewModel>();
                }
            }
            else
            {
                ShowViewModel<QuanoDor.ViewModels.LoginViewModel>();
            }
        }

        #endregion
    }
}
