// Stand-in for the HERE Android SDK's Com.Here.Android.Mpa.Common: engine start, positioning and
// the geographic types. The engine never accepts a licence key. PositioningManager.DeliverPosition
// is how the host (example, tests) plays the device's part: it hands a fix to the listeners while
// positioning is started, and to the navigation manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.Here.Android.Mpa.Guidance;
using WeakReference = Java.Lang.Ref.WeakReference;

namespace Com.Here.Android.Mpa.Common
{
    public class ApplicationContext : Java.Lang.Object
    {
        public ApplicationContext(global::Android.Content.Context context)
        {
        }

        internal string AppId { get; private set; }
        internal string AppCode { get; private set; }

        public ApplicationContext SetAppIdCode(string appId, string appCode)
        {
            AppId = appId;
            AppCode = appCode;
            return this;
        }

        /// <summary>
        /// The licence key is dropped here, so Init never sees it, whereas the HERE SDK checks the
        /// licence when the engine starts.
        /// </summary>
        public ApplicationContext SetLicenseKey(string licenseKey) => this;

        public ApplicationContext SetMapVariant(MapEngine.MapVariant mapVariant) => this;

        public ApplicationContext SetDiskCacheSize(int size) => this;

        public ApplicationContext SetMapCenter(double latitude, double longitude) => this;
    }

    public class MapEngine : Java.Lang.Object
    {
        public static MapEngine Instance { get; } = new MapEngine();

        public enum MapVariant
        {
            Global
        }

        /// <summary>
        /// Answers MissingAppCredential for a blank app id or code, else refuses the licence: no
        /// key is ever accepted here.
        /// </summary>
        public void Init(ApplicationContext context, IOnEngineInitListener listener)
        {
            listener.OnEngineInitializationCompleted(string.IsNullOrWhiteSpace(context.AppId) || string.IsNullOrWhiteSpace(context.AppCode)
                ? OnEngineInitListenerError.MissingAppCredential
                : OnEngineInitListenerError.InvalidCredentials);
        }

        public void OnResume()
        {
        }
    }

    public interface IOnEngineInitListener
    {
        void OnEngineInitializationCompleted(OnEngineInitListenerError error);
    }

    public sealed class OnEngineInitListenerError : Java.Lang.Enum
    {
        public static readonly OnEngineInitListenerError None = new OnEngineInitListenerError(nameof(None));
        public static readonly OnEngineInitListenerError MissingAppCredential = new OnEngineInitListenerError(nameof(MissingAppCredential));
        public static readonly OnEngineInitListenerError InvalidCredentials = new OnEngineInitListenerError(nameof(InvalidCredentials));

        private OnEngineInitListenerError(string name) : base(name)
        {
        }
    }

