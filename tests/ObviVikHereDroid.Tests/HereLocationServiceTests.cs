/*
 * Checks how HereLocationService turns fixes delivered by the process-wide PositioningManager into
 * LocationChanged events and its Location property. Start subscribes, waits on EngineReady, which
 * reports an engine that has already started, and then starts GPS. The tests push positions
 * straight into the manager. They cover plain fixes, a (0, 0) fix, a map-matched fix, and repeated
 * starts and stops.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Prefetcher;
using ObviVik.Here.Droid.Services;
using ObviVik.Here.Models;
using ObviVik.Here.Services;
using Xunit;

namespace ObviVikHereDroid.Tests
{
    public class HereLocationServiceTests : DroidTest
    {
        private readonly HereLocationService _service = new HereLocationService(new EngineReady());
        /// <summary>
        /// Collects each NewLocation in the order the events are raised.
        /// </summary>
        private readonly List<HereGeoPosition> _changes = new List<HereGeoPosition>();

        private async Task Start()
        {
            // The handler is attached before the start, so no fix delivered after Start is missed.
            _service.LocationChanged += (sender, e) => _changes.Add(e.NewLocation);
            Assert.True(await _service.WaitForInitialization());
            Assert.True(await _service.Start(HereLocationMethod.Gps, false));
        }

        [Fact]
        public async Task DeviceFixes_BecomeTheLocation()
        {
            await Start();
            // The prefetcher keeps its fetched areas across tests, because the base Dispose does
            // not reset it, so the current count is taken as a baseline.
            int fetched = MapDataPrefetcher.Instance.FetchedAreas.Count;

            PositioningManager.Instance.DeliverPosition(Fix(45.7578, 4.8320, speed: 12.5));

            // The event is already raised when DeliverPosition returns, so the change can be
            // checked at once.
            HereGeoPosition location = Assert.Single(_changes);
            Assert.Same(_service.Location, location);
            Assert.False(location.IsMatched);
            Assert.Equal(45.7578, location.Coordinates.Latitude);
            Assert.Equal(12.5, location.Speed);
            // No road element is known yet, so the map around the fix is fetched.
            Assert.Equal(fetched + 1, MapDataPrefetcher.Instance.FetchedAreas.Count);
            Assert.Equal(45.7578, MapDataPrefetcher.Instance.FetchedAreas[fetched].Center.Latitude);
        }

        [Fact]
        public async Task ZeroZeroFix_IsDropped()
        {
            await Start();

            // A fix at latitude 0 and longitude 0 raises no event and leaves Location null.
            PositioningManager.Instance.DeliverPosition(Fix(0, 0));

            Assert.Empty(_changes);
            Assert.Null(_service.Location);
        }

        [Fact]
        public async Task MatchedFix_CarriesItsRawPositionAndRoadElement()
        {
            await Start();
            var raw = Fix(45.75790, 4.83215);

            // The matched position carries the map-matched coordinate, the raw fix and the road
            // element it lies on.
            PositioningManager.Instance.DeliverPosition(new MatchedGeoPosition(new GeoCoordinate(45.7578, 4.8320), raw, new RoadElement("Place Bellecour", 13.9f, "road-1")));

            var matched = Assert.IsType<HereMatchedGeoPosition>(Assert.Single(_changes));
            Assert.True(matched.IsMatched);
            Assert.Equal(4.83215, matched.RawPosition.Coordinates.Longitude);
            Assert.Equal("Place Bellecour", matched.RoadElement.RoadName);
            Assert.Equal(13.9f, matched.RoadElement.SpeedLimit);
            Assert.Equal("road-1", matched.RoadElement.UniqueId);
        }

        [Fact]
        public async Task StartAndStop_Twice_StartOnceAndStopOnce()
        {
            await Start();
            // A second Start on a running service still returns true, and the manager stays active
            // with the HERE data source.
            Assert.True(await _service.Start(HereLocationMethod.Gps, false));
            Assert.True(_service.IsStarted);
            Assert.True(PositioningManager.Instance.IsActive);
            Assert.Same(LocationDataSourceHERE.Instance, PositioningManager.Instance.DataSource);

            Assert.True(await _service.Stop());
            // Stop on a service that is already stopped also returns true.
            Assert.True(await _service.Stop());

            Assert.False(_service.IsStarted);
            Assert.False(PositioningManager.Instance.IsActive);
            Assert.Null(PositioningManager.Instance.DataSource);
            // Once the service is stopped it no longer listens, so a delivered fix raises nothing.
            PositioningManager.Instance.DeliverPosition(Fix(45.7578, 4.8320));
            Assert.Empty(_changes);
        }

        public override void Dispose()
        {
            // The service is disposed before the base resets the shared managers.
            _service.Dispose();
            base.Dispose();
        }
    }
}
