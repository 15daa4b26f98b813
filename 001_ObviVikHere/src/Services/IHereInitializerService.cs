using System.Threading.Tasks;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// Used internally for the purpose of waiting engine initialization.
    /// </summary>
    public interface IHereInitializerService
    {
        /// <summary>
        /// Gets a value indicating whether the initialization completed or not.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Gets a value indicating whether the initialization had an error or not.
        /// </summary>
        bool HasError { get; }

        /// <summary>
        /// Waits for the initialization to complete or time out.
        /// </summary>
        /// <returns>Returns success if the initialization completed.</returns>
        Task<bool> WaitInitialize();
    }
}
