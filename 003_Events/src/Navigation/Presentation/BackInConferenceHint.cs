#region Using Directives

using Cirrious.MvvmCross.ViewModels;

#endregion

namespace Events.Navigation.Presentation
{
  /// <summary>
  ///   Hint that triggers FORCE back and the removal of all intermediate views, available only in the context of a conference
  /// </summary>
  public sealed class BackInConferenceHint : InConferencePresentationHint
  {
    /// <summary>
    /// Carries no data; its type alone is the signal to the presenter.
    /// </summary>
    public BackInConferenceHint()
    {
    }
  }
}
