using Newtonsoft.Json;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    /// <summary>
    /// One leg of a route; its geometry is a string in the flexible polyline format.
    /// </summary>
    internal class Section
    {
        [JsonProperty("polyline")]
        public string Polyline { get; set; }

        [JsonProperty("summary")]
        public Summary Summary { get; set; }
    }
}
