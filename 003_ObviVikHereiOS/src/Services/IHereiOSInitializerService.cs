using NMAKit;
using ObviVik.Here.Services;

namespace ObviVik.Here.iOS.Services
{
    public interface IHereiOSInitializerService : IHereInitializerService
    {
        /// <summary>
        /// Holds the application context's start-up error; None when the credentials were accepted.
        /// </summary>
        NMAApplicationContextError Error { get; }

        /// <summary>
        /// Hands the credentials to the application context; returns whether start-up succeeded.
        /// </summary>
        bool Initialize();
    }
}
