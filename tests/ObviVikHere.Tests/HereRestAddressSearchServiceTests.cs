/*
 * Checks the REST address search against the HTTP replies of HereWebServiceHandler, which receives
 * every request the service's HttpClient sends. Suggestions are fetched for a query, a suggestion
 * is geocoded into a position, and places of a category are listed near a point. Each suggestion
 * carries an id, a label and an address, and GetLocation works from one of them.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using HereWebService;
using ObviVik.Here.Models;
using ObviVik.Here.Rest;
using Xunit;

namespace ObviVikHere.Tests
{
    public class HereRestAddressSearchServiceTests
    {
        private readonly HereRestAddressSearchService _service =
            new HereRestAddressSearchService(new HereRestApiConfiguration("app", "code", "key"), new HttpClient(new HereWebServiceHandler()));

        [Fact]
        public async Task GetSuggestions_GivesThePlacesHoldingTheQuery()
        {
            var suggestions = await _service.GetSuggestions("BELLECOUR");

            // Assert.Equal on sequences compares item by item, so the label order matters as well
            // as the labels.
            Assert.Equal(new[] { "20 Place Bellecour", "Parking Bellecour" }, suggestions.Select(x => x.Label));
            Assert.Equal("addr-lyon-1", suggestions[0].Id);
            Assert.Equal("Lyon", suggestions[0].Address.City);
            Assert.Equal("20 Place Bellecour, 69002 Lyon, France", suggestions[0].Address.Text);
        }

        [Fact]
        public async Task GetLocation_GeocodesTheSuggestionsAddress()
        {
            var suggestion = (await _service.GetSuggestions("Parking Louvre")).Single();

            HerePosition position = await _service.GetLocation(suggestion);

            Assert.Equal(48.8619, position.Latitude);
            Assert.Equal(2.3352, position.Longitude);
            // A suggestion with neither an id nor an address gives null instead of throwing.
            Assert.Null(await _service.GetLocation(new HereSuggestion("Nowhere street", null, null)));
        }

        [Fact]
        public async Task GetPlaces_GivesTheNearestPlacesOfTheCategory()
        {
            // The last argument caps the result count: with 1 only the nearest parking comes back,
            // while the station call, made without it, returns two.
            var parkings = await _service.GetPlaces(48.8566, 2.3522, HerePlaceCategory.Parking, 1);
            var stations = await _service.GetPlaces(45.7578, 4.8320, HerePlaceCategory.Fueling_Station);

            Assert.Equal("Parking Hôtel de Ville", parkings.Single().Title);
            Assert.Equal(48.8571, parkings[0].Access.Single().Latitude);
            Assert.Equal(new[] { "Station Perrache", "Station Quai de Bercy" }, stations.Select(x => x.Title));
        }

        [Fact]
        public async Task EmptyQuery_GivesNoSuggestion()
        {
            // An empty query gives an empty list, not null or an exception.
            Assert.Empty(await _service.GetSuggestions(""));
        }
    }
}
