// Stand-ins for the plugins the app uses: Acr.UserDialogs (confirm dialogs), Xam.Plugin.Connectivity,
// Xam.Plugin.FilePicker, Plugin.CurrentActivity and Square.Picasso (images loaded over HTTP).
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Device;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; private set; }

        public static void Init(Func<Activity> topActivityFactory)
        {
            Instance = new ActivityDialogs(topActivityFactory);
        }

        class ActivityDialogs : IUserDialogs
        {
            readonly Func<Activity> _topActivity;

            public ActivityDialogs(Func<Activity> topActivity)
            {
                _topActivity = topActivity;
            }

            /// <summary>A dialog on the top activity; true when OK is pressed, false on Cancel.</summary>
            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
            {
                // The cancellation token is ignored here, whereas Acr.UserDialogs closes the
                // dialog when the token is cancelled.
                var answer = new TaskCompletionSource<bool>();
                var dialog = new AlertDialog.Builder(_topActivity())
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetCancelable(false)
                    .SetPositiveButton(okText ?? "Ok", (s, e) => answer.SetResult(true))
                    .SetNegativeButton(cancelText ?? "Cancel", (s, e) => answer.SetResult(false))
                    .Create();
                Phone.Current.Ui.Post(dialog.Show);
                return answer.Task;
            }
        }
    }
}

namespace Plugin.Connectivity
{
    public class Connectivity
    {
        /// <summary>The device's network switch.</summary>
        public bool IsConnected => Phone.Current.Connected;
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public FileData(string filePath)
        {
            FileName = Path.GetFileName(filePath);
            DataArray = File.ReadAllBytes(filePath);
        }

        public byte[] DataArray { get; }
        public string FileName { get; }
    }
}

namespace Plugin.FilePicker
{
    using Plugin.FilePicker.Abstractions;

    public class FilePicker
    {
        /// <summary>The device's file picker; null when the user cancels it.</summary>
        public Task<FileData> PickFile()
        {
            var picked = new TaskCompletionSource<FileData>();
            Phone.Current.ShowPicker("Select file", path => picked.SetResult(path == null ? null : new FileData(path)));
            return picked.Task;
        }
    }

    public static class CrossFilePicker
    {
        public static FilePicker Current { get; } = new FilePicker();
    }
}

namespace Plugin.CurrentActivity
{
    public class CurrentActivity
    {
        public Activity Activity { get; set; }

        /// <summary>Starts from the given activity, then follows every activity created or resumed.</summary>
        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
            Phone.Current.ActivityShown += a => Activity = a;
        }
    }

    public static class CrossCurrentActivity
    {
        /// <summary>One per start of the app.</summary>
        public static CurrentActivity Current => Phone.Current.Single(() => new CurrentActivity());
    }
}

namespace Square.Picasso
{
    using Android.Graphics;

    public interface ITransformation
    {
        Bitmap Transform(Bitmap source);
        string Key { get; }
    }

    public class Picasso
    {
        static readonly HttpClient Http = new HttpClient();

        Picasso()
        {
        }

        public static Picasso With(Context context)
        {
            return new Picasso();
        }

        public RequestCreator Load(string path)
        {
            return new RequestCreator(path);
        }

        public class RequestCreator
        {
            readonly string _url;

            internal RequestCreator(string url)
            {
                _url = url;
            }

            /// <summary>
            /// NoFade changes nothing here, unlike Picasso, where it turns off the fade-in of the
            /// loaded image.
            /// </summary>
            public RequestCreator NoFade()
            {
                return this;
            }

            /// <summary>Fetches the picture, then shows it in the view on the UI thread.</summary>
            public void Into(ImageView target)
            {
                var ui = Phone.Current.Ui;
                // The downloaded bytes are never decoded: Picture is set to the URL, prefixed with
                // ! when the download fails, whereas Picasso decodes the image and shows it in the
                // view.
                Http.GetByteArrayAsync(_url).ContinueWith(t => ui.Post(() => target.Picture = (t.IsFaulted ? "!" : "") + _url));
            }
        }
    }
}
