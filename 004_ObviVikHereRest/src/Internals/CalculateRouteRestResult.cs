/*
 * Deserialization target for route answers; its "routes" array feeds ExtractHereRoute, one route
 * per element.
 */
using ObviVik.Here.Rest.Internals.HereRoutingObject;
using Newtonsoft.Json;

namespace ObviVik.Here.Rest.Internals
{
    internal class CalculateRouteRestResult
    {
        [JsonProperty("routes")]
        public HereRoutingObject.Route[] Routes { get; set; }
    }
}
