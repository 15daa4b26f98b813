/*
 * Turns shared polylines and markers into native map objects, one native object per input item in
 * input order, returned as NMAMapObject arrays.
 */
using System.Collections.Generic;
using System.Linq;
using ObviVik.Here.Models;
using NMAKit;
using Xamarin.Forms.Platform.iOS;

namespace ObviVik.Here.iOS.Extensions {
	internal static class MapObjectExtensions
	{
		public static NMAMapObject[] ToPolylines(this IEnumerable<HerePolyline> lines)
		{
			return lines
				.Select(x => x.ToPolyline())
				.ToArray();
		}
		
		private static NMAMapPolyline ToPolyline(this HerePolyline line)
		{
			// Every coordinate becomes a vertex in the same order; the colour goes through the
			// Xamarin.Forms iOS colour conversion.
			var polyline = NMAMapPolyline.MapPolylineWithVertices(
				line.Coordinates.Select(x => x.ToGeoCoordinates()).ToArray());
			polyline.LineColor = line.LineColor.ToUIColor();
			polyline.LineWidth = (nuint) (uint) line.LineWidth;
			return polyline;
		}

		public static NMAMapObject[] ToMapMarkerArray(this ICollection<HereMarker> hereMapMarkers)
		{
			return hereMapMarkers
				.Select(x => x.ToMapMarker())
				.ToArray();
		}

		private static NMAMapMarker ToMapMarker(this HereMarker hereMapMarker)
		{
			var marker = NMAMapMarker.MapMarkerWithGeoCoordinates(hereMapMarker.Coordinates.ToGeoCoordinates());
			// Icons come from the shared image cache and may be null when no image can be loaded.
			marker.Icon = hereMapMarker.Icon.ToImage();
			// Bottom-centre anchoring puts the midpoint of the icon's lower edge on the
			// coordinate.
			marker.SetAnchorOffsetUsingLayoutPosition(NMALayoutPosition.BottomCenter);
			marker.ZIndex = (nuint)(uint)hereMapMarker.ZIndex;
			return marker;
		}
	}
}
