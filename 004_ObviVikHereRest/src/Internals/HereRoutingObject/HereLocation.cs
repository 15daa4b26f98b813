/*
 * Coordinate pair bound from "lat" and "lng"; it is also used for suggestion positions and access
 * points.
 */
namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    using Newtonsoft.Json;

    internal class HereLocation
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }
}
