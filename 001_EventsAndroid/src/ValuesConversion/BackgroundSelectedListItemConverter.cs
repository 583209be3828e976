/*
 * Maps a selected flag to a background color. Unselected items get the app's gray background
 * resource. Selected items get the color parsed from the binding parameter, or the same gray when
 * there is no parameter. The gray is read once per converter instance, on first use, from the
 * current top activity's application context.
 */
using System;
using Android.Graphics;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Droid.Platform;

namespace Events.Android.ValuesConversion
{
    public class BackgroundSelectedListItemConverter : MvxValueConverter<bool, Color>
    {
        private readonly Lazy<Color> defaultBackgroundColor = new Lazy<Color>(GetDefaultBackgroundColor);

        #region Constructors

        public BackgroundSelectedListItemConverter()
        {

        }

        #endregion

        protected override Color Convert(bool value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // A parameter that Color.ParseColor rejects is logged and gives white, not gray.
            if (value)
            {
                var result = defaultBackgroundColor.Value;

                try
                {
                    if (parameter != null)
                    {
                        var temp = parameter.ToString();
                        result = Color.ParseColor(temp);
                    }

                    return result;
                }
                catch (System.Exception e)
                {
                    Events.Services.Log.Error(GetType().ToString(), "value:{0} parameter:{1} e:{2}", value, parameter, e);
                    result = Color.White;
                    return result;
                }
            }
            else
            {
                return defaultBackgroundColor.Value;
            }
        }
			
		private static Color GetDefaultBackgroundColor()
		{
			var androidContext = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.ApplicationContext;
			return androidContext.Resources.GetColor(Resource.Color.GrayBackgroundColor);
		}
    }
}
