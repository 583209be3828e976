/*
 * Contract that turns a raw option string into an EllipsisOptions value.
 */
using Android.Graphics;

using Events.Android.Controls;
using Events.Android.Misc.Extensions;

namespace Events.Android.ValuesConversion
{
    internal interface OptionsParser
    {
        EllipsisOptions Parse(string raw);
    }
}
