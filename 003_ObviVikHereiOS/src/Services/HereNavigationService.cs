/*
 * Reports guidance data to the shared navigation service while the native navigation manager
 * tracks in car mode. Starting turns on car map matching and subscribes to the positioning
 * manager's update notification; each notification copies distance, time, speed, speed limit and
 * the current and next maneuvers into the base class. Stopping ends navigation, turns map matching
 * off and drops the subscription.
 */
using Foundation;
using NMAKit;
using ObviVik.Here.iOS.Extensions;

namespace ObviVik.Here.iOS.Services
{
    public class HereNavigationService : ObviVik.Here.Services.HereNavigationServiceBase
    {
        private NMANavigationManager NavigationManager
        {
            get => NMANavigationManager.SharedNavigationManager;
        }

        private readonly NSString _updatePositionNotificationKey = new NSString("NMAPositioningManagerDidUpdatePositionNotification");

        private NSObject _observer;

        public HereNavigationService(ObviVik.Here.Services.IHereLocationService locationService) : base(locationService)
        {
        }
        
        public override void UseVocalNavigation(bool enable)
        {
            // Calls the base first, then mirrors the flag onto the native navigation manager.
            base.UseVocalNavigation(enable);

            NavigationManager.VoiceEnabled = enable;
        }

        protected override void InternalStartTracking()
        {
            const NMATransportMode mode = NMATransportMode.Car;

            // Map matching is set up before tracking starts.
            NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled = true;
            NMAPositioningManager.SharedPositioningManager.MapMatchMode = NMAMapMatchMode.Car;

            NavigationManager.StartTrackingWithTransportMode(mode);

            // The renderer owns the navigation manager's delegate, so the state is read at each
            // position notification instead.
            _observer?.Dispose();
            _observer = NSNotificationCenter.DefaultCenter.AddObserver(_updatePositionNotificationKey, OnPositionUpdated,
                NMAPositioningManager.SharedPositioningManager);
        }

        protected override void InternalStop()
        {
            NavigationManager.Stop();
            NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled = false;
            _observer?.Dispose();
            _observer = null;
        }

        private void OnPositionUpdated(NSNotification notification)
        {
            var positioningManager = NMAPositioningManager.SharedPositioningManager;
            // Read once and reused for both maneuvers.
            var distanceToCurrentManeuver = (long)NavigationManager.DistanceToCurrentManeuver;

            DistanceToDestination = (int)NavigationManager.DistanceToDestination;
            // A negative time means that there is none, as in the renderer.
            if (NavigationManager.TimeToArrival >= 0)
                TimeToArrival = (int)NavigationManager.TimeToArrival;

            // Missing data gives 0, and the casts truncate, so a speed of 13.9 becomes 13.
            CurrentSpeed = (int)(positioningManager.CurrentPosition?.Speed ?? 0);
            SpeedLimit = (int)(positioningManager.CurrentRoadElement?.SpeedLimit ?? 0);
            CurrentManeuver = NavigationManager.CurrentManeuver?.ToHereManeuver(distanceToCurrentManeuver);
            // The next maneuver's distance is measured from the current position: with 120 to the
            // current maneuver and 300 between the two, it gets 420.
            NextManeuver = NavigationManager.NextManeuver?.ToHereManeuver(
                distanceToCurrentManeuver + (long)NavigationManager.CurrentManeuver.DistanceToNextManeuver);
        }
    }
}
