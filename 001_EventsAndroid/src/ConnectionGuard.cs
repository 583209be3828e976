/*
 * Shows a long toast with the localized no-connection message, using the application context so no
 * current activity is needed.
 */
using Events.IOC;
using Events.Services.Authentication;

namespace Events.Android
{
    [Implementation(Lazy = true, Scope = Scope.Singleton)]
    public class ConnectionGuard : IConnectionGuard
    {
        void IConnectionGuard.ShowInternetUnreachableAlert()
        {
            global::Android.Widget.Toast.MakeText(global::Android.App.Application.Context, Strings.Error_noConnectionMessage, global::Android.Widget.ToastLength.Long).Show();
        }
    }
}
