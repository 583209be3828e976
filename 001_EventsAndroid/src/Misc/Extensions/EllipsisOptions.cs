namespace Events.Android.Misc.Extensions
{
    /// <summary>
    /// How a text is shortened, as an OptionsParser reads it from an option string. Nothing reads
    /// its members yet.
    /// </summary>
    internal sealed class EllipsisOptions
    {
    }
}
