/*
 * Handles a back action and returns a boolean to its caller.
 */
namespace Events.Android.Views
{
    internal interface IBackHandler
    {
        bool OnBack();
    }
}
