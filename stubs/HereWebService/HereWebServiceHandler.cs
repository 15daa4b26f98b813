// Stand-in for the routing, route matching and search web service, which can't be reached from here.
// Handed to the HttpClient that HereRestRouteService takes, it answers the URLs that
// HereRestApiConfiguration builds, in the shapes that the service code reads. Every answer is
// computed from the request: routes are straight legs between the given points, timed at a speed
// per transport mode, and their geometry is written in the flexible polyline format by the
// encoder below; searches read the stand-in's own table of places (Places.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace HereWebService
{
    public class HereWebServiceHandler : HttpMessageHandler
    {
        private const string EncodingTable = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";
        private const double EarthRadius = 6371000;

        /// <summary>
        /// Speeds in metres per second; a mode missing here (none, publictransport, urbanmobility)
        /// is refused as invalid input.
        /// </summary>
        private static readonly Dictionary<string, double> Speeds = new Dictionary<string, double>
        {
            ["car"] = 50 / 3.6,
            ["truck"] = 40 / 3.6,
            ["scooter"] = 30 / 3.6,
            ["bike"] = 15 / 3.6,
            ["pedestrian"] = 5 / 3.6
        };

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            ILookup<string, string> query = request.RequestUri.Query.TrimStart('?')
                .Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Split(new[] { '=' }, 2))
                .ToLookup(x => Uri.UnescapeDataString(x[0]), x => Uri.UnescapeDataString(x.Length > 1 ? x[1] : ""));

            if (string.IsNullOrEmpty(query["apiKey"].FirstOrDefault()))
            {
                return Error(HttpStatusCode.Unauthorized, "InvalidCredentials", "apiKey is missing");
            }

            try
            {
                switch (request.RequestUri.AbsolutePath)
                {
                    case "/v8/routes":
                        return Routes(query);
                    case "/v8/matchroute":
                        return MatchRoute(query, JObject.Parse(await request.Content.ReadAsStringAsync()));
                    case "/v1/autosuggest":
                        return Items(Matches(query));
                    case "/v1/geocode":
                        // The best match: the one whose address is the query, else the shortest address.
                        return Items(Matches(query).OrderBy(x => string.Equals(x.Label, query["q"].First(), StringComparison.OrdinalIgnoreCase) ? 0 : x.Label.Length).Take(1));
                    case "/v1/browse":
                        return Browse(query);
                    default:
                        return Error(HttpStatusCode.NotFound, "NotFound", request.RequestUri.AbsolutePath);
                }
            }
            catch (FormatException e)
            {
                return Error(HttpStatusCode.BadRequest, "InvalidInputData", e.Message);
            }
        }

        /// <summary>
        /// One route, and one more per alternative asked for; each alternative bends every leg
        /// through a point further north of the leg's middle. Each leg is a section.
        /// </summary>
        private static HttpResponseMessage Routes(ILookup<string, string> query)
        {
            double speed = Speed(query["transportMode"].FirstOrDefault());
            List<(double lat, double lng)> stops = query["origin"].Concat(query["via"]).Concat(query["destination"]).Select(ParsePosition).ToList();
            if (query["origin"].Count() != 1 || query["destination"].Count() != 1)
            {
                throw new FormatException("One origin and one destination are needed");
            }
            int alternatives = int.Parse(query["alternatives"].FirstOrDefault() ?? "0", CultureInfo.InvariantCulture);

            JArray routes = new JArray();
            for (int alternative = 0; alternative <= alternatives; alternative++)
            {
                JArray sections = new JArray();
                for (int i = 1; i < stops.Count; i++)
                {
                    var from = stops[i - 1];
                    var to = stops[i];
                    var leg = new List<(double lat, double lng)> { from };
                    if (alternative > 0)
                    {
                        leg.Add(((from.lat + to.lat) / 2 + 0.01 * alternative, (from.lng + to.lng) / 2));
                    }
                    leg.Add(to);

                    double length = Enumerable.Range(1, leg.Count - 1).Sum(j => Distance(leg[j - 1], leg[j]));
                    sections.Add(new JObject
                    {
                        ["polyline"] = Encode(leg),
                        ["summary"] = new JObject { ["duration"] = (int)Math.Round(length / speed), ["length"] = (int)Math.Round(length) }
                    });
                }
                routes.Add(new JObject { ["sections"] = sections });
            }

            return Json(new JObject { ["routes"] = routes });
        }

        /// <summary>
        /// The posted trace's points come back as one matched sub-path.
        /// </summary>
        private static HttpResponseMessage MatchRoute(ILookup<string, string> query, JObject body)
        {
            Speed(query["routemode"].FirstOrDefault());
            JArray trace = (JArray)body["trace"] ?? throw new FormatException("trace is missing");
            JArray points = new JArray(trace.Select(x => new JObject
            {
                ["location"] = new JObject { ["lat"] = x["lat"], ["lng"] = x["lng"] }
            }));

            return Json(new JObject
            {
                ["matchedSubPaths"] = new JArray(new JObject { ["subPaths"] = new JArray(new JObject { ["points"] = points }) })
            });
        }

        /// <summary>
        /// The places whose title or address holds the query, whatever the case.
        /// </summary>
        private static IEnumerable<Place> Matches(ILookup<string, string> query)
        {
            string text = query["q"].FirstOrDefault();
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new FormatException("q is missing");
            }

            return Place.All.Where(x => x.Title.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || x.Label.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// The places of the asked categories nearest to "at", nearest first, at most "limit".
        /// </summary>
        private static HttpResponseMessage Browse(ILookup<string, string> query)
        {
            var at = ParsePosition(query["at"].FirstOrDefault() ?? "");
            string[] categories = (query["categories"].FirstOrDefault() ?? "").Split(',');
            int limit = int.Parse(query["limit"].FirstOrDefault() ?? "20", CultureInfo.InvariantCulture);

            return Json(new JObject
            {
                ["items"] = new JArray(Place.All.Where(x => categories.Contains(x.Category))
                    .OrderBy(x => Distance(at, x.Position))
                    .Take(limit)
                    .Select(x =>
                    {
                        JObject item = x.ToItem();
                        item["distance"] = (int)Math.Round(Distance(at, x.Position));
                        return item;
                    }))
            });
        }

        private static HttpResponseMessage Items(IEnumerable<Place> places)
        {
            return Json(new JObject { ["items"] = new JArray(places.Select(x => x.ToItem())) });
        }

        private static double Speed(string transportMode)
        {
            if (transportMode == null || !Speeds.TryGetValue(transportMode, out double speed))
            {
                throw new FormatException($"No speed for transport mode '{transportMode}'");
            }

            return speed;
        }

        private static (double lat, double lng) ParsePosition(string text)
        {
            double[] values = text.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            if (values.Length != 2)
            {
                throw new FormatException($"'{text}' is not lat,lng");
            }

            return (values[0], values[1]);
        }

        /// <summary>
        /// Great-circle distance in metres.
        /// </summary>
        private static double Distance((double lat, double lng) from, (double lat, double lng) to)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            double a = Math.Pow(Math.Sin(Radians(to.lat - from.lat) / 2), 2) +
                       Math.Cos(Radians(from.lat)) * Math.Cos(Radians(to.lat)) * Math.Pow(Math.Sin(Radians(to.lng - from.lng) / 2), 2);
            return 2 * EarthRadius * Math.Asin(Math.Sqrt(a));
        }

        /// <summary>
        /// Flexible polyline, version 1, precision 5, no third dimension.
        /// </summary>
        private static string Encode(IEnumerable<(double lat, double lng)> points)
        {
            StringBuilder text = new StringBuilder();
            void WriteUnsigned(long value)
            {
                for (; value > 0x1F; value >>= 5)
                {
                    text.Append(EncodingTable[(int)((value & 0x1F) | 0x20)]);
                }
                text.Append(EncodingTable[(int)value]);
            }
            void WriteSigned(long value) => WriteUnsigned(value < 0 ? ~(value << 1) : value << 1);

            WriteUnsigned(1);
            WriteUnsigned(5);
            long lastLat = 0, lastLng = 0;
            foreach (var (lat, lng) in points)
            {
                long latValue = (long)Math.Round(lat * 1e5), lngValue = (long)Math.Round(lng * 1e5);
                WriteSigned(latValue - lastLat);
                WriteSigned(lngValue - lastLng);
                lastLat = latValue;
                lastLng = lngValue;
            }

            return text.ToString();
        }

        private static HttpResponseMessage Json(JToken body, HttpStatusCode status = HttpStatusCode.OK)
        {
            return new HttpResponseMessage(status) { Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json") };
        }

        private static HttpResponseMessage Error(HttpStatusCode status, string subtype, string details)
        {
            return Json(new JObject { ["type"] = status.ToString(), ["subtype"] = subtype, ["details"] = details }, status);
        }
    }
}
