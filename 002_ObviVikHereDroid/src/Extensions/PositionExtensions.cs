/*
 * Converts between HERE Android SDK position types and the shared ObviVik.Here models.
 * SDK-to-model conversions return null for a null position, an SDK-invalid one, a missing
 * coordinate, or the exact point (0, 0); model-to-SDK conversions always build a new
 * GeoCoordinate. Nested parts (raw position, road element, timestamp) go through the private
 * helpers, so a matched position can carry a null raw position or road element.
 */
using System;

using Com.Here.Android.Mpa.Common;

using ObviVik.Here.Models;

namespace ObviVik.Here.Droid.Extensions
{
    static class PositionExtensions
    {
        /// <summary>
        /// MatchedGeoPosition is accepted by IsInvalid, so the same validity rules as plain
        /// positions apply.
        /// </summary>
        public static HereMatchedGeoPosition? ToMatchedPosition(this MatchedGeoPosition? position)
        {
            if (position == null || position.IsInvalid())
                return null;

            // The raw position goes through ToPosition, so an invalid raw fix yields null inside
            // an otherwise valid matched position.
            return new HereMatchedGeoPosition(
                position.LatitudeAccuracy, position.LongitudeAccuracy, position.AltitudeAccuracy,
                position.Speed, position.Coordinate.ToHereGeoCoordinate(),
                position.Heading, position.Timestamp.ToDateTime(),
                position.RawPosition.ToPosition(), position.RoadElement.ToRoadElement());
        }

        public static HereGeoPosition? ToPosition(this GeoPosition? position)
        {
            if (position == null || position.IsInvalid())
                return null;

            return new HereGeoPosition
                (position.LatitudeAccuracy, position.LongitudeAccuracy, position.AltitudeAccuracy,
                position.Speed, position.Coordinate.ToHereGeoCoordinate(),
                position.Heading, position.Timestamp.ToDateTime());
        }

        /// <summary>
        /// Altitude is carried over directly.
        /// </summary>
        public static GeoCoordinate ToGeoCoordinate(this HereGeoCoordinate hereGeoCoordinate)
        {
            return new GeoCoordinate(
                hereGeoCoordinate.Latitude, hereGeoCoordinate.Longitude, hereGeoCoordinate.Altitude);
        }

        public static GeoCoordinate ToGeoCoordinate(this HerePosition position)
        {
            // HerePosition has no altitude here, so 0.0 is supplied.
            return new GeoCoordinate(position.Latitude, position.Longitude, 0.0);
        }

        public static HereGeoCoordinate? ToHereGeoCoordinate(this GeoCoordinate? geoCoordinate)
        {
            // The altitude is narrowed from double to float, so fine precision can be lost on the
            // way into the model.
            return geoCoordinate == null
                ? null : new HereGeoCoordinate(geoCoordinate.Latitude, geoCoordinate.Longitude,
                                                    (float)geoCoordinate.Altitude);
        }

        static DateTime ToDateTime(this Java.Util.Date date)
        {
            // Java Date.Time is milliseconds since the Unix epoch; for example 1000 becomes one
            // second past the epoch, as a UTC DateTime.
            return DateTimeOffset.FromUnixTimeMilliseconds(date.Time).UtcDateTime;
        }

        static HereRoadElement? ToRoadElement(this RoadElement? roadElement)
        {
            return roadElement == null
                ? null : new HereRoadElement(roadElement.RoadName, roadElement.SpeedLimit
                                                , roadElement.Identifier.ToString());
        }

        static bool IsInvalid(this GeoPosition position)
        {
            // Only when both latitude and longitude are exactly 0 is the point rejected; (0, 12.5)
            // still counts as valid.
            return !position.IsValid ||
                   position.Coordinate == null ||
                   (position.Coordinate.Latitude == 0 && position.Coordinate.Longitude == 0);
        }
    }
}
