/*
 * A section end's place together with its time, which is parsed as DateTimeOffset so that its
 * offset is kept.
 */
using Newtonsoft.Json;
using System;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    internal class Arrival
    {
        [JsonProperty("time")]
        public DateTimeOffset Time { get; set; }

        [JsonProperty("place")]
        public Place Place { get; set; }
    }
}
