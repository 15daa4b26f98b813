// Stand-in for the HERE Android SDK's guidance (Com.Here.Android.Mpa.Guidance). The navigation
// manager follows the fixes that PositioningManager.DeliverPosition hands it: while tracking it
// passes them to its position listeners, and along a route started with StartNavigation it first
// works out the remaining distance, an ETA at the fix's speed, and the next maneuvers (the next
// route points, End at the last), raising new-instruction events when the next one changes. A fix
// more than 100 m off the route reroutes from it through the route points still ahead. The voice
// catalog makes a downloaded skin local.
using System.Collections.Generic;
using System.Linq;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Mapping;
using Com.Here.Android.Mpa.Routing;
using Java.Lang.Ref;
using StandIns;

namespace Com.Here.Android.Mpa.Guidance
{
    public class NavigationManager : Java.Lang.Object
    {
        public static NavigationManager Instance { get; } = new NavigationManager();

        private readonly List<WeakReference> _newInstructionEventListeners = new List<WeakReference>();
        private readonly List<WeakReference> _rerouteListeners = new List<WeakReference>();
        private readonly List<WeakReference> _positionListeners = new List<WeakReference>();
        private readonly AudioPlayer _audioPlayer = new AudioPlayer();
        private MapUpdateMode _mapUpdateMode;
        private Java.Util.Date _eta = new Java.Util.Date(-1);
        private bool _isTracking;
        private int _nextIndex = -1;

        public Map Map { get; private set; }
        public bool SpeedWarningEnabled { get; private set; }
        /// <summary>
        /// The route followed since StartNavigation or the last reroute; null when there is none.
        /// </summary>
        public Route Route { get; private set; }
        public VoiceGuidanceOptions VoiceGuidanceOptions { get; } = new VoiceGuidanceOptions();
        public Maneuver NextManeuver { get; private set; }
        public long NextManeuverDistance { get; private set; }
        public Maneuver AfterNextManeuver { get; private set; }
        public long AfterNextManeuverDistance { get; private set; }
        public long DestinationDistance { get; private set; }

        public AudioPlayer GetAudioPlayer() => _audioPlayer;

        public MapUpdateMode GetMapUpdateMode() => _mapUpdateMode;

        public void SetMap(Map map) => Map = map;

        public void SetMapUpdateMode(MapUpdateMode mapUpdateMode) => _mapUpdateMode = mapUpdateMode;

        public void SetSpeedWarningEnabled(bool enabled) => SpeedWarningEnabled = enabled;

        /// <summary>
        /// A time of -1 when there is none: no route, or no speed to reach its end at.
        /// </summary>
        public Java.Util.Date GetEta(bool wholeRoute, Route.TrafficPenaltyMode trafficPenaltyMode) => _eta;

        public Error StartTracking()
        {
            _isTracking = true;
            return Error.None;
        }

        /// <summary>
        /// This always answers None and needs no map or started positioning, whereas the HERE SDK
        /// can refuse to start navigation with an error.
        /// </summary>
        public Error StartNavigation(Route route)
        {
            Route = route;
            _nextIndex = -1;
            return Error.None;
        }

        public void Stop()
        {
            _isTracking = false;
            Route = null;
            _nextIndex = -1;
            NextManeuver = AfterNextManeuver = null;
            NextManeuverDistance = AfterNextManeuverDistance = DestinationDistance = 0;
            _eta = new Java.Util.Date(-1);
        }

        public void AddNewInstructionEventListener(WeakReference listener) => _newInstructionEventListeners.Add(listener);

        public void RemoveNewInstructionEventListener(NewInstructionEventListener listener) => Remove(_newInstructionEventListeners, listener);

        public void AddRerouteListener(WeakReference listener) => _rerouteListeners.Add(listener);

        public void RemoveRerouteListener(RerouteListener listener) => Remove(_rerouteListeners, listener);

        public void AddPositionListener(WeakReference listener) => _positionListeners.Add(listener);

        public void RemovePositionListener(PositionListener listener) => Remove(_positionListeners, listener);

        private static void Remove(List<WeakReference> listeners, Java.Lang.Object listener) => listeners.RemoveAll(x => x.Get() == null || x.Get() == listener);

        private static List<T> Alive<T>(List<WeakReference> listeners) => listeners.Select(x => x.Get()).OfType<T>().ToList();

        internal void OnPositionUpdated(GeoPosition position)
        {
            if (!_isTracking && Route == null)
            {
                return;
            }

            if (Route != null && position.IsValid)
            {
                RouteProgress progress = Progress(position);
                if (progress.DistanceFromRoute > RouteProgress.OffRouteDistance)
                {
                    Reroute(position, progress.NextIndex);
                    progress = Progress(position);
                }

                Follow(position, progress);
            }

            foreach (PositionListener listener in Alive<PositionListener>(_positionListeners))
            {
                listener.OnPositionUpdated(position);
            }
        }

        private RouteProgress Progress(GeoPosition position) => new RouteProgress(
            Route.RouteGeometry.Select(x => (x.Latitude, x.Longitude)).ToList(), position.Coordinate.Latitude, position.Coordinate.Longitude);

