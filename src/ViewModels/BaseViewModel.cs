/*
 * A base view model whose Counter ticks once a second while its view is visible. The timer fires
 * once at construction (due 0, period 0) and repeats only after IsVisible(true). IsVisible(false)
 * stops it and KillMe disposes it, after which IsVisible throws. Counter raises PropertyChanged
 * from the timer thread.
 */
using System.Threading;
using MvvmCross.Core.ViewModels;

namespace QuanoDor.ViewModels
{
    public abstract class BaseViewModel : MvxViewModel, IVisible, IKillable
    {
        private Timer _timer;
        private int _counter;

        public BaseViewModel()
        {
            _timer = new Timer(this.Callback, null, 0, 0);
        }

        private void Callback(object state)
        {
            Counter++;
        }

        public int Counter
        {
            get
            {
                return _counter;
            }
            set
            {
                _counter = value;
                RaisePropertyChanged(() => Counter);
            }
        }


        public void IsVisible(bool isVisible)
        {
            if (isVisible)
                _timer.Change(1000, 1000);
            else
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void KillMe()
        {
            _timer.Dispose();
        }

    }
}
