/*
 * Translates HERE Android SDK maneuver data into the shared ObviVik.Here model types.
 * ToHereManeuver is the entry point: it reads the SDK maneuver's icon, maps it through
 * ToHereManeuverIcon, and pairs it with the next road name and a caller-supplied distance. Icon
 * mapping is a linear chain of equality checks, so any icon the chain does not name ends up as
 * Undefined.
 */
using Com.Here.Android.Mpa.Routing;

using ObviVik.Here.Models;

namespace ObviVik.Here.Droid.Extensions
{
    public static class ManeuverExtensions
    {
        /// <summary>
        /// Maps an SDK icon to the model icon of the same name by testing it against each known SDK
        /// value in turn; the first match returns, and nothing else is inspected.
        /// </summary>
        public static HereManeuverIcon ToHereManeuverIcon(this Maneuver.Icon maneuverIcon)
        {
            // The SDK icon is a class instance rather than a C# enum, so it can be null; null
            // collapses to Undefined instead of throwing.
            if (maneuverIcon == null)
                return HereManeuverIcon.Undefined;

            // Each check compares against a static member of Maneuver.Icon with ==, which is why a
            // switch statement is not used here.
            if (maneuverIcon == Maneuver.Icon.ChangeLine)
                return HereManeuverIcon.ChangeLine;

            if (maneuverIcon == Maneuver.Icon.End)
                return HereManeuverIcon.End;

            if (maneuverIcon == Maneuver.Icon.EnterHighwayLeftLane)
                return HereManeuverIcon.EnterHighwayLeftLane;

            if (maneuverIcon == Maneuver.Icon.EnterHighwayRightLane)
                return HereManeuverIcon.EnterHighwayRightLane;

            if (maneuverIcon == Maneuver.Icon.Ferry)
                return HereManeuverIcon.Ferry;

            if (maneuverIcon == Maneuver.Icon.GoStraight)
                return HereManeuverIcon.GoStraight;

            if (maneuverIcon == Maneuver.Icon.HeadTo)
                return HereManeuverIcon.HeadTo;

            if (maneuverIcon == Maneuver.Icon.HeavyLeft)
                return HereManeuverIcon.HeavyLeft;

            if (maneuverIcon == Maneuver.Icon.HeavyRight)
                return HereManeuverIcon.HeavyRight;

            if (maneuverIcon == Maneuver.Icon.HighwayKeepLeft)
                return HereManeuverIcon.HighwayKeepLeft;

            if (maneuverIcon == Maneuver.Icon.HighwayKeepRight)
                return HereManeuverIcon.HighwayKeepRight;

            if (maneuverIcon == Maneuver.Icon.KeepLeft)
                return HereManeuverIcon.KeepLeft;

            if (maneuverIcon == Maneuver.Icon.KeepMiddle)
                return HereManeuverIcon.KeepMiddle;

            if (maneuverIcon == Maneuver.Icon.KeepRight)
                return HereManeuverIcon.KeepRight;

            if (maneuverIcon == Maneuver.Icon.LeaveHighwayLeftLane)
                return HereManeuverIcon.LeaveHighwayLeftLane;

            if (maneuverIcon == Maneuver.Icon.LeaveHighwayRightLane)
                return HereManeuverIcon.LeaveHighwayRightLane;

            if (maneuverIcon == Maneuver.Icon.LightLeft)
                return HereManeuverIcon.LightLeft;

            if (maneuverIcon == Maneuver.Icon.LightRight)
                return HereManeuverIcon.LightRight;

            if (maneuverIcon == Maneuver.Icon.PassStation)
                return HereManeuverIcon.PassStation;

            if (maneuverIcon == Maneuver.Icon.QuiteLeft)
                return HereManeuverIcon.QuiteLeft;

            if (maneuverIcon == Maneuver.Icon.QuiteRight)
                return HereManeuverIcon.QuiteRight;

            // The roundabout checks follow text order (1, 1Lh, 10, 11, 12, 2, …), but order is
            // irrelevant because each value matches at most one branch; every Lh variant maps to
            // its own Lh model value, never to the plain one.
            if (maneuverIcon == Maneuver.Icon.Roundabout1)
                return HereManeuverIcon.Roundabout1;

            if (maneuverIcon == Maneuver.Icon.Roundabout1Lh)
                return HereManeuverIcon.Roundabout1Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout10)
                return HereManeuverIcon.Roundabout10;

