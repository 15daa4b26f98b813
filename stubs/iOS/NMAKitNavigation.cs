// Stand-in for the HERE iOS SDK's navigation, routing and voice catalog (NMAKit). The navigation
// manager follows the fixes that NMAPositioningManager.DeliverPosition hands it: along the route it
// works out the distance and time to arrival (at the fix's speed) and the current and next
// maneuvers (the next route points, Arrive at the last), and calls its delegate's maneuver and
// position methods; a fix more than 100 m off the route reroutes from it through the route points
// still ahead and hands the delegate the new route. The core router answers with one route whose
// geometry runs through the given stops. The voice catalog holds two packages, 202 and 2000.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using StandIns;

namespace NMAKit
{
    /// <summary>
    /// Routing, the voice catalog update and package installs all finish before the call returns,
    /// because each calls its completion or delegate straight away. The HERE SDK instead downloads
    /// these in the background and answers later.
    /// </summary>
    public enum NMATransportMode
    {
        Car,
        Pedestrian,
        Publc,
        HighwayTruck
    }

    public enum NMANavigationMode
    {
        None,
        Tracking,
        TurnByTurn
    }

    public enum NMAMapTrackingOrientation
    {
        Default
    }

    public enum NMAManeuverIcon
    {
        Unknown,
        Depart,
        Arrive,
        KeepLeft,
        KeepRight,
        CenterLeft,
        CenterRight,
        CenterStraight,
        ExitLeft,
        ExitRight,
        ExitLeftKeepLeft,
        ExitLeftKeepRight,
        ExitRightKeepLeft,
        ExitRightKeepRight,
        UturnLeft,
        UturnRight,
        RadialExitTurnLeft,
        RadialExitTurnRight,
        RadialExitBackLeft,
        RadialExitBackRight,
        RadialExitStraight,
        HighwayAnnounceExit,
        HighwayAnnounceEnter,
        HighwayRampToLeft,
        HighwayRampToLeftSharp,
        HighwayRampToRight,
        HighwayRampToRightSharp,
        HighwayNumberedRampToLeft,
        HighwayNumberedRampToRight,
        HighwayNumberedRampStraight,
        FerryBoatLeft,
        FerryBoatRight,
        FerryBoatStraight,
        FerryTrainLeft,
        FerryTrainRight,
        FerryTrainStraight,
        RoundaboutClockwise1,
        RoundaboutClockwise2,
        RoundaboutClockwise3,
        RoundaboutClockwise4,
        RoundaboutClockwise5,
        RoundaboutClockwise6,
        RoundaboutClockwise7,
        RoundaboutClockwise8,
        RoundaboutCounterClockwise1,
        RoundaboutCounterClockwise2,
        RoundaboutCounterClockwise3,
        RoundaboutCounterClockwise4,
        RoundaboutCounterClockwise5,
        RoundaboutCounterClockwise6,
        RoundaboutCounterClockwise7,
        RoundaboutCounterClockwise8,
        OnRamp,
        OffRamp
    }

    public class NMAManeuver : NSObject
    {
        internal NMAManeuver(NMAManeuverIcon icon, double distanceToNextManeuver)
        {
            Icon = icon;
            DistanceToNextManeuver = distanceToNextManeuver;
        }

        public NMAManeuverIcon Icon { get; }
        /// <summary>
        /// This is never set here, so it is always null, whereas the SDK gives the name of the road
        /// taken after the maneuver.
        /// </summary>
        public string NextRoadName { get; }
        /// <summary>
        /// Metres from this maneuver to the one after it; 0 at the last.
        /// </summary>
        public double DistanceToNextManeuver { get; }
    }

    public abstract class NMANavigationManagerDelegate : NSObject
    {
        public virtual void NavigationManagerDidFindPosition(NMANavigationManager navigationManager)
        {
        }

        public virtual void NavigationManagerHasCurrentManeuverNextManeuver(NMANavigationManager navigationManager, NMAManeuver currentManeuver, NMAManeuver nextManeuver)
        {
        }

        public virtual void NavigationManagerDidUpdateRouteWithResult(NMANavigationManager navigationManager, NMARouteResult routeResult)
        {
        }

        public virtual void NavigationManagerWillReroute(NMANavigationManager navigationManager)
        {
        }

