/*
 * Starts and stops a network activity indicator.
 */
namespace Events.Services
{
    public interface INetworkIndicator
    {
        void Start();

        void Stop();
    }
}
