/*
 * Shows that the iOS navigation service reads its values from the shared navigation manager when a
 * position notification arrives, and keeps them after Stop. Tracking starts before any route
 * exists, and navigation then starts on a route through three stops. One fix with a road element
 * fills in speed, limit, distance, time and both maneuvers.
 */
using System.Threading.Tasks;
using Foundation;
using NMAKit;
using ObviVik.Here.iOS.Services;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHereiOS.Tests
{
    public class HereNavigationServiceTests : IOSTest
    {
        private static NMARoute RouteThroughStops()
        {
            NMARoute route = null;
            NSObject[] stops =
            {
                NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitude(45.7600, 4.8300),
                NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitude(45.7600, 4.8400),
                NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitude(45.7700, 4.8400)
            };
            // The route is what the completion block stored, the first of the result's routes, so
            // this depends on the router calling the block before it returns.
            new NMACoreRouter().CalculateRouteWithStopsRoutingModeCompletionBlock(stops, new NMARoutingMode(), (result, error) => route = result.Routes[0]);
            return route;
        }

        [Fact]
        public async Task Tracking_TakesItsStateAtEachPositionNotification()
        {
            var location = new HereLocationService(null);
            await location.Start(HereLocationMethod.Gps, false);
            var service = new HereNavigationService(location);

            service.StartTracking();
            NMANavigationManager.SharedNavigationManager.StartTurnByTurnNavigationWithRoute(RouteThroughStops());
            Deliver(Fix(45.7600, 4.8350), null, new NMARoadElement("Quai", 13.9f, "q"));

            Assert.True(service.IsStarted);
            Assert.True(NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled);
            Assert.Equal(10, service.CurrentSpeed);
            Assert.Equal(13, service.SpeedLimit);
            // About 390 m to the corner, then 1112 m north.
            Assert.InRange(service.DistanceToDestination, 1490, 1515);
            // About 1502 m remaining at speed 10 gives roughly 150 s.
            Assert.InRange(service.TimeToArrival, 149, 151);
            Assert.Equal(HereManeuverIcon.KeepLeft, service.CurrentManeuver.ManeuverIcon);
            Assert.InRange(service.CurrentManeuver.Distance, 385, 395);
            Assert.Equal(HereManeuverIcon.End, service.NextManeuver.ManeuverIcon);
            Assert.InRange(service.NextManeuver.Distance, service.DistanceToDestination - 1, service.DistanceToDestination + 1);
            Assert.Same(location.Location, service.Location);

            service.UseVocalNavigation(true);
            Assert.True(NMANavigationManager.SharedNavigationManager.VoiceEnabled);

            service.Stop();
            // Map matching and navigation are switched back on after Stop, so the next fix is a
            // full notification; the service still reports the first fix's distance rather than
            // about 556 m.
            NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled = true;
            NMANavigationManager.SharedNavigationManager.StartTurnByTurnNavigationWithRoute(RouteThroughStops());
            Deliver(Fix(45.7650, 4.8400));

            Assert.False(service.IsStarted);
            Assert.InRange(service.DistanceToDestination, 1490, 1515);
            await location.Stop();
        }
    }
}
