/*
 * A text value together with the language it is given in.
 */
using Newtonsoft.Json;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    internal class Name
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }
    }

}
