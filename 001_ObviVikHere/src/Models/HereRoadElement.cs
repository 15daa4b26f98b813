namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents metadata about a road.
    /// </summary>
    public class HereRoadElement
    {
        /// <summary>
        /// Gets the road name.
        /// </summary>
        public string RoadName { get;  }

        /// <summary>
        /// Gets the speed limit on the road.
        /// </summary>
        public float SpeedLimit { get; }

        /// <summary>
        /// Gets the unique identifier of the road.
        /// </summary>
        public string UniqueId { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HereRoadElement"/> class.
        /// </summary>
        /// <param name="roadName">Name of the road.</param>
        /// <param name="speedLimit">The speed limit.</param>
        /// <param name="uniqueId">The unique identifier.</param>
        public HereRoadElement(string roadName, float speedLimit, string uniqueId)
        {
            // The speed limit is stored as given, with no unit or range check.
            RoadName = roadName;
            SpeedLimit = speedLimit;
            UniqueId = uniqueId;
        }
    }
}
