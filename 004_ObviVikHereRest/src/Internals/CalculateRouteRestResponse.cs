/*
 * Binds a JSON "route" array to a list of routing Route objects.
 */
using ObviVik.Here.Rest.Internals.HereRoutingObject;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals
{
    internal class CalculateRouteRestResponse
    {
        [JsonProperty("route")]
        public List<Route> Routes { get; set; }
    }
}
