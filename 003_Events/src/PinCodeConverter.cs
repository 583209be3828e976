/*
 * Value converter that removes spaces from a PIN and then puts a space after every chunk of
 * parameter-sized characters. Converting back removes all spaces. The parameter may be an int, a
 * long or any value whose text parses as an int.
 */
#region Using Directives

using System;
using System.Linq;
using System.Text;
using Cirrious.CrossCore.Converters;
using Events.ValuesConversion;

#endregion

namespace Events
{
  /// <summary>
  ///   Formats PIN code into whitespace-separated chunks
  /// </summary>
  [ValueConverter(Name)]
  public class PinCodeConverter : MvxValueConverter<string, string>
  {
    public const string Name = "PinCode";

    #region IMvxValueConverter Members

    protected override string Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A null parameter sets the chunk size to int.MaxValue, so length / chunkSize is 0 and no
      // spaces are added.
      int chunkSize = parameter == null ? int.MaxValue : UnboxParameter(parameter);
      if (string.IsNullOrEmpty(value))
      {
        return string.Empty;
      }

      var strBuilder = new StringBuilder(value.Replace(" ", string.Empty));
      // Insertions run from the last chunk to the first, so each insert leaves earlier positions
      // unchanged. For example, with size 3, "1234567" has 7/3 = 2 chunks: the first insert at 6
      // gives "123456 7" and the next at 3 gives "123 456 7".
      foreach (var index in Enumerable.Reverse(Enumerable.Range(0, strBuilder.Length / chunkSize)))
      {
        strBuilder.Insert(chunkSize * (index + 1), " ");
      }

      // Trim drops the trailing space that is added when the length is an exact multiple, so
      // "123456" gives "123 456".
      return strBuilder.ToString().Trim();
    }

    protected override string ConvertBack(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return string.IsNullOrEmpty(value) ? string.Empty : value.Replace(" ", string.Empty);
    }

    #endregion

    private static int UnboxParameter(object parameter)
    {
      if (parameter is int)
      {
        return (int)parameter;
      }
      else if (parameter is long)
      {
        return (int)(long)parameter;
      }
      else
      {
        // Handles boxed text such as "4" that comes from a binding parameter.
        return int.Parse(parameter.ToString());
      }
    }
  }
}
