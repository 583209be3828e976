/*
 * Declares how a presentation bundle is built for any UI component type, and holds the bundle key
 * string named AlwaysRecreateView.
 */
using Cirrious.MvvmCross.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Components
{
    public interface IViewModelPresentationContract
    {
        MvxBundle PresentationBundleForComponent<T>(T component) where T:IUIComponent;
    }

    public static class PresentationContractConstants
    {
        public const string AlwaysRecreateView = "events.recreate_view";
    }
}
