/*
 * A place's type string with its coordinates, as carried by Arrival.
 */
using Newtonsoft.Json;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    internal class Place
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("location")]
        public HereLocation Location { get; set; }
    }
}
