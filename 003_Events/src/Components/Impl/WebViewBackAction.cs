/*
 * Lists the seven actions a web view's back control can be set to.
 */
namespace Events.Components.Impl
{
    public enum WebViewBackAction
    {
        Menu, // menu
        Back, // back
        Close, // close
        Custom,
        Reload,
        HistoryBack,
        Cancel
    }
}
