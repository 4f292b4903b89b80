using Android.Content;
using Android.Util;
using Android.Widget;

namespace QuanoDor.Droid.CustomControls
{
	/// <summary>
	/// The app's edit text, used in layouts under its full name.
	/// </summary>
	public class CustomEditText : EditText
	{
		public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
