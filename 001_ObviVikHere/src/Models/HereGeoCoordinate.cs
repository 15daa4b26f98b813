namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a geographical coordinate.
    /// </summary>
    public class HereGeoCoordinate : HerePosition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HereGeoCoordinate"/> class.
        /// </summary>
        /// <param name="latitude">Latitude of the position.</param>
        /// <param name="longitude">Longitude of the position.</param>
        /// <param name="altitude">Altitude of the position.</param>
        public HereGeoCoordinate(double latitude, double longitude, float altitude)
            : base(latitude, longitude)
        {
            // Latitude and longitude have already been clamped by the base constructor. The
            // altitude is stored without any range check.
            Altitude = altitude;
        }

        /// <summary>
        /// Gets the altitude contained in this position.
        /// </summary>
        public float Altitude { get; }
    }
}
