/*
 * Adapts HERE positioning to the shared location service base. It waits for engine start-up,
 * registers a position listener and a map-data prefetch listener, starts and stops the positioning
 * manager, and publishes each update as Location. When no road element is known and no prefetch is
 * running, each position triggers a 500 by 500 prefetch, and the prefetch status callback clears
 * the guard again. A watchdog restarts positioning every five seconds until the first position
 * arrives or the service stops.
 */
using System;
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Prefetcher;
using ObviVik.Here.Droid.Extensions;
using ObviVik.Here.Models;
using ObviVik.Here.Services;
using WeakReference = Java.Lang.Ref.WeakReference;
using Xamarin.Forms;

namespace ObviVik.Here.Droid.Services
{
    public class HereLocationService : HereLocationServiceBase
    {
        /// <summary>
        /// Both managers are SDK singletons, read on each access.
        /// </summary>
        private PositioningManager PositioningManager => PositioningManager.Instance;

        private MapDataPrefetcher Prefetcher => MapDataPrefetcher.Instance;

        private readonly IHereDroidInitializerService _initializerService;
        private readonly PositionChangeListener _positionChangeListener;
        private readonly PrefetchListener _prefetchListener;

        /// <summary>
        /// Set once the listeners are registered, so later WaitForInitialization calls return at
        /// once.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Never reset, so once any fix has arrived, later starts do not launch the watchdog again.
        /// </summary>
        private bool _hasReceivedPosition;
        /// <summary>
        /// Keeps prefetches from overlapping; set in OnPositionUpdated and cleared when the
        /// prefetcher reports any status other than in progress.
        /// </summary>
        private bool _isFetchingData;

        public HereLocationService(IHereDroidInitializerService initializerService)
        {
            _initializerService = initializerService;
            _positionChangeListener = new PositionChangeListener(OnPositionUpdated);
            _prefetchListener = new PrefetchListener(OnPrefetchStatusChanged);
        }

        public override async Task<bool> WaitForInitialization()
        {
            if (_isInitialized)
            {
                return true;
            }

            bool result = await _initializerService.WaitInitialize();
            if (!result)
            {
                //HereMaps initialization failure
                return false;
            }

            // Removing before adding keeps a repeated call from registering the same listener
            // twice.
            PositioningManager.RemoveListener(_positionChangeListener);
            // The manager receives only a weak reference, so the _positionChangeListener field is
            // what keeps the listener alive.
            PositioningManager.AddListener(new WeakReference(_positionChangeListener));

            Prefetcher.RemoveListener(_prefetchListener);
            Prefetcher.AddListener(_prefetchListener);

            _isInitialized = true;
            return true;
        }

        protected async override Task<bool> InternalStart(HereLocationMethod locationMethod,
            bool enableBackgroundMode)
        {
            // Throws InvalidOperationException if the initializer was never started, because
            // WaitInitialize does.
            bool result = await _initializerService.WaitInitialize();
            if (!result)
            {
                return false;
            }

            // The HERE data source is set before Start, and InternalStop clears it after Stop.
            PositioningManager.SetDataSource(LocationDataSourceHERE.Instance);
            PositioningManager.Start(locationMethod.ToLocationMethod());
            
            // start a watchdog just in case the location service does not restart properly
            if (!_hasReceivedPosition)
            {
                // Not awaited: the loop runs on its own and ends only on the conditions it checks
                // itself.
                StartLocationServiceWatchdog(locationMethod.ToLocationMethod()).ConfigureAwait(false);
            }

            return true;
        }

        protected override Task<bool> InternalStop()
        {
            PositioningManager.Stop();
            PositioningManager.SetDataSource(null);
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Only on an explicit dispose: the listeners are unregistered from both managers first
            // and their Java objects released after.
            if (disposing)
            {
                PositioningManager.RemoveListener(_positionChangeListener);
                Prefetcher.RemoveListener(_prefetchListener);

                _prefetchListener.Dispose();
                _positionChangeListener.Dispose();
            }
        }

