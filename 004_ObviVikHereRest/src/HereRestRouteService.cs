/*
 * Calculates routes with GET requests to the routing endpoint and matches timed GPS traces with a
 * POST to the matching endpoint, turning the JSON answers into HereRoute objects. A calculation
 * goes through BuildUri, SendAsync on the injected client, deserialization into
 * CalculateRouteRestResult and then ExtractHereRoute, which decodes each section's polyline into
 * positions. Answers that are not successful go to GetError, which maps the body's subtype to a
 * HereRoutingError. The single-route and matching paths catch every exception and return Unknown
 * with a null route, while the multi-option path lets exceptions through and skips failed answers.
 * The configuration and the client are the only state, and neither changes after construction.
 */
using ObviVik.Here.Models;
using ObviVik.Here.Rest.Internals;
using ObviVik.Here.Rest.Internals.HereMatchRouteObject;
using HereRoutingObject = ObviVik.Here.Rest.Internals.HereRoutingObject;
using ObviVik.Here.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ObviVik.Here.Rest
{
    public class HereRestRouteService : HereRouteServiceBase
    {
        private readonly IHereRestApiConfiguration _configuration;
        /// <summary>
        /// Shared by every request. Only each request and response message is disposed here, never
        /// the client.
        /// </summary>
        private readonly HttpClient _client;

        public HereRestRouteService(IHereRestApiConfiguration configuration, HttpClient client)
        {
            _configuration = configuration;
            _client = client;
        }

        /// <summary>
        /// Sends one GET per option, one after another, and adds every route of each successful
        /// answer with None as its error. An answer that is not successful adds nothing and leaves
        /// no error entry. With two options, where the first answer holds three routes and the
        /// second fails, the list has three entries. There is no try here, so a network or JSON
        /// failure ends the whole call.
        /// </summary>
        protected override async Task<List<(HereRoutingError routingError, HereRoute route)>> InternalCalculateRoutes(HerePosition source, HerePosition destination, List<HereRouteOptions> options)
        {
            var routes = new List<(HereRoutingError HereRoutingError, HereRoute Route)>();

            for (int i = 0; i < options.Count(); i++)
            {
                // BuildUri's result starts with "transportMode=" and has no leading separator, so
                // the "&" joins it to the apiKey query.
                string uri = _configuration.CalculateRouteUrl + "&" + BuildUri(source, destination, options[i]);
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri))
                using (HttpResponseMessage response = await _client.SendAsync(request))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        CalculateRouteRestResult result = JsonConvert.DeserializeObject<CalculateRouteRestResult>(await response.Content.ReadAsStringAsync());

                        foreach (HereRoutingObject.Route hereRoute in result.Routes)
                        {
                            // Each route is built with options[i], so it carries the route type,
                            // transport mode and features of the request that produced it.
                            HereRoute route = ExtractHereRoute(hereRoute, options[i]);
                            routes.Add((HereRoutingError.None, route));
                        }
                    }
                }
            }

            return routes;
        }

        protected override Task<(HereRoutingError routingError, HereRoute route)> InternalCalculateRoute(HerePosition source, HerePosition destination, HereRouteOptions options)
        {
            // A null via list is read by BuildUri as an empty one, so the request has only an
            // origin and a destination.
            return InternalCalculateRoute(source, destination, null, options);
        }

        /// <summary>
        /// The first and last points are origin and destination; the ones between go as via points
        /// of the same request.
        /// </summary>
        protected override Task<(HereRoutingError routingError, HereRoute route)> InternalCalculateRoute(List<HerePosition> wayPoints, HereRouteOptions options)
        {
            // With exactly two points, GetRange(1, 0) gives an empty via list. With fewer than
            // two, the count is negative and GetRange throws to the caller before any request is
            // sent.
            return InternalCalculateRoute(wayPoints[0], wayPoints[wayPoints.Count - 1], wayPoints.GetRange(1, wayPoints.Count - 2), options);
        }

        /// <summary>
        /// Any exception ends as Unknown with a null route. This includes a network failure
        /// and an empty routes array, where Routes[0] throws.
        /// </summary>
        private async Task<(HereRoutingError routingError, HereRoute route)> InternalCalculateRoute(HerePosition source, HerePosition destination, List<HerePosition> via, HereRouteOptions options)
        {
            try
            {
                string uri = _configuration.CalculateRouteUrl + "&" + BuildUri(source, destination, options, via);
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri))
                using (HttpResponseMessage response = await _client.SendAsync(request))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        CalculateRouteRestResult result = JsonConvert.DeserializeObject<CalculateRouteRestResult>(await response.Content.ReadAsStringAsync());
                        // Only the first route is kept, so any alternatives asked for through
                        // NumberOfAlternatives are dropped here.
                        return (HereRoutingError.None, ExtractHereRoute(result.Routes[0], options));
                    }

                    // Reading the error body happens inside the try, so a body that is not JSON
                    // also ends as Unknown.
                    HereRoutingError error = await GetError(response);
                    return (error, null);
                }
            }
            catch (Exception)
            {
                return (HereRoutingError.Unknown, null);
            }
        }

        /// <summary>
        /// Keeps latitude and longitude in decoded order and drops the Z value.
        /// </summary>
        private List<HerePosition> ConvertToListOfHerePosition(List<HereRoutingObject.LatLngZ> latLngZs)
        {
            List<HerePosition> travelledPosition = new List<HerePosition>();

            foreach (var item in latLngZs)
            {
                travelledPosition.Add(new HerePosition(item.Lat, item.Lng));
            }

            return travelledPosition;
        }

        /// <summary>
        /// Joins all sections into one route. Positions are concatenated in section order and
        /// section durations are summed, so sections of 120 and 300 give a duration of 420. With no
        /// sections, Sections[0] throws. NumberOfAlternatives is always set to 0, whatever the
        /// options asked for.
        /// </summary>
        private HereRoute ExtractHereRoute(HereRoutingObject.Route routeParam, HereRouteOptions options)
        {
            List<HereRoutingObject.LatLngZ> travelledPosition = new List<HereRoutingObject.LatLngZ>();

            int duration = 0;
            if (routeParam.Sections.Count() > 1)
            {
                foreach (var item in routeParam.Sections)
                {
                    duration = duration + item.Summary.Duration;
                    // Concat followed by ToList builds a new list on each pass, so earlier
                    // sections' points stay ahead of later ones.
                    travelledPosition = travelledPosition.Concat(HereRoutingObject.PolylineEncoderDecoder.Decode(item.Polyline)).ToList();
                }
            }
            else
            {
                travelledPosition = HereRoutingObject.PolylineEncoderDecoder.Decode(routeParam.Sections[0].Polyline);
                duration = routeParam.Sections[0].Summary.Duration;
            }

            HereRoute route = new HereRoute(ConvertToListOfHerePosition(travelledPosition), duration, options.RouteType, options.TransportMode)
            {
                NumberOfAlternatives = 0,
                RouteFeature = options.RouteFeature
            };

            return route;
        }

        /// <summary>
        /// Parameters come out in this order: transportMode, origin, via points, destination,
        /// avoided features if any, routingMode, alternatives and the fixed return list. With no
        /// features and 0 alternatives, the result looks like
        /// "transportMode=…&amp;origin=48.1,11.5&amp;destination=48.2,11.6&amp;routingMode=…&amp;alternatives=0&amp;return=summary,polyline".
        /// </summary>
        private string BuildUri(HerePosition source, HerePosition destination, HereRouteOptions options, List<HerePosition> via = null)
        {
            // InvariantCulture keeps "." as the decimal mark. Under a culture whose decimal mark
            // is a comma, 48.1 would print as "48,1" and run into the comma that separates
            // latitude from longitude.
            string origin = "&origin=" + source.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + source.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Each via point is its own "&via=lat,lon", between origin and destination in route order.
            string viaPoints = string.Concat((via ?? new List<HerePosition>()).Select(x => "&via=" + x.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + x.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            string dest = "&destination=" + destination.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + destination.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The enum name is lowercased with the current culture's ToLower.
            string transportMode = "transportMode=" + options.TransportMode.ToString().ToLower();
            string routeType = "&routingMode=" + options.RouteType.ToString().ToLower();

            // The avoid parameter is sent only when at least one feature is listed.
            if (options.RouteFeature.Count() > 0)
            {
                int count = options.RouteFeature.Count();
                string routeFeature = "&avoid[features]=";
                // A comma follows every entry except the last, so tollroad and tunnel give
                // "&avoid[features]=tollRoad,tunnel".
                for (int i = 0; i < count; i++)
                {
                    if (i == (count - 1))
                    {
                        routeFeature = routeFeature + ConvertFeatureTypeToString(options.RouteFeature[i].routeFeatureType);
                    }
                    else
                    {
                        routeFeature = routeFeature + ConvertFeatureTypeToString(options.RouteFeature[i].routeFeatureType) + ",";
                    }
                }

                return transportMode + origin + viaPoints + dest + routeFeature + routeType + $"&alternatives={options.NumberOfAlternatives}&return=summary,polyline";
            }

            return transportMode + origin + viaPoints + dest + routeType + $"&alternatives={options.NumberOfAlternatives}&return=summary,polyline";
        }

        /// <summary>
        /// Maps each feature to the API's name for it; motorway becomes "controlledAccessHighway".
        /// Any other value gives "", which leaves an empty entry between the commas of the avoid
        /// list.
        /// </summary>
        private string ConvertFeatureTypeToString(HereRouteFeatureType value)
        {
            string res;
            switch (value)
            {
                case HereRouteFeatureType.tollroad:
                    res = "tollRoad";
                    break;
                case HereRouteFeatureType.motorway:
                    res = "controlledAccessHighway";
                    break;
                case HereRouteFeatureType.tunnel:
                    res = "tunnel";
                    break;
                case HereRouteFeatureType.dirtRoad:
                    res = "dirtRoad";
                    break;
                default:
                    res = "";
                    break;
            }
            return res;
        }

        /// <summary>
        /// Sends the waypoints as a JSON trace and joins every point of every subpath of every
        /// match into one route. The route's duration is 0, and its alternatives count and features
        /// are copied from the options.
        /// </summary>
        protected override async Task<(HereRoutingError routingError, HereRoute route)> InternalMatchRoute(List<(HerePosition position, DateTime timestamp)> wayPoints, HereRouteOptions options)
        {
            try
            {
                // ToLowerInvariant runs on the whole interpolated string. Format "g" gives the
                // enum name, so the parameter name and its value both come out in lower case.
                string uri = _configuration.MatchRouteUrl + $"&routemode={options.TransportMode:g}".ToLowerInvariant();

                HereMatchRouteTrace trace = new HereMatchRouteTrace { Trace = new List<MatchRouteLocation>() };

                foreach ((HerePosition Position, DateTime Time) in wayPoints)
                {
                    // Only position and time come from the input; accuracy, elevation, heading and
                    // speed are always sent as 0. Format "u" writes "yyyy-MM-dd HH:mm:ssZ" and
                    // appends Z without converting the time to UTC.
                    var location = new MatchRouteLocation
                    {
                        Acc = 0,
                        Elv = 0,
                        Heading = 0,
                        Lat = Position.Latitude,
                        Lng = Position.Longitude,
                        Time = Time.ToString("u"),
                        Speed = 0
                    };
                    trace.Trace.Add(location);
                }

                string content = JsonConvert.SerializeObject(trace);

                // The body is sent as UTF-8 with the application/json content type.
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new StringContent(content, Encoding.UTF8, "application/json") })
                using (HttpResponseMessage response = await _client.SendAsync(request))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        MatchRouteRestResult result = JsonConvert.DeserializeObject<MatchRouteRestResult>(await response.Content.ReadAsStringAsync());

                        List<HerePosition> herePositions = new List<HerePosition>();

                        foreach (MatchResult match in result.MatchResults)
                        {
                            foreach (SubPath subPath in match.SubPaths)
                            {
                                // An exception inside one subpath, such as a null Points or
                                // Location, stops only that subpath. Points it added before the
                                // failure stay, and the remaining subpaths still run.
                                try
                                {
                                    foreach (HerePoint point in subPath.Points)
                                    {
                                        herePositions.Add(new HerePosition(point.Location.Lat, point.Location.Lng));
                                    }
                                }
                                catch
                                { }
                            }
                        }

                        // The match answer is not read for a duration, so the route's duration is
                        // 0.
                        var route = new HereRoute(herePositions, 0, options.RouteType, options.TransportMode)
                        {
                            NumberOfAlternatives = options.NumberOfAlternatives,
                            RouteFeature = options.RouteFeature
                        };

                        return (HereRoutingError.None, route);
                    }

                    HereRoutingError error = await GetError(response);
                    return (error, null);
                }
            }
            catch (Exception)
            {
                // Any exception, including an unreadable error body in GetError, becomes
                // Unknown with a null route.
                return (HereRoutingError.Unknown, null);
            }
        }

        /// <summary>
        /// An empty body deserializes to null and gives Unknown, as does any unknown subtype.
        /// A body that is not JSON throws to the caller.
        /// </summary>
        private async Task<HereRoutingError> GetError(HttpResponseMessage response)
        {
            ErrorResponse content = JsonConvert.DeserializeObject<ErrorResponse>(await response.Content.ReadAsStringAsync());

            HereRoutingError error;

            switch (content?.Subtype)
            {
                // Only these two subtypes have their own errors; the comparison is exact and
                // case-sensitive.
                case "InvalidCredentials":
                    error = HereRoutingError.InvalidCredentials;
                    break;
                case "InvalidInputData":
                    error = HereRoutingError.InvalidParameters;
                    break;
                default:
                    error = HereRoutingError.Unknown;
                    break;
            }

            return error;
        }
    }
}