        private void Follow(GeoPosition position, RouteProgress progress)
        {
            int next = progress.NextIndex;
            bool hasAfterNext = !progress.IsLast(next);
            NextManeuver = ManeuverAt(progress, next);
            NextManeuverDistance = (long)progress.DistanceToNext;
            AfterNextManeuver = hasAfterNext ? ManeuverAt(progress, next + 1) : null;
            AfterNextManeuverDistance = hasAfterNext ? (long)(progress.DistanceToNext + progress.SegmentLength(next + 1)) : 0;
            DestinationDistance = (long)progress.RemainingDistance;

            long time = position.Timestamp.Time;
            _eta = new Java.Util.Date(DestinationDistance == 0 ? time
                : position.Speed > 0 ? time + (long)(progress.RemainingDistance / position.Speed * 1000) : -1);

            if (next != _nextIndex)
            {
                _nextIndex = next;
                foreach (NewInstructionEventListener listener in Alive<NewInstructionEventListener>(_newInstructionEventListeners))
                {
                    listener.OnNewInstructionEvent();
                }
            }
        }

        /// <summary>
        /// End at the last route point; elsewhere the turn that the route makes there.
        /// </summary>
        private static Maneuver ManeuverAt(RouteProgress progress, int index)
        {
            double turn = progress.Turn(index);
            Maneuver.Icon icon = progress.IsLast(index) ? Maneuver.Icon.End
                : turn <= -30 ? Maneuver.Icon.QuiteLeft
                : turn >= 30 ? Maneuver.Icon.QuiteRight
                : Maneuver.Icon.GoStraight;
            // Only End, QuiteLeft, QuiteRight and GoStraight are made here, and the next road name
            // is always null, whereas HERE SDK maneuvers carry the name of the road after the
            // turn.
            return new Maneuver(icon, null);
        }

        private void Reroute(GeoPosition position, int nextIndex)
        {
            foreach (RerouteListener listener in Alive<RerouteListener>(_rerouteListeners))
            {
                listener.OnRerouteBegin();
            }

            StartNavigation(new Route(new[] { position.Coordinate }.Concat(Route.RouteGeometry.Skip(nextIndex)), Route.RouteOptions));
            RouteResult result = new RouteResult(Route);
            foreach (RerouteListener listener in Alive<RerouteListener>(_rerouteListeners))
            {
                listener.OnRerouteEnd(result, RoutingError.None);
            }
        }

        public enum Error
        {
            None,
            InvalidParameters
        }

        public enum MapUpdateMode
        {
            None,
            Roadview
        }

        public class AudioPlayer : Java.Lang.Object
        {
            public float Volume { get; private set; }
            public bool Stopped { get; private set; }

            public void SetVolume(float volume)
            {
                Volume = volume;
                Stopped = false;
            }

            public void Stop() => Stopped = true;
        }

        public abstract class NewInstructionEventListener : Java.Lang.Object
        {
            public virtual void OnNewInstructionEvent()
            {
            }
        }

        public abstract class PositionListener : Java.Lang.Object
        {
            public virtual void OnPositionUpdated(GeoPosition position)
            {
            }
        }

        public abstract class RerouteListener : Java.Lang.Object
        {
            public virtual void OnRerouteBegin()
            {
            }

            public virtual void OnRerouteEnd(RouteResult routeResult, RoutingError error)
            {
            }
        }
    }

    public class VoiceGuidanceOptions : Java.Lang.Object
    {
        public VoiceSkin VoiceSkin { get; private set; }

        public NavigationManager.Error SetVoiceSkin(VoiceSkin voiceSkin)
        {
            VoiceSkin = voiceSkin;
            return NavigationManager.Error.None;
        }
    }

    public class VoiceSkin : Java.Lang.Object
    {
        internal VoiceSkin(long id) => Id = id;

        public long Id { get; }
    }

    public class VoiceCatalog : Java.Lang.Object
    {
        public static VoiceCatalog Instance { get; } = new VoiceCatalog();

        private readonly Dictionary<long, VoiceSkin> _localVoiceSkins = new Dictionary<long, VoiceSkin>();

        public VoiceSkin GetLocalVoiceSkin(long id)
        {
            lock (_localVoiceSkins)
            {
                return _localVoiceSkins.TryGetValue(id, out VoiceSkin voiceSkin) ? voiceSkin : null;
            }
        }

        /// <summary>
        /// The skin becomes local at once and the listener runs before this returns, with nothing
        /// downloaded, whereas the HERE SDK downloads in the background and reports completion
        /// later.
        /// </summary>
        public bool DownloadVoice(long id, IOnDownloadDoneListener listener)
        {
            lock (_localVoiceSkins)
            {
                _localVoiceSkins[id] = new VoiceSkin(id);
            }

            listener.OnDownloadDone(Error.None);
            return true;
        }

        public interface IOnDownloadDoneListener
        {
            void OnDownloadDone(Error error);
        }

        public sealed class Error : Java.Lang.Enum
        {
            public static readonly Error None = new Error(nameof(None), 0);

            private readonly int _value;

            private Error(string name, int value) : base(name) => _value = value;

            public int Value() => _value;
        }
    }
}
