/*
 * Builds HERE Android map objects from the shared polyline and marker models so they can be added
 * to a map. Polylines are converted synchronously, while markers are converted inside Task.Run, so
 * the icon loading for each marker runs off the calling thread. Both public methods return
 * MapObject arrays so the results can be handed to the map as one base-typed collection.
 */
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Mapping;

using ObviVik.Here.Models;

using Xamarin.Forms.Platform.Android;

using PointF = Android.Graphics.PointF;

namespace ObviVik.Here.Droid.Extensions
{
    static class MapObjectExtensions
    {
        public static MapObject[] ToPolylines(this System.Collections.Generic.IEnumerable<HerePolyline> lines)
        {
            // The explicit MapObject type argument makes the array MapObject[] rather than
            // MapPolyline[].
            return lines.Select<HerePolyline, MapObject>(x => x.ToPolyline()).ToArray();
        }

        static MapPolyline ToPolyline(this HerePolyline line)
        {
            var mapLine = new MapPolyline(new GeoPolyline(
                line.Coordinates.Select(x => x.ToGeoCoordinate()).ToArray()));

            // The Forms color is turned into an Android color and then into a packed ARGB int, the
            // form the SDK setter takes.
            mapLine.SetLineColor
                (line.LineColor.ToAndroid().ToArgb());

            mapLine.SetLineWidth
                (line.LineWidth);

            return mapLine;
        }

        public static Task<MapObject[]> ToMapMarkerArrayAsync
            (this System.Collections.Generic.ICollection<HereMarker> hereMapMarkers)
        {
            // Conversion runs on a pool thread; the collection must not change while the task
            // enumerates it.
            return Task.Run(() =>
                hereMapMarkers.Select<HereMarker, MapObject>(x => x.ToMapMarker()).ToArray());
        }

        static MapMarker ToMapMarker(this HereMarker hereMapMarker)
        {
            var mapMarker = new MapMarker();

            // The icon image and its size come together, so the anchor below matches the image
            // actually set.
            var (icon, iconSize) = hereMapMarker.Icon.ToImage();
            mapMarker.SetIcon(icon);
            mapMarker.SetCoordinate(hereMapMarker.Coordinates.ToGeoCoordinate());
            // The anchor sits at the middle of the icon's bottom edge; a 32×48 icon gets (16, 48),
            // so the marker's tip rests on the coordinate.
            mapMarker.SetAnchorPoint(new PointF(iconSize.Width / 2f, iconSize.Height));
            mapMarker.SetZIndex(hereMapMarker.ZIndex);

            return mapMarker;
        }
    }
}
