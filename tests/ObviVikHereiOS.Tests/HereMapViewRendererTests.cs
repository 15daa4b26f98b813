/*
 * Checks that the iOS map view renderer copies HereMapView bindable properties onto the native
 * NMAMapView, both at creation and when a property changes later. Each test builds the renderer
 * through Xamarin.Forms' Platform.CreateRenderer, takes its Control and compares native fields.
 * The cases cover camera values, indicator and gesture switches, navigation tracking, marker and
 * polyline replacement, and swapping the element under a live renderer.
 */
using System.Collections.Generic;
using System.Linq;
using NMAKit;
using ObviVik.Here.iOS.Views;
using ObviVik.Here.Models;
using ObviVik.Here.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Xunit;

namespace ObviVikHereiOS.Tests
{
    public class HereMapViewRendererTests : IOSTest
    {
        private static HereMapViewRenderer Render(HereMapView view) => Assert.IsType<HereMapViewRenderer>(Platform.CreateRenderer(view));

        [Fact]
        public void MapViewProperties_ReachTheNativeMap()
        {
            var view = new HereMapView { Center = new HerePosition(48.8566, 2.3522), ZoomLevel = 14 };
            // Center and ZoomLevel are set before the renderer exists, so they reach the map as
            // initial values; the three switches below change afterwards and reach it as property
            // changes.
            NMAMapView native = Render(view).Control;

            view.PointOfInterestsVisible = false;
            view.PositionIndicatorVisible = false;
            view.UserInteractionEnabled = false;

            Assert.Equal(48.8566, native.GeoCenter.Latitude);
            Assert.Equal(14, native.ZoomLevel);
            Assert.Equal(NMAMapAnimation.NMAMapAnimationBow, native.Animation);
            Assert.True(native.LandmarksVisible);
            // Hiding points of interest turns off only this category and leaves landmarks visible;
            // hiding the position indicator likewise leaves its accuracy circle on.
            Assert.False(native.PoiCategoryVisibility[NMAMapPoiCategory.NMAMapPoiIPoi]);
            Assert.False(native.PositionIndicator.Visible);
            Assert.True(native.PositionIndicator.AccuracyIndicatorVisible);
            Assert.Equal(NMAMapGestureType.None, native.EnabledGestures);
        }

        [Fact]
        public void CameraChanges_KeepTheNativeValuesTheyDoNotChange()
        {
            var view = new HereMapView { ZoomLevel = 12 };
            NMAMapView native = Render(view).Control;

            view.Tilt = 30;
            view.Orientation = 90;
            view.ZoomLevel = 16;

            Assert.Equal(30, native.Tilt);
            Assert.Equal(90, native.Orientation);
            Assert.Equal(16, native.ZoomLevel);
            // Center was never set, so GeoCenter is still at latitude 0 after the other camera
            // changes.
            Assert.Equal(0, native.GeoCenter.Latitude);
        }

        [Fact]
        public void Center_IsLeftAloneWhileNavigating()
        {
            var view = new HereMapView { Center = new HerePosition(48.8566, 2.3522), IsNavigationEnabled = true };
            NMAMapView native = Render(view).Control;

            view.Center = new HerePosition(45.76, 4.83);
            view.ZoomLevel = 17;

            // With navigation on, neither the initial nor the later Center reaches the map, while
            // ZoomLevel still does; the map is handed to the navigation manager with tracking on.
            Assert.Equal(0, native.GeoCenter.Latitude);
            Assert.Equal(17, native.ZoomLevel);
            Assert.Same(native, NMANavigationManager.SharedNavigationManager.Map);
            Assert.True(NMANavigationManager.SharedNavigationManager.MapTrackingEnabled);
        }

        [Fact]
        public void MarkersAndLines_AreReplacedOnChange()
        {
            var view = new HereMapView
            {
                Markers = new List<HereMarker> { Marker("pin-a", 40, 60, 48.85, 2.35) },
                Lines = new List<HerePolyline> { new HerePolyline(new List<HereGeoCoordinate> { new HereGeoCoordinate(48.85, 2.35, 0), new HereGeoCoordinate(48.86, 2.34, 0) }, Color.Red, 4) }
            };
            NMAMapView native = Render(view).Control;

            NMAMapMarker first = native.MapObjects.OfType<NMAMapMarker>().Single();
            // The icon height comes from the height that Png writes into the header, here 60.
            Assert.Equal(60, first.Icon.Height);
            Assert.Equal(NMALayoutPosition.BottomCenter, first.AnchorPosition);
            NMAMapPolyline line = native.MapObjects.OfType<NMAMapPolyline>().Single();
            // Color.Red becomes a native colour whose red component is 1.
            Assert.Equal(1, line.LineColor.Red);
            Assert.Equal(4u, (uint)line.LineWidth);

            view.Markers = new List<HereMarker> { Marker("pin-b", 10, 10, 48.80, 2.30), Marker("pin-c", 10, 10, 48.81, 2.31) };
            view.Lines = null;

            // A new Markers list removes the old native marker and adds the new ones in list
            // order; a null Lines list removes every polyline.
            Assert.DoesNotContain(first, native.MapObjects);
            Assert.Equal(new[] { 48.80, 48.81 }, native.MapObjects.OfType<NMAMapMarker>().Select(x => x.Coordinates.Latitude));
            Assert.Empty(native.MapObjects.OfType<NMAMapPolyline>());
        }

        [Fact]
        public void ElementSwap_ReplaysEveryProperty()
        {
            var first = new HereMapView { ZoomLevel = 10, Center = new HerePosition(45.76, 4.83) };
            var second = new HereMapView { ZoomLevel = 17, Tilt = 45, Center = new HerePosition(48.85, 2.35), TrafficInfoVisible = false };
            HereMapViewRenderer renderer = Render(first);
            NMAMapView native = renderer.Control;

            renderer.SetElement(second);
            // After the swap the renderer no longer follows the first view, so its zoom of 3 is
            // not applied and 17 remains.
            first.ZoomLevel = 3;

            Assert.Same(native, renderer.Control);
            Assert.Equal(17, native.ZoomLevel);
            Assert.Equal(45, native.Tilt);
            Assert.Equal(48.85, native.GeoCenter.Latitude);
            Assert.False(native.TrafficVisible);
        }

        private static HereMarker Marker(string name, int width, int height, double latitude, double longitude) =>
            new HereMarker(new HereImage(name, Png(width, height)), new HereGeoCoordinate(latitude, longitude, 0), 1);
    }
}
