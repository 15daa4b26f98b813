using System;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a matched geographical position and accuracy.
    /// </summary>
    /// <seealso cref="HereGeoPosition" />
    public class HereMatchedGeoPosition : HereGeoPosition
    {
        /// <summary>
        /// Gets the actual geographical position before matching to a map road.
        /// </summary>
        public HereGeoPosition RawPosition { get; }

        /// <summary>
        /// Gets the information related to the road element we match with.
        /// </summary>
        public HereRoadElement RoadElement { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HereMatchedGeoPosition"/> class.
        /// </summary>
        /// <param name="latitudeAccuracy">The latitude accuracy. <seealso cref="HereGeoPosition.LatitudeAccuracy"/></param>
        /// <param name="longitudeAccuracy">The longitude accuracy.<seealso cref="HereGeoPosition.LongitudeAccuracy"/></param>
        /// <param name="altitudeAccuracy">The altitude accuracy.<seealso cref="HereGeoPosition.AltitudeAccuracy"/></param>
        /// <param name="speed">The speed.<seealso cref="HereGeoPosition.Speed"/></param>
        /// <param name="coordinates">The geographical position to match.<seealso cref="HereGeoPosition.Coordinates"/></param>
        /// <param name="orientation">The orientation.<seealso cref="HereGeoPosition.Orientation"/></param>
        /// <param name="timestamp">The timestamp.<seealso cref="HereGeoPosition.Timestamp"/></param>
        /// <param name="rawPosition">The actual geographical position before matching to a map road.</param>
        /// <param name="roadElement">The information about the road we match the matched geosposition with.</param>
        public HereMatchedGeoPosition(double latitudeAccuracy,
                                      double longitudeAccuracy,
                                      double altitudeAccuracy,
                                      double speed,
                                      HereGeoCoordinate coordinates,
                                      double orientation,
                                      DateTime timestamp,
                                      HereGeoPosition rawPosition,
                                      HereRoadElement roadElement)
            : base(latitudeAccuracy,
                   longitudeAccuracy,
                   altitudeAccuracy,
                   speed,
                   coordinates,
                   orientation,
                   timestamp)
        {
            // The raw position is kept separately from the snapped Coordinates so the unmatched
            // fix is still available. It may be null.
            RawPosition = rawPosition;
            // The base constructor has already set IsMatched to true because of this type.
            RoadElement = roadElement;
        }
    }
}
