using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NMAKit;
using ObviVik.Here.Converters;
using ObviVik.Here.iOS;
using ObviVik.Here.iOS.Services;
using ObviVik.Here.Models;
using ObviVik.Here.Services;

namespace iOSExample
{
    /// <summary>
    /// Plays the app's part for the iOS part, against the iOS stand-ins:
    /// dotnet run --project examples/iOSExample -- 48.8556,2.3579 48.8599,2.3409 48.8584,2.2945
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            List<HerePosition> positions = args.Select(x => (HerePosition)new PositionTypeConverter().ConvertFromInvariantString(x)).ToList();
            if (positions.Count < 2)
            {
                Console.WriteLine("usage: iOSExample lat,lon lat,lon [lat,lon ...]");
                return 1;
            }

            var initializer = new HereInitializerService(new HereConfiguration("example-app-id", "example-app-code", "example-licence-key", positions[0]));
            Console.WriteLine($"Initialize: {initializer.Initialize()}, Error {initializer.Error}");

            IHereLocationService location = new HereLocationService(initializer);
            location.LocationChanged += (sender, e) => Console.WriteLine($"  Location: {Text(e.NewLocation.Coordinates)} at {e.NewLocation.Speed} m/s{(e.NewLocation.IsMatched ? ", map-matched" : "")}");
            Console.WriteLine($"Location service: Start {await location.Start()}");
            DeliverFixes(positions);

            var reverseGeocoding = new HereReverseGeocodingService();
            foreach (HerePosition position in positions)
            {
                var (error, address) = await reverseGeocoding.ReverseGeocode(new HereGeoCoordinate(position.Latitude, position.Longitude, 0));
                Console.WriteLine($"Reverse geocode {Text(position)}: {(error == HereError.None ? address.Text : $"error {error}")}");
            }

            var navigation = new HereNavigationService(location);
            navigation.StartTracking();
            DeliverFixes(positions);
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
                NMAPositioningManager.SharedPositioningManager.DeliverPosition(fix, null, new NMARoadElement($"road {i + 1}", 13.9f, $"road-{i + 1}"));
            }
        }

        private static void Print(IHereNavigationService navigation)
        {
            Console.WriteLine($"Navigation: started {navigation.IsStarted}, location {(navigation.Location == null ? "none" : Text(navigation.Location.Coordinates))}, " +
                $"distance to destination {navigation.DistanceToDestination} m, time to arrival {navigation.TimeToArrival} s, " +
                $"speed {navigation.CurrentSpeed} m/s, speed limit {navigation.SpeedLimit} m/s, " +
                $"current maneuver {Text(navigation.CurrentManeuver)}, next maneuver {Text(navigation.NextManeuver)}");
        }

        private static string Text(HerePosition position) => $"{position.Latitude},{position.Longitude}";

        private static string Text(HereManeuver maneuver) => maneuver == null ? "none" : $"{maneuver.ManeuverIcon} in {maneuver.Distance} m";
    }
}
