// Stand-in for MvvmCross 5's core (MvvmCross.Platform, MvvmCross.Core): the IoC container, view models,
// commands and navigation. Views are found and shown by the device's presenter (Device.Presenter).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Device;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;

namespace MvvmCross.Platform
{
    /// <summary>
    /// The IoC container. Types not registered but concrete are built with their constructor's
    /// parameters resolved in turn.
    /// </summary>
    public static class Mvx
    {
        static Dictionary<Type, Func<object>> _registry = new Dictionary<Type, Func<object>>();

        /// <summary>A new, empty container for a new start of the app.</summary>
        internal static void Reset()
        {
            _registry = new Dictionary<Type, Func<object>>();
        }

        internal static void Register(Type type, Func<object> factory)
        {
            _registry[type] = factory;
        }

        public static T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public static object Resolve(Type type)
        {
            if (_registry.TryGetValue(type, out var factory))
                return factory();
            if (type.IsClass && !type.IsAbstract)
                return IocConstruct(type);
            // Failure throws InvalidOperationException in this stub, where MvvmCross throws its
            // own MvxIoCResolveException.
            throw new InvalidOperationException("Failed to resolve type " + type.FullName);
        }

        public static object IocConstruct(Type type)
        {
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            Register(typeof(TInterface), () => instance);
        }

        public static void RegisterSingleton<TInterface>(Func<TInterface> factory) where TInterface : class
        {
            var lazy = new Lazy<TInterface>(factory);
            Register(typeof(TInterface), () => lazy.Value);
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            RegisterSingleton<TInterface>(() => (TInterface)IocConstruct(typeof(TType)));
        }
    }
}

namespace MvvmCross.Platform.IoC
{
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>The concrete classes with a public constructor in the caller's assembly.</summary>
        public static IEnumerable<Type> CreatableTypes(this object owner)
        {
            return owner.GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructors().Length > 0);
        }

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>One instance per class, built on first use, behind each of its interfaces.</summary>
        public static IList<ServiceTypeAndImplementationTypePair> RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            var list = pairs.ToList();
            foreach (var pair in list)
            {
                var lazy = new Lazy<object>(() => Mvx.IocConstruct(pair.ImplementationType));
                foreach (var service in pair.ServiceTypes)
                    Mvx.Register(service, () => lazy.Value);
            }
            return list;
        }
    }
}

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }
}

namespace MvvmCross.Platform.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Android.App.Activity Activity { get; }
    }
}

namespace MvvmCross.Core.Navigation
{
    public interface IMvxNavigationService
    {
        Task Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;
        Task<bool> Close(IMvxViewModel viewModel);
    }
}

namespace MvvmCross.Core.ViewModels
{
    using MvvmCross.Platform;

    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton(appStart);
        }
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    /// <summary>Navigation parameters in bundle form; the app passes none this way.</summary>
    public interface IMvxBundle
    {
    }

    public class MvxBundle : IMvxBundle
    {
    }

    public abstract class MvxPresentationHint
    {
    }

    /// <summary>Dispatches to the UI thread of the start of the app it was made in.</summary>
    public abstract class MvxMainThreadDispatchingObject
    {
        readonly IMvxMainThreadDispatcher _dispatcher = Phone.Current?.Presenter;

        protected void InvokeOnMainThread(Action action)
        {
            (_dispatcher ?? Mvx.Resolve<IMvxMainThreadDispatcher>()).RequestMainThreadAction(action);
        }

        internal bool OnMainThread => (_dispatcher as Presenter)?.IsUiThread ?? true;
    }

    /// <summary>Property changes are raised on the UI thread, whichever thread makes them.</summary>
    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            void Raise() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (OnMainThread)
                Raise();
            else
                InvokeOnMainThread(Raise);
        }
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected bool ShowViewModel<TViewModel>() where TViewModel : IMvxViewModel
        {
            Phone.Current.Presenter.Show(typeof(TViewModel));
            return true;
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            return Phone.Current.Presenter.CloseView(viewModel);
        }
    }

    public interface IMvxViewModel
    {
        void Prepare();
        void Start();
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        public virtual void Prepare()
        {
        }

        public virtual void Start()
        {
        }

        protected virtual void InitFromBundle(IMvxBundle parameters)
        {
        }

        internal void Init(IMvxBundle parameters)
        {
            InitFromBundle(parameters);
        }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public class MvxCommand : MvxCommand<object>
    {
        public MvxCommand(Action execute) : base(parameter => execute())
        {
        }

        public void Execute()
        {
            Execute(null);
        }
    }

    public class MvxCommand<T> : ICommand
    {
        readonly Action<T> _execute;

        public MvxCommand(Action<T> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Handlers added here are dropped and the event never fires, unlike MvvmCross's
        /// MvxCommand, which raises it from RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This stub always returns true because it takes no canExecute function, unlike
        /// MvvmCross's MvxCommand, which can be given one.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
