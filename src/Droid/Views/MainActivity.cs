using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using MvvmCross.Droid.Support.V7.AppCompat;
using QuanoDor.ViewModels;

namespace QuanoDor.Droid.Views
{
	/// <summary>
	/// Holds the drawer menu, the toolbar and the pages of MainViewModel (the chat room among them).
	/// </summary>
	[Activity(Label = "QuanoDor")]
	public class MainActivity : MvxAppCompatActivity<MainViewModel>
	{
		public static readonly int PickImageId = 1000;

		/// <summary>
		/// Completed in OnActivityResult with the picked image, or null when none was picked.
		/// </summary>
		public TaskCompletionSource<Tuple<Stream, string>> PickImageTaskCompletionSource { set; get; }

		public DrawerLayout DrawerLayout { get; private set; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.activity_main);
			DrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
			SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
			if (bundle == null)
				ViewModel.ShowMenu();
		}

		protected override void OnResume()
		{
			base.OnResume();
			ViewModel.IsVisible(true);
		}

		protected override void OnPause()
		{
			base.OnPause();
			ViewModel.IsVisible(false);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ViewModel.KillMe();
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
		{
			base.OnActivityResult(requestCode, resultCode, intent);
			if (requestCode == PickImageId)
			{
				if (resultCode == Result.Ok && intent != null)
				{
					Android.Net.Uri uri = intent.Data;
					PickImageTaskCompletionSource.SetResult(Tuple.Create(ContentResolver.OpenInputStream(uri), uri.LastPathSegment));
				}
				else
				{
					PickImageTaskCompletionSource.SetResult(null);
				}
			}
		}

		/// <summary>
		/// The pages ask for permissions through this activity, so its answers are handed on to them.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			foreach (var fragment in SupportFragmentManager.Fragments)
			{
				fragment.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			}
		}
	}
}
