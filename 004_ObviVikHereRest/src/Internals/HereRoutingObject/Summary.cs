using Newtonsoft.Json;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    /// <summary>
    /// Duration is in seconds.
    /// </summary>
    internal class Summary
    {
        [JsonProperty("duration")]
        public int Duration { get; set; }
    }
}
