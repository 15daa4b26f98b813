using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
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

        protected static Activity NewActivity() => new Activity(new Application());

        /// <summary>
        /// The start of a PNG: its signature and the IHDR chunk with the width and height.
        /// </summary>
        protected static byte[] Png(int width, int height) =>
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }
                .Concat(BitConverter.GetBytes(width).Reverse()).Concat(BitConverter.GetBytes(height).Reverse()).ToArray();

        /// <summary>
        /// For what the renderers do in the background, such as building markers.
        /// </summary>
        protected static async Task WaitUntil(Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                await Task.Delay(10);
            }

            Assert.True(condition());
        }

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
