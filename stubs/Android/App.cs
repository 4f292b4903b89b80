// Stand-in for Xamarin.Android's core types (Android.App, Android.Content, Android.OS, Android.Net and
// the other small namespaces the app names). Lifecycle, storage and intents are the device's
// (Device.Phone) work; these classes hand on to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Device;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    /// <summary>Android's own resource ids.</summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 16908290;
        }
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    public class Application : Context
    {
        /// <summary>The running app's application context.</summary>
        public static Context Context => Phone.Current.Application;
    }

    /// <summary>
    /// A screen. The device calls its lifecycle methods; its views hang under a content frame
    /// whose id is Android.Resource.Id.Content.
    /// </summary>
    public class Activity : Context
    {
        internal readonly FrameLayoutRoot Content;
        internal bool Resumed;

        public Activity()
        {
            Content = new FrameLayoutRoot(this);
        }

        public bool IsFinishing { get; internal set; }
        /// <summary>
        /// This stub always returns null, unlike Android, which returns the view that has focus, or
        /// null when none has.
        /// </summary>
        public View CurrentFocus => null;

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void SetContentView(int layoutResId)
        {
            SetContentView(LayoutInflater.From(this).Inflate(layoutResId, null));
        }

        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return Content.FindViewById(id);
        }

        public void Finish()
        {
            Phone.Current.Finish(this);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.Current.StartForResult(this, intent, requestCode);
        }
    }

    /// <summary>The frame every activity's layout is put in.</summary>
    internal sealed class FrameLayoutRoot : Android.Widget.FrameLayout
    {
        public FrameLayoutRoot(Context context) : base(context, null)
        {
            Id = Android.Resource.Id.Content;
        }
    }

    /// <summary>A window over the owner activity, shown by the device until dismissed.</summary>
    public class Dialog
    {
        internal readonly Context Owner;
        internal bool Cancelable = true;
        internal string Title, Message;
        internal readonly List<(int Which, string Text, Action Click)> Buttons = new List<(int, string, Action)>();

        public Dialog(Context context)
        {
            Owner = context;
        }

        public bool IsShowing => Phone.Current.Dialogs.Contains(this);

        public void Show()
        {
            if (!IsShowing)
                Phone.Current.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            Phone.Current.Dialogs.Remove(this);
        }
    }

    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context)
        {
        }

        public class Builder
        {
            readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            /// <summary>
            /// This stub ignores the theme id, while Android builds the dialog with that theme.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context)
            {
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                _dialog.Cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return AddButton(text, handler, -1);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return AddButton(text, handler, -2);
            }

            Builder AddButton(string text, EventHandler<DialogClickEventArgs> handler, int which)
            {
                var dialog = _dialog;
                dialog.Buttons.Add((which, text, () =>
                {
                    dialog.Dismiss();
                    handler?.Invoke(dialog, new DialogClickEventArgs(which));
                }));
                return this;
            }

            public AlertDialog Create()
            {
                // In this stub every call returns the same dialog, while Android's Create makes a
                // new AlertDialog each time.
                return _dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
            // This stub makes a progress dialog not cancelable from the start; on Android it stays
            // cancelable until SetCancelable(false) is called.
            Cancelable = false;
        }

        public void SetMessage(string message)
        {
            Message = message;
        }
    }
}

namespace Android.Content
{
    /// <summary>
    /// Base of activities and the application. Intents for other apps are shown by the device as
    /// opened over the app.
    /// </summary>
    public abstract class Context
    {
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";

        public Context ApplicationContext => Phone.Current.Application;
        public string PackageName => Phone.Current.Res.Package;
        public PackageManager PackageManager { get; } = new PackageManager();
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public void StartActivity(Intent intent)
        {
            Phone.Current.Open(intent);
        }

        public object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
                return LayoutInflater.From(this);
            // This stub returns null for any other service name, unlike Android, which also serves
            // managers such as connectivity or notification.
            return name == InputMethodService ? new InputMethodManager() : null;
        }
    }

    public class ContentResolver
    {
        /// <summary>Reads what a file uri (as pickers give) points at.</summary>
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            // This stub only opens the uri's path as a local file, so content uris do not resolve,
            // while Android's resolver asks the provider that owns the uri.
            return File.OpenRead(uri.Path);
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        /// <summary>
        /// This stub drops the button index, while Xamarin's class keeps it as Which.
        /// </summary>
        public DialogClickEventArgs(int which)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        ClearTop = 67108864
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionChooser = "android.intent.action.CHOOSER";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; internal set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        internal Intent Target { get; private set; }
        internal string Title { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser) { Target = target, Title = title };
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public override string ToString()
        {
            return string.Join(" ", new[] { Action?.Split('.').Last(), Data?.ToString(), Type }.Where(s => s != null));
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        void Apply();
    }
}

namespace Android.Content.Res
{
    public class ColorStateList
    {
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }

    public class PackageInfo
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager
    {
        /// <summary>Only this app is installed; its versionName comes from the manifest.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // This stub ignores flags and throws ArgumentException, where Android throws
            // PackageManager.NameNotFoundException.
            if (packageName != Phone.Current.Res.Package)
                throw new ArgumentException("NameNotFoundException: " + packageName);
            return new PackageInfo { VersionName = Phone.Current.Res.VersionName };
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public interface IBinder
    {
    }

    public enum BuildVersionCodes
    {
        JellyBean = 16,
        O = 26
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This stub always reports O, while Android reports the running device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
        }
    }

    public static class Environment
    {
        /// <summary>The device's external storage: a folder of its data folder.</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Phone.Current.Storage);
    }

    /// <summary>Posts work to the UI thread it was made on.</summary>
    public class Handler
    {
        readonly Looper _looper = Phone.Current.Ui;

        public bool PostDelayed(Action action, long delayMillis)
        {
            _looper.PostDelayed(action, (int)delayMillis);
            // This stub always returns true, while Android returns false when the message could
            // not be queued, for example when the looper is quitting.
            return true;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string _uri;

        Uri(string uri)
        {
            _uri = uri;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            return new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        public string Path => System.Uri.UnescapeDataString(new System.Uri(_uri).AbsolutePath);
        public string LastPathSegment => Path.Split('/').LastOrDefault(s => s.Length > 0);

        public override string ToString()
        {
            return _uri;
        }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
}

namespace Android.Runtime
{
    /// <summary>The Java name a class is registered under; nothing is registered on this device.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// On Android this rewrites library resource ids at run time; this app's ids are final,
        /// so there is nothing to rewrite.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    /// <summary>The attributes a layout gives a view.</summary>
    public interface IAttributeSet
    {
        string GetAttributeValue(string name);
    }

    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            Phone.Current?.Logcat("D", tag, msg);
            // This stub returns 0, while Android returns the number of bytes written.
            return 0;
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        /// <summary>One preferences file for the whole app, kept in the device's data folder.</summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            return Phone.Current.Prefs;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    /// <summary>The device has no soft keyboard, so hiding it only answers whether a window was named.</summary>
    public class InputMethodManager
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return windowToken != null;
        }
    }
}
