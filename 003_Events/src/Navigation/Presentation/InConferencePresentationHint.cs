#region Using Directives


using Cirrious.MvvmCross.ViewModels;

#endregion

namespace Events.Navigation.Presentation
{
  /// <summary>
  ///   Presentation hint that has impact on a conference startup routine
  /// </summary>
  public abstract class InConferencePresentationHint : MvxPresentationHint
  {
    /// <summary>
    /// Subclasses mark hints that only apply while a conference is open.
    /// </summary>
    protected InConferencePresentationHint()
    {

    }
  }
}
