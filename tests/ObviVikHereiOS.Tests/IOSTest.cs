using System;
using System.Linq;
using Foundation;
using NMAKit;
using Xunit;

// The SDK's managers are process-wide, as on a device.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObviVikHereiOS.Tests
{
    /// <summary>
    /// Puts the SDK's managers back as a new process has them after each test.
    /// </summary>
    public abstract class IOSTest : IDisposable
    {
        /// <summary>
        /// 2027-01-15 08:00:00 UTC.
        /// </summary>
        protected static readonly NSDate FixTime = NSDate.FromTimeIntervalSinceReferenceDate(821_692_800);

        public virtual void Dispose()
        {
            NMANavigationManager.SharedNavigationManager.Stop();
            NMANavigationManager.SharedNavigationManager.Delegate = null;
            NMAPositioningManager.SharedPositioningManager.StopPositioning();
            NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled = false;
        }

        /// <summary>
        /// The start of a PNG: its signature and the IHDR chunk with the width and height.
        /// </summary>
        protected static byte[] Png(int width, int height) =>
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }
                .Concat(BitConverter.GetBytes(width).Reverse()).Concat(BitConverter.GetBytes(height).Reverse()).ToArray();

        protected static NMAGeoPosition Fix(double latitude, double longitude, double speed = 10) =>
            new NMAGeoPosition(NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitude(latitude, longitude)) { Speed = speed, Timestamp = FixTime };

        protected static void Deliver(NMAGeoPosition fix, NMAGeoPosition matched = null, NMARoadElement roadElement = null) =>
            NMAPositioningManager.SharedPositioningManager.DeliverPosition(fix, matched, roadElement);
    }
}
