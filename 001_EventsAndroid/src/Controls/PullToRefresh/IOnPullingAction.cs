/*
 * Callback given a down/up direction flag and a height for each pull.
 */
namespace Events.Android.Controls.PullToRefresh
{
    public interface IOnPullingAction
    {
        void HandlePull(bool down, int height);
    }
}
