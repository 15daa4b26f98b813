/*
 * Searches places through the web service's search endpoints and turns its JSON answers into the
 * library's models. Each public method appends query parameters to one of the configured URLs and
 * hands the URL to GetItems. GetItems sends a GET request and reads the answer's item list, so all
 * three methods treat a failing status or a bad body the same way: GetSuggestions and GetPlaces
 * give an empty list and GetLocation gives null. The items are then mapped through
 * ConvertToHereAddress and ConvertToHerePosition, which both let null through. The HttpClient
 * comes from the caller and this class never disposes it.
 */
using ObviVik.Here.Models;
using ObviVik.Here.Rest.Internals.HereRoutingObject;
using ObviVik.Here.Rest.Internals.HereSuggestionObject;
using ObviVik.Here.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ObviVik.Here.Rest
{
    /// <summary>
    /// Address search over the web service's suggestion, geocoding and browse endpoints. A failing
    /// status or an unreadable body gives an empty list or null.
    /// </summary>
    public class HereRestAddressSearchService : IHereAddressSearchService
    {
        private readonly IHereRestApiConfiguration _configuration;
        private readonly HttpClient _client;

        public HereRestAddressSearchService(IHereRestApiConfiguration configuration, HttpClient client)
        {
            _configuration = configuration;
            _client = client;
        }

        public async Task<IList<HereSuggestion>> GetSuggestions(string query)
        {
            // A null query is sent as an empty q. Escaping keeps spaces and '&' in user text from
            // breaking the URL, so "rue de rivoli" goes out as "rue%20de%20rivoli".
            List<HereSuggestionItem> items = await GetItems(_configuration.SuggestionUrl + "&q=" + Uri.EscapeDataString(query ?? ""));
            return items.Select(x => new HereSuggestion(x.Title, x.Id, ConvertToHereAddress(x.Address))).ToList();
        }

        /// <summary>
        /// Geocodes the suggestion's address text, or its label where it has none.
        /// </summary>
        public async Task<HerePosition> GetLocation(HereSuggestion suggestion)
        {
            // Only the first item's position is used. An answer with no items gives null through
            // ConvertToHerePosition.
            List<HereSuggestionItem> items = await GetItems(_configuration.GeocoderUrl + "&q=" + Uri.EscapeDataString(suggestion.Address?.Text ?? suggestion.Label));
            return ConvertToHerePosition(items.FirstOrDefault()?.Position);
        }

        public async Task<IList<HerePlace>> GetPlaces(double latitude, double longitude, HerePlaceCategory category, int count = 30)
        {
            // Invariant culture keeps the decimal separator a dot under any culture. For example,
            // 48.8566 and 2.3522 give "48.8566,2.3522". A culture with a decimal comma would
            // instead give "48,8566,2,3522".
            string at = latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
            List<HereSuggestionItem> items = await GetItems(_configuration.BrowseUrl + "&at=" + at + "&categories=" + ConvertCategoryToString(category) + "&limit=" + count);

            // An item without Access keeps Access null rather than an empty list.
            return items.Select(x => new HerePlace
            {
                Id = x.Id,
                Title = x.Title,
                Address = ConvertToHereAddress(x.Address),
                Position = ConvertToHerePosition(x.Position),
                Access = x.Access?.Select(ConvertToHerePosition).ToList()
            }).ToList();
        }

        /// <summary>
        /// The items of the answer; none on a failing status or an unreadable body.
        /// </summary>
        private async Task<List<HereSuggestionItem>> GetItems(string uri)
        {
            // The body is read inside both using blocks, before the response is disposed. An
            // exception from SendAsync itself is not caught and reaches the caller.
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri))
            using (HttpResponseMessage response = await _client.SendAsync(request))
            {
                if (response.IsSuccessStatusCode)
                {
                    try
                    {
                        HereAddressSuggestionResult result = JsonConvert.DeserializeObject<HereAddressSuggestionResult>(await response.Content.ReadAsStringAsync());
                        // A body of "null" gives a null result, and an answer without items gives
                        // null Items. Both become an empty list.
                        return result?.Items ?? new List<HereSuggestionItem>();
                    }
                    catch (JsonException)
                    { }
                }

                // Reached on a failing status and after a JsonException.
                return new List<HereSuggestionItem>();
            }
        }

        /// <summary>
        /// The category's identifier in the service's place categories.
        /// </summary>
        private string ConvertCategoryToString(HerePlaceCategory category)
        {
            // Every category except Fueling_Station falls to the default.
            switch (category)
            {
                case HerePlaceCategory.Fueling_Station:
                    return "700-7600-0000";
                // Parking, the enum's default value.
                default:
                    return "800-8500-0000";
            }
        }

        /// <summary>
        /// The address label becomes the address text.
        /// </summary>
        private HereAddress ConvertToHereAddress(HereAddressSuggestion address)
        {
            // A missing address stays null. GetLocation relies on that to fall back to the
            // suggestion's label.
            return address == null
                ? null
                : new HereAddress(address.City, address.County, address.District, address.State, address.Street,
                    address.Label, address.CountryCode, address.CountryName, address.HouseNumber, address.PostalCode);
        }

        private HerePosition ConvertToHerePosition(HereLocation location)
        {
            return location == null ? null : new HerePosition(location.Lat, location.Lng);
        }
    }
}
