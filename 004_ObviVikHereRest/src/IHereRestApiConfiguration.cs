namespace ObviVik.Here.Rest
{
    /// <summary>
    /// The web service's URLs. Each one already holds the key query, so callers append further
    /// parameters with "&amp;".
    /// </summary>
    public interface IHereRestApiConfiguration
    {
        string CalculateRouteUrl { get; }
        string MatchRouteUrl { get; }
        string SuggestionUrl { get; }
        string GeocoderUrl { get; }
        string BrowseUrl { get; }
    }
}
