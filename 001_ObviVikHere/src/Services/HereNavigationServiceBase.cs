/*
 * Base for navigation services that expose route progress (distance, arrival time, speed, limit,
 * maneuvers) as observable properties filled in by subclasses, and read the current position from
 * an injected location service. StartTracking and Stop wrap the subclass hooks and then update
 * IsStarted.
 */
using ObviVik.Here.Models;

namespace ObviVik.Here.Services
{
    public abstract class HereNavigationServiceBase : NotifyPropertyChangedObject, IHereNavigationService
    {
        private readonly IHereLocationService _locationService;

        protected HereNavigationServiceBase(IHereLocationService locationService)
        {
            // Stored without a null check; Location dereferences it on every read.
            _locationService = locationService;
        }

        protected abstract void InternalStartTracking();

        protected abstract void InternalStop();

        private bool _isStarted;

        public bool IsStarted
        {
            get => _isStarted;
            // Goes through SetProperty, so listeners see a change only when the flag actually
            // flips.
            private set => SetProperty(ref _isStarted, value);
        }

        private int _distanceToDestination;

        public int DistanceToDestination
        {
            get => _distanceToDestination;
            protected set => SetProperty(ref _distanceToDestination, value);
        }

        private int _timeToArrival;

        public int TimeToArrival
        {
            get => _timeToArrival;
            protected set => SetProperty(ref _timeToArrival, value);
        }

        private int _currentSpeed;
        public int CurrentSpeed
        {
            get => _currentSpeed;
            protected set => SetProperty(ref _currentSpeed, value);
        }

        private int _speedLimit;
        public int SpeedLimit
        {
            get => _speedLimit;
            protected set => SetProperty(ref _speedLimit, value);
        }

        private HereManeuver _currentManeuver;
        
        public HereManeuver CurrentManeuver
        {
            get => _currentManeuver;
            protected set => SetProperty(ref _currentManeuver, value);
        }
        
        private HereManeuver _nextManeuver;

        public HereManeuver NextManeuver
        {
            get => _nextManeuver;
            protected set => SetProperty(ref _nextManeuver, value);
        }

        /// <summary>
        /// Read through on each access with no backing field, so no PropertyChanged is raised here
        /// when the position moves.
        /// </summary>
        public HereGeoPosition Location => _locationService.Location;

        public void StartTracking()
        {
            InternalStartTracking();
            // Set only after the hook returns, so an exception in InternalStartTracking leaves
            // IsStarted at its previous value.
            IsStarted = true;
        }

        public void Stop()
        {
            InternalStop();
            IsStarted = false;
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to act on the setting.
        /// </summary>
        public virtual void UseVocalNavigation(bool enable)
        {
        }
    }
}
