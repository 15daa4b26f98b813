/*
 * Feeds the shared location service from the native positioning manager. Starting subscribes to
 * the manager's position-update notification, configures the device GPS source for driving with
 * optional background updates, and starts positioning; stopping clears the background flags, stops
 * positioning and removes the subscription. Each notification reads the manager's positions and
 * stores the best available one in the base class's Location.
 */
using System;
using System.Threading.Tasks;
using Foundation;
using ObviVik.Here.iOS.Extensions;
using ObviVik.Here.Models;
using ObviVik.Here.Services;
using NMAKit;

namespace ObviVik.Here.iOS.Services
{
    public class HereLocationService : HereLocationServiceBase
    {
        private readonly IHereInitializerService _initializerService;

        private NMAPositioningManager PositioningManager
        {
            // Always the SDK's shared manager, so it is the same instance HereNavigationService
            // sets up for map matching.
            get => NMAPositioningManager.SharedPositioningManager;
        }

        private readonly  NMADevicePositionSource _positionSource = new NMADevicePositionSource();
        private readonly  NSString _updatePositionNotificationKey = new NSString("NMAPositioningManagerDidUpdatePositionNotification");

        /// <summary>
        /// Token from AddObserver, assigned on start and cleared on stop.
        /// </summary>
        private NSObject _observerDisposable;

        public HereLocationService(IHereInitializerService initializerService)
        {
            _initializerService = initializerService;
        }

        public override Task<bool> WaitForInitialization()
        {
            return _initializerService.WaitInitialize();
        }

        protected override Task<bool> InternalStart(HereLocationMethod locationMethod, bool enableBackgroundMode)
        {
            // The observer is added before positioning starts, so the first update is not missed.
            _observerDisposable = NSNotificationCenter.DefaultCenter.AddObserver(_updatePositionNotificationKey, OnPositionUpdated,
                PositioningManager);

            _positionSource.SetPositioningMethod(NMADevicePositioningMethod.Gps);
            _positionSource.BackgroundUpdatesEnabled = enableBackgroundMode;
            _positionSource.LocationManager.AllowsBackgroundLocationUpdates = enableBackgroundMode;
            _positionSource.LocationManager.ShowsBackgroundLocationIndicator = enableBackgroundMode;
            // Automatic pausing is allowed only when background mode is off.
            _positionSource.LocationManager.PausesLocationUpdatesAutomatically = !enableBackgroundMode;
            _positionSource.LocationManager.ActivityType = CoreLocation.CLActivityType.AutomotiveNavigation;

            PositioningManager.DataSource = _positionSource;
            PositioningManager.StartPositioning();

            // Returns true at once; no position has been received yet.
            return Task.FromResult(true);
        }

        protected override Task<bool> InternalStop()
        {
            _positionSource.BackgroundUpdatesEnabled = false;
            _positionSource.LocationManager.AllowsBackgroundLocationUpdates = false;
            _positionSource.LocationManager.ShowsBackgroundLocationIndicator = false;

            PositioningManager.StopPositioning();

            if (_observerDisposable != null)
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(_observerDisposable);
                _observerDisposable = null;
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Priority is map-matched, then current, then raw; the first non-null one decides, and if
        /// it fails validation Location becomes null rather than falling through, since the
        /// conversions return null for invalid fixes.
        /// </summary>
        private void OnPositionUpdated(NSNotification notification)
        {
            try
            {
                var matchedPosition = PositioningManager.MapMatchedPosition;
                if (matchedPosition != null)
                {
                    Location = matchedPosition.ToMatchedHereGeoPosition(PositioningManager.RawPosition,
                        PositioningManager.CurrentRoadElement);
                    return;
                }

                var currentPosition = PositioningManager.CurrentPosition;
                if (currentPosition != null)
                {
                    Location = currentPosition.ToGeoPosition();
                    return;
                }

                var rawPosition = PositioningManager.RawPosition;
                if (rawPosition != null)
                    Location = rawPosition.ToGeoPosition();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so a failure in one update does not escape the
                // notification callback.
                Console.WriteLine($"{GetType().Name} : Crash : {ex}");
            }
        }
    }
}
