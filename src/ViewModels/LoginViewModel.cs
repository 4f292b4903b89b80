using System.Collections.Generic;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using QuanoDor.Helpers;
using QuanoDor.Interfaces;

namespace QuanoDor.ViewModels
{
    /// <summary>
    /// Login screen. The name, password and user type are stored before LoginHelper signs in with
    /// them, so a later start can sign in again without this screen.
    /// </summary>
    public class LoginViewModel : MvxViewModel
    {
        readonly IMvxNavigationService _navigationService;

        /// <summary>
        /// True once a sign-in was started here; LoginHelper then goes on to the mentor list itself.
        /// </summary>
        public static bool IsFromLogin;

        public string UserName { get; set; }
        public string Password { get; set; }
        public List<string> UserTypes { get; } = new List<string> { "user", "mentor" };
        public string UserType { get; set; }
        public MvxCommand LoginCommand { get; }

        public LoginViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
            LoginCommand = new MvxCommand(Login);
        }

        void Login()
        {
            ISnackbar snackbar = Mvx.Resolve<ISnackbar>();
            if (string.IsNullOrWhiteSpace(UserName))
            {
                snackbar.Show(Constants.BlankUserNameMsg);
            }
            else if (string.IsNullOrWhiteSpace(Password))
            {
                snackbar.Show(Constants.BlankPasswordMsg);
            }
            else
            {
                ISharedPref pref = Mvx.Resolve<ISharedPref>();
                pref.PutString(Constants.UserName, UserName);
                pref.PutString(Constants.Password, Password);
                pref.PutString(Constants.UserType, UserType);
                IsFromLogin = true;
                new LoginHelper(_navigationService).RequestLoginService();
            }
        }
    }
}
