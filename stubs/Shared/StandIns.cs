// Shared by the Android and iOS stand-ins (linked into both projects): great-circle geometry, the
// small table of street addresses that their reverse geocoders answer from, the PNG header reader
// of their image decoders, and how their navigation managers follow a route from device fixes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIns
{
    internal static class Geo
    {
        private const double EarthRadius = 6371000;

        public static double Radians(double degrees) => degrees * Math.PI / 180;

        /// <summary>
        /// Great-circle distance in metres.
        /// </summary>
        public static double Distance(double lat1, double lng1, double lat2, double lng2)
        {
            double a = Math.Pow(Math.Sin(Radians(lat2 - lat1) / 2), 2) +
                       Math.Cos(Radians(lat1)) * Math.Cos(Radians(lat2)) * Math.Pow(Math.Sin(Radians(lng2 - lng1) / 2), 2);
            return 2 * EarthRadius * Math.Asin(Math.Sqrt(a));
        }

        /// <summary>
        /// Metres east and north of an origin, flat; good enough over a few kilometres.
        /// </summary>
        public static (double x, double y) Flat(double lat, double lng, double originLat, double originLng) =>
            (Radians(lng - originLng) * Math.Cos(Radians(originLat)) * EarthRadius, Radians(lat - originLat) * EarthRadius);
    }

    internal class StreetAddress
    {
        public static readonly StreetAddress[] All =
        {
            new StreetAddress("10", "Rue de Rivoli", "4e Arrondissement", "75004", "Paris", 48.85560, 2.35790),
            new StreetAddress("5", "Avenue Anatole France", "7e Arrondissement", "75007", "Paris", 48.85840, 2.29450),
            new StreetAddress("1", "Place du Louvre", "1er Arrondissement", "75001", "Paris", 48.85990, 2.34090),
            new StreetAddress("20", "Place Bellecour", "2e Arrondissement", "69002", "Lyon", 45.75780, 4.83200),
            new StreetAddress("1", "Rue de la République", "1er Arrondissement", "69001", "Lyon", 45.76700, 4.83600)
        };

        private StreetAddress(string houseNumber, string street, string district, string postalCode, string city, double lat, double lng)
        {
            HouseNumber = houseNumber;
            Street = street;
            District = district;
            PostalCode = postalCode;
            City = city;
            Lat = lat;
            Lng = lng;
        }

        public string HouseNumber { get; }
        public string Street { get; }
        public string District { get; }
        public string PostalCode { get; }
        public string City { get; }
        public string State => City == "Paris" ? "Île-de-France" : "Auvergne-Rhône-Alpes";
        public string County => City == "Paris" ? "Paris" : "Rhône";
        public string Text => $"{HouseNumber} {Street}, {PostalCode} {City}, France";
        public double Lat { get; }
        public double Lng { get; }

        /// <summary>
        /// The nearest address within 1 km, else null.
        /// </summary>
        public static StreetAddress Nearest(double lat, double lng)
        {
            StreetAddress nearest = All.OrderBy(x => Geo.Distance(lat, lng, x.Lat, x.Lng)).First();
            return Geo.Distance(lat, lng, nearest.Lat, nearest.Lng) <= 1000 ? nearest : null;
        }
    }

    internal static class Png
    {
        private static readonly byte[] Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>
        /// The width and height in the IHDR chunk that follows the signature; null for anything
        /// that is not a PNG.
        /// </summary>
        public static (int width, int height)? ReadSize(byte[] data, int offset, int length)
        {
            if (data == null || length < 24 || !data.Skip(offset).Take(Signature.Length).SequenceEqual(Signature))
            {
                return null;
            }

            int ReadInt(int at) => (data[offset + at] << 24) | (data[offset + at + 1] << 16) | (data[offset + at + 2] << 8) | data[offset + at + 3];
            return (ReadInt(16), ReadInt(20));
        }
    }

    /// <summary>
    /// Where a fix stands on a route: on the route segment nearest to it, heading for that
    /// segment's end (the next route point).
    /// </summary>
    internal class RouteProgress
    {
        /// <summary>
        /// A fix this far from the route, in metres, is off it.
        /// </summary>
        public const double OffRouteDistance = 100;

        private readonly IList<(double lat, double lng)> _points;

        public RouteProgress(IList<(double lat, double lng)> points, double lat, double lng)
        {
            _points = points;
            DistanceFromRoute = double.MaxValue;
            for (int i = 1; i < points.Count; i++)
            {
                var a = Geo.Flat(points[i - 1].lat, points[i - 1].lng, lat, lng);
                var b = Geo.Flat(points[i].lat, points[i].lng, lat, lng);
                double dx = b.x - a.x, dy = b.y - a.y;
                double t = dx == 0 && dy == 0 ? 1 : Math.Max(0, Math.Min(1, -(a.x * dx + a.y * dy) / (dx * dx + dy * dy)));
                double distance = Math.Sqrt(Math.Pow(a.x + t * dx, 2) + Math.Pow(a.y + t * dy, 2));
                // On a route point, the segment that leaves it wins.
                if (distance <= DistanceFromRoute)
                {
                    DistanceFromRoute = distance;
                    NextIndex = i;
                }
            }

            DistanceToNext = Geo.Distance(lat, lng, points[NextIndex].lat, points[NextIndex].lng);
            RemainingDistance = DistanceToNext + Enumerable.Range(NextIndex + 1, points.Count - NextIndex - 1).Sum(SegmentLength);
        }

        public int NextIndex { get; }
        public double DistanceToNext { get; }
        public double RemainingDistance { get; }
        public double DistanceFromRoute { get; }
        public bool IsLast(int index) => index == _points.Count - 1;

        /// <summary>
        /// Length of the segment that ends at the route point.
        /// </summary>
        public double SegmentLength(int index) => Geo.Distance(_points[index - 1].lat, _points[index - 1].lng, _points[index].lat, _points[index].lng);

        /// <summary>
        /// The turn at a route point between the route points: negative left, positive right, in
        /// degrees; 0 at the last point.
        /// </summary>
        public double Turn(int index)
        {
            if (index >= _points.Count - 1)
            {
                return 0;
            }

            double Bearing(int from)
            {
                var (x, y) = Geo.Flat(_points[from + 1].lat, _points[from + 1].lng, _points[from].lat, _points[from].lng);
                return Math.Atan2(x, y) * 180 / Math.PI;
            }

            double turn = Bearing(index) - Bearing(index - 1);
            return turn > 180 ? turn - 360 : turn < -180 ? turn + 360 : turn;
        }
    }
}
