/*
 * Looks up two coordinates with the iOS reverse geocoder. A hit fills in the city, street,
 * formatted text and a three-letter country code, with HereError.None. A miss comes back as
 * HereError.NotFound with a null address, unlike the Unknown error the Android test expects.
 */
using System.Threading.Tasks;
using ObviVik.Here.iOS.Services;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHereiOS.Tests
{
    public class HereReverseGeocodingServiceTests : IOSTest
    {
        [Fact]
        public async Task ReverseGeocode_GivesTheNearbyAddress_OrNotFound()
        {
            var service = new HereReverseGeocodingService();

            var (error, address) = await service.ReverseGeocode(new HereGeoCoordinate(48.8598, 2.3412, 35));
            var (farError, farAddress) = await service.ReverseGeocode(new HereGeoCoordinate(43.3, 5.4, 0));

            Assert.Equal(HereError.None, error);
            Assert.Equal("Paris", address.City);
            Assert.Equal("Place du Louvre", address.Street);
            Assert.Equal("1 Place du Louvre, 75001 Paris, France", address.Text);
            Assert.Equal("FRA", address.CountryCode);
            Assert.Equal(HereError.NotFound, farError);
            Assert.Null(farAddress);
        }
    }
}
