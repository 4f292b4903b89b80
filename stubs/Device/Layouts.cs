// The device's resource handling (the host's part): the app's Resource ids by name, layouts and menus
// read from Resources/, colours, the manifest, and the MvxBind bindings of inflated views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Xml.Linq;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;

namespace Device
{
    internal sealed class Resources
    {
        readonly Dictionary<string, Dictionary<string, int>> _ids = new Dictionary<string, Dictionary<string, int>>();
        readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        readonly Dictionary<int, XElement> _xml = new Dictionary<int, XElement>();
        readonly Dictionary<string, int> _colors = new Dictionary<string, int>();
        readonly string _dir;

        public Resources(Assembly app)
        {
            var resource = app.GetTypes().Single(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            foreach (var kind in resource.GetNestedTypes())
            {
                var ids = _ids[kind.Name] = new Dictionary<string, int>();
                foreach (var field in kind.GetFields().Where(f => f.IsLiteral))
                    _names[ids[field.Name] = (int)field.GetRawConstantValue()] = field.Name;
            }
            string root = Path.GetDirectoryName(app.Location);
            _dir = Path.Combine(root, "Resources");
            foreach (var file in Directory.GetFiles(Path.Combine(_dir, "values"), "*.xml"))
                foreach (var color in XDocument.Load(file).Root.Elements("color"))
                    _colors[(string)color.Attribute("name")] = Convert.ToInt32(color.Value.Trim().TrimStart('#').PadLeft(8, 'F'), 16);
            var manifest = XDocument.Load(Path.Combine(root, "AndroidManifest.xml")).Root;
            Package = (string)manifest.Attribute("package");
            VersionName = Attr(manifest, "versionName");
            Permissions = manifest.Elements("uses-permission").Select(e => Attr(e, "name")).ToList();
            Authorities = manifest.Descendants("provider").Select(e => Attr(e, "authorities")).ToList();
        }

        public string Package { get; }
        public string VersionName { get; }
        public List<string> Permissions { get; }
        public List<string> Authorities { get; }

        /// <summary>An attribute by its name, whatever its namespace (android:, app:, local:).</summary>
        public static string Attr(XElement element, string name)
        {
            return (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
        }

        /// <summary>The id of "@kind/name", "@+id/name" or "name"; 0 for none.</summary>
        public int Find(string kind, string reference)
        {
            if (reference == null)
                return 0;
            string name = reference.Substring(reference.LastIndexOf('/') + 1);
            if (!_ids[kind].TryGetValue(name, out int id))
                throw new ArgumentException($"no {kind.ToLowerInvariant()} named {name}");
            return id;
        }

        public string Name(int id)
        {
            return _names.TryGetValue(id, out var name) ? name : id.ToString();
        }

        public int Color(int id)
        {
            return _colors[Name(id)];
        }

        public XElement Xml(string folder, int id)
        {
            if (!_xml.TryGetValue(id, out var xml))
                _xml[id] = xml = XDocument.Load(Path.Combine(_dir, folder, Name(id) + ".xml")).Root;
            return xml;
        }
    }

    internal sealed class AttributeSet : IAttributeSet
    {
        readonly XElement _element;

        public AttributeSet(XElement element)
        {
            _element = element;
        }

        public string GetAttributeValue(string name)
        {
            return Resources.Attr(_element, name);
        }
    }

    internal sealed class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        public string Title { get; set; }
        public bool IsChecked { get; private set; }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }
    }

    internal sealed class Menu : IMenu
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();

        public int Size()
        {
            return Items.Count;
        }

