// The device's screen and console (the host's part): prints what is shown after each command and
// takes the commands a user would give: tap, type, select, ok, cancel, allow, deny, pick, scroll,
// home, back, network, wait, show and quit.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.Views;
using Environment = System.Environment;

namespace Device
{
    public sealed partial class Phone
    {
        /// <summary>
        /// Starts the app and runs the commands read from input, one a line, printing the screen
        /// after each.
        /// </summary>
        public static void RunConsole(Assembly app, string dataDir, TextReader input, TextWriter output)
        {
            var phone = Start(app, dataDir);
            output.WriteLine(phone.Screen());
            string line;
            while ((line = input.ReadLine()?.Trim()) != null && line != "quit")
            {
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                output.WriteLine("> " + line);
                output.WriteLine(phone.Do(line));
            }
            Current.Quit();
        }

        /// <summary>Carries out one command and gives the screen after it.</summary>
        public string Do(string line)
        {
            var words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1] : "", error = null;
            if (words[0] == "wait")
            {
                var end = DateTime.UtcNow.AddSeconds(15);
                while (!Screen().Contains(argument))
                {
                    if (DateTime.UtcNow > end)
                    {
                        error = "timed out waiting for " + argument;
                        break;
                    }
                    Thread.Sleep(50);
                }
            }
            else if (words[0] != "show")
            {
                try
                {
                    Ui.Invoke(() => Execute(words[0], argument));
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                Settle();
            }
            string screen = Screen();
            return error == null ? screen : "error: " + error + Environment.NewLine + screen;
        }

        void Execute(string command, string argument)
        {
            var words = argument.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "tap":
                    Tap(words[0], words.Length > 1 ? int.Parse(words[1]) : (int?)null);
                    break;
                case "type":
                    var edit = Shown<EditText>(words[0]);
                    if (!edit.Focusable || !edit.FocusableInTouchMode)
                        throw new InvalidOperationException(words[0] + " takes no typing");
                    // The new text replaces the old in one step, with one round of watcher calls,
                    // where typing on a device changes it a key at a time.
                    edit.Text = words.Length > 1 ? words[1] : "";
                    break;
                case "select":
                    var spinner = Shown<MvxSpinner>(words[0]);
                    var item = spinner.ItemsSource.Cast<object>().FirstOrDefault(i => i.ToString() == words[1]);
                    spinner.SelectedItem = item ?? throw new ArgumentException(words[1] + " is not offered");
                    break;
                case "ok":
                case "cancel":
                    if (Pending?.Pick != null && command == "cancel")
                        AnswerPrompt(null, false);
                    else
                        PressDialogButton(command == "ok" ? -1 : -2);
                    break;
                case "allow":
                case "deny":
                    if (Pending?.Decide == null)
                        throw new InvalidOperationException("no permission is asked");
                    AnswerPrompt(null, command == "allow");
                    break;
                case "pick":
                    if (Pending?.Pick == null)
                        throw new InvalidOperationException("no picker is open");
                    if (!File.Exists(argument))
                        throw new FileNotFoundException("no file " + argument);
                    AnswerPrompt(argument, true);
                    break;
                case "scroll":
                    Shown<RecyclerView>(words[0]).ScrollToTop();
                    break;
                case "home":
                    var toolbar = ShownViews().OfType<Toolbar>().FirstOrDefault(t => t.NavigationListener != null && t.NavigationIcon != 0)
                        ?? throw new InvalidOperationException("the toolbar has no navigation button");
                    toolbar.NavigationListener.OnClick(toolbar);
                    break;
                case "back":
                    Back();
                    break;
                case "network":
                    Connected = argument == "on";
                    break;
                default:
                    throw new ArgumentException("unknown command " + command);
            }
        }

        void Tap(string name, int? row)
        {
            int id = Res.Find("Id", name);
            var view = ShownViews().FirstOrDefault(v => v.Id == id);
            if (view == null)
            {
                var item = OptionsMenu()?.Items.FirstOrDefault(i => i.ItemId == id) ?? throw new InvalidOperationException(name + " is not shown");
                var activity = TopActivity;
                if (!activity.OnOptionsItemSelected(item))
                    ((FragmentActivity)activity).SupportFragmentManager.Fragments.Where(f => f.HasOptionsMenu).Any(f => f.OnOptionsItemSelected(item));
                return;
            }
            // The click goes through whether or not the view would be enabled or clickable on a
            // device, as views here have no such state.
            if (row == null)
                view.PerformClick();
            else if (view is MvxListView list)
                list.Tap(row.Value);
            else if (view is RecyclerView recycler)
                recycler.Holders[row.Value].ItemView.PerformClick();
            else if (view is NavigationView navigation)
                navigation.Select(row.Value);
            else
                throw new InvalidOperationException(name + " has no rows");
        }

