// Stand-in for the HERE iOS SDK (NMAKit): the application context, coordinates, positioning and
// reverse geocoding. The application context never accepts a licence key. DeliverPosition is how
// the host (example, tests) plays the device's part: while positioning, it sets the positions (and
// the map-matched ones while map matching is on), lets the navigation manager follow the fix, and
// posts NMAPositioningManagerDidUpdatePositionNotification. Reverse geocoding answers from the
// stand-ins' small address table (stubs/Shared).
using System;
using CoreLocation;
using Foundation;
using StandIns;

namespace NMAKit
{
    public enum NMAApplicationContextError
    {
        None,
        MissingAppCredential,
        InvalidCredentials
    }

    public enum NMAMapVariant
    {
        Global
    }

    public static class NMAApplicationContext
    {
        /// <summary>
        /// An error for a blank app id or code, else a licence refusal: no key is ever accepted here.
        /// </summary>
        public static NMAApplicationContextError SetAppIdAppCodeLicenseKeyMapVariant(string appId, string appCode, string licenseKey, NMAMapVariant mapVariant) =>
            string.IsNullOrWhiteSpace(appId) || string.IsNullOrWhiteSpace(appCode)
                ? NMAApplicationContextError.MissingAppCredential
                : NMAApplicationContextError.InvalidCredentials;

        public static void SetMapCenter(NMAGeoCoordinates center)
        {
        }

        public static void SetDiskCacheSize(int size)
        {
        }

        public static void SetNetworkAccessAllowed(bool allowed)
        {
        }
    }

    public class NMAGeoCoordinates : NSObject
    {
        private NMAGeoCoordinates(double latitude, double longitude, float altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public float Altitude { get; }

        public static NMAGeoCoordinates GeoCoordinatesWithLatitudeLongitude(double latitude, double longitude) => new NMAGeoCoordinates(latitude, longitude, 0);

        public static NMAGeoCoordinates GeoCoordinatesWithLatitudeLongitudeAltitude(double latitude, double longitude, float altitude) => new NMAGeoCoordinates(latitude, longitude, altitude);
    }

    /// <summary>
    /// A device fix; the host sets what the device measured.
    /// </summary>
    public class NMAGeoPosition : NSObject
    {
        public NMAGeoPosition(NMAGeoCoordinates coordinates) => Coordinates = coordinates;

        public NMAGeoCoordinates Coordinates { get; }
        public bool IsValid { get; set; } = true;
        public double LatitudeAccuracy { get; set; }
        public double LongitudeAccuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        /// <summary>
        /// Metres per second.
        /// </summary>
        public double Speed { get; set; }
        public double Course { get; set; }
        public NSDate Timestamp { get; set; } = NSDate.Now;
    }

    public class NMARoadElement : NSObject
    {
        public NMARoadElement(string roadName, float speedLimit, string uniqueId)
        {
            RoadName = roadName;
            SpeedLimit = speedLimit;
            UniqueId = uniqueId;
        }

        public string RoadName { get; }
        /// <summary>
        /// Metres per second.
        /// </summary>
        public float SpeedLimit { get; }
        public string UniqueId { get; }
    }

    public enum NMADevicePositioningMethod
    {
        Gps
    }

    public enum NMAMapMatchMode
    {
        Car
    }

    public abstract class NMAPositionDataSource : NSObject
    {
    }

    public class NMADevicePositionSource : NMAPositionDataSource
    {
        public NMADevicePositioningMethod PositioningMethod { get; private set; }
        public bool BackgroundUpdatesEnabled { get; set; }
        public CLLocationManager LocationManager { get; } = new CLLocationManager();

        public void SetPositioningMethod(NMADevicePositioningMethod method) => PositioningMethod = method;
    }

    public class NMAPositioningManager : NSObject
    {
        public static NMAPositioningManager SharedPositioningManager { get; } = new NMAPositioningManager();

        public NMAPositionDataSource DataSource { get; set; }
        public bool IsPositioning { get; private set; }
        public bool MapMatchingEnabled { get; set; }
        public NMAMapMatchMode MapMatchMode { get; set; }
        public NMAGeoPosition CurrentPosition { get; private set; }
        public NMAGeoPosition RawPosition { get; private set; }
        public NMAGeoPosition MapMatchedPosition { get; private set; }
        public NMARoadElement CurrentRoadElement { get; private set; }

        public bool StartPositioning()
        {
            IsPositioning = true;
            return true;
        }

        public void StopPositioning() => IsPositioning = false;

        /// <summary>
        /// The host's device fix, with what map matching made of it (the fix itself unless given)
        /// and the road it is on; dropped while not positioning.
        /// </summary>
        public void DeliverPosition(NMAGeoPosition position, NMAGeoPosition mapMatchedPosition = null, NMARoadElement roadElement = null)
        {
            if (!IsPositioning)
            {
                return;
            }

            CurrentPosition = RawPosition = position;
            MapMatchedPosition = MapMatchingEnabled ? mapMatchedPosition ?? position : null;
            CurrentRoadElement = MapMatchingEnabled ? roadElement : null;
            NMANavigationManager.SharedNavigationManager.OnPositionUpdated(MapMatchedPosition ?? position);
            NSNotificationCenter.DefaultCenter.PostNotificationName("NMAPositioningManagerDidUpdatePositionNotification", this);
        }
    }

    public class NMAGeocoder : NSObject
    {
        public static NMAGeocoder SharedGeocoder { get; } = new NMAGeocoder();

        public NMAReverseGeocodeRequest CreateReverseGeocodeRequestWithGeoCoordinates(NMAGeoCoordinates coordinates) => new NMAReverseGeocodeRequest(coordinates);
    }

    public class NMARequest : NSObject
    {
    }

    public class NMAReverseGeocodeRequest : NMARequest
    {
        private readonly NMAGeoCoordinates _coordinates;

        internal NMAReverseGeocodeRequest(NMAGeoCoordinates coordinates) => _coordinates = coordinates;

        /// <summary>
        /// Answers an array with the nearest address within 1 km, else an empty array.
        /// </summary>
        public void StartWithBlock(Action<NMARequest, NSObject, NSError> completion)
        {
            StreetAddress nearest = StreetAddress.Nearest(_coordinates.Latitude, _coordinates.Longitude);
            completion(this, nearest == null ? new NSMutableArray() : new NSMutableArray(new NMAReverseGeocodeResult(new NMAAddress(nearest))), null);
        }
    }

    public class NMAReverseGeocodeResult : NSObject
    {
        internal NMAReverseGeocodeResult(NMAAddress address) => Location = new NMAPlaceLocation(address);

        public NMAPlaceLocation Location { get; }
    }

    public class NMAPlaceLocation : NSObject
    {
        internal NMAPlaceLocation(NMAAddress address) => Address = address;

        public NMAAddress Address { get; }
    }

    public class NMAAddress : NSObject
    {
        internal NMAAddress(StreetAddress address)
        {
            City = address.City;
            County = address.County;
            District = address.District;
            State = address.State;
            Street = address.Street;
            FormattedAddress = address.Text;
            HouseNumber = address.HouseNumber;
            PostalCode = address.PostalCode;
        }

        public string City { get; }
        public string County { get; }
        public string District { get; }
        public string State { get; }
        public string Street { get; }
        public string FormattedAddress { get; }
        public string CountryCode => "FRA";
        public string CountryName => "France";
        public string HouseNumber { get; }
        public string PostalCode { get; }
    }
}