        public virtual void NavigationManagerDidRerouteWithError(NMANavigationManager navigationManager, NMARoutingError error)
        {
        }
    }

    public class NMANavigationManager : NSObject
    {
        public static NMANavigationManager SharedNavigationManager { get; } = new NMANavigationManager();

        private int _currentIndex = -1;

        public bool VoiceEnabled { get; set; }
        public NMAVoicePackage VoicePackage { get; set; }
        public NMAMapView Map { get; set; }
        public bool MapTrackingEnabled { get; set; }
        public bool MapTrackingAutoZoomEnabled { get; set; }
        public NMAMapTrackingOrientation MapTrackingOrientation { get; set; }
        public bool SpeedWarningEnabled { get; set; }
        public bool SpeedWarningAudioFeedbackEnabled { get; set; }
        public NMANavigationManagerDelegate Delegate { get; set; }
        public NMANavigationMode NavigationMode { get; private set; }
        /// <summary>
        /// The route followed; null when there is none.
        /// </summary>
        public NMARoute Route { get; private set; }
        public double DistanceToDestination { get; private set; }
        /// <summary>
        /// Seconds; -1 when the fix has no speed to reach the end at.
        /// </summary>
        public double TimeToArrival { get; private set; }
        public double DistanceToCurrentManeuver { get; private set; }
        public NMAManeuver CurrentManeuver { get; private set; }
        public NMAManeuver NextManeuver { get; private set; }

        /// <summary>
        /// The transport mode is ignored in this stub; only the navigation mode changes.
        /// </summary>
        public void StartTrackingWithTransportMode(NMATransportMode transportMode) => NavigationMode = NMANavigationMode.Tracking;

        public void StartTurnByTurnNavigationWithRoute(NMARoute route)
        {
            NavigationMode = NMANavigationMode.TurnByTurn;
            SetRoute(route);
        }

        public void SetRoute(NMARoute route)
        {
            Route = route;
            _currentIndex = -1;
        }

        public void Stop()
        {
            NavigationMode = NMANavigationMode.None;
            SetRoute(null);
            CurrentManeuver = NextManeuver = null;
            DistanceToDestination = TimeToArrival = DistanceToCurrentManeuver = 0;
        }

        internal void OnPositionUpdated(NMAGeoPosition position)
        {
            if (NavigationMode == NMANavigationMode.None)
            {
                return;
            }

            if (Route != null && position.IsValid)
            {
                RouteProgress progress = Progress(position);
                if (progress.DistanceFromRoute > RouteProgress.OffRouteDistance)
                {
                    Delegate?.NavigationManagerWillReroute(this);
                    SetRoute(new NMARoute(new[] { position.Coordinates }.Concat(Route.Geometry.Skip(progress.NextIndex)), Route.RoutingMode));
                    Delegate?.NavigationManagerDidUpdateRouteWithResult(this, new NMARouteResult(Route));
                    progress = Progress(position);
                }

                Follow(position, progress);
            }

            Delegate?.NavigationManagerDidFindPosition(this);
        }

        private RouteProgress Progress(NMAGeoPosition position) => new RouteProgress(
            Route.Geometry.Select(x => (x.Latitude, x.Longitude)).ToList(), position.Coordinates.Latitude, position.Coordinates.Longitude);

        private void Follow(NMAGeoPosition position, RouteProgress progress)
        {
            int current = progress.NextIndex;
            CurrentManeuver = ManeuverAt(progress, current);
            NextManeuver = progress.IsLast(current) ? null : ManeuverAt(progress, current + 1);
            DistanceToCurrentManeuver = progress.DistanceToNext;
            DistanceToDestination = progress.RemainingDistance;
            TimeToArrival = DistanceToDestination == 0 ? 0 : position.Speed > 0 ? DistanceToDestination / position.Speed : -1;

            if (current != _currentIndex)
            {
                _currentIndex = current;
                Delegate?.NavigationManagerHasCurrentManeuverNextManeuver(this, CurrentManeuver, NextManeuver);
            }
        }

