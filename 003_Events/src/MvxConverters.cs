/*
 * Holds the names Visibility and InvertedVisibility as mutable static strings.
 */
#region Using Directives


#endregion

namespace Events
{
  public static class MvxConverters
  {
    public static string Visibility = "Visibility";
    public static string InvertedVisibility = "InvertedVisibility";
  }
}
