/*
 * Drives the Android side of the library from the command line and prints what each step produced.
 * The order of calls matters: the initializer is awaited first, the location service is built from
 * it, and the navigation service is built from the location service. Positions are
 * reverse-geocoded, then tracking starts and fixes go through PositioningManager.Instance. A map
 * view and a navigation map view are then rendered with the same activity, and the native objects
 * they produce are printed. The program exits with 1 after the usage line and with 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Mapping;
using ObviVik.Here.Converters;
using ObviVik.Here.Droid;
using ObviVik.Here.Droid.Services;
using ObviVik.Here.Droid.Views;
using ObviVik.Here.Models;
using ObviVik.Here.Services;
using ObviVik.Here.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DroidExample
{
    /// <summary>
    /// Plays the app's part for the Android part, against the Android stand-ins:
    /// dotnet run --project examples/DroidExample -- 45.7578,4.8320 45.7600,4.8400 45.7670,4.8360
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// A 24 by 32 PNG, the marker's icon.
        /// </summary>
        private const string MarkerPng = "iVBORw0KGgoAAAANSUhEUgAAABgAAAAgCAYAAAAIXrg4AAAALElEQVR42mN4ZqPxn5aYYdSCUQtGLRi1YNSCUQtGLRi1YNSCUQtGLRgqFgAA2R/bW/NPQjAAAAAASUVORK5CYII=";

        public static async Task<int> Main(string[] args)
        {
            List<HerePosition> positions;
            try
            {
                // One unreadable argument empties the whole list, so the usage line is printed
                // instead of that argument being skipped.
                positions = args.Select(x => (HerePosition)new PositionTypeConverter().ConvertFromInvariantString(x)).ToList();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // An argument that is not "lat,lon": the usage line below.
                positions = new List<HerePosition>();
            }

            // Two positions are the least the route and the midpoints below need.
            if (positions.Count < 2)
            {
                Console.WriteLine("usage: DroidExample lat,lon lat,lon [lat,lon ...]");
                return 1;
            }

            // This one activity is passed to Initialize and to both renderers. Its Application
            // keeps the lifecycle callbacks registered through RegisterActivityLifecycleCallbacks,
            // and PerformPause and PerformResume call those callbacks below.
            var activity = new Activity(new Android.App.Application());
            var initializer = new HereInitializerService(new HereConfiguration("example-app-id", "example-app-code", "example-licence-key", positions[0]));
            bool initialized = await initializer.Initialize(activity);
            Console.WriteLine($"Initialize: {initialized}, Error {initializer.Error}");

            IHereLocationService location = new HereLocationService(initializer);
            Console.WriteLine($"Location service: WaitForInitialization {await location.WaitForInitialization()}, Start {await location.Start()}");

            var reverseGeocoding = new HereReverseGeocodingService();
            foreach (HerePosition position in positions)
            {
                // The address is only read when the error is None.
                var (error, address) = await reverseGeocoding.ReverseGeocode(new HereGeoCoordinate(position.Latitude, position.Longitude, 0));
                Console.WriteLine($"Reverse geocode {Text(position)}: {(error == HereError.None ? address.Text : $"error {error}")}");
            }

            // The engine refused the licence, so positioning did not start: the fixes reach no listener.
            var navigation = new HereNavigationService(location);
            navigation.StartTracking();
            DeliverFixes(positions);
            // Printed after the fixes, so it shows the navigation state those fixes left.
            Print(navigation);

            // The map view, through the renderer that Xamarin.Forms finds for it.
            var mapView = new HereMapView
            {
                Center = positions[0],
                ZoomLevel = 15,
                Markers = new List<HereMarker> { new HereMarker(new HereImage("marker.png", Convert.FromBase64String(MarkerPng)), new HereGeoCoordinate(positions[0].Latitude, positions[0].Longitude, 0), 1) },
                Lines = new List<HerePolyline> { new HerePolyline(positions.Select(x => new HereGeoCoordinate(x.Latitude, x.Longitude, 0)).ToList(), Color.OrangeRed, 6) }
            };
            // The renderer is created with the activity as its context. Its Control is the native
            // MapView whose state is printed below.
            MapView native = ((HereMapViewRenderer)Platform.CreateRendererWithContext(mapView, activity)).Control;
            // This loop polls every 10 ms and has no time limit.
            while (!native.Map.MapObjects.OfType<MapMarker>().Any())
            {
                // Markers are built in the background.
                await Task.Delay(10);
            }

            Map map = native.Map;
            // Single throws unless there is exactly one marker. One is given above.
            MapMarker marker = map.MapObjects.OfType<MapMarker>().Single();
            Console.WriteLine($"Native map: center {Text(map.Center)}, zoom {map.ZoomLevel}, tilt {map.Tilt}, landmarks {map.LandmarksVisible}, " +
                $"marker at {Text(marker.Coordinate)} with a {marker.Icon.Width}x{marker.Icon.Height} icon anchored at {marker.AnchorPoint.X},{marker.AnchorPoint.Y}, " +
                $"line through {map.MapObjects.OfType<MapPolyline>().Single().Polyline.AllPoints.Count} points, position indicator {native.PositionIndicator.IsVisible}");
            // Pausing and then resuming goes through the Application's callbacks. IsResumed is
            // printed after each step to show whether the map view followed.
            activity.PerformPause();
            Console.WriteLine($"Activity paused: map view resumed {native.IsResumed}");
            activity.PerformResume();
            Console.WriteLine($"Activity resumed: map view resumed {native.IsResumed}");

            var navigationView = new HereNavigationMapView
            {
                IsNavigationEnabled = true,
                NextManeuverCommand = new Command<HereManeuver>(x => Console.WriteLine($"  Next maneuver: {Text(x)}")),
                ArrivalInformationCommand = new Command<HereArrivalInformation>(x => Console.WriteLine($"  Arrival: {x.ArrivalDate:u}, {x.DistanceToArrival} m to go"))
            };
            // The renderer is created before Route is set, and its return value is not kept.
            Platform.CreateRendererWithContext(navigationView, activity);
            navigationView.Route = new HereRoute(positions, 0, HereRouteType.Fastest, HereTransportMode.Car);
            Console.WriteLine($"RouteDetails: {string.Join(" ", navigationView.RouteDetails.Select(Text))}");
            // Delivers one fix halfway between each pair of neighbouring positions, so n positions
            // give n-1 fixes. Element i of Skip(1) is positions[i+1]. For example, 45.7578,4.8320
            // and 45.7600,4.8400 give 45.7589,4.8360.
            DeliverFixes(positions.Skip(1).Select((x, i) => new HerePosition((x.Latitude + positions[i].Latitude) / 2, (x.Longitude + positions[i].Longitude) / 2)).ToList());
            // Delivers the last position alone, as Skip leaves only one element.
            DeliverFixes(positions.Skip(positions.Count - 1).ToList());
            Print(navigation);
            navigation.Stop();
            return 0;
        }

        /// <summary>
        /// The device's part: one map-matched fix at each position, at 10 m/s.
        /// </summary>
        private static void DeliverFixes(List<HerePosition> positions)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                var coordinate = new GeoCoordinate(positions[i].Latitude, positions[i].Longitude);
                // Speed 10 is set on the raw GeoPosition and again on the MatchedGeoPosition.
                // Roads are numbered from 1, so the first fix is on "road 1" with the id "road-1".
                PositioningManager.Instance.DeliverPosition(new MatchedGeoPosition(coordinate, new GeoPosition(coordinate) { Speed = 10 }, new RoadElement($"road {i + 1}", 13.9f, $"road-{i + 1}"))
                {
                    Speed = 10
                });
            }
        }

        private static void Print(IHereNavigationService navigation)
        {
            // A null Location prints "none" instead of throwing.
            Console.WriteLine($"Navigation: started {navigation.IsStarted}, location {(navigation.Location == null ? "none" : Text(navigation.Location.Coordinates))}, " +
                $"distance to destination {navigation.DistanceToDestination} m, time to arrival {navigation.TimeToArrival} s, " +
                $"speed {navigation.CurrentSpeed} m/s, speed limit {navigation.SpeedLimit} m/s, " +
                $"current maneuver {Text(navigation.CurrentManeuver)}, next maneuver {Text(navigation.NextManeuver)}");
        }

        private static string Text(HerePosition position) => $"{position.Latitude},{position.Longitude}";

        private static string Text(GeoCoordinate coordinate) => $"{coordinate.Latitude},{coordinate.Longitude}";

        /// <summary>
        /// A null maneuver prints "none", which is what Print shows before a route is set.
        /// </summary>
        private static string Text(HereManeuver maneuver) => maneuver == null ? "none" : $"{maneuver.ManeuverIcon} in {maneuver.Distance} m";
    }
}