        public IMenuItem GetItem(int index)
        {
            return Items[index];
        }
    }

    /// <summary>Builds views from layout XML: Android, MvvmCross and the app's own classes by tag.</summary>
    internal static class Layouts
    {
        static readonly Dictionary<string, Type> ViewTypes = typeof(View).Assembly.GetTypes().Concat(Phone.Current.App.GetTypes())
            .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
            .SelectMany(t => new[] { t.FullName.ToLowerInvariant(), t.Name.ToLowerInvariant() }.Distinct().Select(k => (k, t)))
            .GroupBy(p => p.k).ToDictionary(g => g.Key, g => g.First().t);

        static Phone Phone => Phone.Current;

        public static View Inflate(Context context, int layout, ViewGroup root, bool attachToRoot, MvxAndroidBindingContext binding)
        {
            var view = Build(context, Phone.Res.Xml("layout", layout), binding);
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        public static void InflateMenu(int menu, Menu into)
        {
            foreach (var item in Phone.Res.Xml("menu", menu).Descendants().Where(e => e.Name.LocalName == "item"))
                into.Items.Add(new MenuItem { ItemId = Phone.Res.Find("Id", Resources.Attr(item, "id")), Title = Resources.Attr(item, "title") });
        }

        static View Build(Context context, XElement element, MvxAndroidBindingContext binding)
        {
            // An unknown tag throws InvalidOperationException here, where Android throws an
            // InflateException.
            if (!ViewTypes.TryGetValue(element.Name.LocalName.ToLowerInvariant(), out var type))
                throw new InvalidOperationException("Error inflating class " + element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context, new AttributeSet(element));
            view.Id = Resources.Attr(element, "id") == null ? -1 : Phone.Res.Find("Id", Resources.Attr(element, "id"));
            string visibility = Resources.Attr(element, "visibility");
            view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (view is NavigationView navigation)
            {
                navigation.Header = Build(context, Phone.Res.Xml("layout", Phone.Res.Find("Layout", Resources.Attr(element, "headerLayout"))), binding);
                navigation.AddView(navigation.Header);
                InflateMenu(Phone.Res.Find("Menu", Resources.Attr(element, "menu")), (Menu)navigation.Menu);
            }
            // Tags such as include, merge and fragment get no special handling and are looked up
            // as view classes like any other, unlike Android's LayoutInflater.
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(context, child, binding));
            string bind = Resources.Attr(element, "MvxBind");
            foreach (var part in (bind ?? "").Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                // Everything after the target is taken as the source path, so the converter, mode
                // and fallback clauses MvvmCross allows after a comma are not read.
                var words = part.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                binding.Add(new Binding(view, words[0], words[1].Trim()));
            }
            return view;
        }
    }

    /// <summary>
    /// One "Target Source" of an MvxBind: Text (two-way on edit texts), Click, Hidden, Visible,
    /// ItemsSource, ItemClick and SelectedItem (two-way). The source path may be dotted and may name
    /// static properties; a change of its first property shows again.
    /// </summary>
    internal sealed class Binding
    {
        readonly View _view;
        readonly string _target;
        readonly string[] _path;
        object _source;
        bool _applying;

        public Binding(View view, string target, string path)
        {
            _view = view;
            _target = target;
            _path = path.Split('.');
            if (target == "Click")
                view.Click += (s, e) => (Value() as ICommand)?.Execute(null);
            else if (target == "Text" && view is EditText edit)
                edit.TextChanged += (s, e) => Store(edit.Text);
            else if (target == "SelectedItem")
                ((MvxSpinner)view).SelectedItemChanged += (s, e) => Store(((MvxSpinner)view).SelectedItem);
            else if (!new[] { "Text", "Hidden", "Visible", "ItemsSource", "ItemClick" }.Contains(target))
                throw new NotSupportedException("binding target " + target);
        }

        public void Attach(object source)
        {
            if (_source is INotifyPropertyChanged old)
                old.PropertyChanged -= OnPropertyChanged;
            _source = source;
            if (source is INotifyPropertyChanged changing)
                changing.PropertyChanged += OnPropertyChanged;
            Apply();
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the source's own PropertyChanged is watched, so a change inside a deeper object
            // of a dotted path is not shown, whereas MvvmCross listens along the whole path.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _path[0])
                Apply();
        }

        static PropertyInfo Property(object owner, string name)
        {
            return owner?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).FirstOrDefault(p => p.Name == name);
        }

        object Value()
        {
            object value = _source;
            foreach (var name in _path)
                value = Property(value, name)?.GetValue(value);
            return value;
        }

        void Apply()
        {
            if (_source == null)
                return;
            _applying = true;
            object value = Value();
            switch (_target)
            {
                case "Text":
                    ((TextView)_view).Text = value?.ToString();
                    break;
                case "Hidden":
                case "Visible":
                    _view.Visibility = (value is true) == (_target == "Hidden") ? ViewStates.Gone : ViewStates.Visible;
                    break;
                case "ItemsSource":
                    if (_view is MvxListView list)
                        list.ItemsSource = (IEnumerable)value;
                    else
                        ((MvxSpinner)_view).ItemsSource = (IEnumerable)value;
                    break;
                case "ItemClick":
                    ((MvxListView)_view).ItemClick = (ICommand)value;
                    break;
                case "SelectedItem":
                    ((MvxSpinner)_view).SelectedItem = value;
                    break;
            }
            _applying = false;
        }

        void Store(object value)
        {
            if (_applying || _source == null)
                return;
            object owner = _source;
            foreach (var name in _path.Take(_path.Length - 1))
                owner = Property(owner, name).GetValue(owner);
            Property(owner, _path.Last()).SetValue(owner, value);
        }
    }
}
