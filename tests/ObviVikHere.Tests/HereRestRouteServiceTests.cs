/*
 * Checks the REST route service on the replies of HereWebServiceHandler: a route between two
 * points, a route through waypoints, several option sets at once and a matched GPS trace. Travel
 * times are compared with each other or with ranges, not pinned to exact values. Refused input and
 * error replies are checked as HereRoutingError values, and the flexible-polyline decoder is
 * checked on its own. Each test builds its own service, and Urls lets a test replace only the
 * route URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using HereWebService;
using ObviVik.Here.Models;
using ObviVik.Here.Rest;
using ObviVik.Here.Rest.Internals.HereRoutingObject;
using Xunit;

namespace ObviVikHere.Tests
{
    public class HereRestRouteServiceTests
    {
        private static readonly HerePosition Paris = new HerePosition(48.85660, 2.35220);
        private static readonly HerePosition Orly = new HerePosition(48.72330, 2.37940);
        private static readonly HerePosition Evry = new HerePosition(48.62890, 2.44120);

        /// <summary>
        /// A null configuration falls back to the app, code and key triple, so only the error tests
        /// that need another route URL pass one.
        /// </summary>
        private static HereRestRouteService Service(IHereRestApiConfiguration configuration = null) =>
            new HereRestRouteService(configuration ?? new HereRestApiConfiguration("app", "code", "key"), new HttpClient(new HereWebServiceHandler()));

        private static void AssertAt(HerePosition expected, HerePosition actual)
        {
            // The precision argument rounds both values to five decimals before comparing, so
            // route points may differ from the inputs past that digit.
            Assert.Equal(expected.Latitude, actual.Latitude, 5);
            Assert.Equal(expected.Longitude, actual.Longitude, 5);
        }

        [Fact]
        public async Task CalculateRoute_BetweenTwoPoints_FollowsTheLegAtCarSpeed()
        {
            var (error, route) = await Service().CalculateRoute(Paris, Orly, new HereRouteOptions(HereTransportMode.Car, HereRouteType.Fastest));

            Assert.Equal(HereRoutingError.None, error);
            Assert.Equal(2, route.Points.Count);
            AssertAt(Paris, route.Points[0]);
            AssertAt(Orly, route.Points[1]);
            // About 14.9 km at 50 km/h.
            Assert.InRange(route.TravelTime, 1060, 1090);
            Assert.Equal(HereTransportMode.Car, route.TransportMode);
            Assert.Equal(HereRouteType.Fastest, route.RouteType);
        }

        [Fact]
        public async Task CalculateRoute_ThroughWayPoints_JoinsOneSectionPerLeg()
        {
            var options = new HereRouteOptions(HereTransportMode.Car, HereRouteType.Fastest);
            var (_, direct) = await Service().CalculateRoute(Paris, Orly, options);
            var (error, route) = await Service().CalculateRoute(new List<HerePosition> { Paris, Orly, Evry }, options);

            Assert.Equal(HereRoutingError.None, error);
            // If each leg gives two points, as the first test shows, four points means the two
            // sections are appended whole, so Orly ends the first and starts the second; index 2
            // is not asserted.
            Assert.Equal(4, route.Points.Count);
            AssertAt(Paris, route.Points[0]);
            AssertAt(Orly, route.Points[1]);
            AssertAt(Evry, route.Points[3]);
            Assert.True(route.TravelTime > direct.TravelTime);
        }

        [Fact]
        public async Task CalculateRoutes_GivesTheRoutesOfEachOptionsInOrder()
        {
            var pedestrian = new HereRouteOptions(HereTransportMode.Pedestrian, HereRouteType.Shortest) { NumberOfAlternatives = 1 };
            var routes = await Service().CalculateRoutes(Paris, Orly, new List<HereRouteOptions> { new HereRouteOptions(HereTransportMode.Car, HereRouteType.Fastest), pedestrian });

            // One route comes from the car options and two from the pedestrian ones, because
            // NumberOfAlternatives = 1 adds one route to the main one; the results keep the order
            // of the options list.
            Assert.Equal(3, routes.Count);
            Assert.All(routes, x => Assert.Equal(HereRoutingError.None, x.routingError));
            Assert.Equal(new[] { HereTransportMode.Car, HereTransportMode.Pedestrian, HereTransportMode.Pedestrian }, routes.Select(x => x.route.TransportMode));
            // Walking takes ten times as long as driving at 50 km/h, and the alternative is longer still.
            Assert.InRange(routes[1].route.TravelTime, routes[0].route.TravelTime * 9.9, routes[0].route.TravelTime * 10.1);
            Assert.True(routes[2].route.TravelTime > routes[1].route.TravelTime);
            // The alternative has a third point, while the main routes have two.
            Assert.Equal(3, routes[2].route.Points.Count);
        }

        [Fact]
        public async Task MatchRoute_GivesTheMatchedPointsOfTheTrace()
        {
            DateTime start = new DateTime(2026, 12, 14, 8, 0, 0, DateTimeKind.Utc);
            // The points are one minute apart, and each timestamp travels with its position as
            // part of the trace to match.
            var trace = new List<(HerePosition, DateTime)> { (Paris, start), (Orly, start.AddMinutes(1)), (Evry, start.AddMinutes(2)) };

            var (error, route) = await Service().MatchRoute(trace, new HereRouteOptions(HereTransportMode.Car, HereRouteType.Balanced));

            Assert.Equal(HereRoutingError.None, error);
            // There is one matched point for each point of the trace.
            Assert.Equal(3, route.Points.Count);
            AssertAt(Orly, route.Points[1]);
            Assert.Equal(HereRouteType.Balanced, route.RouteType);
        }

        [Fact]
        public async Task InvalidInput_IsRefusedBeforeAnyRequest()
        {
            var options = new HereRouteOptions(HereTransportMode.Car, HereRouteType.Fastest);
            var one = new List<HerePosition> { Paris };

            // Each call returns the tuple (InvalidParameters, null): once for null options, once
            // for a single waypoint and once for a trace of one point.
            Assert.Equal((HereRoutingError.InvalidParameters, null), await Service().CalculateRoute(Paris, Orly, null));
            Assert.Equal((HereRoutingError.InvalidParameters, null), await Service().CalculateRoute(one, options));
            Assert.Equal((HereRoutingError.InvalidParameters, null), await Service().MatchRoute(new List<(HerePosition, DateTime)> { (Paris, DateTime.UtcNow) }, options));
        }

        [Fact]
        public async Task ErrorSubtypes_AreMappedToRoutingErrors()
        {
            var publicTransport = new HereRouteOptions(HereTransportMode.PublicTransport, HereRouteType.Fastest);
            var car = new HereRouteOptions(HereTransportMode.Car, HereRouteType.Fastest);
            var trace = new List<(HerePosition, DateTime)> { (Paris, DateTime.UtcNow), (Orly, DateTime.UtcNow) };

            // Public transport is refused for routing and for matching alike, and both map to
            // InvalidParameters.
            Assert.Equal(HereRoutingError.InvalidParameters, (await Service().CalculateRoute(Paris, Orly, publicTransport)).routingError);
            Assert.Equal(HereRoutingError.InvalidParameters, (await Service().MatchRoute(trace, publicTransport)).routingError);
            // An empty apiKey in the URL maps to InvalidCredentials, while a v7 path maps to
            // Unknown.
            Assert.Equal(HereRoutingError.InvalidCredentials, (await Service(new Urls("https://router.hereapi.com/v8/routes?apiKey=")).CalculateRoute(Paris, Orly, car)).routingError);
            Assert.Equal(HereRoutingError.Unknown, (await Service(new Urls("https://router.hereapi.com/v7/routes?apiKey=key")).CalculateRoute(Paris, Orly, car)).routingError);
        }

        [Fact]
        public void Decode_ReadsThePublishedSample()
        {
            List<LatLngZ> points = PolylineEncoderDecoder.Decode("BFoz5xJ67i1B1B7PzIhaxL7Y");

            // The values are compared without tolerance, so decoding must give these exact
            // five-decimal numbers.
            Assert.Equal(new[] { 50.10228, 50.10201, 50.10063, 50.09878 }, points.Select(x => x.Lat));
            Assert.Equal(new[] { 8.69821, 8.69567, 8.69150, 8.68752 }, points.Select(x => x.Lng));
        }

        /// <summary>
        /// Supplies only a route URL and leaves every other URL null, so this configuration suits
        /// CalculateRoute alone.
        /// </summary>
        private class Urls : IHereRestApiConfiguration
        {
            public Urls(string url) => CalculateRouteUrl = url;
            public string CalculateRouteUrl { get; }
            public string MatchRouteUrl => null;
            public string SuggestionUrl => null;
            public string GeocoderUrl => null;
            public string BrowseUrl => null;
        }
    }
}
