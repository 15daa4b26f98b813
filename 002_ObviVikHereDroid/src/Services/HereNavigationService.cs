/*
 * Connects HERE turn-by-turn guidance to the shared navigation base. Starting tracking turns on
 * map matching and subscribes a position listener, and stopping undoes both. On each navigation
 * position update, distance, time to arrival, speed, speed limit and the next two maneuvers are
 * copied into the base's properties. Vocal guidance is switched through the navigation audio
 * player.
 */
using Android.Content;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Guidance;
using Com.Here.Android.Mpa.Routing;
using ObviVik.Here.Droid.Extensions;
using ObviVik.Here.Services;
using Java.Util;
using System;
using Environment = System.Environment;
using WeakReference = Java.Lang.Ref.WeakReference;

namespace ObviVik.Here.Droid.Services
{
    public class HereNavigationService : HereNavigationServiceBase
    {
        private NavigationManager NavigationManager => NavigationManager.Instance;

        private PositioningManager PositioningManager => PositioningManager.Instance;

        /// <summary>
        /// The navigation manager holds its listeners weakly, so this field keeps it alive.
        /// </summary>
        private readonly PositionListener _positionListener;

        public HereNavigationService(IHereLocationService locationService) : base(locationService)
        {
            _positionListener = new PositionListener(this);
        }

        /// <summary>
        /// Enabling sets the volume to 1; disabling stops current playback but leaves the volume
        /// unchanged.
        /// </summary>
        public override void UseVocalNavigation(bool enable)
        {
            base.UseVocalNavigation(enable);
            NavigationManager.AudioPlayer audioPlayer = NavigationManager.GetAudioPlayer();
            if (enable)
            {
                audioPlayer.SetVolume(1);
            }
            else
            {
                audioPlayer.Stop();
            }
        }

        protected override void InternalStartTracking()
        {
            NavigationManager.StartTracking();
            PositioningManager.MapMatchingEnabled = true;
            // Removing then adding prevents a double registration when tracking starts again.
            NavigationManager.RemovePositionListener(_positionListener);
            NavigationManager.AddPositionListener(new WeakReference(_positionListener));
        }

        protected override void InternalStop()
        {
            // Undoes InternalStartTracking in reverse order.
            NavigationManager.RemovePositionListener(_positionListener);
            PositioningManager.MapMatchingEnabled = false;
            NavigationManager.Stop();
        }

        /// <summary>
        /// Takes the navigation state at each position update: the maneuver ahead is the current
        /// one, the one after it the next.
        /// </summary>
        private void OnPositionUpdated(GeoPosition position)
        {
            DistanceToDestination = (int)NavigationManager.DestinationDistance;
            long eta = NavigationManager.GetEta(true, Route.TrafficPenaltyMode.Disabled).Time;
            // A negative ETA means that there is none, as in the renderer.
            if (eta >= 0)
            {
                // Converts milliseconds to seconds; for example, an ETA 600000 ms after the
                // position timestamp gives 600. A negative ETA leaves the previous TimeToArrival
                // in place.
                TimeToArrival = (int)((eta - position.Timestamp.Time) / 1000);
            }

            CurrentSpeed = (int)position.Speed;
            // Zero when no road element is known.
            SpeedLimit = (int)(PositioningManager.RoadElement?.SpeedLimit ?? 0);
            CurrentManeuver = NavigationManager.NextManeuver?.ToHereManeuver(NavigationManager.NextManeuverDistance);
            NextManeuver = NavigationManager.AfterNextManeuver?.ToHereManeuver(NavigationManager.AfterNextManeuverDistance);
        }

        private class PositionListener : NavigationManager.PositionListener
        {
            private readonly HereNavigationService _service;

            public PositionListener(HereNavigationService service)
            {
                _service = service;
            }

            /// <summary>
            /// Calls the base handler first, then forwards the position to the service.
            /// </summary>
            public override void OnPositionUpdated(GeoPosition position)
            {
                base.OnPositionUpdated(position);
                _service.OnPositionUpdated(position);
            }
        }
    }
}
