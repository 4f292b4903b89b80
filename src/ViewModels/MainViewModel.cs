using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

namespace QuanoDor.ViewModels
{
    /// <summary>
    /// Host of the drawer menu and of the pages shown beside it (the chat room among them).
    /// </summary>
    public class MainViewModel : MvxViewModel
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
