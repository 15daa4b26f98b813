/*
 * Exercises the iOS location service against the shared positioning manager. Fixes pushed through
 * Deliver become LocationChanged events and the Location property, and map-matched fixes become
 * HereMatchedGeoPosition values. Background mode toggles the device source flags, and Stop
 * detaches the service. xUnit builds a new instance per test, so each test gets its own service
 * and change list. Dispose stops the service before the base class resets the managers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NMAKit;
using ObviVik.Here.iOS.Services;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHereiOS.Tests
{
    public class HereLocationServiceTests : IOSTest
    {
        /// <summary>
        /// Built with a null initializer, which is enough for Start to succeed in every test here.
        /// </summary>
        private readonly HereLocationService _service = new HereLocationService(null);
        private readonly List<HereGeoPosition> _changes = new List<HereGeoPosition>();

        private async Task Start(bool enableBackgroundMode = false)
        {
            // The handler is attached before Start, so every event raised after a successful Start
            // lands in _changes.
            _service.LocationChanged += (sender, e) => _changes.Add(e.NewLocation);
            Assert.True(await _service.Start(HereLocationMethod.Gps, enableBackgroundMode));
        }

        [Fact]
        public async Task DeviceFixes_BecomeTheLocation()
        {
            await Start();

            Deliver(Fix(48.8566, 2.3522, speed: 12.5));
            Deliver(Fix(48.8570, 2.3530));

            Assert.Equal(2, _changes.Count);
            Assert.Same(_service.Location, _changes[1]);
            Assert.False(_changes[0].IsMatched);
            Assert.Equal(48.8566, _changes[0].Coordinates.Latitude);
            Assert.Equal(12.5, _changes[0].Speed);
            // The fix's NSDate timestamp comes through as a DateTime equal to FixTime once
            // converted to UTC.
            Assert.Equal(new System.DateTime(2027, 1, 15, 8, 0, 0, System.DateTimeKind.Utc), _changes[0].Timestamp.ToUniversalTime());
        }

        [Fact]
        public async Task ZeroZeroFix_IsDropped()
        {
            await Start();

            Deliver(Fix(0, 0));

            Assert.Empty(_changes);
        }

        [Fact]
        public async Task MapMatchedFix_CarriesTheRawPosition_OrTheMatchedOneWhenTheRawIsInvalid()
        {
            await Start();
            // Map matching has to be on for the matched fix and road element to be used.
            NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled = true;
            var road = new NMARoadElement("Rue de Rivoli", 13.9f, "rivoli");

            Deliver(Fix(48.85570, 2.35800), Fix(48.85560, 2.35790), road);
            var invalidRaw = Fix(48.85570, 2.35800);
            invalidRaw.IsValid = false;
            // With IsValid false on the raw fix, RawPosition falls back to the matched fix, so
            // Coordinates and RawPosition both read 48.85560.
            Deliver(invalidRaw, Fix(48.85560, 2.35790), road);

            var matched = Assert.IsType<HereMatchedGeoPosition>(_changes[0]);
            Assert.Equal(48.85560, matched.Coordinates.Latitude);
            Assert.Equal(48.85570, matched.RawPosition.Coordinates.Latitude);
            Assert.Equal("Rue de Rivoli", matched.RoadElement.RoadName);
            Assert.Equal("rivoli", matched.RoadElement.UniqueId);
            Assert.Equal(48.85560, Assert.IsType<HereMatchedGeoPosition>(_changes[1]).RawPosition.Coordinates.Latitude);
        }

        [Fact]
        public async Task BackgroundMode_FlagsAreSetAndClearedByStop()
        {
            await Start(enableBackgroundMode: true);
            var source = Assert.IsType<NMADevicePositionSource>(NMAPositioningManager.SharedPositioningManager.DataSource);

            Assert.True(source.BackgroundUpdatesEnabled);
            Assert.True(source.LocationManager.AllowsBackgroundLocationUpdates);
            Assert.True(source.LocationManager.ShowsBackgroundLocationIndicator);
            Assert.False(source.LocationManager.PausesLocationUpdatesAutomatically);

            Assert.True(await _service.Stop());

            Assert.False(source.BackgroundUpdatesEnabled);
            Assert.False(source.LocationManager.AllowsBackgroundLocationUpdates);
            Assert.False(source.LocationManager.ShowsBackgroundLocationIndicator);
            Assert.False(NMAPositioningManager.SharedPositioningManager.IsPositioning);
        }

        [Fact]
        public async Task Stop_RemovesTheObserver()
        {
            await Start();
            Assert.True(await _service.Stop());

            // Positioning is restarted directly on the manager so that a fix is really produced;
            // with the observer gone, it raises no event and Location stays null.
            NMAPositioningManager.SharedPositioningManager.StartPositioning();
            Deliver(Fix(48.8566, 2.3522));

            Assert.Empty(_changes);
            Assert.Null(_service.Location);
        }

        public override void Dispose()
        {
            _service.Stop().Wait();
            base.Dispose();
        }
    }
}
