using System.Collections.Generic;
using System.Threading.Tasks;
using ObviVik.Here.Models;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// A service for searching addresses based on a search query.
    /// </summary>
    public interface IHereAddressSearchService
    {
        /// <summary>
        /// Gets a list of address suggestions.
        /// </summary>
        /// <param name="query">The search query to use.</param>
        /// <returns>The list of suggested addresses.</returns>
        Task<IList<HereSuggestion>> GetSuggestions(string query);

        /// <summary>
        /// Gets the location of speficied search query.
        /// </summary>
        /// <param name="suggestion">The suggestion related to address to search.</param>
        /// <returns>The geographical position related to <see cref="HereSuggestion"/>.</returns>
        Task<HerePosition> GetLocation(HereSuggestion suggestion);

        /// <summary>
        /// Gets all places near the given geographical position and specified category.
        /// </summary>
        /// <param name="latitude">Latitude of the position.</param>
        /// <param name="longitude">Longitude of the position.</param>
        /// <param name="category">The category of place to search for.</param>
        /// <param name="count">The amount of results to return.</param>
        /// <returns>A list of <see cref="HerePlace"/>.</returns>
        Task<IList<HerePlace>> GetPlaces(double latitude, double longitude, HerePlaceCategory category, int count = 30);
    }
}
