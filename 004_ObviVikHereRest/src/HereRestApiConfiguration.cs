/*
 * Checks that three credentials are non-blank and builds five fixed HERE endpoint URLs, each
 * already carrying the API key as its first query parameter. Callers get back ready prefixes to
 * which further parameters are joined with "&". The URLs are set once in the constructor and never
 * change.
 */
using ObviVik.Here.Services;
using System;
using System.Net;

namespace ObviVik.Here.Rest
{
    public class HereRestApiConfiguration : IHereRestApiConfiguration
    {
        private const string HERE_CALCULATE_ROUTE_URL = "https://router.hereapi.com/v8/routes";
        private const string HERE_MATCH_ROUTE_URL = "https://routematching.hereapi.com/v8/matchroute";
        private const string HERE_SUGGESTION_BASE_URL = "https://autosuggest.search.hereapi.com/v1/autosuggest";
        private const string HERE_GEOCODER_BASE_URL = "https://geocode.search.hereapi.com/v1/geocode";
        private const string HERE_BROWSE_AROUND_BASE_URL = "https://browse.search.hereapi.com/v1/browse";

        public string CalculateRouteUrl { get; }
        public string MatchRouteUrl { get; }
        public string SuggestionUrl { get; }
        public string GeocoderUrl { get; }
        public string BrowseUrl { get; }

        public HereRestApiConfiguration(string appId, string appCode, string apiKey)
        {
            // Blank means null, empty or only whitespace. Each check throws ArgumentException
            // naming the failing parameter before any URL is built.
            if (String.IsNullOrWhiteSpace(appId))
            {
                throw new ArgumentException("Invalid appId", nameof(appId));
            }

            if (String.IsNullOrWhiteSpace(appCode))
            {
                throw new ArgumentException("Invalid appCode", nameof(appCode));
            }

            if (String.IsNullOrWhiteSpace(apiKey))
            {
                throw new ArgumentException("Invalid apiKey", nameof(apiKey));
            }

            // UrlEncode escapes characters that have meaning in a query, so a key such as "a b+c"
            // becomes "apiKey=a+b%2Bc" and cannot break into a second parameter.
            string apiKeyParam = "apiKey=" + WebUtility.UrlEncode(apiKey);

            // Every URL takes the form base?apiKey=..., so the route service appends its own
            // parameters after "&".
            CalculateRouteUrl = $"{HERE_CALCULATE_ROUTE_URL}?{apiKeyParam}";
            MatchRouteUrl = $"{HERE_MATCH_ROUTE_URL}?{apiKeyParam}";
            SuggestionUrl = $"{HERE_SUGGESTION_BASE_URL}?{apiKeyParam}";
            GeocoderUrl = $"{HERE_GEOCODER_BASE_URL}?{apiKeyParam}";
            BrowseUrl = $"{HERE_BROWSE_AROUND_BASE_URL}?{apiKeyParam}";
        }
    }
}
