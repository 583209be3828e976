/*
 * MvvmCross value converter, tagged AlphaForState, that maps a bool to an alpha value: 1 for true
 * and 0 for false unless the binding parameter overrides them.
 */
using System;
using Android.Util;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore;
using Events.ValuesConversion;
using Exception = System.Exception;

namespace Events.Android.ValuesConversion
{
	[ValueConverter ("AlphaForState")]
	sealed class AlphaForStateValueConverter : MvxValueConverter<bool, float>
	{
		private static readonly AlphaForStateValues _defaultAlphaValues = new AlphaForStateValues(trueValue : 1f, falseValue : 0f);

		public AlphaForStateValueConverter ()
		{
		}

		protected override float Convert (bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var existValues = ParseParam(parameter);
			return value ? existValues.TrueValue : existValues.FalseValue;
		}

		private AlphaForStateValues ParseParam(object param)
		{
			string value = (param != null) ? param.ToString() : null;
			if (value != null) 
			{
				// An empty separator array splits on whitespace, so a parameter looks like
				// true=0.8 false=0.3.
				var parameterValues = value.Split(new char[0]);

				float parsedValue;
				float trueValue = _defaultAlphaValues.TrueValue;
				float falseValue = _defaultAlphaValues.FalseValue;

				foreach (var v in parameterValues) 
				{
					var entry = v.Split(new char[] { '=' });
					// Numbers use the invariant culture, so the decimal mark is always a dot;
					// malformed pieces are ignored and a later duplicate key wins. With false=0.4
					// alone, true stays 1 and false becomes 0.4.
					if (entry.Length == 2 && float.TryParse(entry[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsedValue)) 
					{
						if ("true".Equals(entry[0])) { trueValue = parsedValue; }
						else if ("false".Equals(entry[0])) { falseValue =  parsedValue; }
					}
				}
				return new AlphaForStateValues(trueValue, falseValue);
			}
			else 
			{
				return  _defaultAlphaValues;
			}
		}

		private struct AlphaForStateValues
		{
			public readonly float TrueValue;
			public readonly float FalseValue;
			
			public AlphaForStateValues(float trueValue, float falseValue)
			{
				TrueValue = trueValue;
				FalseValue = falseValue;
			}
		}
	}
}
