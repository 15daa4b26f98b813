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
    /// dotnet run --project examples/RestExample -- 48.8566,2.3522 48.7233,2.3794 48.6289,2.4412
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            List<HerePosition> positions = args.Select(x => (HerePosition)new PositionTypeConverter().ConvertFromInvariantString(x)).ToList();
            if (positions.Count < 2)
            {
                Console.WriteLine("usage: RestExample lat,lon lat,lon [lat,lon ...]");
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
                Print($"CalculateRoutes {result.route?.TransportMode}", result);
            }

            DateTime start = DateTime.UtcNow;
            Print("MatchRoute", await routeService.MatchRoute(positions.Select((x, i) => (x, start.AddMinutes(i))).ToList(), car));
            return 0;
        }

        private static void Print(string title, (HereRoutingError routingError, HereRoute route) result)
        {
            Console.WriteLine($"{title}: error {result.routingError}, {result.route?.Points.Count ?? 0} points, travel time {result.route?.TravelTime ?? 0} s");
        }
    }
}
