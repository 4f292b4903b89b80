// The device's presenter (the host's part of MvvmCross): finds the view of a view model in the app,
// builds the view model with the IoC container, and shows it as an activity or as a fragment in the
// container and host activity its MvxFragmentPresentation names. It is also the main-thread
// dispatcher, the top-activity service and the navigation service the app resolves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Support.V4.App;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid.Platform;

namespace Device
{
    internal sealed class Presenter : IMvxNavigationService, IMvxMainThreadDispatcher, IMvxAndroidCurrentTopActivity
    {
        readonly Phone _phone;
        readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();

        public Presenter(Phone phone)
        {
            _phone = phone;
            foreach (var view in phone.App.GetTypes().Where(t => !t.IsAbstract && (typeof(Activity).IsAssignableFrom(t) || typeof(Fragment).IsAssignableFrom(t))))
                for (var type = view; type != null; type = type.BaseType)
                    if (type.IsGenericType && type.GetGenericArguments().Length == 1 && typeof(IMvxViewModel).IsAssignableFrom(type.GetGenericArguments()[0]))
                    {
                        _views[type.GetGenericArguments()[0]] = view;
                        break;
                    }
        }

        public Activity Activity => _phone.TopActivity;
        public bool IsUiThread => _phone.Ui.IsUiThread;

        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            // maskExceptions is ignored: an exception from the action reaches the caller, where
            // the MvvmCross dispatcher catches and logs it when asked to mask.
            if (_phone.Ui.IsUiThread)
                action();
            else
                _phone.Ui.Post(action);
            return true;
        }

        public Task Navigate<TViewModel>() where TViewModel : IMvxViewModel
        {
            return OnUiThread(() => Show(typeof(TViewModel), vm => vm.Prepare()));
        }

        public Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
        {
            return OnUiThread(() => Show(typeof(TViewModel), vm => ((IMvxViewModel<TParameter>)vm).Prepare(param)));
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            bool closed = false;
            _phone.Ui.Invoke(() => closed = CloseView(viewModel));
            return Task.FromResult(closed);
        }

        Task OnUiThread(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            RequestMainThreadAction(() =>
            {
                action();
                done.SetResult(true);
            });
            return done.Task;
        }

        public void Show(Type viewModelType)
        {
            Show(viewModelType, vm => vm.Prepare());
        }

        /// <summary>Builds and prepares the view model, shows its view, then starts it.</summary>
        void Show(Type viewModelType, Action<IMvxViewModel> prepare)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(viewModelType);
            (viewModel as MvxViewModel)?.Init(new MvxBundle());
            prepare(viewModel);
            if (!_views.TryGetValue(viewModelType, out var view))
                throw new InvalidOperationException("no view for " + viewModelType.Name);
            if (typeof(Activity).IsAssignableFrom(view))
            {
                _phone.StartActivity(view, viewModel);
            }
            else
            {
                var presentation = view.GetCustomAttribute<MvxFragmentPresentationAttribute>();
                if ((_phone.TopActivity as IMvxView)?.ViewModel?.GetType() != presentation.ActivityHostViewModelType)
                    Show(presentation.ActivityHostViewModelType, vm => vm.Prepare());
                var fragment = (Fragment)Activator.CreateInstance(view);
                ((IMvxView)fragment).ViewModel = viewModel;
                ((FragmentActivity)_phone.TopActivity).SupportFragmentManager.Replace(presentation.FragmentContentId, fragment, presentation.AddToBackStack);
            }
            viewModel.Start();
        }

        /// <summary>Finishes the view model's activity, or removes its fragment.</summary>
        public bool CloseView(IMvxViewModel viewModel)
        {
            foreach (var activity in _phone.Activities.ToList())
            {
                if ((activity as IMvxView)?.ViewModel == viewModel)
                {
                    _phone.Finish(activity);
                    return true;
                }
                var manager = (activity as FragmentActivity)?.SupportFragmentManager;
                var fragment = manager?.Fragments.FirstOrDefault(f => (f as IMvxView)?.ViewModel == viewModel);
                if (fragment != null)
                {
                    manager.Remove(fragment);
                    return true;
                }
            }
            return false;
        }
    }
}
