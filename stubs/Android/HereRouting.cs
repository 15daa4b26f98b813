// Stand-in for the HERE Android SDK's routing (Com.Here.Android.Mpa.Routing): the core router
// answers its listener with one route whose geometry runs through the given stops, or an error for
// fewer than two stops.
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Com.Here.Android.Mpa.Common;

namespace Com.Here.Android.Mpa.Routing
{
    public class Maneuver : Java.Lang.Object
    {
        private readonly Icon _icon;

        internal Maneuver(Icon icon, string nextRoadName)
        {
            _icon = icon;
            NextRoadName = nextRoadName;
        }

        public string NextRoadName { get; }

        public Icon GetIcon() => _icon;

        public sealed class Icon : Java.Lang.Enum
        {
            public static readonly Icon ChangeLine = new Icon(nameof(ChangeLine));
            public static readonly Icon End = new Icon(nameof(End));
            public static readonly Icon EnterHighwayLeftLane = new Icon(nameof(EnterHighwayLeftLane));
            public static readonly Icon EnterHighwayRightLane = new Icon(nameof(EnterHighwayRightLane));
            public static readonly Icon Ferry = new Icon(nameof(Ferry));
            public static readonly Icon GoStraight = new Icon(nameof(GoStraight));
            public static readonly Icon HeadTo = new Icon(nameof(HeadTo));
            public static readonly Icon HeavyLeft = new Icon(nameof(HeavyLeft));
            public static readonly Icon HeavyRight = new Icon(nameof(HeavyRight));
            public static readonly Icon HighwayKeepLeft = new Icon(nameof(HighwayKeepLeft));
            public static readonly Icon HighwayKeepRight = new Icon(nameof(HighwayKeepRight));
            public static readonly Icon KeepLeft = new Icon(nameof(KeepLeft));
            public static readonly Icon KeepMiddle = new Icon(nameof(KeepMiddle));
            public static readonly Icon KeepRight = new Icon(nameof(KeepRight));
            public static readonly Icon LeaveHighwayLeftLane = new Icon(nameof(LeaveHighwayLeftLane));
            public static readonly Icon LeaveHighwayRightLane = new Icon(nameof(LeaveHighwayRightLane));
            public static readonly Icon LightLeft = new Icon(nameof(LightLeft));
            public static readonly Icon LightRight = new Icon(nameof(LightRight));
            public static readonly Icon PassStation = new Icon(nameof(PassStation));
            public static readonly Icon QuiteLeft = new Icon(nameof(QuiteLeft));
            public static readonly Icon QuiteRight = new Icon(nameof(QuiteRight));
            public static readonly Icon Roundabout1 = new Icon(nameof(Roundabout1));
            public static readonly Icon Roundabout1Lh = new Icon(nameof(Roundabout1Lh));
            public static readonly Icon Roundabout10 = new Icon(nameof(Roundabout10));
            public static readonly Icon Roundabout10Lh = new Icon(nameof(Roundabout10Lh));
            public static readonly Icon Roundabout11 = new Icon(nameof(Roundabout11));
            public static readonly Icon Roundabout11Lh = new Icon(nameof(Roundabout11Lh));
            public static readonly Icon Roundabout12 = new Icon(nameof(Roundabout12));
            public static readonly Icon Roundabout12Lh = new Icon(nameof(Roundabout12Lh));
            public static readonly Icon Roundabout2 = new Icon(nameof(Roundabout2));
            public static readonly Icon Roundabout2Lh = new Icon(nameof(Roundabout2Lh));
            public static readonly Icon Roundabout3 = new Icon(nameof(Roundabout3));
            public static readonly Icon Roundabout3Lh = new Icon(nameof(Roundabout3Lh));
            public static readonly Icon Roundabout4 = new Icon(nameof(Roundabout4));
            public static readonly Icon Roundabout4Lh = new Icon(nameof(Roundabout4Lh));
            public static readonly Icon Roundabout5 = new Icon(nameof(Roundabout5));
            public static readonly Icon Roundabout5Lh = new Icon(nameof(Roundabout5Lh));
            public static readonly Icon Roundabout6 = new Icon(nameof(Roundabout6));
            public static readonly Icon Roundabout6Lh = new Icon(nameof(Roundabout6Lh));
            public static readonly Icon Roundabout7 = new Icon(nameof(Roundabout7));
            public static readonly Icon Roundabout7Lh = new Icon(nameof(Roundabout7Lh));
            public static readonly Icon Roundabout8 = new Icon(nameof(Roundabout8));
            public static readonly Icon Roundabout8Lh = new Icon(nameof(Roundabout8Lh));
            public static readonly Icon Roundabout9 = new Icon(nameof(Roundabout9));
            public static readonly Icon Roundabout9Lh = new Icon(nameof(Roundabout9Lh));
            public static readonly Icon Start = new Icon(nameof(Start));
            public static readonly Icon Undefined = new Icon(nameof(Undefined));
            public static readonly Icon UturnLeft = new Icon(nameof(UturnLeft));
            public static readonly Icon UturnRight = new Icon(nameof(UturnRight));

