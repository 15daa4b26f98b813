using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals.HereMatchRouteObject
{
    /// <summary>
    /// Body posted to the match-route URL: the trace's fixes in the order they were taken.
    /// </summary>
    internal class HereMatchRouteTrace
    {
        [JsonProperty("trace")]
        public List<MatchRouteLocation> Trace { get; set; }
    }

    /// <summary>
    /// One fix of the trace; Time is a UTC text such as "2026-12-14 10:00:00Z".
    /// </summary>
    internal class MatchRouteLocation
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("acc")]
        public double Acc { get; set; }

        [JsonProperty("elv")]
        public double Elv { get; set; }

        [JsonProperty("heading")]
        public double Heading { get; set; }

        [JsonProperty("speed")]
        public double Speed { get; set; }
    }
}
