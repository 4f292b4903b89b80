/*
 * A view model with no state or commands; its constructor is empty.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

namespace QuanoDor.ViewModels.Settings
{
    public class SettingsViewModel : MvxViewModel
    {
        public SettingsViewModel()
        {
        }

    }
}
