/*
 * Lists web view images; ArrowLeft and BackChevron are aliases equal to Back.
 */
namespace Events.Components.Impl
{
    public enum WebViewImageType
    {
        Back,
        Close,
        Menu,
        Share,
        ArrowLeft = Back,
        BackChevron = Back
    }
}
