/*
 * Obsolete delegate type, taking no parameters, for a fragment-load callback.
 */
namespace Events.Android.Views
{
    [System.Obsolete]
    public delegate void OnFragmentLoad();
}
