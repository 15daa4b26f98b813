/*
 * Checks the two type converters that read positions from text: one reads a single latitude and
 * longitude pair, the other reads a space-separated list of such pairs, both in the invariant
 * culture. A wrong number of values throws ArgumentException, and an item that cannot be parsed or
 * is empty throws FormatException.
 */
using System;
using System.Collections.Generic;
using ObviVik.Here.Converters;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHere.Tests
{
    public class PositionTypeConverterTests
    {
        [Fact]
        public void PositionTypeConverter_ReadsLatitudeAndLongitude()
        {
            // A space after the comma is accepted.
            var position = (HerePosition)new PositionTypeConverter().ConvertFromInvariantString("48.85, 2.35");

            Assert.Equal(48.85, position.Latitude);
            Assert.Equal(2.35, position.Longitude);
        }

        [Fact]
        public void ListPositionTypeConverter_ReadsSpaceSeparatedPositions()
        {
            var positions = (List<HerePosition>)new ListPositionTypeConverter().ConvertFromInvariantString("1,2 3.5,-4");

            Assert.Equal(2, positions.Count);
            Assert.Equal(3.5, positions[1].Latitude);
            Assert.Equal(-4, positions[1].Longitude);
        }

        [Theory]
        [InlineData("48.85")]
        [InlineData("48.85,2.35,35")]
        public void Converters_RefuseAnythingButTwoValues(string value)
        {
            Assert.Throws<ArgumentException>(() => new PositionTypeConverter().ConvertFromInvariantString(value));
            // The valid "1,2 " prefix makes the bad item the second one, so the list converter
            // must check every item, not only the first.
            Assert.Throws<ArgumentException>(() => new ListPositionTypeConverter().ConvertFromInvariantString("1,2 " + value));
        }

        [Fact]
        public void Converters_RefuseNonNumbersAndEmptyItems()
        {
            Assert.Throws<FormatException>(() => new PositionTypeConverter().ConvertFromInvariantString("north,east"));
            // The double space leaves an empty item between the two pairs, and that item fails as
            // a number instead of being skipped.
            Assert.Throws<FormatException>(() => new ListPositionTypeConverter().ConvertFromInvariantString("1,2  3,4"));
        }
    }
}
