/*
 * Chooses the first screen at app start. It uses the start hint as the bundle, or the configured
 * bundle when the hint is null. If UrlLauncher can parse that bundle as a link, it shows
 * UniversalWebViewModel modally for the link's internal URL. Otherwise it shows
 * MultiEventListViewModel.
 */
#region Using Directives

using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.ViewModels;
using Events.AppStartDelegates.Configurations;
using Events.Navigation;
using Events.Utils;
using Events.ViewModels;
using System.Linq.Expressions;

#endregion

namespace Events.AppStartDelegates
{
  internal sealed class MultiEventAppStart : MvxNavigatingObject, IMvxAppStart
  {
    private readonly IAppStartConfiguration _config;

    public MultiEventAppStart(IAppStartConfiguration config)
    {
      _config = config;
    }

    /// <summary>
    /// The "as" cast gives null when neither the hint nor the configured bundle is an IMvxBundle,
    /// and that null is passed on to UrlLauncher.TryParse.
    /// </summary>
    void IMvxAppStart.Start(object hint)
    {
      try
      {
        // Get the bundle
        var bundle = (hint ?? _config.Bundle) as IMvxBundle;

        if (!HandleNetworkingLink(bundle))
        {
          NavigateDefault();
        }
      }
      finally
      {
        // Runs in a finally block, so the start configuration factory is reset even when parsing
        // or navigation throws.
        AppStartConfigurationFactory.Reset();
      }
    }

    private bool HandleNetworkingLink(IMvxBundle bundle)
    {
      bool result = false;
      UrlLauncher parser;
      if (UrlLauncher.TryParse(bundle, out parser))
      {
        bool appStarted;
        string appStartedString;
        // A missing or unparsable appStarted value counts as false, so "yes" gives false and
        // "True" gives true.
        if (!bundle.Data.TryGetValue("appStarted", out appStartedString) || !bool.TryParse(appStartedString, out appStarted))
        {
          appStarted = false;
        }
        
        ShowViewModel<UniversalWebViewModel>(UniversalWebViewModel.CreateViewModelParametersBundle(
          resourceUrl: parser.InternalUrl,
          title: Strings.Title_firstLogin,
          action: Components.Impl.WebViewBackAction.Back,
          navigationEnabled: true,
          localUrl: null,
          appStarted: appStarted
        ),
        Events.Navigation.PresentationFactory.CreateModal());

        // Returning true tells Start that the link was handled, so the default list screen is not
        // shown.
        result = true;
      }

      return result;
    }

    private void NavigateDefault()
    {
      ShowViewModel<MultiEventListViewModel>();
    }
  }
}
