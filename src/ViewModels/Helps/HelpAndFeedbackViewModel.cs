/*
 * A view model with no state, commands or navigation, whose constructor does nothing.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

namespace QuanoDor.ViewModels.Helps
{
    public class HelpAndFeedbackViewModel : MvxViewModel
    {
        public HelpAndFeedbackViewModel()
        {
        }

    }
}
