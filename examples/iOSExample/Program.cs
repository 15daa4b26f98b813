/*
 * Drives the iOS side of the library from the command line and prints what each step produced.
 * Initialization here is synchronous and returns a bool. A LocationChanged handler prints every
 * fix, and fixes are delivered once right after the location service starts and again after
 * tracking begins. Map views are rendered with CreateRenderer, which takes no context. Their
 * native objects are read at once, with no polling for markers. The program exits with 1 after the
 * usage line and with 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NMAKit;
using ObviVik.Here.Converters;
using ObviVik.Here.iOS;
using ObviVik.Here.iOS.Services;
using ObviVik.Here.iOS.Views;
using ObviVik.Here.Models;
using ObviVik.Here.Services;
using ObviVik.Here.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace iOSExample
{
    /// <summary>
    /// Plays the app's part for the iOS part, against the iOS stand-ins:
    /// dotnet run --project examples/iOSExample -- 48.8556,2.3579 48.8599,2.3409 48.8584,2.2945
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
                // One unreadable argument empties the whole list, so the usage line is printed.
                positions = args.Select(x => (HerePosition)new PositionTypeConverter().ConvertFromInvariantString(x)).ToList();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // An argument that is not "lat,lon": the usage line below.
                positions = new List<HerePosition>();
            }

            if (positions.Count < 2)
            {
                Console.WriteLine("usage: iOSExample lat,lon lat,lon [lat,lon ...]");
                return 1;
            }

            var initializer = new HereInitializerService(new HereConfiguration("example-app-id", "example-app-code", "example-licence-key", positions[0]));
            // Interpolation runs left to right, so Error is read after Initialize has run.
            Console.WriteLine($"Initialize: {initializer.Initialize()}, Error {initializer.Error}");

            IHereLocationService location = new HereLocationService(initializer);
            // Attached before Start and the first fixes, so each fix is printed. A map-matched fix
            // adds ", map-matched".
            location.LocationChanged += (sender, e) => Console.WriteLine($"  Location: {Text(e.NewLocation.Coordinates)} at {e.NewLocation.Speed} m/s{(e.NewLocation.IsMatched ? ", map-matched" : "")}");
            Console.WriteLine($"Location service: Start {await location.Start()}");
            // These fixes go out before the navigation service exists.
            DeliverFixes(positions);

            var reverseGeocoding = new HereReverseGeocodingService();
            foreach (HerePosition position in positions)
            {
                var (error, address) = await reverseGeocoding.ReverseGeocode(new HereGeoCoordinate(position.Latitude, position.Longitude, 0));
                Console.WriteLine($"Reverse geocode {Text(position)}: {(error == HereError.None ? address.Text : $"error {error}")}");
            }

            var navigation = new HereNavigationService(location);
            // Tracking starts before the second round of fixes.
            navigation.StartTracking();
            DeliverFixes(positions);
            Print(navigation);

            // The map view, through the renderer that Xamarin.Forms finds for it.
            var mapView = new HereMapView
            {
                Center = positions[0],
                ZoomLevel = 15,
                Tilt = 30,
                Markers = new List<HereMarker> { new HereMarker(new HereImage("marker.png", Convert.FromBase64String(MarkerPng)), new HereGeoCoordinate(positions[0].Latitude, positions[0].Longitude, 0), 1) },
                Lines = new List<HerePolyline> { new HerePolyline(positions.Select(x => new HereGeoCoordinate(x.Latitude, x.Longitude, 0)).ToList(), Color.OrangeRed, 6) }
            };
            // The marker is read straight after the renderer is created, without waiting.
            NMAMapView map = ((HereMapViewRenderer)Platform.CreateRenderer(mapView)).Control;
            // Single throws unless there is exactly one marker.
            NMAMapMarker marker = map.MapObjects.OfType<NMAMapMarker>().Single();
            Console.WriteLine($"Native map: center {Text(map.GeoCenter)}, zoom {map.ZoomLevel}, tilt {map.Tilt} ({map.Animation}), landmarks {map.LandmarksVisible}, " +
                $"marker at {Text(marker.Coordinates)} with a {marker.Icon.Width}x{marker.Icon.Height} icon anchored at {marker.AnchorPosition}, " +
                $"line through {map.MapObjects.OfType<NMAMapPolyline>().Single().Vertices.Length} points, position indicator {map.PositionIndicator.Visible}");

            var navigationView = new HereNavigationMapView
            {
                IsNavigationEnabled = true,
                NextManeuverCommand = new Command<HereManeuver>(x => Console.WriteLine($"  Next maneuver: {Text(x)}")),
                ArrivalInformationCommand = new Command<HereArrivalInformation>(x => Console.WriteLine($"  Arrival: {x.ArrivalDate:u}, {x.DistanceToArrival} m to go"))
            };
            Platform.CreateRenderer(navigationView);
            // The renderer is created first, and then the route is set.
            navigationView.Route = new HereRoute(positions, 0, HereRouteType.Fastest, HereTransportMode.Car);
            Console.WriteLine($"RouteDetails: {string.Join(" ", navigationView.RouteDetails.Select(Text))}");
            // Delivers a fix halfway between each pair of neighbouring positions. For example,
            // 48.8556,2.3579 and 48.8599,2.3409 give 48.85775,2.3494.
            DeliverFixes(positions.Skip(1).Select((x, i) => new HerePosition((x.Latitude + positions[i].Latitude) / 2, (x.Longitude + positions[i].Longitude) / 2)).ToList());
            // Then delivers the last position alone.
            DeliverFixes(positions.Skip(positions.Count - 1).ToList());
            Print(navigation);
            navigation.Stop();
            return 0;
        }

        /// <summary>
        /// The device's part: one fix at each position, at 10 m/s, on a road limited to 50 km/h.
        /// </summary>
        private static void DeliverFixes(List<HerePosition> positions)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                var fix = new NMAGeoPosition(NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitude(positions[i].Latitude, positions[i].Longitude)) { Speed = 10 };
                // The second argument is null, and the road is named after the fix's number from
                // 1, such as "road 2" and "road-2" for the second fix.
                NMAPositioningManager.SharedPositioningManager.DeliverPosition(fix, null, new NMARoadElement($"road {i + 1}", 13.9f, $"road-{i + 1}"));
            }
        }

        private static void Print(IHereNavigationService navigation)
        {
            // A null Location prints "none".
            Console.WriteLine($"Navigation: started {navigation.IsStarted}, location {(navigation.Location == null ? "none" : Text(navigation.Location.Coordinates))}, " +
                $"distance to destination {navigation.DistanceToDestination} m, time to arrival {navigation.TimeToArrival} s, " +
                $"speed {navigation.CurrentSpeed} m/s, speed limit {navigation.SpeedLimit} m/s, " +
                $"current maneuver {Text(navigation.CurrentManeuver)}, next maneuver {Text(navigation.NextManeuver)}");
        }

        private static string Text(HerePosition position) => $"{position.Latitude},{position.Longitude}";

        private static string Text(NMAGeoCoordinates coordinates) => $"{coordinates.Latitude},{coordinates.Longitude}";

        /// <summary>
        /// A null maneuver prints "none".
        /// </summary>
        private static string Text(HereManeuver maneuver) => maneuver == null ? "none" : $"{maneuver.ManeuverIcon} in {maneuver.Distance} m";
    }
}
