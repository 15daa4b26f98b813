/*
 * Looks up two coordinates with the Android reverse geocoder and checks both shapes of outcome. A
 * hit yields HereError.None with the city, street, house number and formatted text filled in. A
 * miss yields HereError.Unknown paired with a null address, rather than an exception.
 */
using System.Threading.Tasks;
using ObviVik.Here.Droid.Services;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHereDroid.Tests
{
    public class HereReverseGeocodingServiceTests : DroidTest
    {
        [Fact]
        public async Task ReverseGeocode_GivesTheNearbyAddress_OrAnError()
        {
            var service = new HereReverseGeocodingService();

            var (error, address) = await service.ReverseGeocode(new HereGeoCoordinate(45.7580, 4.8325, 170));
            var (farError, farAddress) = await service.ReverseGeocode(new HereGeoCoordinate(46.5, 6.6, 400));

            Assert.Equal(HereError.None, error);
            Assert.Equal("Lyon", address.City);
            Assert.Equal("Place Bellecour", address.Street);
            Assert.Equal("20", address.HouseNumber);
            Assert.Equal("20 Place Bellecour, 69002 Lyon, France", address.Text);
            Assert.Equal(HereError.Unknown, farError);
            Assert.Null(farAddress);
        }
    }
}
