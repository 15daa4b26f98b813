using System;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents the arrival informations.
    /// </summary>
    public class HereArrivalInformation
    {
        /// <summary>
        /// Gets or sets the arrival date of the next maneuver.
        /// </summary>
        public DateTime ArrivalDate { get; set; }

        /// <summary>
        /// Gets or sets the distance in meter to arrival.
        /// </summary>
        public long DistanceToArrival { get; set; }
    }
}
