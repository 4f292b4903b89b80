// Stand-in for the phone that hosts the app (the host's part, not the app's): one UI thread, the
// activity stack and its lifecycle, other apps opened over it, dialogs, permission and picker prompts,
// preferences, external storage, the network switch and logcat. Screen.cs prints it and takes commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using Environment = System.Environment;

namespace Device
{
    /// <summary>The UI thread: runs what is posted to it in order, and is its own SynchronizationContext.</summary>
    public sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;
        volatile bool _stopped;
        int _pending;
        long _lastRun = Environment.TickCount64;

        internal Looper(Action<Exception> crash)
        {
            _thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        if (!_stopped)
                            action();
                    }
                    catch (Exception e) { crash(e); }
                    finally
                    {
                        Interlocked.Exchange(ref _lastRun, Environment.TickCount64);
                        Interlocked.Decrement(ref _pending);
                    }
                }
            }) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsUiThread => Thread.CurrentThread == _thread;
        internal bool Stopped => _stopped;

        /// <summary>Once the app has quit, what is still posted to it is dropped.</summary>
        public void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            try
            {
                _queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                Interlocked.Decrement(ref _pending);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Posts the action after a delay; until then the thread counts as having work to do.</summary>
        public void PostDelayed(Action action, int delayMillis)
        {
            Interlocked.Increment(ref _pending);
            Task.Delay(delayMillis).ContinueWith(_ =>
            {
                Post(action);
                Interlocked.Decrement(ref _pending);
            });
        }

        /// <summary>Runs the action on the UI thread and waits for it; its exception is thrown here.</summary>
        public void Invoke(Action action)
        {
            if (IsUiThread)
            {
                action();
                return;
            }
            if (_stopped)
                throw new InvalidOperationException("the app has quit");
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Waits until the thread has had nothing to do, and no web request of the app (but the
        /// socket's polling) was under way, for quietMs; at most maxMs in all.
        /// </summary>
        internal void WaitQuiet(int quietMs, int maxMs)
        {
            long end = Environment.TickCount64 + maxMs, quietSince = Environment.TickCount64;
            while (Environment.TickCount64 < end && Environment.TickCount64 - quietSince < quietMs)
            {
                Thread.Sleep(10);
                if (Volatile.Read(ref _pending) > 0 || WebRequests.InFlight > 0)
                    quietSince = Environment.TickCount64;
                quietSince = Math.Max(quietSince, Interlocked.Read(ref _lastRun));
            }
        }

        /// <summary>Nothing more runs, not even what was posted already, as when a process ends.</summary>
        internal void Stop()
        {
            _stopped = true;
            _queue.CompleteAdding();
        }
    }

    /// <summary>Counts the web requests under way, as HttpClient reports them to its diagnostic listener.</summary>
    internal sealed class WebRequests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int _inFlight;
        static IDisposable _watching;

        internal static void Watch()
        {
            _watching = _watching ?? DiagnosticListener.AllListeners.Subscribe(new WebRequests());
        }

        public static int InFlight => Volatile.Read(ref _inFlight);

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key != "System.Net.Http.HttpRequestOut.Start" && e.Key != "System.Net.Http.HttpRequestOut.Stop")
                return;
            var request = (System.Net.Http.HttpRequestMessage)e.Value.GetType().GetProperty("Request").GetValue(e.Value);
            if (!request.RequestUri.AbsolutePath.StartsWith("/socket.io/"))
                Interlocked.Add(ref _inFlight, e.Key.EndsWith("Start") ? 1 : -1);
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }

    /// <summary>A prompt over the app: a picker answered with a path (null: cancelled) or a permission request.</summary>
    internal sealed class Prompt
    {
        public string Title;
        public Action<string> Pick;
        public Action<bool> Decide;
    }

    /// <summary>The app's preferences, one JSON file in the device's data folder.</summary>
    internal sealed class Prefs : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string _file;
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Prefs(string file)
        {
            _file = file;
            if (!File.Exists(file))
                return;
            foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                _values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.GetBoolean();
        }

        public string GetString(string key, string defValue)
        {
            return _values.TryGetValue(key, out var v) ? (string)v : defValue;
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return _values.TryGetValue(key, out var v) ? (bool)v : defValue;
        }

        public bool Contains(string key)
        {
            return _values.ContainsKey(key);
        }

        public ISharedPreferencesEditor Edit()
        {
            return this;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            _values[key] = value;
            return this;
        }

        public ISharedPreferencesEditor PutBoolean(string key, bool value)
        {
            _values[key] = value;
            return this;
        }

        public void Apply()
        {
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }
    }

    public sealed partial class Phone
    {
        static Dictionary<FieldInfo, object> _appStatics;
        readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        readonly HashSet<string> _granted, _deniedBefore = new HashSet<string>();
        readonly TextWriter _logcat;
        bool _quitting;

        Phone(Assembly app, string dataDir)
        {
            App = app;
            DataDir = Directory.CreateDirectory(dataDir).FullName;
            Storage = Directory.CreateDirectory(Path.Combine(DataDir, "sdcard")).FullName;
            _logcat = TextWriter.Synchronized(new StreamWriter(Path.Combine(DataDir, "logcat.txt"), true) { AutoFlush = true });
            Ui = new Looper(Crash);
            Res = new Resources(app);
            Prefs = new Prefs(Path.Combine(DataDir, "shared_prefs.json"));
            _granted = new HashSet<string>(File.Exists(GrantsFile) ? File.ReadAllLines(GrantsFile) : new string[0]);
            Presenter = new Presenter(this);
        }

        /// <summary>The phone the app runs on now.</summary>
        public static Phone Current { get; private set; }

        public Assembly App { get; }
        public string DataDir { get; }
        /// <summary>What crashed on the UI thread (on a real phone, the app would have died).</summary>
        public List<Exception> Crashes { get; } = new List<Exception>();
        /// <summary>The network switch.</summary>
        public bool Connected { get; set; } = true;
        /// <summary>The activity on top, if the app shows one.</summary>
        public Activity TopActivity => Activities.LastOrDefault();

        internal Looper Ui { get; }
        internal Resources Res { get; }
        internal Presenter Presenter { get; }
        internal Prefs Prefs { get; }
        internal string Storage { get; }
        internal Application Application { get; } = new Application();
        internal IBinder WindowToken { get; } = new Token();
        internal List<Activity> Activities { get; } = new List<Activity>();
        internal List<Intent> Opened { get; } = new List<Intent>();
        internal List<Dialog> Dialogs { get; } = new List<Dialog>();
        internal PopupWindow Popup { get; set; }
        internal (string Text, DateTime Until, Context Owner) Snack { get; set; }
        internal Prompt Pending { get; private set; }
        internal event Action<Activity> ActivityShown;
        string GrantsFile => Path.Combine(DataDir, "permissions.txt");

        /// <summary>
        /// Starts the app as a new process would: its statics as at first load, an empty IoC
        /// container, then its MainLauncher activity. The app's console output goes to logcat.
        /// </summary>
        public static Phone Start(Assembly app, string dataDir)
        {
            Current?.Quit();
            WebRequests.Watch();
            // The socket.io client polls with blocking calls; the phone has threads to spare for them.
            ThreadPool.GetMinThreads(out int workers, out int ports);
            ThreadPool.SetMinThreads(Math.Max(workers, 64), ports);
            ResetStatics(app);
            Mvx.Reset();
            var phone = Current = new Phone(app, dataDir);
            Console.SetOut(phone._logcat);
            phone.Ui.Invoke(() => phone.StartActivity(app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true), null));
            phone.Settle();
            return phone;
        }

        static void ResetStatics(Assembly app)
        {
            if (_appStatics != null)
            {
                foreach (var field in _appStatics)
                    field.Key.SetValue(null, field.Value);
                return;
            }
            _appStatics = new Dictionary<FieldInfo, object>();
            foreach (var type in app.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        _appStatics[field] = field.GetValue(null);
            }
        }

        /// <summary>Finishes every activity, top first, none shown again on the way, and stops the UI thread.</summary>
        public void Quit()
        {
            if (Ui.Stopped)
                return;
            Ui.Invoke(() =>
            {
                _quitting = true;
                while (TopActivity != null)
                    Finish(TopActivity);
            });
            Ui.Stop();
        }

        /// <summary>Runs app code on the UI thread, as the device's own calls do.</summary>
        public void Run(Action action)
        {
            Ui.Invoke(action);
            Settle();
        }

        internal void Settle()
        {
            Ui.WaitQuiet(150, 5000);
        }

        internal T Single<T>(Func<T> make)
        {
            if (!_singles.TryGetValue(typeof(T), out var single))
                _singles[typeof(T)] = single = make();
            return (T)single;
        }

        internal void Logcat(string level, string tag, string message)
        {
            _logcat.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level}/{tag}: {message}");
        }

        void Crash(Exception e)
        {
            Crashes.Add(e);
            Logcat("E", "AndroidRuntime", e.ToString());
        }

        bool Covered => Opened.Count > 0 || Pending != null;

        internal Activity StartActivity(Type type, IMvxViewModel viewModel)
        {
            var below = TopActivity;
            if (below != null)
                Pause(below);
            Logcat("I", "ActivityManager", "START " + type.Name);
            var activity = (Activity)Activator.CreateInstance(type);
            if (activity is IMvxView view)
                view.ViewModel = viewModel;
            Activities.Add(activity);
            activity.OnCreate(null);
            ActivityShown?.Invoke(activity);
            Resume(activity);
            if (below != null && below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                Finish(below);
            return activity;
        }

        void Resume(Activity activity)
        {
            if (activity.Resumed || activity.IsFinishing || activity != TopActivity || Covered)
                return;
            activity.Resumed = true;
            activity.OnResume();
            (activity as FragmentActivity)?.SupportFragmentManager.ResumeAll();
            ActivityShown?.Invoke(activity);
        }

        void Pause(Activity activity)
        {
            if (!activity.Resumed)
                return;
            activity.Resumed = false;
            (activity as FragmentActivity)?.SupportFragmentManager.PauseAll();
            activity.OnPause();
        }

        void ResumeTop()
        {
            if (TopActivity != null && !_quitting)
                Resume(TopActivity);
        }

        internal void Finish(Activity activity)
        {
            if (activity.IsFinishing)
                return;
            Logcat("I", "ActivityManager", "FINISH " + activity.GetType().Name);
            Pause(activity);
            activity.IsFinishing = true;
            Activities.Remove(activity);
            Dialogs.RemoveAll(d => d.Owner == activity);
            if (Popup?.ContentView?.Context == activity)
                Popup = null;
            (activity as FragmentActivity)?.SupportFragmentManager.DestroyAll();
            activity.OnDestroy();
            ResumeTop();
        }

        /// <summary>Another app (a viewer, the store, the settings page) opens over this one.</summary>
        internal void Open(Intent intent)
        {
            if (TopActivity != null)
                Pause(TopActivity);
            Opened.Add(intent);
            Logcat("I", "ActivityManager", "START " + intent);
        }

        internal void StartForResult(Activity activity, Intent intent, int requestCode)
        {
            if (intent.Action != Intent.ActionChooser)
            {
                Open(intent);
                return;
            }
            ShowPicker(intent.Title, path => activity.OnActivityResult(requestCode, path == null ? Result.Canceled : Result.Ok,
                path == null ? null : new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(path)) }));
        }

        /// <summary>A picker over the app; the answer is handed on before the app shows again.</summary>
        internal void ShowPicker(string title, Action<string> answer)
        {
            Pending = new Prompt { Title = title, Pick = answer };
            if (TopActivity != null)
                Pause(TopActivity);
        }

        internal bool IsGranted(string permission)
        {
            return _granted.Contains(permission);
        }

        /// <summary>Android explains a permission again once the user has denied it.</summary>
        internal bool ShowRationale(string permission)
        {
            return !IsGranted(permission) && _deniedBefore.Contains(permission);
        }

        /// <summary>
        /// Asks the user (Allow/Deny) for what is not granted yet; a permission the manifest does
        /// not declare is denied without asking.
        /// </summary>
        internal void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            void Answer() => activity.OnRequestPermissionsResult(requestCode, permissions,
                permissions.Select(p => IsGranted(p) ? Permission.Granted : Permission.Denied).ToArray());
            var asked = permissions.Where(p => !IsGranted(p) && Res.Permissions.Contains(p)).ToList();
            if (asked.Count == 0)
            {
                Ui.Post(Answer);
                return;
            }
            Pending = new Prompt
            {
                Title = "allow " + string.Join(", ", asked),
                Decide = allow =>
                {
                    if (allow)
                        _granted.UnionWith(asked);
                    else
                        _deniedBefore.UnionWith(asked);
                    File.WriteAllLines(GrantsFile, _granted);
                    Answer();
                }
            };
            Pause(activity);
        }

        /// <summary>Answers the prompt shown (picker: a path or null; permission: allow or not).</summary>
        void AnswerPrompt(string path, bool allow)
        {
            var prompt = Pending;
            Pending = null;
            if (prompt.Pick != null)
                prompt.Pick(path == null ? null : Path.GetFullPath(path));
            else
                prompt.Decide(allow);
            ResumeTop();
        }

        sealed class Token : IBinder
        {
        }
    }

    /// <summary>An activity or fragment that shows a view model.</summary>
    internal interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }
}
