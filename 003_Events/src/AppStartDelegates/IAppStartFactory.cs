/*
 * Declares a factory whose single method builds the MvvmCross app-start object.
 */
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Events.AppStartDelegates.Configurations;
using Events.Navigation;
using Events.PlatformBridge;

namespace Events.AppStartDelegates
{
    internal interface IAppStartFactory
    {
        IMvxAppStart Create();
    }
}
