using System;
using System.Linq;
using System.Threading.Tasks;
using ObviVik.Here.Models;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// Gets the geographical system location.
    /// </summary>
    public interface IHereLocationService
    {
        /// <summary>
        /// Gets the current location.
        /// </summary>
        HereGeoPosition Location { get; }

        /// <summary>
        /// Gets a value indicating whether the service has been started.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Occurs when the location has changed.
        /// </summary>
        event EventHandler<LocationChangedEventArgs> LocationChanged;

        /// <summary>
        /// Waits for the location service to be initialized.
        /// </summary>
        /// <returns>Task for blocking until for the service to be initialized.</returns>
        Task<bool> WaitForInitialization();

        /// <summary>
        /// Starts geolocation updates with the supplied method to use and if we update the
        /// geoposition in foreground only or background and foreground.
        /// </summary>
        /// <param name="locationMethod">The location methods to use when updating the geolocation.</param>
        /// <param name="enableBackgroundMode">If set to <c>true</c>, locates the position in foreground and in background.</param>
        /// <returns>Task for blocking until the service stopped.</returns>
        /// <remarks>When <paramref name="enableBackgroundMode"/> is set to true, the app needs a foreground notification
        /// to prevent it from being killed by the system.</remarks>
        Task<bool> Start(HereLocationMethod locationMethod = HereLocationMethod.GpsNetwork, bool enableBackgroundMode = false);

        /// <summary>
        /// Stops the automatic updating of geolocation information.
        /// Returns when the location service is fully stopped.
        /// </summary>
        /// <returns>Task for blocking until service stopped.</returns>
        Task<bool> Stop();
    }
}
