using System.Threading.Tasks;
using MvvmCross.Core.Navigation;

namespace QuanoDor.ViewModels
{
    /// <summary>
    /// Host of the drawer menu and of the pages shown beside it (the chat room among them). Its
    /// counter runs while MainActivity shows.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        readonly IMvxNavigationService _navigationService;

        public MainViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public Task ShowMenu()
        {
            return _navigationService.Navigate<MenuViewModel>();
        }
    }
}
