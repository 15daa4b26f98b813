using System;
using System.Collections.Generic;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a route calculated by the <see cref="ObviVik.Here.Services.IHereRouteService"/>.
    /// </summary>
    public class HereRoute
    {
        /// <summary>
        /// Lists of points composing this route.
        /// </summary>
        public List<HerePosition> Points { get; }

        /// <summary>
        /// Duration of the route in second.
        /// </summary>
        public int TravelTime { get; }

        /// <summary>
        /// Type of the route.
        /// </summary>
        public HereRouteType RouteType { get; }

        /// <summary>
        /// Transport mode associated with the route.
        /// </summary>
        public HereTransportMode TransportMode { get; }

        /// <summary>
        /// List of route features (Toll Road, Tunnels, etc) with their strategy to be used when calculating a route.<br/>
        /// A <see cref="HereRouteFeatureWeightType.SoftExclude"/> means that if we can't have it we can take it anyway.<br/>
        /// A <see cref="HereRouteFeatureWeightType.Avoid"/> means that we try to avoid it only.
        /// </summary>
        public List<(HereRouteFeatureType routeFeatureType, HereRouteFeatureWeightType routeFeatureWeightType)> RouteFeature { get; set; } =
            new List<(HereRouteFeatureType, HereRouteFeatureWeightType)>();

        /// <summary>
        /// Type of traffic to use when calculating the route.<br/>
        /// <see cref="HereTrafficModeType.Default"/> let the system choose the behavior.
        /// </summary>
        public HereTrafficModeType TrafficModeType { get; set; }

        /// <summary>
        /// Number of alternative routes asked for with this route.
        /// </summary>
        public int NumberOfAlternatives { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HereRoute"/> class.
        /// </summary>
        public HereRoute(List<HerePosition> points, int travelTime)
        {
            // The list is stored by reference, and a null list is accepted.
            Points = points;
            TravelTime = travelTime;
        }

        /// <summary>
        /// This constructor chains to the two-argument one so Points and TravelTime are set first.
        /// </summary>
        public HereRoute(List<HerePosition> points, int travelTime, HereRouteType routeType, HereTransportMode transportMode) :
            this(points, travelTime)
        {
            RouteType = routeType;
            TransportMode = transportMode;
        }

        public HereRoute(List<HerePosition> points, int travelTime, HereRouteType routeType, HereTransportMode transportMode,
                         List<(HereRouteFeatureType, HereRouteFeatureWeightType)> routeFeature, HereTrafficModeType trafficModeType) :
            this(points, travelTime, routeType, transportMode)
        {
            // This replaces the empty default list, so passing null here leaves RouteFeature null.
            RouteFeature = routeFeature;
            TrafficModeType = trafficModeType;
        }

        /// <summary>
        /// The parameterless constructor leaves Points null and TravelTime 0. The enum properties
        /// take their first members, Shortest and None, and TrafficModeType takes Enabled rather
        /// than Default.
        /// </summary>
        public HereRoute() { }
    }
}
