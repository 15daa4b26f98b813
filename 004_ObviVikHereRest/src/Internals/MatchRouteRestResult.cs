/*
 * Deserialized body of a route-matching answer. InternalMatchRoute builds its route from
 * MatchResults alone, which is bound from "matchedSubPaths", walking each match's SubPaths and
 * then their Points.
 */
using ObviVik.Here.Rest.Internals.HereMatchRouteObject;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals
{
    internal class MatchRouteRestResult
    {
        [JsonProperty("matchedSubPaths")]
        public List<MatchResult> MatchResults { get; set; }

        [JsonProperty("notes")]
        public List<HereMatchRouteNote> Notes { get; set; }

        [JsonProperty("refReplacements")]
        public HereMatchRouteRefReplacements RefReplacements { get; set; }

        [JsonProperty("transportModeLikelihoods")]
        public List<HereMatchRouteTransportModeLikelihood> TransportModeLikelihoods { get; set; }
    }
}
