/*
 * A binding converter, registered as "WebViewIcon", that turns a WebViewImageType into an icon
 * resource name string.
 */
using System;
using System.Globalization;

using Cirrious.CrossCore.Converters;

using Events.Components.Impl;
using Events.ValuesConversion;

namespace Events.Android
{
	[ValueConverter(Name)]
	public sealed class WebViewIconConverter : MvxValueConverter<WebViewImageType, string>
	{
		public const string Name = "WebViewIcon";
		
		public WebViewIconConverter() { }

		protected override string Convert(WebViewImageType value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case WebViewImageType.Menu:
					return "ic_menu";
				case WebViewImageType.Back:
					return "ic_up_caret";
				case WebViewImageType.Close:
					return "ic_docs_cancel";
				// Any unlisted value falls back to the same icon as Menu.
				default:
					return "ic_menu";
			}
		}
	}
}