        /// <summary>
        /// Arrive at the last route point; elsewhere the way that the route turns there.
        /// </summary>
        private static NMAManeuver ManeuverAt(RouteProgress progress, int index)
        {
            double turn = progress.Turn(index);
            NMAManeuverIcon icon = progress.IsLast(index) ? NMAManeuverIcon.Arrive
                : turn <= -30 ? NMAManeuverIcon.KeepLeft
                : turn >= 30 ? NMAManeuverIcon.KeepRight
                : NMAManeuverIcon.CenterStraight;
            return new NMAManeuver(icon, progress.IsLast(index) ? 0 : progress.SegmentLength(index + 1));
        }
    }

    public enum NMARoutingType
    {
        Fastest,
        Shortest,
        Balanced
    }

    [Flags]
    public enum NMARoutingOption : ulong
    {
        NMARoutingOptionDefault = 0,
        NMARoutingOptionAvoidHighway = 1,
        NMARoutingOptionAvoidTollRoad = 2,
        NMARoutingOptionAvoidTunnel = 4
    }

    public enum NMARoutingError
    {
        None,
        InvalidParameters
    }

    public class NMARoutingMode : NSObject
    {
        public NMATransportMode TransportMode { get; set; }
        public NMARoutingType RoutingType { get; set; }
        public nuint ResultLimit { get; set; }
        public NMARoutingOption RoutingOptions { get; set; }
    }

    public class NMARoute : NSObject
    {
        internal NMARoute(IEnumerable<NMAGeoCoordinates> geometry, NMARoutingMode routingMode)
        {
            Geometry = geometry.ToArray();
            RoutingMode = routingMode;
        }

        public NMAGeoCoordinates[] Geometry { get; }
        public NMARoutingMode RoutingMode { get; }
    }

    public class NMARouteResult : NSObject
    {
        internal NMARouteResult(params NMARoute[] routes) => Routes = routes;

        public NMARoute[] Routes { get; }
    }

    public class NMACoreRouter : NSObject
    {
        /// <summary>
        /// The stops are coordinates; fewer than two give an error and no result.
        /// </summary>
        public void CalculateRouteWithStopsRoutingModeCompletionBlock(NSObject[] stops, NMARoutingMode mode, Action<NMARouteResult, NMARoutingError> completion)
        {
            if (stops.Length < 2)
            {
                completion(null, NMARoutingError.InvalidParameters);
                return;
            }

            completion(new NMARouteResult(new NMARoute(stops.Cast<NMAGeoCoordinates>(), mode)), NMARoutingError.None);
        }
    }

    public class NMAVoicePackage : NSObject
    {
        internal NMAVoicePackage(uint packageId) => PackageId = packageId;

        public uint PackageId { get; }
        public bool Installed { get; internal set; }
    }

    public abstract class NMAVoiceCatalogDelegate : NSObject
    {
        public virtual void VoiceCatalogDidUpdateWithError(NMAVoiceCatalog voiceCatalog, NSError error)
        {
        }

        public virtual void VoiceCatalogDidInstallPackageWithError(NMAVoiceCatalog voiceCatalog, NMAVoicePackage package, NSError error)
        {
        }
    }

    public class NMAVoiceCatalog : NSObject
    {
        public static NMAVoiceCatalog SharedVoiceCatalog { get; } = new NMAVoiceCatalog();

        private static readonly uint[] PackageIds = { 202, 2000 };
        private NMAVoicePackage[] _packages = new NMAVoicePackage[0];

        public NMAVoiceCatalogDelegate Delegate { get; set; }

        public NMAVoicePackage[] InstalledVoicePackages => _packages.Where(x => x.Installed).ToArray();

        /// <summary>
        /// Reading it updates the local catalog with the packages served, and answers the delegate.
        /// </summary>
        public bool UpdateVoiceCatalog
        {
            get
            {
                _packages = PackageIds.Select(x => VoicePackageWithId(x) ?? new NMAVoicePackage(x)).ToArray();
                Delegate?.VoiceCatalogDidUpdateWithError(this, null);
                return true;
            }
        }

        public NMAVoicePackage VoicePackageWithId(uint packageId) => _packages.FirstOrDefault(x => x.PackageId == packageId);

        /// <summary>
        /// The package is marked installed without downloading anything, unlike the SDK, which
        /// fetches it first.
        /// </summary>
        public bool InstallVoicePackage(NMAVoicePackage package)
        {
            package.Installed = true;
            Delegate?.VoiceCatalogDidInstallPackageWithError(this, package, null);
            return true;
        }
    }
}
