using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ObviVik.Here.Models;

namespace ObviVik.Here.Converters
{
    /// <summary>
    /// Converter for a list of <see cref="HerePosition" />.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.TypeConverter" />
    public class ListPositionTypeConverter : Xamarin.Forms.TypeConverter
    {
        /// <summary>
        /// Determines if the given type can be converted
        /// </summary>
        /// <param name="sourceType">Type to convert</param>
        /// <returns>True if its convertbile</returns>
        public override bool CanConvertFrom(System.Type sourceType)
        {
            // Only string input is accepted, which fits parsing values written as text.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Converts string with latitude and longitudes into a list of position.
        /// </summary>
        /// <param name="value">Inner XML test to convert</param>
        /// <returns>A list of <see cref="HerePosition" /> and <see cref="HereGeoCoordinate" />.</returns>
        /// <exception cref="ArgumentException">If the expected value is not found in the string.</exception>
        public override object ConvertFromInvariantString(string value)
        {
            // Each item is parsed as a "lat,lon" pair, for example "48.85,2.35".
            HerePosition ParsePosition(string input)
            {
                // Parsing uses the invariant culture, so the decimal separator is always a dot
                // whatever the device culture. A non-numeric part throws FormatException rather
                // than ArgumentException.
                var values = input.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

                // One value, or three or more, such as an altitude, is rejected. The number of
                // parts is only checked after every part has parsed.
                if (values.Length != 2)
                {
                    throw new ArgumentException("Expecting geocoordinates separated by comma", nameof(input));
                }

                // The result is always a plain HerePosition, even though the documentation also
                // mentions HereGeoCoordinate.
                return new HerePosition(values[0], values[1]);
            }

            // Items are separated by single spaces. A double or trailing space produces an empty
            // item, which makes double.Parse throw. A null value throws NullReferenceException.
            // For example, "1,2 3,4" yields two positions.
            return value.Split(' ').Select(ParsePosition).ToList();
        }
    }
}
