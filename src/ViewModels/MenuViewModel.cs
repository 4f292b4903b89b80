using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using QuanoDor.Helpers;
using QuanoDor.Interfaces;

namespace QuanoDor.ViewModels
{
    /// <summary>
    /// The drawer: the signed-in user's initials and the logout.
    /// </summary>
    public class MenuViewModel : MvxViewModel
    {
        readonly IMvxNavigationService _navigationService;

        public MvxCommand LogoutCommand { get; }

        public MenuViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
            LogoutCommand = new MvxCommand(Logout);
        }

        /// <summary>
        /// From the stored profile's first and last name.
        /// </summary>
        public string Initials
        {
            get
            {
                JObject profile = JObject.Parse(Mvx.Resolve<ISharedPref>().GetString(Constants.UserProfileKey));
                return Utility.getInitials(((string)profile["firstname"] + " " + (string)profile["lastname"]).Trim());
            }
        }

        /// <summary>
        /// Clears the login flag, so the next start shows the login screen too.
        /// </summary>
        async void Logout()
        {
            Mvx.Resolve<ISharedPref>().PutBool(Constants.IsLoginKey, false);
            await _navigationService.Navigate<LoginViewModel>();
        }
    }
}
