using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Guidance;
using ObviVik.Here.Droid.Services;
using Xunit;

// The engine's managers are process-wide, as on a device.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObviVikHereDroid.Tests
{
    /// <summary>
    /// Puts the engine's managers back as a new process has them after each test.
    /// </summary>
    public abstract class DroidTest : IDisposable
    {
        public virtual void Dispose()
        {
            NavigationManager.Instance.Stop();
            PositioningManager.Instance.Stop();
            PositioningManager.Instance.MapMatchingEnabled = false;
        }

        protected static Context NewContext() => new Context(Path.Combine(Path.GetTempPath(), "obvivik-droid-tests", Guid.NewGuid().ToString("N")));

        protected static GeoPosition Fix(double latitude, double longitude, double speed = 10) =>
            new GeoPosition(new GeoCoordinate(latitude, longitude)) { Speed = speed, Timestamp = new Java.Util.Date(1_800_000_000_000) };

        /// <summary>
        /// Behind the licence check: an initializer whose engine has started.
        /// </summary>
        protected class EngineReady : IHereDroidInitializerService
        {
            public bool IsInitialized => true;
            public bool HasError => false;
            public OnEngineInitListenerError Error => OnEngineInitListenerError.None;
            public Task<bool> Initialize(Context context) => Task.FromResult(true);
            public Task<bool> WaitInitialize() => Task.FromResult(true);
        }
    }
}
