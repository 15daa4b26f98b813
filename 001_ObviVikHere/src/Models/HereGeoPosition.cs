using System;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a geographical position and accuracy.
    /// </summary>
    public class HereGeoPosition
    {
        /// <summary>
        /// Gets a value indicating whether <see cref="Coordinates"/> are snapped (matched) to
        /// the road link in the map.
        /// </summary>
        public bool IsMatched { get; }

        /// <summary>
        /// Gets the latitude accuracy in meters of <see cref="Coordinates"/> at 68% confidence interval.
        /// </summary>
        /// <value>The latitude accuracy of the position.</value>
        /// <remarks>This value should only be considered if <see cref="Coordinates"/> is set.</remarks>
        public double LatitudeAccuracy { get; }

        /// <summary>
        /// Gets the longitude accuracy in meters of <see cref="Coordinates"/> at 68% confidence interval.
        /// </summary>
        /// <value>The longitude accuracy of the position.</value>
        /// <remarks>This value should only be considered if <see cref="Coordinates"/> is set.</remarks>
        public double LongitudeAccuracy { get; }

        /// <summary>
        /// Gets the altitude accuracy in meters of <see cref="Coordinates"/> at 68% confidence interval.
        /// </summary>
        /// <value>The altitude accuracy of the position.</value>
        /// <remarks>This value should only be considered if <see cref="Coordinates"/> is set.</remarks>
        public double AltitudeAccuracy { get; }

        /// <summary>
        /// Gets the speed in meters/second at which the device is moving at the moment of measurement.
        /// </summary>
        /// <value>The speed at the moment of measurement.</value>
        public double Speed { get; }

        /// <summary>
        /// Gets the geographical coordinate.
        /// </summary>
        public HereGeoCoordinate Coordinates { get; }

        /// <summary>
        /// Gets the orientation in degrees clockwise from true north of the instrument at the moment of measurement.
        /// </summary>
        /// <remarks>It is possible that the Orientation is set but not the Speed as it is the
        /// course and not the movement which determines orientation.</remarks>
        public double Orientation { get; }

        /// <summary>
        /// Gets the timestamp representing the time and date when this geoposition was created.
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HereGeoPosition"/> class.
        /// </summary>
        /// <param name="latitudeAccuracy">The latitude accuracy.</param>
        /// <param name="longitudeAccuracy">The longitude accuracy.</param>
        /// <param name="altitudeAccuracy">The altitude accuracy.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="coordinates">The coordinates of the geoposition.</param>
        /// <param name="orientation">The orientatation.</param>
        /// <param name="timestamp">The time of the geoposition.</param>
        public HereGeoPosition(double latitudeAccuracy,
                               double longitudeAccuracy,
                               double altitudeAccuracy,
                               double speed,
                               HereGeoCoordinate coordinates,
                               double orientation,
                               DateTime timestamp)
        {
            // The accuracies, speed and orientation are stored without range checks, so negative
            // or NaN values pass through unchanged.
            LatitudeAccuracy = latitudeAccuracy;
            LongitudeAccuracy = longitudeAccuracy;
            AltitudeAccuracy = altitudeAccuracy;
            Speed = speed;
            // The coordinates may be null, and the remarks on the accuracy properties depend on
            // whether this value is set.
            Coordinates = coordinates;
            Orientation = orientation;
            Timestamp = timestamp;
            // The runtime type is tested rather than a constructor argument, so IsMatched is true
            // exactly when the object is a HereMatchedGeoPosition or a subclass of it. This check
            // already works while the base constructor runs, because the object's runtime type is
            // fixed before any constructor executes.
            IsMatched = this is HereMatchedGeoPosition;
        }
    }
}
