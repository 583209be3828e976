using Cirrious.MvvmCross.ViewModels;

namespace Events.Navigation.Presentation
{
  /// <summary>
  ///   Hint that closes the conference's views and goes back to where conferences are chosen
  /// </summary>
  public sealed class CloseConferencePresentationHint : MvxPresentationHint
  {
  }
}
