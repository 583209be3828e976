/*
 * Stores and reads a boolean clear-top flag in a bundle's Data dictionary under CLEAR_TOP, as the
 * text form of a bool.
 */
#region Using Directives


using Cirrious.MvvmCross.ViewModels;

#endregion

namespace Events.Extensions
{
  /// <summary>
  ///   Performs feature-oriented extension over bundle
  /// </summary>
  public static class MvxBundleExtensions
  {
    public const string ClearTopKey = "CLEAR_TOP";

    /// <summary>
    /// Returns the same bundle typed as T, so the call can be chained in a bundle initializer.
    /// </summary>
    public static T SetClearTop<T>(this T bundle, bool value = true) where T : IMvxBundle
    {
      bundle.Data.Add(ClearTopKey, value.ToString());
      return bundle;
    }

    public static bool GetClearTop(this IMvxBundle bundle)
    {
      bool result;
      // A missing key or a value that is not a bool string gives false.
      if (bundle.Data.ContainsKey(ClearTopKey) && bool.TryParse(bundle.Data[ClearTopKey], out result))
      {
        return result;
      }
      else
      {
        return false;
      }
    }
  }
}
