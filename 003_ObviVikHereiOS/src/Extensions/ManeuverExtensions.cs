using ObviVik.Here.Models;
using NMAKit;

namespace ObviVik.Here.iOS.Extensions
{
    /// <summary>
    /// Converts HERE maneuvers into the app model; the distance comes from the caller, not from the
    /// maneuver.
    /// </summary>
    public static class ManeuverExtensions
    {
        public static HereManeuver ToHereManeuver(this NMAManeuver maneuver, long distance)
        {
            return new HereManeuver(maneuver.Icon.ToHereManeuverIcon(), maneuver.NextRoadName, distance);
        }
        
        /// <summary>
        /// One-to-one mapping by name; any native value not listed, including ones added later to
        /// the SDK, falls to Unknown instead of throwing.
        /// </summary>
        public static HereManeuverIcon ToHereManeuverIcon(this NMAManeuverIcon icon)
        {
            return icon switch
            {
            	NMAManeuverIcon.Depart => 					HereManeuverIcon.Depart,						
            	NMAManeuverIcon.Arrive => 					HereManeuverIcon.Arrive,
            	NMAManeuverIcon.KeepLeft	 => 				HereManeuverIcon.KeepLeft,
            	NMAManeuverIcon.KeepRight => 				HereManeuverIcon.KeepRight,
            	NMAManeuverIcon.CenterLeft => 				HereManeuverIcon.CenterLeft,
            	NMAManeuverIcon.CenterRight => 				HereManeuverIcon.CenterRight,
            	NMAManeuverIcon.CenterStraight => 			HereManeuverIcon.CenterStraight,
            	NMAManeuverIcon.ExitLeft => 				HereManeuverIcon.ExitLeft,
            	NMAManeuverIcon.ExitRight => 				HereManeuverIcon.ExitRight,
            	NMAManeuverIcon.ExitLeftKeepLeft => 		HereManeuverIcon.ExitLeftKeepLeft,
            	NMAManeuverIcon.ExitLeftKeepRight => 		HereManeuverIcon.ExitLeftKeepRight,
            	NMAManeuverIcon.ExitRightKeepLeft => 		HereManeuverIcon.ExitRightKeepLeft,
            	NMAManeuverIcon.ExitRightKeepRight => 		HereManeuverIcon.ExitRightKeepRight,
            	NMAManeuverIcon.UturnLeft => 				HereManeuverIcon.UturnLeft,
            	NMAManeuverIcon.UturnRight => 				HereManeuverIcon.UturnRight,
            	NMAManeuverIcon.RadialExitTurnLeft => 		HereManeuverIcon.RadialExitTurnLeft,
            	NMAManeuverIcon.RadialExitTurnRight => 		HereManeuverIcon.RadialExitTurnRight,
            	NMAManeuverIcon.RadialExitBackLeft => 		HereManeuverIcon.RadialExitBackLeft,
            	NMAManeuverIcon.RadialExitBackRight => 		HereManeuverIcon.RadialExitBackRight,
            	NMAManeuverIcon.RadialExitStraight => 		HereManeuverIcon.RadialExitStraight,
            	NMAManeuverIcon.HighwayAnnounceExit => 		HereManeuverIcon.HighwayAnnounceExit,
            	NMAManeuverIcon.HighwayAnnounceEnter => 	HereManeuverIcon.HighwayAnnounceEnter,
            	NMAManeuverIcon.HighwayRampToLeft => 		HereManeuverIcon.HighwayRampToLeft,
            	NMAManeuverIcon.HighwayRampToLeftSharp => 	HereManeuverIcon.HighwayRampToLeftSharp,
            	NMAManeuverIcon.HighwayRampToRight => 		HereManeuverIcon.HighwayRampToRight,
            	NMAManeuverIcon.HighwayRampToRightSharp => 	HereManeuverIcon.HighwayRampToRightSharp,
            	NMAManeuverIcon.HighwayNumberedRampToLeft => 	HereManeuverIcon.HighwayNumberedRampToLeft,
            	NMAManeuverIcon.HighwayNumberedRampToRight => 	HereManeuverIcon.HighwayNumberedRampToRight,
            	NMAManeuverIcon.HighwayNumberedRampStraight => 	HereManeuverIcon.HighwayNumberedRampStraight,
            	NMAManeuverIcon.FerryBoatLeft => 				HereManeuverIcon.FerryBoatLeft,
            	NMAManeuverIcon.FerryBoatRight => 				HereManeuverIcon.FerryBoatRight,
            	NMAManeuverIcon.FerryBoatStraight => 			HereManeuverIcon.FerryBoatStraight,
            	NMAManeuverIcon.FerryTrainLeft => 				HereManeuverIcon.FerryTrainLeft,
            	NMAManeuverIcon.FerryTrainRight => 				HereManeuverIcon.FerryTrainRight,
            	NMAManeuverIcon.FerryTrainStraight => 			HereManeuverIcon.FerryTrainStraight,
            	NMAManeuverIcon.RoundaboutClockwise1 => 		HereManeuverIcon.RoundaboutClockwise1,
            	NMAManeuverIcon.RoundaboutClockwise2 => 		HereManeuverIcon.RoundaboutClockwise2,
            	NMAManeuverIcon.RoundaboutClockwise3 => 		HereManeuverIcon.RoundaboutClockwise3,
            	NMAManeuverIcon.RoundaboutClockwise4 => 		HereManeuverIcon.RoundaboutClockwise4,
            	NMAManeuverIcon.RoundaboutClockwise5 => 		HereManeuverIcon.RoundaboutClockwise5,
            	NMAManeuverIcon.RoundaboutClockwise6 => 		HereManeuverIcon.RoundaboutClockwise6,
            	NMAManeuverIcon.RoundaboutClockwise7 => 		HereManeuverIcon.RoundaboutClockwise7,
            	NMAManeuverIcon.RoundaboutClockwise8 => 		HereManeuverIcon.RoundaboutClockwise8,
            	NMAManeuverIcon.RoundaboutCounterClockwise1 => 	HereManeuverIcon.RoundaboutCounterClockwise1,
            	NMAManeuverIcon.RoundaboutCounterClockwise2 => 	HereManeuverIcon.RoundaboutCounterClockwise2,
            	NMAManeuverIcon.RoundaboutCounterClockwise3 => 	HereManeuverIcon.RoundaboutCounterClockwise3,
            	NMAManeuverIcon.RoundaboutCounterClockwise4 => 	HereManeuverIcon.RoundaboutCounterClockwise4,
            	NMAManeuverIcon.RoundaboutCounterClockwise5 => 	HereManeuverIcon.RoundaboutCounterClockwise5,
            	NMAManeuverIcon.RoundaboutCounterClockwise6 => 	HereManeuverIcon.RoundaboutCounterClockwise6,
            	NMAManeuverIcon.RoundaboutCounterClockwise7 => 	HereManeuverIcon.RoundaboutCounterClockwise7,
            	NMAManeuverIcon.RoundaboutCounterClockwise8 => 	HereManeuverIcon.RoundaboutCounterClockwise8,
            	NMAManeuverIcon.OnRamp => 						HereManeuverIcon.OnRamp,
            	NMAManeuverIcon.OffRamp => 						HereManeuverIcon.OffRamp,
            	NMAManeuverIcon.Unknown => 						HereManeuverIcon.Unknown,
            	_ =>  HereManeuverIcon.Unknown
				};
            	
        }
    }
}
