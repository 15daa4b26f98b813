using System.ComponentModel;
using ObviVik.Here.Models;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// Manages navigation.
    /// </summary>
    public interface IHereNavigationService : INotifyPropertyChanged
    {
        /// <summary>
        /// Determines if navigation is started or not.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// The distance in meter to the destination.
        /// </summary>
        int DistanceToDestination { get; }

        /// <summary>
        /// The time in second to arrive to the destination.
        /// </summary>
        int TimeToArrival { get; }

        /// <summary>
        /// The speed in meter per second of the device.
        /// </summary>
        int CurrentSpeed { get; }

        /// <summary>
        /// The speed limit of the current road.
        /// </summary>
        int SpeedLimit { get; }

        /// <summary>
        /// The current maneuver if available.
        /// </summary>
        HereManeuver CurrentManeuver { get; }

        /// <summary>
        /// The next maneuver if available.
        /// </summary>
        HereManeuver NextManeuver { get; }

        /// <summary>
        /// The position of the device according to the geolocation service.
        /// </summary>
        HereGeoPosition Location { get; }

        /// <summary>
        /// Starts location tracking and expect the user to reach its final destination.
        /// </summary>
        void StartTracking();

        /// <summary>
        /// Stops tracking.
        /// </summary>
        void Stop();

        /// <summary>
        /// Toggle vocal navigation on and off.
        /// </summary>
        /// <remarks>Valid only when vocal navigation skin is given on HERE initialization
        /// and HERE SDK supports the functionality with the customer license model.</remarks>
        void UseVocalNavigation(bool enable);
    }
}
