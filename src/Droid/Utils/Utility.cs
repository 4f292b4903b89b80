/*
 * Static Android helpers. They download a file to external storage and open it in a viewer app,
 * request and check runtime permissions, and show a dialog that sends the user to the app's
 * settings page. A Picasso transformation crops images to a circle. downloadfile reuses an
 * existing file with the same name instead of downloading it again. It then calls
 * downloaducessfully, which builds a FileProvider content URI and a view intent with a MIME type
 * guessed from the file name.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Widget;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

using Square.Picasso;
using System;
using System.IO;
using System.Linq;
using System.Net;
using QuanoDor.Interfaces;

namespace QuanoDor.Droid.Utils
{
    public class Utility
    {
        /// <summary>
        /// The file must lie under a path exposed by the FileProvider whose authority is the
        /// package name plus ".provider"; otherwise GetUriForFile throws.
        /// </summary>
        public static void downloaducessfully(string filename, Android.Views.View v)
        {
            //For Specifying the location of the file  
            Android.Net.Uri imageAssetDirUri = FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.ApplicationContext.PackageName + ".provider", new Java.IO.File(filename));

            //Creating Intent for starting the photos or Gallery  
            var intent = new Intent(Intent.ActionView);

            intent.SetFlags(ActivityFlags.ClearTop);
            // SetFlags replaces instead of adding, so after this line the intent carries only the
            // read-permission grant. That grant lets the viewer app open the content URI.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);
            //Checking the MimeType of the File , because of Opening the exact file like- (photo/word/gif/pdf/ppt etc.)

            if (filename.Contains(".gif"))
            {
                // The branches match with Contains anywhere in the path and are tested in this
                // order, so the first match wins. For example, slides.pptx contains ".ppt" and
                // gets the PowerPoint type.
                intent.SetDataAndType(imageAssetDirUri, "image/gif");
            }
            else if (filename.Contains(".jpg") || filename.Contains(".jpeg") || filename.Contains(".png"))
            {
                // PNG files also match here and are labelled image/jpeg.
                intent.SetDataAndType(imageAssetDirUri, "image/jpeg");
            }
            else if (filename.Contains(".pdf"))
            {
                intent.SetDataAndType(imageAssetDirUri, "application/pdf");
            }
            else if (filename.Contains(".ppt") || filename.Contains(".pptx"))
            {
                intent.SetDataAndType(imageAssetDirUri, "application/vnd.ms-powerpoint");
            }
            else if (filename.Contains(".xls") || filename.Contains(".xlsx") || filename.Contains(".xlsv"))
            {
                intent.SetDataAndType(imageAssetDirUri, "application/vnd.ms-excel");
            }
            else if (filename.Contains(".txt"))
            {
                intent.SetDataAndType(imageAssetDirUri, "text/plain");
            }
            else
            {
                // A name matching none of the extensions above is offered as a generic image type.
                intent.SetDataAndType(imageAssetDirUri, "image/*");
            }
            //Starting File Reader Intent
            v.Context.StartActivity(intent);

        }
        /// <summary>
        /// The file name is the text after the last '/'. For example, a URL ending in /files/a.pdf
        /// saves to a.pdf at the root of external storage.
        /// </summary>
        public static void downloadfile(string loadURl, Android.Views.View v)
        {
            var ctx = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            string[] arr_string = loadURl.Split('/');
            string filename = arr_string.Last();
            WebClient client = new WebClient();
            string storagepath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            string fname = System.IO.Path.Combine(storagepath.ToString(), filename);
            // The handler is attached before the download starts, so a fast completion is not
            // missed. On error or cancellation it shows "Error" and writes nothing.
            client.DownloadDataCompleted += (s, e) =>
            {
                if (e.Cancelled || e.Error != null)
                {
                    Mvx.Resolve<ISnackbar>().Show("Error");
                    return;
                }
                var bytes = e.Result; // get the downloaded data  
                File.WriteAllBytes(fname, bytes);
                downloaducessfully(fname, v);


            };
            // An existing file with the same name is opened without downloading again, even if the
            // remote content has changed.
            if (!File.Exists(fname))
            {
                // The second argument is WebClient's user token, which is handed back in the
                // completion args. It does not tell WebClient where to save; the handler above
                // writes the file.
                client.DownloadDataAsync(new System.Uri(loadURl), fname);// start the content downloading thread
            }
            else
            {
                downloaducessfully(fname, v);
            }
        }

        /// <summary>
        /// Both branches send the same request for the single permission, and the result comes back
        /// to the activity under requestId.
        /// </summary>
        public static void requestPermission(AppCompatActivity activity, int requestId, string permission, bool finishActivity)
        {
            if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, permission))
            {
                ActivityCompat.RequestPermissions(activity, new String[] { permission }, requestId);

            }
            else
            {
                ActivityCompat.RequestPermissions(activity, new String[] { permission }, requestId);
            }
        }
        public static bool isPermissionGranted(Context context, String permission)
        {
            return ContextCompat.CheckSelfPermission(context, permission)
                    == Android.Content.PM.Permission.Granted;
        }
        /// <summary>
        /// Shown only when no rationale is due for write-storage permission. Ok opens this app's
        /// system details page so the user can grant the permission there.
        /// </summary>
        public static void showPermissionDialog(Activity context)
        {

            if (!ActivityCompat.ShouldShowRequestPermissionRationale(context, Android.Manifest.Permission.WriteExternalStorage))
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context, Resource.Style.AlertDialogCustom);
                builder.SetCancelable(true);
                builder.SetTitle("Permission");
                builder.SetMessage("Permission required to proceed.");
                builder.SetPositiveButton("Ok", (senderAlert, args) =>
                {
                    Intent intent = new Intent();
                    intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                    Android.Net.Uri uri = Android.Net.Uri.FromParts("package", context.PackageName, null);
                    intent.SetData(uri);
                    context.StartActivity(intent);

                });

                Dialog dialog = builder.Create();
                dialog.Show();



            }
        }
        /// <summary>
        /// Picasso transformation that crops the center square and draws it as a circle. For
        /// example, a 400x300 source gives size 300 with x=50 and y=0, and a circle centered at
        /// 150,150 with radius 145. The result is a 5-pixel margin inside the square.
        /// </summary>
        public class Circle : Java.Lang.Object, ITransformation
        {
            public Bitmap Transform(Bitmap source)
            {

                var size = System.Math.Min(source.Width, source.Height);

                var x = (source.Width - size) / 2;
                var y = (source.Height - size) / 2;

                var squaredBitmap = Bitmap.CreateBitmap(source, x, y, size, size);

                // CreateBitmap can return the same source object when the square covers the whole
                // image, so source is recycled only when a new bitmap was made.
                if (squaredBitmap != source)
                {
                    source.Recycle();
                }

                Bitmap bitmap = Bitmap.CreateBitmap(size, size, source.GetConfig());

                Canvas canvas = new Canvas(bitmap);
                Paint paint = new Paint();
                BitmapShader shader = new BitmapShader(squaredBitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
                paint.SetShader(shader);
                paint.AntiAlias = true;

                float r = size / 2f;
                canvas.DrawCircle(r, r, r - 5, paint);

                // When squaredBitmap is the source itself, this recycles the source. Picasso
                // expects the input to be recycled when a new bitmap is returned.
                squaredBitmap.Recycle();
                return bitmap;
            }

            /// <summary>
            /// Picasso uses this key to cache transformed results separately from untransformed
            /// ones.
            /// </summary>
            public string Key => "circle()";
        }
    }
}
