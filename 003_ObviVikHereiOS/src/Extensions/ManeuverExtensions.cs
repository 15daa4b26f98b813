/*
 * Converts native navigation maneuvers into the shared HereManeuver model, reducing the SDK's icon
 * set to HereManeuverIcon values. The distance is not read from the maneuver; callers supply it,
 * so the same maneuver can be reported with a distance measured from wherever they choose.
 */
using ObviVik.Here.Models;
using NMAKit;

namespace ObviVik.Here.iOS.Extensions
{
    public static class ManeuverExtensions
    {
        /// <summary>
        /// distance is stored as given; HereNavigationService passes the distance to the current
        /// maneuver for the current one, and that distance plus the current maneuver's
        /// DistanceToNextManeuver for the next.
        /// </summary>
        public static HereManeuver ToHereManeuver(this NMAManeuver maneuver, long distance)
        {
            // Only the icon and the next road name are taken from the native maneuver.
            return new HereManeuver(maneuver.Icon.ToHereManeuverIcon(), maneuver.NextRoadName, distance);
        }
        
        /// <summary>
        /// One-to-one mapping by name; any native value not listed, including ones added later to
        /// the SDK, falls to Undefined instead of throwing.
        /// </summary>
        public static HereManeuverIcon ToHereManeuverIcon(this NMAManeuverIcon icon)
        {
            // Depart and Arrive become Start and End, CenterStraight becomes GoStraight, and keep,
            // U-turn, single exits and plain highway ramps keep their side. All six ferry
            // variants, boat or train, collapse to Ferry, losing direction. Roundabouts keep their
            // exit count 1 to 8: clockwise ones map to the Lh members and counter-clockwise ones
            // to the plain members, so RoundaboutClockwise3 gives Roundabout3Lh. Centre turns,
            // combined exit-and-keep, radial exits, highway announcements, sharp or numbered
            // ramps, OnRamp, OffRamp and Unknown are listed as Undefined, which the discard arm
            // would give them anyway.
            return icon switch
            {
            	NMAManeuverIcon.Depart => 					HereManeuverIcon.Start,						
            	NMAManeuverIcon.Arrive => 					HereManeuverIcon.End,
            	NMAManeuverIcon.KeepLeft	 => 				HereManeuverIcon.KeepLeft,
            	NMAManeuverIcon.KeepRight => 				HereManeuverIcon.KeepRight,
            	NMAManeuverIcon.CenterLeft => 				HereManeuverIcon.Undefined,
            	NMAManeuverIcon.CenterRight => 				HereManeuverIcon.Undefined,
            	NMAManeuverIcon.CenterStraight => 			HereManeuverIcon.GoStraight,
            	NMAManeuverIcon.ExitLeft => 				HereManeuverIcon.LeaveHighwayLeftLane,
            	NMAManeuverIcon.ExitRight => 				HereManeuverIcon.LeaveHighwayRightLane,
            	NMAManeuverIcon.ExitLeftKeepLeft => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.ExitLeftKeepRight => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.ExitRightKeepLeft => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.ExitRightKeepRight => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.UturnLeft => 				HereManeuverIcon.UTurnLeft,
            	NMAManeuverIcon.UturnRight => 				HereManeuverIcon.UTurnRight,
            	NMAManeuverIcon.RadialExitTurnLeft => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.RadialExitTurnRight => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.RadialExitBackLeft => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.RadialExitBackRight => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.RadialExitStraight => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.HighwayAnnounceExit => 		HereManeuverIcon.Undefined,
            	NMAManeuverIcon.HighwayAnnounceEnter => 	HereManeuverIcon.Undefined,
            	NMAManeuverIcon.HighwayRampToLeft => 		HereManeuverIcon.EnterHighwayLeftLane,
            	NMAManeuverIcon.HighwayRampToLeftSharp => 	HereManeuverIcon.Undefined,
            	NMAManeuverIcon.HighwayRampToRight => 		HereManeuverIcon.EnterHighwayRightLane,
            	NMAManeuverIcon.HighwayRampToRightSharp => 	HereManeuverIcon.Undefined,
            	NMAManeuverIcon.HighwayNumberedRampToLeft => 	HereManeuverIcon.Undefined,
            	NMAManeuverIcon.HighwayNumberedRampToRight => 	HereManeuverIcon.Undefined,
            	NMAManeuverIcon.HighwayNumberedRampStraight => 	HereManeuverIcon.Undefined,
            	NMAManeuverIcon.FerryBoatLeft => 				HereManeuverIcon.Ferry,
            	NMAManeuverIcon.FerryBoatRight => 				HereManeuverIcon.Ferry,
            	NMAManeuverIcon.FerryBoatStraight => 			HereManeuverIcon.Ferry,
            	NMAManeuverIcon.FerryTrainLeft => 				HereManeuverIcon.Ferry,
            	NMAManeuverIcon.FerryTrainRight => 				HereManeuverIcon.Ferry,
            	NMAManeuverIcon.FerryTrainStraight => 			HereManeuverIcon.Ferry,
            	NMAManeuverIcon.RoundaboutClockwise1 => 		HereManeuverIcon.Roundabout1Lh,
            	NMAManeuverIcon.RoundaboutClockwise2 => 		HereManeuverIcon.Roundabout2Lh,
            	NMAManeuverIcon.RoundaboutClockwise3 => 		HereManeuverIcon.Roundabout3Lh,
            	NMAManeuverIcon.RoundaboutClockwise4 => 		HereManeuverIcon.Roundabout4Lh,
            	NMAManeuverIcon.RoundaboutClockwise5 => 		HereManeuverIcon.Roundabout5Lh,
            	NMAManeuverIcon.RoundaboutClockwise6 => 		HereManeuverIcon.Roundabout6Lh,
            	NMAManeuverIcon.RoundaboutClockwise7 => 		HereManeuverIcon.Roundabout7Lh,
            	NMAManeuverIcon.RoundaboutClockwise8 => 		HereManeuverIcon.Roundabout8Lh,
            	NMAManeuverIcon.RoundaboutCounterClockwise1 => 	HereManeuverIcon.Roundabout1,
            	NMAManeuverIcon.RoundaboutCounterClockwise2 => 	HereManeuverIcon.Roundabout2,
            	NMAManeuverIcon.RoundaboutCounterClockwise3 => 	HereManeuverIcon.Roundabout3,
            	NMAManeuverIcon.RoundaboutCounterClockwise4 => 	HereManeuverIcon.Roundabout4,
            	NMAManeuverIcon.RoundaboutCounterClockwise5 => 	HereManeuverIcon.Roundabout5,
            	NMAManeuverIcon.RoundaboutCounterClockwise6 => 	HereManeuverIcon.Roundabout6,
            	NMAManeuverIcon.RoundaboutCounterClockwise7 => 	HereManeuverIcon.Roundabout7,
            	NMAManeuverIcon.RoundaboutCounterClockwise8 => 	HereManeuverIcon.Roundabout8,
            	NMAManeuverIcon.OnRamp => 						HereManeuverIcon.Undefined,
            	NMAManeuverIcon.OffRamp => 						HereManeuverIcon.Undefined,
            	NMAManeuverIcon.Unknown => 						HereManeuverIcon.Undefined,
            	_ =>  HereManeuverIcon.Undefined
				};
            	
        }
    }
}
