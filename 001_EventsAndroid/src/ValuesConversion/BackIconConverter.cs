/*
 * Maps a web view back-action value to a drawable resource name for binding, and falls back to the
 * menu icon for any unlisted value.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;
using Events.Components.Impl;
using Events.ValuesConversion;

namespace Events.Android.ValuesConversion
{
    [ValueConverter("BackIcon")]
    public sealed class BackIconConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            switch((WebViewBackAction)value)
            {
                case WebViewBackAction.Reload:
                    return "ic_menu";
                case WebViewBackAction.HistoryBack:
                    return "ic_up_caret";
                case WebViewBackAction.Cancel:
                    return "ic_docs_cancel";
                case WebViewBackAction.Close:
                    // For Close, the icon name comes from the binding parameter, so
                    // "icons/close.png" gives "close", and a null parameter throws.
                    return System.IO.Path.GetFileNameWithoutExtension(parameter.ToString());
            }
            return "ic_menu";
        }
    }
}
