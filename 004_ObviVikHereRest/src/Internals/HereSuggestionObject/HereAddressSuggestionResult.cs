using ObviVik.Here.Rest.Internals.HereRoutingObject;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals.HereSuggestionObject
{
    /// <summary>
    /// Top-level "items" list; it stays null when the response has no items key.
    /// </summary>
    class HereAddressSuggestionResult
    {
        [JsonProperty("items")]
        public List<HereSuggestionItem> Items { get; set; }
    }

    internal class HereSuggestionItem
    {
        [JsonProperty("title")]
        public String Title { get; set; }
        [JsonProperty("id")]
        public String Id { get; set; }
        [JsonProperty("ontologyId")]
        public String OntologyId { get; set; }
        [JsonProperty("address")]
        public HereAddressSuggestion Address { get; set; }
        /// <summary>
        /// A missing distance deserializes to 0, the same as a real zero.
        /// </summary>
        [JsonProperty("distance")]
        public Int32 Distance { get; set; }
        /// <summary>
        /// Where the item stands; geocode and browse answers carry it.
        /// </summary>
        [JsonProperty("position")]
        public HereLocation Position { get; set; }
        /// <summary>
        /// Entry points for driving or walking to a browsed place.
        /// </summary>
        [JsonProperty("access")]
        public List<HereLocation> Access { get; set; }
    }
}
