namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a maneuver to execute when it was time.
    /// </summary>
    public class HereManeuver
    {
        /// <summary>
        /// Type of maneuver.
        /// </summary>
        /// <value>Type of maneuver.</value>
        public HereManeuverIcon ManeuverIcon { get; }

        /// <summary>
        /// Road name to show in notification.
        /// </summary>
        /// <value>The name of the road.</value>
        public string RoadName { get; }

        /// <summary>
        /// Distance to the maneurver.
        /// </summary>
        public long Distance { get; }

        /// <summary>
        /// The distance is stored as given, with no unit conversion or sign check.
        /// </summary>
        public HereManeuver(HereManeuverIcon maneuverIcon, string roadName, long distance)
        {
            ManeuverIcon = maneuverIcon;
            RoadName = roadName;
            Distance = distance;
        }
    }
}
