/*
 * Maps the shared HereLocationMethod enum one-to-one onto the HERE
 * PositioningManager.LocationMethod values that are used when positioning starts.
 */
using Com.Here.Android.Mpa.Common;
using ObviVik.Here.Models;

namespace ObviVik.Here.Droid.Extensions
{
    static class LocationExtensions
    {
        public static PositioningManager.LocationMethod ToLocationMethod(this HereLocationMethod locationMethod)
        {
            switch (locationMethod)
            {
                case HereLocationMethod.Gps:
                    return PositioningManager.LocationMethod.Gps;

                case HereLocationMethod.GpsNetwork:
                    return PositioningManager.LocationMethod.GpsNetwork;

                case HereLocationMethod.GpsNetworkIndoor:
                    return PositioningManager.LocationMethod.GpsNetworkIndoor;

                case HereLocationMethod.Indoor:
                    return PositioningManager.LocationMethod.Indoor;

                case HereLocationMethod.Network:
                    return PositioningManager.LocationMethod.Network;

                // Any value without a case of its own falls back to None instead of throwing.
                default:
                    return PositioningManager.LocationMethod.None;
            }
        }
    }
}
