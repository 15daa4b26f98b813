using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ObviVik.Here.Models;

namespace ObviVik.Here.Converters
{
    /// <summary>
    /// Converter for <see cref="HerePosition"/> and <see cref="HereGeoCoordinate"/>.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.TypeConverter" />
    public class PositionTypeConverter : Xamarin.Forms.TypeConverter
    {
        /// <summary>
        /// Determines if the given type can be converted
        /// </summary>
        /// <param name="sourceType">Type to convert</param>
        /// <returns>True if its convertbile</returns>
        public override bool CanConvertFrom(Type sourceType)
        {
            // Only string input is accepted.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Converts string with latitude and longitudes into a position.
        /// </summary>
        /// <param name="value">Inner XML test to convert</param>
        /// <returns>A <see cref="HerePosition" />.</returns>
        /// <exception cref="ArgumentException">If the expected value is not found in the string.</exception>
        public override object ConvertFromInvariantString(string value)
        {
            // Parsing uses the invariant culture, so "48.85,2.35" parses the same way in every
            // locale. Surrounding spaces are accepted by double.Parse, but a non-number throws
            // FormatException.
            var values = value.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

            // Exactly two values are required, so a third value such as an altitude is rejected.
            if (values.Length != 2)
            {
                throw new ArgumentException("Expecting geocoordinates separated by comma", nameof(value));
            }

            // Out-of-range values are clamped by the HerePosition constructor instead of causing
            // an error.
            return new HerePosition(values[0], values[1]);
        }
    }
}
