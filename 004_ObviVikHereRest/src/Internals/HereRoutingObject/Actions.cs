/*
 * One action of a route: its kind, duration, instruction text and offset, each bound from its
 * lowercase JSON name.
 */
using Newtonsoft.Json;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    internal class Actions
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("duration")]
        public int Duration { get; set; }

        [JsonProperty("instruction")]
        public string Instruction { get; set; }

        [JsonProperty("offset")]
        public long Offset { get; set; }
    }
}
