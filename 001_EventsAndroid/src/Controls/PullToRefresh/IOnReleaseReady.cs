/*
 * Callback told, as a boolean, whether release is ready.
 */
namespace Events.Android.Controls.PullToRefresh
{
    public interface IOnReleaseReady
    {
        void ReleaseReady(bool ready);
    }
}
