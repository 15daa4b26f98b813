/*
 * Drives the Android navigation service along one route on the SDK's shared managers. A location
 * service is started and the navigation service begins tracking. The navigation manager is then
 * given a route through three stops, and a single map-matched fix is delivered. The service's
 * speed, limit, distance, time and maneuver properties are read back, and the vocal switch is
 * checked against the audio player. A second fix after Stop shows that the values no longer move.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Guidance;
using Com.Here.Android.Mpa.Routing;
using ObviVik.Here.Droid.Services;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHereDroid.Tests
{
    public class HereNavigationServiceTests : DroidTest
    {
        private static readonly GeoCoordinate[] Stops =
        {
            new GeoCoordinate(45.7600, 4.8300), new GeoCoordinate(45.7600, 4.8400), new GeoCoordinate(45.7700, 4.8400)
        };

        /// <summary>
        /// Builds a fix whose matched point and raw point share one coordinate, with speed 10 and a
        /// road element whose 13.9 is later read back as a SpeedLimit of 13.
        /// </summary>
        private static MatchedGeoPosition MatchedFix(double latitude, double longitude) =>
            new MatchedGeoPosition(new GeoCoordinate(latitude, longitude), Fix(latitude, longitude), new RoadElement("Quai", 13.9f, "q"))
            {
                Speed = 10, Timestamp = new Java.Util.Date(1_800_000_000_000)
            };

        private static Route RouteThroughStops()
        {
            Route route = null;
            // The route returned is whatever the listener has stored by the time CalculateRoute
            // returns, so this relies on the router calling the listener before it returns.
            new CoreRouter().CalculateRoute(Stops, new RouteOptions(), new RouterListener(x => route = x));
            return route;
        }

        [Fact]
        public async Task Tracking_FollowsTheNavigationManager()
        {
            var location = new HereLocationService(new EngineReady());
            await location.WaitForInitialization();
            await location.Start(HereLocationMethod.Gps, false);
            var service = new HereNavigationService(location);
            var changed = new List<string>();
            service.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            service.StartTracking();
            NavigationManager.Instance.StartNavigation(RouteThroughStops());
            PositioningManager.Instance.DeliverPosition(MatchedFix(45.7600, 4.8350));

            Assert.True(service.IsStarted);
            Assert.True(PositioningManager.Instance.MapMatchingEnabled);
            Assert.Equal(10, service.CurrentSpeed);
            Assert.Equal(13, service.SpeedLimit);
            // About 390 m to the corner, then 1112 m north.
            Assert.InRange(service.DistanceToDestination, 1490, 1515);
            // TimeToArrival must equal the remaining distance divided by the fix speed of 10,
            // within a second; for example, 1502 m gives about 150 s.
            Assert.InRange(service.TimeToArrival, service.DistanceToDestination / 10 - 1, service.DistanceToDestination / 10 + 1);
            Assert.Equal(HereManeuverIcon.QuiteLeft, service.CurrentManeuver.ManeuverIcon);
            // The 0.005° step east at latitude 45.76 is about 0.005 × 111.3 km × cos 45.76° ≈ 388
            // m, which is why the first maneuver lies between 385 and 395 m.
            Assert.InRange(service.CurrentManeuver.Distance, 385, 395);
            Assert.Equal(HereManeuverIcon.End, service.NextManeuver.ManeuverIcon);
            Assert.InRange(service.NextManeuver.Distance, service.DistanceToDestination - 1, service.DistanceToDestination + 1);
            Assert.Contains(nameof(service.NextManeuver), changed);
            Assert.Same(location.Location, service.Location);

            service.UseVocalNavigation(false);
            Assert.True(NavigationManager.Instance.GetAudioPlayer().Stopped);
            service.UseVocalNavigation(true);
            Assert.Equal(1, NavigationManager.Instance.GetAudioPlayer().Volume);

            service.Stop();
            PositioningManager.Instance.DeliverPosition(MatchedFix(45.7650, 4.8400));

            Assert.False(service.IsStarted);
            Assert.False(PositioningManager.Instance.MapMatchingEnabled);
            // Stop detaches the service, so the fix about 556 m from the end leaves
            // DistanceToDestination at its earlier value.
            Assert.InRange(service.DistanceToDestination, 1490, 1515);
            location.Dispose();
        }

        private class RouterListener : Java.Lang.Object, IRouterListener
        {
            private readonly System.Action<Route> _found;

            public RouterListener(System.Action<Route> found) => _found = found;

            /// <summary>
            /// Takes the route of the first RouteResult in the response list; the error argument is
            /// not consulted.
            /// </summary>
            public void OnCalculateRouteFinished(Java.Lang.Object response, Java.Lang.Object error) =>
                _found(((RouteResult)((Android.Runtime.JavaList)response).Get(0)).Route);

            public void OnProgress(int percentage)
            {
            }
        }
    }
}
