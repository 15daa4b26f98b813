using System;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a geographical position.
    /// </summary>
    public class HerePosition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HerePosition"/> class.
        /// </summary>
        /// <param name="latitude">Latitude of the position.</param>
        /// <param name="longitude">Longitude of the position.</param>
        public HerePosition(double latitude, double longitude)
        {
            // Out-of-range values are clamped, not rejected. For example, 95 becomes 90 and -200
            // becomes -90. NaN is not clamped by Math.Max and Math.Min and passes through
            // unchanged.
            Latitude = Math.Min(Math.Max(latitude, -90), 90);
            // Longitude is clamped to -180..180, not wrapped. For example, 190 becomes 180, not
            // -170.
            Longitude = Math.Min(Math.Max(longitude, -180), 180);
        }

        /// <summary>
        /// Gets the latitude contained in this position.
        /// </summary>
        public double Latitude { get; }

        /// <summary>
        /// Gets the longitude cotnained in this position.
        /// </summary>
        public double Longitude { get; }
    }
}
