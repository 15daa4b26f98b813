/*
 * Converts native positions into shared models, discarding any that are not valid or sit at
 * exactly 0,0, and converts native timestamps to local DateTime.
 */
using System;
using Foundation;
using ObviVik.Here.Models;
using NMAKit;

namespace ObviVik.Here.iOS.Extensions
{
    internal static class PositionExtensions
    {
        public static HereGeoPosition ToGeoPosition(this NMAGeoPosition position)
        {
	        if (position is null || position.IsInvalid())
		        return null;
	        
            return new HereGeoPosition(
	            position.LatitudeAccuracy,
                position.LongitudeAccuracy, 
                position.AltitudeAccuracy, 
                position.Speed,
                position.Coordinates.ToGeoCoordinates(),
                position.Course,
                position.Timestamp.ToDateTime());
        }

        /// <summary>
        /// The matched position supplies the main fields; rawPosition is attached as the raw fix,
        /// falling back to the matched one when the raw fix is null or invalid, and a null
        /// roadElement gives a null road element.
        /// </summary>
        public static HereMatchedGeoPosition ToMatchedHereGeoPosition(this NMAGeoPosition position,  NMAGeoPosition rawPosition, NMARoadElement roadElement)
        {
	        if(position is null || position.IsInvalid())
		        return null;
            
            return new HereMatchedGeoPosition(
	            position.LatitudeAccuracy,
	            position.LongitudeAccuracy, 
	            position.AltitudeAccuracy, 
	            position.Speed,
	            position.Coordinates.ToGeoCoordinates(),
	            position.Course,
	            position.Timestamp.ToDateTime(),
	            rawPosition.ToGeoPosition() ?? position.ToGeoPosition(),
	            roadElement.ToRoadElement());
        }

        private static bool IsInvalid(this NMAGeoPosition position)
        {
	        // Latitude and longitude both exactly zero count as no fix, so a real position at 0,0
	        // is rejected as well.
	        return !position.IsValid || 
	               position.Coordinates == null || 
	               (position.Coordinates.Latitude == 0D && position.Coordinates.Longitude == 0D);
        }

        private static DateTime ToDateTime(this NSDate date)
        {
	        // NSDate counts seconds from the Cocoa reference date built here in UTC; for example
	        // 86400 seconds gives one day after it, and the result is then shifted to local time.
	        var dateTime = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	        return dateTime.AddSeconds(date.SecondsSinceReferenceDate).ToLocalTime();
        }

        private static HereRoadElement ToRoadElement(this NMARoadElement roadElement)
        {
	        if (roadElement is null)
		        return null;

	        return new HereRoadElement(roadElement.RoadName, roadElement.SpeedLimit, roadElement.UniqueId);
        }
    }
}
