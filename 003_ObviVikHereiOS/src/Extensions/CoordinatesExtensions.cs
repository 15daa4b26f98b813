/*
 * Converts coordinates both ways between the shared models and native NMAGeoCoordinates;
 * HerePosition carries only latitude and longitude, while HereGeoCoordinate also carries altitude.
 */
using ObviVik.Here.Models;
using NMAKit;

namespace ObviVik.Here.iOS.Extensions {
	internal static class CoordinatesExtensions
	{
	    public static NMAGeoCoordinates ToGeoCoordinates(this HerePosition position)
	    {
		    return NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitude(position.Latitude, position.Longitude);
	    }
	    
		public static NMAGeoCoordinates ToGeoCoordinates(this HereGeoCoordinate position)
		{
			return NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitudeAltitude(position.Latitude, position.Longitude, position.Altitude);
		}
		
		public static HereGeoCoordinate ToGeoCoordinates(this NMAGeoCoordinates position)
		{
			// A null native value gives null, so callers can chain this on optional SDK
			// properties.
			return position == null ? null : new HereGeoCoordinate(position.Latitude, position.Longitude, position.Altitude);
		}
	}
}
