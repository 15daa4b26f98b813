using System.Linq;
using System.Threading.Tasks;
using ObviVik.Here.Models;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// Failures come back as a HereError value in the tuple. No address is expected unless the
    /// error is None.
    /// </summary>
    public interface IHereReverseGeocodingService
    {
        /// <summary>
        /// Finds an address from the specified geographical position.
        /// </summary>
        /// <param name="coordinates">The geographical position.</param>
        /// <returns>The address of the geographical position.</returns>
        Task<(HereError error, HereAddress address)> ReverseGeocode(HereGeoCoordinate coordinates);
    }
}
