using System.Collections.Generic;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Specifies in where to execute a route to calculate.
    /// </summary>
    public class HereRouteOptions
    {
        /// <summary>
        /// Gets or sets the route for transport to include in the route result.
        /// </summary>
        public List<HerePosition> Positions { get; set; }

        /// <summary>
        /// Gets or sets the transport mode to use when calculating a route.
        /// </summary>
        public HereTransportMode TransportMode { get; set; }

        /// <summary>
        /// Gets or sets the type of the route to calculate.
        /// </summary>
        /// <value>The type of the route.</value>
        public HereRouteType RouteType { get; set; }

        /// <summary>
        ///List of route features (Toll Road, Motorways) with their strategy to be used when calculating a route.
        /// </summary>
        /// <remarks>
        /// A <see cref="HereRouteFeatureWeightType.SoftExclude"/> means that if we can't have it we can take it anyway.
        /// A <see cref="HereRouteFeatureWeightType.Avoid"/> means that we try to avoid it only.
        /// </remarks>
        public List<(HereRouteFeatureType routeFeatureType, HereRouteFeatureWeightType routeFeatureWeightType)> RouteFeature { get; set; } =
            new List<(HereRouteFeatureType, HereRouteFeatureWeightType)>();

        /// <summary>
        /// Defines type of traffic to use.
        /// </summary>
        /// <remarks>Has no effect if <see cref="TransportMode"/> is set to  <see cref="HereTransportMode.Pedestrian"/>.
        /// Default means that let the system choose the behavior.</remarks>
        public HereTrafficModeType TrafficModeType { get; set; }

        /// <summary>
        /// Gets or sets how many alternative routes to ask for beside the main one.
        /// </summary>
        public int NumberOfAlternatives { get; set; }

        /// <summary>
        /// Only RouteFeature gets a value, through its initializer. TrafficModeType stays Enabled,
        /// the first enum member, not Default, and Positions stays null.
        /// </summary>
        public HereRouteOptions() { }

        /// <summary>
        /// This overload explicitly sets TrafficModeType to Default, which differs from the
        /// parameterless constructor.
        /// </summary>
        public HereRouteOptions(HereTransportMode transportMode, HereRouteType routeType)
        {
            TransportMode = transportMode;
            RouteType = routeType;
            // This replaces the list created by the property initializer with another empty one.
            RouteFeature = new List<(HereRouteFeatureType, HereRouteFeatureWeightType)>();
            TrafficModeType = HereTrafficModeType.Default;
        }

        public HereRouteOptions(HereTransportMode transportMode, HereRouteType routeType, List<(HereRouteFeatureType, HereRouteFeatureWeightType)> routeFeature, HereTrafficModeType trafficModeType)
            : this(transportMode, routeType)
        {
            // This overwrites the list set by the chained constructor, so passing null leaves
            // RouteFeature null.
            RouteFeature = routeFeature;
            TrafficModeType = trafficModeType;
        }
    }
}
