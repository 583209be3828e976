/*
 * Contract with a single call that shows an internet-unreachable alert.
 */
namespace Events.Services.Authentication
{
    public interface IConnectionGuard
    {
        void ShowInternetUnreachableAlert();
    }
}
