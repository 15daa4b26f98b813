// Stand-in for the HERE Android SDK's map view (Com.Here.Android.Mpa.Mapping): it draws nothing,
// but records what is set on it (camera, layers, map objects, position indicator, gestures, paused
// or resumed) so it can be read back.
using System.Collections.Generic;
using Com.Here.Android.Mpa.Common;

namespace Com.Here.Android.Mpa.Mapping
{
    public class MapView : Java.Lang.Object
    {
        public MapView(global::Android.Content.Context context)
        {
        }

        public Map Map { get; set; }
        public CopyrightLogoPosition CopyrightLogoPosition { get; set; }
        public PositionIndicator PositionIndicator { get; } = new PositionIndicator();
        public MapGesture MapGesture { get; } = new MapGesture();
        public bool IsResumed { get; private set; }

        public void OnResume() => IsResumed = true;

        public void OnPause() => IsResumed = false;
    }

    public class Map : Java.Lang.Object
    {
        public GeoCoordinate Center { get; private set; }
        public double ZoomLevel { get; private set; }
        public float Orientation { get; private set; }
        public float Tilt { get; private set; }
        public bool FadingAnimations { get; private set; }
        public bool LandmarksVisible { get; private set; }
        public bool SafetySpotsVisible { get; private set; }
        public bool TrafficInfoVisible { get; private set; }
        public bool CartoMarkersVisible { get; private set; }
        public bool ExtrudedBuildingsVisible { get; private set; }
        public List<MapObject> MapObjects { get; } = new List<MapObject>();

        /// <summary>
        /// In these camera setters the animation argument is ignored and the value takes effect at
        /// once, whereas the HERE SDK can animate the map to it.
        /// </summary>
        public void SetCenter(GeoCoordinate center, Animation animation) => Center = center;

        public void SetZoomLevel(double zoomLevel, Animation animation) => ZoomLevel = zoomLevel;

        public void SetOrientation(float orientation, Animation animation) => Orientation = orientation;

        public void SetTilt(float tilt, Animation animation) => Tilt = tilt;

        public void SetFadingAnimations(bool enabled) => FadingAnimations = enabled;

        public void SetLandmarksVisible(bool visible) => LandmarksVisible = visible;

        public void SetSafetySpotsVisible(bool visible) => SafetySpotsVisible = visible;

        public void SetTrafficInfoVisible(bool visible) => TrafficInfoVisible = visible;

        public void SetCartoMarkersVisible(bool visible) => CartoMarkersVisible = visible;

        public void SetExtrudedBuildingsVisible(bool visible) => ExtrudedBuildingsVisible = visible;

        public bool AddMapObject(MapObject mapObject)
        {
            MapObjects.Add(mapObject);
            return true;
        }

        public bool AddMapObjects(IList<MapObject> mapObjects)
        {
            MapObjects.AddRange(mapObjects);
            return true;
        }

        public bool RemoveMapObject(MapObject mapObject) => MapObjects.Remove(mapObject);

        public bool RemoveMapObjects(IList<MapObject> mapObjects)
        {
            MapObjects.RemoveAll(mapObjects.Contains);
            return true;
        }

        public enum Animation
        {
            None,
            Linear,
            Bow
        }
    }

    public abstract class MapObject : Java.Lang.Object
    {
        public int ZIndex { get; private set; }

        public void SetZIndex(int zIndex) => ZIndex = zIndex;
    }

    public class MapMarker : MapObject
    {
        public Image Icon { get; private set; }
        public GeoCoordinate Coordinate { get; private set; }
        public global::Android.Graphics.PointF AnchorPoint { get; private set; }

        public MapMarker SetIcon(Image icon)
        {
            Icon = icon;
            return this;
        }

        public MapMarker SetCoordinate(GeoCoordinate coordinate)
        {
            Coordinate = coordinate;
            return this;
        }

        public MapMarker SetAnchorPoint(global::Android.Graphics.PointF anchorPoint)
        {
            AnchorPoint = anchorPoint;
            return this;
        }
    }

    public class MapPolyline : MapObject
    {
        public MapPolyline(GeoPolyline polyline) => Polyline = polyline;

        public GeoPolyline Polyline { get; }
        public int LineColor { get; private set; }
        public int LineWidth { get; private set; }

        public MapPolyline SetLineColor(int color)
        {
            LineColor = color;
            return this;
        }

        public MapPolyline SetLineWidth(int width)
        {
            LineWidth = width;
            return this;
        }
    }

    public class PositionIndicator : Java.Lang.Object
    {
        public bool IsVisible { get; private set; }
        public bool IsAccuracyIndicatorVisible { get; private set; }

        public PositionIndicator SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public PositionIndicator SetAccuracyIndicatorVisible(bool visible)
        {
            IsAccuracyIndicatorVisible = visible;
            return this;
        }
    }

    public class MapGesture : Java.Lang.Object
    {
        public bool AllGesturesEnabled { get; private set; }

        public void SetAllGesturesEnabled(bool enabled) => AllGesturesEnabled = enabled;
    }
}
