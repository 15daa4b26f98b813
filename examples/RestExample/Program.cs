/*
 * Drives the web-service classes from the command line. Arguments that read as "lat,lon" become
 * positions, and all other arguments are joined into search text. One configuration is shared by a
 * route service and an address search service, each with its own HttpClient over
 * HereWebServiceHandler. The program calculates routes, matches a timed trace, fetches suggestions
 * for the text, geocodes the first suggestion and lists parkings near the first position. It exits
 * with 1 when fewer than two positions are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using HereWebService;
using ObviVik.Here.Converters;
using ObviVik.Here.Models;
using ObviVik.Here.Rest;

namespace RestExample
{
    /// <summary>
    /// Plays the app's part for the web-service part, against the web service's stand-in:
    /// dotnet run --project examples/RestExample -- 48.8566,2.3522 48.7233,2.3794 48.6289,2.4412 rivoli
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // ParsePosition runs once for each list, and argument order is kept. For example,
            // "48.8566,2.3522 48.7233,2.3794 48.6289,2.4412 rivoli" gives three positions and the
            // text "rivoli".
            List<HerePosition> positions = args.Select(ParsePosition).Where(x => x != null).ToList();
            // Without any text this is "", which GetSuggestions sends as an empty query.
            string searchText = string.Join(" ", args.Where(x => ParsePosition(x) == null));
            if (positions.Count < 2)
            {
                Console.WriteLine("usage: RestExample lat,lon lat,lon [lat,lon ...] [search text]");
                return 1;
            }

            var configuration = new HereRestApiConfiguration("example-app", "example-code", "example-key");
            var routeService = new HereRestRouteService(configuration, new HttpClient(new HereWebServiceHandler()));
            var car = new HereRouteOptions(HereTransportMode.Car, HereRouteType.Fastest);

            Print("Route first to last", await routeService.CalculateRoute(positions[0], positions[positions.Count - 1], car));
            Print("Route through all", await routeService.CalculateRoute(positions, car));
            var routes = await routeService.CalculateRoutes(positions[0], positions[positions.Count - 1],
                new List<HereRouteOptions> { car, new HereRouteOptions(HereTransportMode.Pedestrian, HereRouteType.Shortest) });
            foreach (var result in routes)
            {
                // A null route prints an empty mode here and 0 points in Print.
                Print($"CalculateRoutes {result.route?.TransportMode}", result);
            }

            DateTime start = DateTime.UtcNow;
            // Gives each position a time one minute after the previous one. Three positions get
            // start, start+1 min and start+2 min.
            Print("MatchRoute", await routeService.MatchRoute(positions.Select((x, i) => (x, start.AddMinutes(i))).ToList(), car));

            var searchService = new HereRestAddressSearchService(configuration, new HttpClient(new HereWebServiceHandler()));
            IList<HereSuggestion> suggestions = await searchService.GetSuggestions(searchText);
            Console.WriteLine($"Suggestions for '{searchText}': {suggestions.Count}");
            foreach (HereSuggestion suggestion in suggestions)
            {
                Console.WriteLine($"  {suggestion.Label} ({suggestion.Id}): {suggestion.Address?.Text}");
            }

            // GetLocation is only called when a suggestion exists.
            HerePosition location = suggestions.Count > 0 ? await searchService.GetLocation(suggestions[0]) : null;
            Console.WriteLine($"Location of the first: {(location == null ? "none" : $"{location.Latitude},{location.Longitude}")}");
            // Asks for at most 5 parkings around the first position.
            foreach (HerePlace place in await searchService.GetPlaces(positions[0].Latitude, positions[0].Longitude, HerePlaceCategory.Parking, 5))
            {
                Console.WriteLine($"Parking near the first position: {place.Title}, {place.Address?.Text} at {place.Position.Latitude},{place.Position.Longitude}");
            }

            return 0;
        }

        /// <summary>
        /// Null for an argument that is not "lat,lon": it is part of the search text.
        /// </summary>
        private static HerePosition ParsePosition(string text)
        {
            try
            {
                return (HerePosition)new PositionTypeConverter().ConvertFromInvariantString(text);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                return null;
            }
        }

        private static void Print(string title, (HereRoutingError routingError, HereRoute route) result)
        {
            // A null route prints 0 points and 0 s.
            Console.WriteLine($"{title}: error {result.routingError}, {result.route?.Points.Count ?? 0} points, travel time {result.route?.TravelTime ?? 0} s");
        }
    }
}
