namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a suggestion returned by an <see cref="ObviVik.Here.Services.IHereAddressSearchService" />.
    /// </summary>
    public class HereSuggestion
    {
        /// <summary>
        /// Gets the name of the place.
        /// </summary>
        public string Label { get; }

        /// <summary>
        /// Gets the unique identifier of place.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the address of the place.
        /// </summary>
        public HereAddress Address { get; }

        /// <summary>
        /// The values are stored as given. Id and Address may be null.
        /// </summary>
        public HereSuggestion(string label, string id, HereAddress address)
        {
            Label = label;
            Id = id;
            Address = address;
        }
    }
}
