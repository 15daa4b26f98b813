/*
 * Drives the iOS navigation map view renderer with a route through three stops. It checks what
 * reaches the native map and the shared navigation manager: the drawn polyline, the route details,
 * the navigation mode and the routing options. It also checks the maneuver and arrival values sent
 * to the view's commands as fixes arrive. A table of cases checks the conversion from native
 * maneuver icons to the shared ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NMAKit;
using ObviVik.Here.iOS.Extensions;
using ObviVik.Here.iOS.Views;
using ObviVik.Here.Models;
using ObviVik.Here.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Xunit;

namespace ObviVikHereiOS.Tests
{
    public class HereNavigationMapViewRendererTests : IOSTest
    {
        private static readonly List<HerePosition> Stops = new List<HerePosition>
        {
            new HerePosition(45.7600, 4.8300), new HerePosition(45.7600, 4.8400), new HerePosition(45.7700, 4.8400)
        };

        /// <summary>
        /// These two lists collect, in order, every HereManeuver and HereArrivalInformation the
        /// view's commands receive.
        /// </summary>
        private readonly List<HereManeuver> _maneuvers = new List<HereManeuver>();
        private readonly List<HereArrivalInformation> _arrivals = new List<HereArrivalInformation>();
        private readonly HereNavigationMapView _view;
        private readonly HereNavigationMapViewRenderer _renderer;
        private readonly NMAMapView _map;

        public HereNavigationMapViewRendererTests()
        {
            // Positioning is started before the renderer is built, so fixes passed to Deliver
            // reach the navigation manager; xUnit runs this constructor for each test.
            NMAPositioningManager.SharedPositioningManager.StartPositioning();
            _view = new HereNavigationMapView
            {
                IsNavigationEnabled = true,
                NextManeuverCommand = new Command<HereManeuver>(_maneuvers.Add),
                ArrivalInformationCommand = new Command<HereArrivalInformation>(_arrivals.Add)
            };
            _renderer = Assert.IsType<HereNavigationMapViewRenderer>(Platform.CreateRenderer(_view));
            _map = _renderer.Control;
        }

        [Fact]
        public void Route_IsDrawnAndFollowed_AndTheCommandsReceiveManeuversAndArrival()
        {
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);

            NMAMapPolyline line = _map.MapObjects.OfType<NMAMapPolyline>().Single();
            Assert.Equal(new[] { 4.83, 4.84, 4.84 }, line.Vertices.Select(x => x.Longitude));
            Assert.Equal(10u, (uint)line.LineWidth);
            // RouteDetails holds the route's points, here the three stop latitudes.
            Assert.Equal(new[] { 45.76, 45.76, 45.77 }, _view.RouteDetails.Select(x => x.Latitude));
            Assert.Equal(NMANavigationMode.TurnByTurn, NMANavigationManager.SharedNavigationManager.NavigationMode);

            DateTime before = DateTime.UtcNow;
            Deliver(Fix(45.7600, 4.8350));
            Deliver(Fix(45.7650, 4.8400));

            Assert.Equal(HereManeuverIcon.KeepLeft, _maneuvers[0].ManeuverIcon);
            // The first maneuver is the left turn at the corner, about 388 m east of the first fix
            // at 45.7600, 4.8350.
            Assert.InRange(_maneuvers[0].Distance, 385, 395);
            Assert.Equal(HereManeuverIcon.End, _maneuvers.Last().ManeuverIcon);
            Assert.InRange(_arrivals[0].DistanceToArrival, 1490, 1515);
            // The first arrival is about 1502 m away at the default fix speed of 10, so
            // ArrivalDate is about 150 s out, bracketed by the clock before and after delivery.
            Assert.InRange(_arrivals[0].ArrivalDate, before.AddSeconds(149), DateTime.UtcNow.AddSeconds(151));
            // The second fix lies 0.005° of latitude short of the last stop, about 556 m, so the
            // latest arrival distance falls between 550 and 560 m.
            Assert.InRange(_arrivals.Last().DistanceToArrival, 550, 560);
        }

        [Fact]
        public void Route_IsIgnoredWhileNavigationIsDisabled_AndNullOrRemovalStopsRouting()
        {
            _view.IsNavigationEnabled = false;
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);
            Deliver(Fix(45.7600, 4.8350));

            // With navigation disabled, a new Route draws nothing, starts no navigation and does
            // not attach the map, and a fix yields no maneuver.
            Assert.Empty(_map.MapObjects);
            Assert.Equal(NMANavigationMode.None, NMANavigationManager.SharedNavigationManager.NavigationMode);
            Assert.Null(NMANavigationManager.SharedNavigationManager.Map);
            Assert.Empty(_maneuvers);

            _view.IsNavigationEnabled = true;
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);
            // Setting Route to null after a route was drawn removes the polyline and stops
            // navigation.
            _view.Route = null;

            Assert.Empty(_map.MapObjects);
            Assert.Equal(NMANavigationMode.None, NMANavigationManager.SharedNavigationManager.NavigationMode);

            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);
            // Detaching the element with SetElement(null) clears the route in the same way.
            _renderer.SetElement(null);

            Assert.Empty(_map.MapObjects);
            Assert.Equal(NMANavigationMode.None, NMANavigationManager.SharedNavigationManager.NavigationMode);
        }

        [Fact]
        public void AvoidFeatures_AreOredIntoTheRoutingOptions()
        {
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Shortest, HereTransportMode.Truck,
                new List<(HereRouteFeatureType, HereRouteFeatureWeightType)>
                {
                    (HereRouteFeatureType.tollroad, HereRouteFeatureWeightType.Avoid),
                    (HereRouteFeatureType.motorway, HereRouteFeatureWeightType.SoftExclude),
                    (HereRouteFeatureType.tunnel, HereRouteFeatureWeightType.Avoid)
                }, HereTrafficModeType.Default);

            NMARoutingMode mode = NMANavigationManager.SharedNavigationManager.Route.RoutingMode;
            // Only the Avoid entries are ORed into RoutingOptions; the SoftExclude motorway entry
            // leaves no flag here.
            Assert.Equal(NMARoutingOption.NMARoutingOptionAvoidTollRoad | NMARoutingOption.NMARoutingOptionAvoidTunnel, mode.RoutingOptions);
            Assert.Equal(NMATransportMode.HighwayTruck, mode.TransportMode);
            Assert.Equal(NMARoutingType.Shortest, mode.RoutingType);
            // A single route result is requested.
            Assert.Equal(1u, (uint)mode.ResultLimit);
        }

        [Theory]
        [InlineData(NMAManeuverIcon.Depart, HereManeuverIcon.Start)]
        [InlineData(NMAManeuverIcon.Arrive, HereManeuverIcon.End)]
        [InlineData(NMAManeuverIcon.KeepRight, HereManeuverIcon.KeepRight)]
        [InlineData(NMAManeuverIcon.CenterStraight, HereManeuverIcon.GoStraight)]
        [InlineData(NMAManeuverIcon.UturnLeft, HereManeuverIcon.UTurnLeft)]
        [InlineData(NMAManeuverIcon.RoundaboutCounterClockwise3, HereManeuverIcon.Roundabout3)]
        [InlineData(NMAManeuverIcon.RoundaboutClockwise8, HereManeuverIcon.Roundabout8Lh)]
        [InlineData(NMAManeuverIcon.FerryTrainLeft, HereManeuverIcon.Ferry)]
        [InlineData(NMAManeuverIcon.HighwayRampToRight, HereManeuverIcon.EnterHighwayRightLane)]
        [InlineData(NMAManeuverIcon.ExitLeft, HereManeuverIcon.LeaveHighwayLeftLane)]
        [InlineData(NMAManeuverIcon.CenterLeft, HereManeuverIcon.Undefined)]
        [InlineData(NMAManeuverIcon.Unknown, HereManeuverIcon.Undefined)]
        public void ManeuverIcons_MapToTheSharedIconOfTheSameMeaning(NMAManeuverIcon native, HereManeuverIcon expected)
        {
            Assert.Equal(expected, native.ToHereManeuverIcon());
        }
    }
}