            private Icon(string name) : base(name)
            {
            }
        }
    }

    public class RouteOptions : Java.Lang.Object
    {
        private TransportMode _transportMode;
        private Type _routeType;

        public bool DirtRoadsAllowed { get; private set; } = true;
        public bool TollRoadsAllowed { get; private set; } = true;
        public bool HighwaysAllowed { get; private set; } = true;
        public bool TunnelsAllowed { get; private set; } = true;
        public int RouteCount { get; private set; } = 1;

        public TransportMode GetTransportMode() => _transportMode;

        public Type GetRouteType() => _routeType;

        public RouteOptions SetTransportMode(TransportMode transportMode)
        {
            _transportMode = transportMode;
            return this;
        }

        public RouteOptions SetRouteType(Type routeType)
        {
            _routeType = routeType;
            return this;
        }

        public RouteOptions SetDirtRoadsAllowed(bool allowed)
        {
            DirtRoadsAllowed = allowed;
            return this;
        }

        public RouteOptions SetTollRoadsAllowed(bool allowed)
        {
            TollRoadsAllowed = allowed;
            return this;
        }

        public RouteOptions SetHighwaysAllowed(bool allowed)
        {
            HighwaysAllowed = allowed;
            return this;
        }

        public RouteOptions SetTunnelsAllowed(bool allowed)
        {
            TunnelsAllowed = allowed;
            return this;
        }

        public RouteOptions SetRouteCount(int count)
        {
            RouteCount = count;
            return this;
        }

        public enum TransportMode
        {
            Undefined,
            Car,
            Pedestrian,
            PublicTransport,
            Truck,
            Bicycle,
            Scooter
        }

        public enum Type
        {
            Shortest,
            Fastest,
            Balanced
        }
    }

    public interface IRouterListener
    {
        void OnCalculateRouteFinished(Java.Lang.Object response, Java.Lang.Object error);
        void OnProgress(int percentage);
    }

    public class CoreRouter : Java.Lang.Object
    {
        /// <summary>
        /// The response is a list of RouteResult and the error a RoutingError.
        /// </summary>
        public void CalculateRoute(IList<GeoCoordinate> stops, RouteOptions options, IRouterListener listener)
        {
            if (stops.Count < 2)
            {
                listener.OnCalculateRouteFinished(new JavaList(new Java.Lang.Object[0]), RoutingError.InvalidParameters);
                return;
            }

            // The listener hears progress and the result before this returns. The route's geometry
            // is just the stops, and the options are only stored, so exactly one route comes back
            // whatever RouteCount says. The HERE SDK instead calculates routes along roads in the
            // background.
            listener.OnProgress(100);
            listener.OnCalculateRouteFinished(new JavaList(new[] { new RouteResult(new Route(stops, options)) }), RoutingError.None);
        }
    }

    public class RouteResult : Java.Lang.Object
    {
        internal RouteResult(Route route) => Route = route;

        public Route Route { get; }
    }

    public class Route : Java.Lang.Object
    {
        internal Route(IEnumerable<GeoCoordinate> geometry, RouteOptions options)
        {
            RouteGeometry = geometry.ToList();
            RouteOptions = options;
        }

        public IList<GeoCoordinate> RouteGeometry { get; }

        public RouteOptions RouteOptions { get; }

        public enum TrafficPenaltyMode
        {
            Disabled,
            Optimal
        }
    }

    public sealed class RoutingError : Java.Lang.Enum
    {
        public static readonly RoutingError None = new RoutingError(nameof(None));
        public static readonly RoutingError InvalidParameters = new RoutingError(nameof(InvalidParameters));

        private RoutingError(string name) : base(name)
        {
        }
    }
}
