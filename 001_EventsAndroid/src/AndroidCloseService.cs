/*
 * Closes the current screen by resolving the top Android activity from the MvvmCross container,
 * then running back navigation for the conference presentation view or finishing any other
 * activity.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Events.IOC;

namespace Events.Android
{
    [Implementation(Scope = Scope.Life)]
    public class AndroidCloseService : ICloseService
    {
        public void Close()
        {
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (activity is Views.ConferencePresentationView)
            {
                // CreateAction returns a delegate, which is invoked at once, so this view
                // navigates back instead of being finished.
                Events.Navigation.BackNavigation.CreateAction()();
            }
            else
            {
                activity.Finish();
            }
        }
    }
}
