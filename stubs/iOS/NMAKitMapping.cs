// Stand-in for the HERE iOS SDK's map view and map objects (NMAKit): the map view draws nothing,
// but records what is set on it (camera with its animation, layers, POI visibility, gestures, map
// objects, position indicator) so it can be read back. Images are read from a PNG's header.
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

namespace NMAKit
{
    /// <summary>
    /// Each setter overwrites the stored value at once. Gestures start all enabled and are switched
    /// on and off as bit flags. Nothing here reaches a renderer.
    /// </summary>
    public enum NMALayoutPosition
    {
        BottomCenter
    }

    public enum NMAMapAnimation
    {
        NMAMapAnimationNone,
        NMAMapAnimationBow
    }

    public enum NMAMapPoiCategory
    {
        NMAMapPoiIPoi
    }

    [Flags]
    public enum NMAMapGestureType
    {
        None = 0,
        All = ~0
    }

    public class NMAPositionIndicator : NSObject
    {
        public bool Visible { get; set; }
        public bool AccuracyIndicatorVisible { get; set; }
    }

    public class NMAMapView : NSObject
    {
        public NMALayoutPosition CopyrightLogoPosition { get; set; }
        public NMAGeoCoordinates GeoCenter { get; private set; } = NMAGeoCoordinates.GeoCoordinatesWithLatitudeLongitude(0, 0);
        public float ZoomLevel { get; private set; }
        public float Orientation { get; private set; }
        public float Tilt { get; private set; }
        public NMAMapAnimation Animation { get; private set; }
        public bool LandmarksVisible { get; set; }
        public bool SafetySpotsVisible { get; set; }
        public bool TrafficVisible { get; set; }
        public bool ExtrudedBuildingsVisible { get; set; }
        public Dictionary<NMAMapPoiCategory, bool> PoiCategoryVisibility { get; } = new Dictionary<NMAMapPoiCategory, bool>();
        public NMAMapGestureType EnabledGestures { get; private set; } = NMAMapGestureType.All;
        public NMAPositionIndicator PositionIndicator { get; } = new NMAPositionIndicator();
        public List<NMAMapObject> MapObjects { get; } = new List<NMAMapObject>();

        public void SetGeoCenterZoomLevelOrientationTiltWithAnimation(NMAGeoCoordinates geoCenter, float zoomLevel, float orientation, float tilt, NMAMapAnimation animation)
        {
            GeoCenter = geoCenter;
            ZoomLevel = zoomLevel;
            Orientation = orientation;
            Tilt = tilt;
            Animation = animation;
        }

        public void SetVisibilityForPoiCategory(bool visible, NMAMapPoiCategory category) => PoiCategoryVisibility[category] = visible;

        public void EnableMapGestures(NMAMapGestureType gestures) => EnabledGestures |= gestures;

        public void DisableMapGestures(NMAMapGestureType gestures) => EnabledGestures &= ~gestures;

        public bool AddMapObject(NMAMapObject mapObject)
        {
            MapObjects.Add(mapObject);
            return true;
        }

        public bool AddMapObjects(NMAMapObject[] mapObjects)
        {
            MapObjects.AddRange(mapObjects);
            return true;
        }

        public bool RemoveMapObject(NMAMapObject mapObject) => MapObjects.Remove(mapObject);

        public bool RemoveMapObjects(NMAMapObject[] mapObjects)
        {
            MapObjects.RemoveAll(x => Array.IndexOf(mapObjects, x) >= 0);
            return true;
        }
    }

    public abstract class NMAMapObject : NSObject
    {
        public nuint ZIndex { get; set; }
    }

    public class NMAMapMarker : NMAMapObject
    {
        private NMAMapMarker(NMAGeoCoordinates coordinates) => Coordinates = coordinates;

        public NMAGeoCoordinates Coordinates { get; }
        public NMAImage Icon { get; set; }
        public NMALayoutPosition AnchorPosition { get; private set; }

        public static NMAMapMarker MapMarkerWithGeoCoordinates(NMAGeoCoordinates coordinates) => new NMAMapMarker(coordinates);

        public void SetAnchorOffsetUsingLayoutPosition(NMALayoutPosition position) => AnchorPosition = position;
    }

    public class NMAMapPolyline : NMAMapObject
    {
        private NMAMapPolyline(NMAGeoCoordinates[] vertices) => Vertices = vertices;

        public NMAGeoCoordinates[] Vertices { get; }
        public UIColor LineColor { get; set; }
        public nuint LineWidth { get; set; }

        public static NMAMapPolyline MapPolylineWithVertices(NMAGeoCoordinates[] vertices) => new NMAMapPolyline(vertices);
    }

    public class NMAImage : NSObject
    {
        private NMAImage(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// Reads a PNG's width and height from its header; null for anything else.
        /// </summary>
        public static NMAImage ImageWithData(NSData data)
        {
            var size = StandIns.Png.ReadSize(data.Bytes, 0, data.Bytes.Length);
            return size == null ? null : new NMAImage(size.Value.width, size.Value.height);
        }

        public static NMAImage ImageWithUIImage(UIImage image) => image == null ? null : new NMAImage(image.Width, image.Height);

        /// <summary>
        /// Nothing is downloaded here, so this gives null.
        /// </summary>
        public static NMAImage ImageWithURL(string url) => null;
    }
}