            if (maneuverIcon == Maneuver.Icon.Roundabout10Lh)
                return HereManeuverIcon.Roundabout10Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout11)
                return HereManeuverIcon.Roundabout11;

            if (maneuverIcon == Maneuver.Icon.Roundabout11Lh)
                return HereManeuverIcon.Roundabout11Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout12)
                return HereManeuverIcon.Roundabout12;

            if (maneuverIcon == Maneuver.Icon.Roundabout12Lh)
                return HereManeuverIcon.Roundabout12Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout2)
                return HereManeuverIcon.Roundabout2;

            if (maneuverIcon == Maneuver.Icon.Roundabout2Lh)
                return HereManeuverIcon.Roundabout2Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout3)
                return HereManeuverIcon.Roundabout3;

            if (maneuverIcon == Maneuver.Icon.Roundabout3Lh)
                return HereManeuverIcon.Roundabout3Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout4)
                return HereManeuverIcon.Roundabout4;

            if (maneuverIcon == Maneuver.Icon.Roundabout4Lh)
                return HereManeuverIcon.Roundabout4Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout5)
                return HereManeuverIcon.Roundabout5;

            if (maneuverIcon == Maneuver.Icon.Roundabout5Lh)
                return HereManeuverIcon.Roundabout5Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout6)
                return HereManeuverIcon.Roundabout6;

            if (maneuverIcon == Maneuver.Icon.Roundabout6Lh)
                return HereManeuverIcon.Roundabout6Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout7)
                return HereManeuverIcon.Roundabout7;

            if (maneuverIcon == Maneuver.Icon.Roundabout7Lh)
                return HereManeuverIcon.Roundabout7Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout8)
                return HereManeuverIcon.Roundabout8;

            if (maneuverIcon == Maneuver.Icon.Roundabout8Lh)
                return HereManeuverIcon.Roundabout8Lh;

            if (maneuverIcon == Maneuver.Icon.Roundabout9)
                return HereManeuverIcon.Roundabout9;

            if (maneuverIcon == Maneuver.Icon.Roundabout9Lh)
                return HereManeuverIcon.Roundabout9Lh;

            if (maneuverIcon == Maneuver.Icon.Start)
                return HereManeuverIcon.Start;

            // An explicit Undefined from the SDK gives the same result as null or an unknown icon,
            // so callers cannot tell these three cases apart.
            if (maneuverIcon == Maneuver.Icon.Undefined)
                return HereManeuverIcon.Undefined;

            // Only the casing of the name differs here: SDK Uturn becomes model UTurn.
            if (maneuverIcon == Maneuver.Icon.UturnLeft)
                return HereManeuverIcon.UTurnLeft;

            if (maneuverIcon == Maneuver.Icon.UturnRight)
                return HereManeuverIcon.UTurnRight;

            // Fallback for any SDK icon not named above, so new SDK values quietly become
            // Undefined.
            return HereManeuverIcon.Undefined;
        }

        /// <summary>
        /// The distance is passed through unchanged; it is not read from the maneuver, so the
        /// caller decides what it measures.
        /// </summary>
        public static HereManeuver ToHereManeuver(this Maneuver maneuver, long distance)
        {
            // GetIcon's result goes straight into ToHereManeuverIcon, which handles a null icon.
            var icon = maneuver.GetIcon().ToHereManeuverIcon();
            return new HereManeuver(icon, maneuver.NextRoadName, distance);
        }
    }
}
