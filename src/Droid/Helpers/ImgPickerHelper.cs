/*
 * Opens the system gallery chooser from the current MainActivity and returns a task for the picked
 * image as a stream and a string. The task completes only when something sets a result on
 * MainActivity.PickImageTaskCompletionSource, so this helper starts the pick and hands its
 * completion over to that activity.
 */
using System;
using System.Threading.Tasks;
using QuanoDor.Interfaces;
using System.IO;
using Android.Content;
using Android.Provider;
using QuanoDor.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

namespace QuanoDor.Droid.Helpers
{
	public class ImgPickerHelper : IImgPicker
	{
		public Task<Tuple<Stream, string>> GetImageStreamAsync()
		{
          

            // Create an intent to start the Image Gallery activity
            var imageIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
           

            // The as cast gives null when the top activity is not MainActivity.
            var mainActivity =  Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as MainActivity;
            mainActivity.StartActivityForResult(
                Intent.CreateChooser(imageIntent, "Select Picture"), MainActivity.PickImageId);

            // A new completion source is created on each call and replaces any earlier pending
            // one.
            mainActivity.PickImageTaskCompletionSource = new TaskCompletionSource<Tuple<Stream, string>>();

            return mainActivity.PickImageTaskCompletionSource.Task;
        }
	}
}
