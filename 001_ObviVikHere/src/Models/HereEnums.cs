namespace ObviVik.Here.Models
{
    /// <summary>
    /// Types of errors for reverse geocoding.
    /// </summary>
    public enum HereError
    {
        /// <summary>
        /// Operation completed without error.
        /// </summary>
        None = 0,

        /// <summary>
        /// Unknown error occured during reverse geocoding.
        /// </summary>
        Unknown,

        /// <summary>
        /// Response did not contain any address.
        /// </summary>
        AddressMissing,

        /// <summary>
        /// Location context is invalid.
        /// </summary>
        LocationContextInvalid,

        /// <summary>
        /// Location context is missing.
        /// </summary>
        LocationContextMissing,

        /// <summary>
        /// Country code is missing.
        /// </summary>
        CountryCodeMissing,

        /// <summary>
        /// Search text was not provided.
        /// </summary>
        SearchTextMissing,

        /// <summary>
        /// One of the parameters was invalid or null.
        /// </summary>
        InvalidParameter,

        /// <summary>
        /// Network communication failure with server.
        /// </summary>
        NetworkCommunication,

        /// <summary>
        /// Network error on server.
        /// </summary>
        NetworkServer,

        /// <summary>
        /// Empty input in response.
        /// </summary>
        NetworkEmptyInput,

        /// <summary>
        /// Credential issue.
        /// </summary>
        InvalidCredentials,

        /// <summary>
        /// An unexpected Http Status code occured on server response.
        /// </summary>
        Http,

        /// <summary>
        /// Network error.
        /// </summary>
        NetworkUnknown,

        /// <summary>
        /// The operation is not supported.
        /// </summary>
        NotSupported,

        /// <summary>
        /// The object is not ready.
        /// </summary>
        NotReady,

        /// <summary>
        /// The requested item was not found.
        /// </summary>
        NotFound,

        /// <summary>
        /// The item cannot be added because an identical one already exists.
        /// </summary>
        AlreadyExists,

        /// <summary>
        /// The method ran out of memory.
        /// </summary>
        OutOfMemory,

        /// <summary>
        /// The last operation has failed.
        /// </summary>
        OperationFailed,

        /// <summary>
        /// The last async operation has been aborted.
        /// </summary>
        Aborted,

        /// <summary>
        /// An error occurred with the local content indexer.
        /// </summary>
        FinderIndexFailure,

        /// <summary>
        /// HTTP 301 redirect status code.
        /// </summary>
        MovedPermanently,

        /// <summary>
        /// HTTP 304 use cached status code.
        /// </summary>
        NotModified,

        /// <summary>
        /// HTTP 400 bad request.
        /// </summary>
        BadRequest,

        /// <summary>
        /// HTTP 410 gone status code.
        /// </summary>
        ResourceGone,

        /// <summary>
        /// Parsing of data failed.
        /// </summary>
        Parse,

        /// <summary>
        /// The request has timed out.
        /// </summary>
        Timeout,

        /// <summary>
        /// The operation is not allowed.
        /// </summary>
        OperationNotAllowed,

        /// <summary>
        /// This member has no summary. It follows OperationNotAllowed, so its value is one more
        /// than the last named error.
        /// </summary>
        Max
    }

    /// <summary>
    /// Method to use when obtaining geolocation informations.
    /// </summary>
    public enum HereLocationMethod
    {
        /// <summary>
        /// Geolocation is stopped.
        /// </summary>
        None,

        /// <summary>
        /// The device uses GPS only.
        /// </summary>
        Gps,

        /// <summary>
        /// The device uses GPS, Wifi, and cellular signals.
        /// </summary>
        GpsNetwork,

        /// <summary>
        /// On Android 10 or higher, the device uses Gps, Cellular and Wifi with high accuracy indoor mode enabled, if available.
        /// Otherwise, on older Android versions, this behaves like GpsNetwork.
        /// </summary>
        GpsNetworkIndoor,

        /// <summary>
        /// On Android 10 or higher, the device uses an enhanced indoor-optimized passive location, if available.
        /// Otherwise, on older Android versions, this behaves like Network.
        /// </summary>
        Indoor,

        /// <summary>
        /// The device uses the network (cellular, Wi-Fi, Ethernet, Bluetooth, etc.).
        /// </summary>
        Network
    }

    /// <summary>
    /// Identifiers for all the maneuvers.
    /// </summary>
    public enum HereManeuverIcon
    {
        /// <summary>
        /// These members have no explicit values, so each one's number is its position in the list.
        /// Inserting or reordering members changes the numbers of all the members after it.
        /// </summary>
        ChangeLine,
        End,
        EnterHighwayLeftLane,
        EnterHighwayRightLane,
        Ferry,
        GoStraight,
        HeadTo,
        HeavyLeft,
        HeavyRight,
        HighwayKeepLeft,
        HighwayKeepRight,
        KeepLeft,
        KeepMiddle,
        KeepRight,
        LeaveHighwayLeftLane,
        LeaveHighwayRightLane,
        LightLeft,
        LightRight,
        PassStation,
        QuiteLeft,
        QuiteRight,
        /// <summary>
        /// The roundabout members are listed in text order, so 10 through 12 come before 2. Their
        /// numbers therefore do not follow the exit numbers.
        /// </summary>
        Roundabout1,
        Roundabout1Lh,
        Roundabout10,
        Roundabout10Lh,
        Roundabout11,
        Roundabout11Lh,
        Roundabout12,
        Roundabout12Lh,
        Roundabout2,
        Roundabout2Lh,
        Roundabout3,
        Roundabout3Lh,
        Roundabout4,
        Roundabout4Lh,
        Roundabout5,
        Roundabout5Lh,
        Roundabout6,
        Roundabout6Lh,
        Roundabout7,
        Roundabout7Lh,
        Roundabout8,
        Roundabout8Lh,
        Roundabout9,
        Roundabout9Lh,
        Start,
        UTurnLeft,
        UTurnRight,
        /// <summary>
        /// Undefined is last, so it is not the default value. A default-initialized
        /// HereManeuverIcon is ChangeLine.
        /// </summary>
        Undefined
    }

    /// <summary>
    /// Category or categories of place to search for near a  location.
    /// </summary>
    public enum HerePlaceCategory
    {
        /// <summary>
        /// The default value is Parking. Member names keep their current spelling, including the
        /// underscore.
        /// </summary>
        Parking,
        Fueling_Station
    }

    /// <summary>
    /// Route features (Motorways, Toll Road) that can be added or remove from the route calculation.
    /// </summary>
    public enum HereRouteFeatureType
    {
        /// <summary>
        /// The lower-case member names are kept as they are, so ToString on a value returns exactly
        /// these spellings.
        /// </summary>
        tollroad,
        motorway,
        tunnel,
        dirtRoad
    }

    /// <summary>
    /// Type of strategy to use when calculating a route with a given feature(s)<br/>
    /// <see cref="StrictExclude"/> means that the route can't contain the feature.<br/>
    /// <see cref="SoftExclude"/> means that if the feature is impossible to avoid in the route, it's okay.<br/>
    /// <see cref="Avoid"/> means that we try to avoid the feature or features.<br/>
    /// <see cref="Normal"/> means tha it doesn't matter if the feature is selected in the route.
    /// </summary>
    public enum HereRouteFeatureWeightType
    {
        /// <summary>
        /// StrictExclude is the default value, so an unset weight in a tuple means strict
        /// exclusion, not Normal.
        /// </summary>
        StrictExclude,
        SoftExclude,
        Avoid,
        Normal
    }

    /// <summary>
    /// Type of route to calculate.
    /// </summary>
    public enum HereRouteType
    {
        /// <summary>
        /// Shortest is the default value, so a HereRouteOptions created without a route type
        /// requests the shortest route.
        /// </summary>
        Shortest,
        Fastest,
        Balanced
    }

    /// <summary>
    /// Type of error that can occur when calculating a route.
    /// </summary>
    public enum HereRoutingError
    {
        /// <summary>
        /// No error occured.
        /// </summary>
        None,

        /// <summary>
        /// Indicates that some unknown error has occurred.
        /// </summary>
        Unknown,

        /// <summary>
        /// Some operation in a routing algorithm has ran out of memory.
        /// </summary>
        OutOfMemory,

        /// <summary>
        /// Indicates some kind of invalid parameters such as an invalid set of waypoints or options.
        /// </summary>
        InvalidParameters,

        /// <summary>
        /// Indicates that a routing method cannot be done.
        /// For example, certain traffic routing methods fail if the object does not
        /// have real-time traffic updates enabled.
        /// </summary>
        InvalidOperation,

        /// <summary>
        /// The road network is disconnected somewhere between routing points.
        /// </summary>
        GraphDisconnected,

        /// <summary>
        /// Like <see cref="GraphDisconnected"/>, but indicates that it is possible to reach the destination
        /// by relaxing some routing parameters such as the transport mode.
        /// </summary>
        GraphDisconnectedCheckOptions,

        /// <summary>
        /// The routing start point could not be connected to the road network (or other supported transport network).
        /// </summary>
        NoStartPoint,

        /// <summary>
        /// The routing end point could not be connected to the road network (or other supported transport network).
        /// </summary>
        NoEndPoint,

        /// <summary>
        /// Like <see cref="NoEndPoint"/>, but indicates that it is possible to reach the destination
        /// by relaxing some routing parameters, such as the transport mode.
        /// </summary>
        NoEndPointCheckOptions,

        /// <summary>
        /// Pedestrian routing between the specified waypoints is not possible.
        /// </summary>
        CannotDoPedestrian,

        /// <summary>
        /// Routing process was cancelled.
        /// </summary>
        RoutingCancelled,

        /// <summary>
        /// Waypoints do not fulfill routing options restrictions such as "avoid ferries".
        /// </summary>
        ViolatesOptions,

        /// <summary>
        /// Routing engine returned invalid response.
        /// </summary>
        RouteCorrupted,

        /// <summary>
        /// Any error due to invalid application credentials.
        /// </summary>
        InvalidCredentials,

        /// <summary>
        /// Indicates that there is not enough local map data to complete the route request.
        /// The error does not usually occur if data is available for the route request,
        /// but downloading is not complete or the data is corrupt.
        /// </summary>
        InsufficientMapData,

        /// <summary>
        /// Routing network communication failure.
        /// </summary>
        NetworkCommunication,

        /// <summary>
        /// Indicates that the route cannot be persisted because the map version used to calculate its data
        /// is now different from the map data on the device because the system map data has been updated.
        /// </summary>
        UnsupportedMapVersion
    }

    /// <summary>
    /// Type of traffic to use when calculating a route.
    /// </summary>
    public enum HereTrafficModeType
    {
        /// <summary>
        /// Traffic is enabled.
        /// </summary>
        Enabled,

        /// <summary>
        /// Traffic is disabled.
        /// </summary>
        Disabled,

        /// <summary>
        /// Let system choose the behavior.
        /// </summary>
        Default
    }

    /// <summary>
    /// Type of transportation to use when calculating a route.
    /// </summary>
    public enum HereTransportMode
    {
        /// <summary>
        /// No transport.
        /// </summary>
        None,

        /// <summary>
        /// Car.
        /// </summary>
        Car,

        /// <summary>
        /// Walking.
        /// </summary>
        Pedestrian,

        /// <summary>
        /// Bus, Tram, Rail, Boat, Ferry.
        /// </summary>
        PublicTransport,

        /// <summary>
        /// Truck.
        /// </summary>
        Truck,

        /// <summary>
        /// E-scooter, Electric bike.
        /// </summary>
        UrbanMobility,

        /// <summary>
        /// Bike.
        /// </summary>
        Bike,

        /// <summary>
        /// Scooter.
        /// </summary>
        Scooter
    }
}