    public static class MapSettings
    {
        /// <summary>
        /// Creates the folder; false when it can't.
        /// </summary>
        public static bool SetIsolatedDiskCacheRootPath(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return false;
            }
        }
    }

    public class PositioningManager : Java.Lang.Object
    {
        public static PositioningManager Instance { get; } = new PositioningManager();

        private readonly List<WeakReference> _listeners = new List<WeakReference>();
        private LocationMethod _locationMethod;

        public LocationDataSource DataSource { get; private set; }

        public bool IsActive { get; private set; }

        public bool MapMatchingEnabled { get; set; }

        /// <summary>
        /// The road element of the last map-matched fix since positioning started.
        /// </summary>
        public RoadElement RoadElement { get; private set; }

        public bool AddListener(WeakReference listener)
        {
            _listeners.Add(listener);
            return true;
        }

        public void RemoveListener(IOnPositionChangedListener listener) => _listeners.RemoveAll(x => x.Get() == null || x.Get() == listener);

        public bool SetDataSource(LocationDataSource dataSource)
        {
            DataSource = dataSource;
            return true;
        }

        public bool Start(LocationMethod locationMethod)
        {
            _locationMethod = locationMethod;
            IsActive = true;
            return true;
        }

        public void Stop()
        {
            IsActive = false;
            RoadElement = null;
        }

        /// <summary>
        /// The host's device fix; dropped while positioning is stopped.
        /// </summary>
        public void DeliverPosition(GeoPosition position)
        {
            if (!IsActive)
            {
                return;
            }

            if (position is MatchedGeoPosition matched)
            {
                RoadElement = matched.RoadElement;
            }

            foreach (IOnPositionChangedListener listener in _listeners.Select(x => x.Get()).OfType<IOnPositionChangedListener>().ToList())
            {
                listener.OnPositionUpdated(_locationMethod, position, position is MatchedGeoPosition);
            }

            NavigationManager.Instance.OnPositionUpdated(position);
        }

        public enum LocationMethod
        {
            None,
            Gps,
            GpsNetwork,
            GpsNetworkIndoor,
            Indoor,
            Network
        }

        public enum LocationStatus
        {
            Available,
            OutOfService,
            TemporarilyUnavailable
        }

        public interface IOnPositionChangedListener
        {
            void OnPositionFixChanged(LocationMethod method, LocationStatus status);
            void OnPositionUpdated(LocationMethod method, GeoPosition position, bool isMapMatched);
        }
    }

    public abstract class LocationDataSource : Java.Lang.Object
    {
    }

    public class LocationDataSourceHERE : LocationDataSource
    {
        public static LocationDataSourceHERE Instance { get; } = new LocationDataSourceHERE();
    }

    public class GeoCoordinate : Java.Lang.Object
    {
        public GeoCoordinate(double latitude, double longitude) : this(latitude, longitude, 0)
        {
        }

        public GeoCoordinate(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public double Altitude { get; }
    }

    /// <summary>
    /// A device fix; the host sets what the device measured.
    /// </summary>
    public class GeoPosition : Java.Lang.Object
    {
        public GeoPosition(GeoCoordinate coordinate)
        {
            Coordinate = coordinate;
            Timestamp = new Java.Util.Date(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }

        public GeoCoordinate Coordinate { get; }
        public bool IsValid { get; set; } = true;
        public double LatitudeAccuracy { get; set; }
        public double LongitudeAccuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        /// <summary>
        /// Metres per second.
        /// </summary>
        public double Speed { get; set; }
        public double Heading { get; set; }
        public Java.Util.Date Timestamp { get; set; }
    }

    public class MatchedGeoPosition : GeoPosition
    {
        public MatchedGeoPosition(GeoCoordinate coordinate, GeoPosition rawPosition, RoadElement roadElement) : base(coordinate)
        {
            RawPosition = rawPosition;
            RoadElement = roadElement;
        }

        public GeoPosition RawPosition { get; }
        public RoadElement RoadElement { get; }
    }

    public class RoadElement : Java.Lang.Object
    {
        public RoadElement(string roadName, float speedLimit, string identifier)
        {
            RoadName = roadName;
            SpeedLimit = speedLimit;
            Identifier = identifier;
        }

        public string RoadName { get; }
        /// <summary>
        /// Metres per second.
        /// </summary>
        public float SpeedLimit { get; }
        public string Identifier { get; }
    }

    public class GeoBoundingBox : Java.Lang.Object
    {
        public GeoBoundingBox(GeoCoordinate center, float width, float height)
        {
            Center = center;
            Width = width;
            Height = height;
        }

        public GeoCoordinate Center { get; }
        public float Width { get; }
        public float Height { get; }
    }

    public class GeoPolyline : Java.Lang.Object
    {
        public GeoPolyline(IList<GeoCoordinate> points) => AllPoints = points.ToList();

        public IList<GeoCoordinate> AllPoints { get; }
    }

    public class Image : Java.Lang.Object
    {
        public global::Android.Graphics.Bitmap Bitmap { get; private set; }
        public int Width => Bitmap?.Width ?? 0;
        public int Height => Bitmap?.Height ?? 0;

        public void SetBitmap(global::Android.Graphics.Bitmap bitmap) => Bitmap = bitmap;
    }

    public enum CopyrightLogoPosition
    {
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
