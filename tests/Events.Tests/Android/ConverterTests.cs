/*
 * Checks that the alpha converter takes the value for true or false from key=value pairs in its
 * parameter. Without a usable value for that state it falls back to 1 for true and 0 for false.
 */
using System.Globalization;
using Events.Android.ValuesConversion;
using Xunit;

namespace Events.Tests.Android
{
    public class ConverterTests
    {
        [Fact]
        public void AlphaForStateReadsItsValuesFromTheParameterAndKeepsDefaultsForMissingOrBadOnes()
        {
            var converter = new AlphaForStateValueConverter();

            Assert.Equal(0.5f, converter.Convert(true, typeof(float), "true=0.5 false=0.25", CultureInfo.InvariantCulture));
            Assert.Equal(0.25f, converter.Convert(false, typeof(float), "true=0.5 false=0.25", CultureInfo.InvariantCulture));
            // The parameter names only false, and with a non-numeric value, so true keeps its
            // default of 1.
            Assert.Equal(1f, converter.Convert(true, typeof(float), "false=x", CultureInfo.InvariantCulture));
            Assert.Equal(0f, converter.Convert(false, typeof(float), null, CultureInfo.InvariantCulture));
        }
    }
}
