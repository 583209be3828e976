/*
 * Listener pair: one call starts a refresh, one reports that it finished.
 */
namespace Events.Android.Controls.PullToRefresh
{
    public interface IRefreshListener
    {
        void DoRefresh();
        void RefreshFinished();
    }
}
