using Android.Content;
using Android.Util;
using Android.Widget;

namespace QuanoDor.Droid.CustomControls
{
	/// <summary>
	/// The app's text view, used in layouts under its full name.
	/// </summary>
	public class CustomTextView : TextView
	{
		public CustomTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
