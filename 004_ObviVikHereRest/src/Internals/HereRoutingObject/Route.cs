using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    /// <summary>
    /// One route of the routing answer, made of one section per leg.
    /// </summary>
    internal class Route
    {
        [JsonProperty("sections")]
        public List<Section> Sections { get; set; }
    }
}