        T Shown<T>(string name) where T : View
        {
            int id = Res.Find("Id", name);
            return ShownViews().OfType<T>().FirstOrDefault(v => v.Id == id) ?? throw new InvalidOperationException(name + " is not shown");
        }

        /// <summary>What a tap can reach: the popup, else the activity's views, an open drawer's first.</summary>
        System.Collections.Generic.IEnumerable<View> ShownViews()
        {
            if (Popup != null)
                return Tree(Popup.ContentView);
            if (Covered || TopActivity == null || Dialogs.Any(d => d.Owner == TopActivity))
                return Enumerable.Empty<View>();
            return Tree(TopActivity.Content);
        }

        static System.Collections.Generic.IEnumerable<View> Tree(View view)
        {
            if (view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            var children = (view as ViewGroup)?.Children.ToList() ?? new System.Collections.Generic.List<View>();
            if (view is DrawerLayout drawer)
                children = drawer.Open ? children.Skip(1).Concat(children.Take(1)).ToList() : children.Take(1).ToList();
            foreach (var child in children)
                foreach (var shown in Tree(child))
                    yield return shown;
        }

        void PressDialogButton(int which)
        {
            var dialog = Dialogs.LastOrDefault(d => d.Owner == TopActivity && d.Buttons.Count > 0)
                ?? throw new InvalidOperationException("no dialog with buttons is shown");
            var button = dialog.Buttons.FirstOrDefault(b => b.Which == which);
            if (button.Click == null)
                throw new InvalidOperationException("the dialog has no such button");
            button.Click();
        }

        void Back()
        {
            if (Pending != null)
            {
                AnswerPrompt(null, false);
                return;
            }
            if (Opened.Count > 0)
            {
                Opened.RemoveAt(Opened.Count - 1);
                ResumeTop();
                return;
            }
            var top = TopActivity;
            var dialog = Dialogs.LastOrDefault(d => d.Owner == top);
            var drawer = top == null ? null : Tree(top.Content).OfType<DrawerLayout>().FirstOrDefault(d => d.Open);
            if (Popup != null)
                Popup.Dismiss();
            else if (dialog != null)
            {
                if (dialog.Cancelable)
                    dialog.Dismiss();
            }
            else if (drawer != null)
                drawer.CloseDrawers();
            else
                top?.OnBackPressed();
        }

        /// <summary>The options menu of the top activity and its fragments, when it has an action bar.</summary>
        Menu OptionsMenu()
        {
            if (!(TopActivity is AppCompatActivity activity) || activity.ActionBarToolbar == null)
                return null;
            // A new menu is built and OnCreateOptionsMenu called on every call, unlike Android,
            // which keeps the menu until it is invalidated, so state the app sets on its items
            // between calls is lost.
            var menu = new Menu();
            activity.OnCreateOptionsMenu(menu);
            foreach (var fragment in activity.SupportFragmentManager.Fragments.Where(f => f.HasOptionsMenu && f.View != null))
                fragment.OnCreateOptionsMenu(menu, new MenuInflater(activity));
            return menu;
        }

        /// <summary>What the screen shows now.</summary>
        public string Screen()
        {
            var text = new StringBuilder();
            Ui.Invoke(() => Describe(text));
            return text.ToString();
        }

        void Describe(StringBuilder text)
        {
            var top = TopActivity;
            if (Opened.Count > 0)
                text.AppendLine("== opened: " + Opened.Last() + " ==");
            else if (top == null)
                text.AppendLine("== (no app screen) ==");
            else
            {
                text.AppendLine("== " + top.GetType().Name + " ==");
                Print(text, top.Content, 0);
                var menu = OptionsMenu();
                if (menu?.Items.Count > 0)
                    text.AppendLine("menu: " + string.Join(", ", menu.Items.Select(i => Res.Name(i.ItemId) + " '" + i.Title + "'")));
                if (Popup != null)
                {
                    text.AppendLine("popup:");
                    Print(text, Popup.ContentView, 1);
                }
                foreach (var dialog in Dialogs.Where(d => d.Owner == top))
                    text.AppendLine(dialog is ProgressDialog ? "progress: " + dialog.Message
                        : "dialog: " + dialog.Title + ": " + dialog.Message + string.Concat(dialog.Buttons.Select(b => $" [{(b.Which == -1 ? "ok" : "cancel")}: {b.Text}]")));
            }
            if (Pending != null)
                text.AppendLine("prompt: " + Pending.Title + (Pending.Pick != null ? " (pick PATH / cancel)" : " (allow / deny)"));
            if (Snack.Until > DateTime.UtcNow && Snack.Owner == top && Opened.Count == 0)
                text.AppendLine("snackbar: " + Snack.Text);
            if (!Connected)
                text.AppendLine("network: off");
            foreach (var crash in Crashes)
                text.AppendLine("crash: " + crash.GetType().Name + ": " + crash.Message);
        }

        void Print(StringBuilder text, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            string pad = new string(' ', depth * 2);
            string id = view.Id > 0 && view.Id != Android.Resource.Id.Content ? Res.Name(view.Id) + " " : "";
            string kind = id + view.GetType().Name;
            switch (view)
            {
                case DrawerLayout drawer:
                    Print(text, drawer.Children[0], depth);
                    if (drawer.Open)
                    {
                        text.AppendLine(pad + "drawer:");
                        drawer.Children.Skip(1).ToList().ForEach(v => Print(text, v, depth + 1));
                    }
                    break;
                case NavigationView navigation:
                    text.AppendLine(pad + kind);
                    Print(text, navigation.Header, depth + 1);
                    for (int i = 0; i < navigation.Menu.Size(); i++)
                        text.AppendLine($"{pad}  [{i}] {navigation.Menu.GetItem(i).Title}{(navigation.Menu.GetItem(i).IsChecked ? " (checked)" : "")}");
                    break;
                case Toolbar toolbar:
                    text.AppendLine($"{pad}{kind} '{toolbar.Title}'{(toolbar.NavigationIcon != 0 ? " nav " + Res.Name(toolbar.NavigationIcon) : "")}");
                    break;
                case MvxListView list:
                    text.AppendLine(pad + kind);
                    for (int i = 0; i < list.ChildCount; i++)
                        text.AppendLine($"{pad}  [{i}] {Row(list.GetChildAt(i))}");
                    break;
                case RecyclerView recycler:
                    text.AppendLine(pad + kind);
                    var layout = (LinearLayoutManager)recycler.GetLayoutManager();
                    for (int i = layout.FindFirstVisibleItemPosition(); i >= 0 && i <= layout.FindLastVisibleItemPosition() && i < recycler.Holders.Count; i++)
                        text.AppendLine($"{pad}  [{i}] {Row(recycler.Holders[i].ItemView)}");
                    break;
                case MvxSpinner spinner:
                    text.AppendLine($"{pad}{kind} '{spinner.SelectedItem}'");
                    break;
                case TextView label:
                    if (id.Length > 0 || label.Text.Length > 0)
                        text.AppendLine($"{pad}{(id.Length > 0 ? kind + " " : "")}'{label.Text}'{(label.Text.Length == 0 && label.Hint != null ? " (" + label.Hint + ")" : "")}");
                    break;
                case ImageView image:
                    if (id.Length > 0)
                        text.AppendLine($"{pad}{kind} {Image(image)}");
                    break;
                case ViewGroup group:
                    if (id.Length > 0)
                        text.AppendLine(pad + kind);
                    group.Children.ForEach(v => Print(text, v, depth + (id.Length > 0 ? 1 : 0)));
                    break;
                default:
                    if (id.Length > 0)
                        text.AppendLine(pad + kind);
                    break;
            }
        }

        /// <summary>A list row: the texts and images it shows, in order.</summary>
        string Row(View row)
        {
            return string.Join(" | ", Tree(row).Select(v => v is TextView t ? t.Text : v is ImageView i ? Image(i) : "").Where(s => s.Length > 0));
        }

        string Image(ImageView image)
        {
            if (image.Picture != null)
                return image.Picture.StartsWith("!") ? "picture failed " + image.Picture.Substring(1) : "picture " + image.Picture;
            return image.ImageResource != 0 ? Res.Name(image.ImageResource) : "";
        }
    }
}
