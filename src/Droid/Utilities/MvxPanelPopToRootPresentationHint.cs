/*
 * Empty MvvmCross presentation hint that carries no data, only its type.
 */
using MvvmCross.Core.ViewModels;

namespace QuanoDor.Droid.Utilities
{
	public class MvxPanelPopToRootPresentationHint : MvxPresentationHint
	{
	}
}