        private void OnPositionUpdated(PositioningManager.LocationMethod method, GeoPosition position, bool isMapMatched)
        {
            _hasReceivedPosition = true;
            // Prefetches only while the position is not on a known road element, and only one
            // request at a time.
            if (PositioningManager.RoadElement == null && !_isFetchingData)
            {
                // prefetch local map (500m x 500m)
                _isFetchingData = true;
                GeoBoundingBox areaLocation = new GeoBoundingBox(position.Coordinate, 500, 500);
                Prefetcher.FetchMapData(areaLocation);
            }

            // Map-matched positions keep their matched data through ToMatchedPosition; all others
            // go through the plain conversion.
            if (isMapMatched && position is MatchedGeoPosition matchedGeoPosition)
            {
                Location = matchedGeoPosition.ToMatchedPosition();
            }
            else
            {
                Location = position.ToPosition();
            }
        }

        private void OnPrefetchStatusChanged(int requestId, MapDataPrefetcher.ListenerPrefetchStatus status)
        {
            if (status == MapDataPrefetcher.ListenerPrefetchStatus.PrefetchInProgress)
            {
                // still fetching data
                return;
            }

            // Any final status, success or failure, frees the guard, so the next position update
            // may start a new prefetch.
            _isFetchingData = false;
        }

        /// <summary>
        /// On each 5000 ms tick it exits if the service has stopped or a position has arrived;
        /// otherwise it restarts positioning from scratch on the main thread and re-registers both
        /// listeners. Exceptions are swallowed so the loop goes on.
        /// </summary>
        private async Task StartLocationServiceWatchdog(PositioningManager.LocationMethod locationMethod)
        {
            while (true)
            {
                try
                {
                    await Task.Delay(5000);

                    if (!IsStarted)
                    {
                        break;
                    }

                    if (_hasReceivedPosition)
                    {
                        break;
                    }

                    // The restart is posted and not awaited, so the next delay begins at once.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PositioningManager.RemoveListener(_positionChangeListener);
                        Prefetcher.RemoveListener(_prefetchListener);

                        PositioningManager.Stop();
                        PositioningManager.SetDataSource(null);

                        PositioningManager.SetDataSource(LocationDataSourceHERE.Instance);
                        PositioningManager.Start(locationMethod);

                        PositioningManager.AddListener(new WeakReference(_positionChangeListener));
                        Prefetcher.AddListener(_prefetchListener);
                    });
                }
                catch (Exception)
                {/* ignore any exception */}
            }
        }

        /// <summary>
        /// Java-callable listener that forwards position updates to the service callback and
        /// ignores fix status changes.
        /// </summary>
        private class PositionChangeListener : Java.Lang.Object, PositioningManager.IOnPositionChangedListener
        {
            public delegate void OnPositionUpdatedDelegate(PositioningManager.LocationMethod method, GeoPosition position, bool isMapMatched);

            private readonly OnPositionUpdatedDelegate _callback;

            public PositionChangeListener(OnPositionUpdatedDelegate callback)
            {
                _callback = callback;
            }

            public void OnPositionFixChanged(PositioningManager.LocationMethod method, PositioningManager.LocationStatus status)
            {}

            public void OnPositionUpdated(PositioningManager.LocationMethod method, GeoPosition position, bool isMapMatched)
            {
                _callback(method, position, isMapMatched);
            }
        }

        /// <summary>
        /// Only OnStatus is forwarded; cache purge, size estimate and progress events are ignored.
        /// </summary>
        private class PrefetchListener : Java.Lang.Object, MapDataPrefetcher.IListener
        {
            public delegate void OnPrefetchStatusChangedDelegate(int requestId, MapDataPrefetcher.ListenerPrefetchStatus status);

            private readonly OnPrefetchStatusChangedDelegate _callback;

            public PrefetchListener(OnPrefetchStatusChangedDelegate callback)
            {
                _callback = callback;
            }

            public void OnCachePurged(bool success)
            {}

            public void OnDataSizeEstimated(int requestId, bool success, long dataSizeKb)
            {}

            public void OnProgress(int requestId, float progress)
            {}

            public void OnStatus(int requestId, MapDataPrefetcher.ListenerPrefetchStatus status)
            {
                _callback(requestId, status);
            }
        }
    }
}
