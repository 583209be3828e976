using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Events.Android.Controls.PullToRefresh;

namespace Events.Android.Controls.InfiniteViewFlipper
{
    /// <summary>
    /// Bound list that runs RefreshHeadCommand when pulled down from its top and
    /// RefreshTailCommand when scrolled to its last item; a command that can't execute is skipped.
    /// A new pull is taken once IsRefreshingHead is false.
    /// </summary>
    public class BindingPullToRefreshListView : MvxListView, IRefreshListener
    {
        private readonly PullToRefreshComponent _pullToRefresh;
        private bool _isRefreshingHead;

        public BindingPullToRefreshListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _pullToRefresh = new PullToRefreshComponent(this, this);
        }

        public ICommand RefreshHeadCommand { get; set; }

        public ICommand RefreshTailCommand { get; set; }

        public bool IsRefreshingHead
        {
            get { return _isRefreshingHead; }
            set
            {
                _isRefreshingHead = value;
                if (!value)
                {
                    RefreshFinished();
                }
            }
        }

        /// <summary>
        /// The pull sees every touch on the list, the ones that its rows take too.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            return _pullToRefresh.OnTouchEvent(e) || base.DispatchTouchEvent(e);
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            var count = Adapter == null ? 0 : Adapter.Count;
            if (count > 0 && LastVisiblePosition >= count - 1)
            {
                Execute(RefreshTailCommand);
            }
        }

        public void DoRefresh()
        {
            // Without a bound flag that turned true, the refresh counts as finished at once.
            if (!Execute(RefreshHeadCommand) || !IsRefreshingHead)
            {
                RefreshFinished();
            }
        }

        public void RefreshFinished()
        {
            _pullToRefresh.RefreshFinished();
        }

        private static bool Execute(ICommand command)
        {
            if (command == null || !command.CanExecute(null))
            {
                return false;
            }
            command.Execute(null);
            return true;
        }
    }
}
