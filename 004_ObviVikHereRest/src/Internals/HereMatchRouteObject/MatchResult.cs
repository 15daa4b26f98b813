using ObviVik.Here.Rest.Internals.HereRoutingObject;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals.HereMatchRouteObject
{
    /// <summary>
    /// One matched part of the trace, made of sub-paths of matched points.
    /// </summary>
    internal class MatchResult
    {
        [JsonProperty("subPaths")]
        public List<SubPath> SubPaths { get; set; }
    }

    internal class SubPath
    {
        [JsonProperty("points")]
        public List<HerePoint> Points { get; set; }
    }

    internal class HerePoint
    {
        [JsonProperty("location")]
        public HereLocation Location { get; set; }
    }

    /// <summary>
    /// The notes, reference replacements and transport mode likelihoods of the answer are bound
    /// but nothing reads their content.
    /// </summary>
    internal class HereMatchRouteNote
    {
    }

    internal class HereMatchRouteRefReplacements
    {
    }

    internal class HereMatchRouteTransportModeLikelihood
    {
    }
}
