/*
 * Address parts of a suggestion, geocode or browse item; each is bound from the JSON name in its
 * attribute, and a part missing from the answer stays null. Every part is a string, so codes and
 * house numbers such as "12a" keep their exact text, and nothing here parses or checks them. With
 * no access modifier, the class is internal.
 */
using Newtonsoft.Json;
using System;

namespace ObviVik.Here.Rest.Internals.HereSuggestionObject
{
    class HereAddressSuggestion
    {
        [JsonProperty("label")]
        public String Label { get; set; }
        [JsonProperty("countryCode")]
        public String CountryCode { get; set; }
        [JsonProperty("countryName")]
        public String CountryName { get; set; }
        [JsonProperty("stateCode")]
        public String StateCode { get; set; }
        [JsonProperty("state")]
        public String State { get; set; }
        [JsonProperty("countyCode")]
        public String CountyCode { get; set; }
        [JsonProperty("county")]
        public String County { get; set; }
        [JsonProperty("city")]
        public String City { get; set; }
        [JsonProperty("district")]
        public String District { get; set; }
        [JsonProperty("subdistrict")]
        public String Subdistrict { get; set; }
        [JsonProperty("street")]
        public String Street { get; set; }
        [JsonProperty("block")]
        public String Block { get; set; }
        [JsonProperty("subblock")]
        public String Subblock { get; set; }
        /// <summary>
        /// Kept as text so that leading zeros survive.
        /// </summary>
        [JsonProperty("postalCode")]
        public String PostalCode { get; set; }
        [JsonProperty("houseNumber")]
        public String HouseNumber { get; set; }
    }
}
