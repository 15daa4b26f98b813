/*
 * Checks HereNavigationMapViewRenderer once a route is set: it draws the route line and hands the
 * map to the process-wide NavigationManager. As positions arrive through a started
 * HereLocationService, it sends maneuvers and arrival information to the view's two commands.
 * InitializeAsync starts location and builds the view and renderer before each test, and
 * DisposeAsync disposes the location service. The tests also cover disabled navigation, clearing
 * the route, detaching the element, avoid features and rerouting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Guidance;
using Com.Here.Android.Mpa.Mapping;
using Com.Here.Android.Mpa.Routing;
using ObviVik.Here.Droid.Services;
using ObviVik.Here.Droid.Views;
using ObviVik.Here.Models;
using ObviVik.Here.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace ObviVikHereDroid.Tests
{
    public class HereNavigationMapViewRendererTests : DroidTest, IAsyncLifetime
    {
        /// <summary>
        /// The route runs east from the first stop to the second, then north to the third.
        /// </summary>
        private static readonly List<HerePosition> Stops = new List<HerePosition>
        {
            new HerePosition(45.7600, 4.8300), new HerePosition(45.7600, 4.8400), new HerePosition(45.7700, 4.8400)
        };

        private readonly HereLocationService _location = new HereLocationService(new EngineReady());
        /// <summary>
        /// The commands append to these lists, so each list records what was sent, in order.
        /// </summary>
        private readonly List<HereManeuver> _maneuvers = new List<HereManeuver>();
        private readonly List<HereArrivalInformation> _arrivals = new List<HereArrivalInformation>();
        private HereNavigationMapView _view;
        private HereNavigationMapViewRenderer _renderer;
        private Map _map;

        /// <summary>
        /// xUnit calls this after the constructor and before each test; the location service must
        /// be started so that fixes from PositioningManager reach navigation.
        /// </summary>
        public async Task InitializeAsync()
        {
            await _location.WaitForInitialization();
            await _location.Start(HereLocationMethod.Gps, false);
            _view = new HereNavigationMapView
            {
                IsNavigationEnabled = true,
                NextManeuverCommand = new Command<HereManeuver>(_maneuvers.Add),
                ArrivalInformationCommand = new Command<HereArrivalInformation>(_arrivals.Add)
            };
            _renderer = Assert.IsType<HereNavigationMapViewRenderer>(Platform.CreateRendererWithContext(_view, NewActivity()));
            _map = _renderer.Control.Map;
        }

        public Task DisposeAsync()
        {
            _location.Dispose();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fails unless the map holds exactly one polyline, so a redraw must replace the line and
        /// not add a second one.
        /// </summary>
        private MapPolyline RouteLine => Assert.Single(_map.MapObjects.OfType<MapPolyline>());

        [Fact]
        public void Route_IsDrawnAndFollowed_AndTheCommandsReceiveManeuversAndArrival()
        {
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);

            // The line's points follow the stops in order.
            Assert.Equal(new[] { 4.83, 4.84, 4.84 }, RouteLine.Polyline.AllPoints.Select(x => x.Longitude));
            Assert.Equal(10, RouteLine.LineWidth);
            Assert.Equal(new[] { 45.76, 45.76, 45.77 }, _view.RouteDetails.Select(x => x.Latitude));
            Assert.Same(_map, NavigationManager.Instance.Map);
            Assert.Equal(NavigationManager.MapUpdateMode.Roadview, NavigationManager.Instance.GetMapUpdateMode());

            // The first fix lies halfway along the eastward leg, and the second halfway along the
            // northward one.
            PositioningManager.Instance.DeliverPosition(Fix(45.7600, 4.8350));
            PositioningManager.Instance.DeliverPosition(Fix(45.7650, 4.8400));

            Assert.Equal(HereManeuverIcon.QuiteLeft, _maneuvers[0].ManeuverIcon);
            // From longitude 4.835 to 4.84 at latitude 45.76 is about 0.005 × 111 320 × cos 45.76°
            // ≈ 388 m to the turn.
            Assert.InRange(_maneuvers[0].Distance, 385, 395);
            Assert.Equal(HereManeuverIcon.End, _maneuvers.Last().ManeuverIcon);
            // About 388 m to the turn plus 0.01° of latitude, about 1 113 m, gives roughly 1 500 m
            // from the first fix.
            Assert.InRange(_arrivals[0].DistanceToArrival, 1490, 1515);
            // Fixes have a default speed of 10 m/s, so the expected arrival is the fix's timestamp
            // plus the distance divided by 10 in seconds, for example 150 s for 1 500 m, within
            // one second.
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1_800_000_000_000).UtcDateTime.AddSeconds(_arrivals[0].DistanceToArrival / 10.0), _arrivals[0].ArrivalDate, TimeSpan.FromSeconds(1));
            // From the second fix, 0.005° of latitude remains, which is about 556 m.
            Assert.InRange(_arrivals.Last().DistanceToArrival, 550, 560);
        }

        [Fact]
        public void Route_IsIgnoredWhileNavigationIsDisabled_AndNullOrRemovalStopsRouting()
        {
            _view.IsNavigationEnabled = false;
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);

            // While navigation is disabled, the route is neither drawn nor passed to
            // NavigationManager.
            Assert.Empty(_map.MapObjects);
            Assert.Null(NavigationManager.Instance.Route);
            Assert.Null(NavigationManager.Instance.Map);

            _view.IsNavigationEnabled = true;
            _view.Route = new HereRoute(Stops.Take(2).ToList(), 0, HereRouteType.Fastest, HereTransportMode.Car);
            // Setting the route to null stops routing and removes the line, so the next fix sends
            // nothing.
            _view.Route = null;
            PositioningManager.Instance.DeliverPosition(Fix(45.7600, 4.8350));

            Assert.Null(NavigationManager.Instance.Route);
            Assert.Empty(_map.MapObjects);
            Assert.Empty(_maneuvers);
            Assert.Empty(_arrivals);

            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);
            // Detaching the element also stops routing and clears the map.
            _renderer.SetElement(null);

            Assert.Null(NavigationManager.Instance.Route);
            Assert.Empty(_map.MapObjects);
        }

        [Fact]
        public void AvoidFeatures_TurnRouteOptionsOff()
        {
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Shortest, HereTransportMode.Bike,
                new List<(HereRouteFeatureType, HereRouteFeatureWeightType)>
                {
                    (HereRouteFeatureType.tollroad, HereRouteFeatureWeightType.Avoid),
                    (HereRouteFeatureType.motorway, HereRouteFeatureWeightType.SoftExclude),
                    (HereRouteFeatureType.tunnel, HereRouteFeatureWeightType.Avoid)
                }, HereTrafficModeType.Default);

            // Avoid turns off toll roads and tunnels, while SoftExclude leaves highways allowed,
            // and dirt roads, which are not listed, stay allowed.
            RouteOptions options = NavigationManager.Instance.Route.RouteOptions;
            Assert.False(options.TollRoadsAllowed);
            Assert.True(options.HighwaysAllowed);
            Assert.False(options.TunnelsAllowed);
            Assert.True(options.DirtRoadsAllowed);
            Assert.Equal(RouteOptions.TransportMode.Bicycle, options.GetTransportMode());
            Assert.Equal(RouteOptions.Type.Shortest, options.GetRouteType());
            // Only one route is requested for navigation.
            Assert.Equal(1, options.RouteCount);
        }

        [Fact]
        public void Reroute_RedrawsTheLine()
        {
            _view.Route = new HereRoute(Stops, 0, HereRouteType.Fastest, HereTransportMode.Car);
            MapPolyline before = RouteLine;

            // This fix lies off both legs, so a new route is computed from it to the last stop.
            PositioningManager.Instance.DeliverPosition(Fix(45.7650, 4.8350));

            Assert.NotSame(before, RouteLine);
            // The new line starts at the fix and ends at the last stop, and RouteDetails follows
            // it.
            Assert.Equal(new[] { 45.765, 45.77 }, RouteLine.Polyline.AllPoints.Select(x => x.Latitude));
            Assert.Equal(45.765, _view.RouteDetails[0].Latitude);
        }
    }
}
