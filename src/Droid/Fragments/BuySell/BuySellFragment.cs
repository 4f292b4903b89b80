using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using QuanoDor.Droid.Fragments.Base;
using QuanoDor.ViewModels;

namespace QuanoDor.Droid.Fragments.BuySell
{
	/// <summary>
	/// The buy/sell form, shown over the chat room; closing it brings the chat room back, which
	/// then sends the trade idea.
	/// </summary>
	[MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
	[Register("QuanoDor.Droid.Fragments.BuySell")]
	public class BuySellFragment : BaseFragment<BuySellViewModel>
	{
		protected override int FragmentId => Resource.Layout.buy_sell_view;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ShowBackArrow = true;
			Title = "Buy / Sell";
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}
}
