/*
 * Checks that HereMapViewRenderer carries HereMapView's bindable properties to the native MapView,
 * follows the activity's pause and resume, and rebuilds markers and polylines when those lists
 * change. Markers and lines are built in the background, so those tests poll the map's objects
 * with WaitUntil. A renderer given a new element applies that element's properties to the same
 * native view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Mapping;
using ObviVik.Here.Droid.Views;
using ObviVik.Here.Models;
using ObviVik.Here.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace ObviVikHereDroid.Tests
{
    public class HereMapViewRendererTests : DroidTest
    {
        private readonly Android.App.Activity _activity = NewActivity();

        /// <summary>
        /// Platform.CreateRendererWithContext picks the renderer for the view, and IsType fails the
        /// test unless it is a HereMapViewRenderer.
        /// </summary>
        private HereMapViewRenderer Render(HereMapView view) => Assert.IsType<HereMapViewRenderer>(Platform.CreateRendererWithContext(view, _activity));

        [Fact]
        public void MapViewProperties_ReachTheNativeMap()
        {
            var view = new HereMapView { Center = new HerePosition(45.76, 4.83), ZoomLevel = 14 };
            MapView native = Render(view).Control;

            // Properties set before rendering, such as the zoom, and after it, such as the tilt,
            // centre and visibility flags, must both reach the native map.
            view.Tilt = 30;
            view.Center = new HerePosition(45.77, 4.84);
            view.PointOfInterestsVisible = false;
            view.PositionIndicatorVisible = false;
            view.UserInteractionEnabled = false;

            Assert.Equal(14, native.Map.ZoomLevel);
            Assert.Equal(30, native.Map.Tilt);
            Assert.Equal(45.77, native.Map.Center.Latitude);
            // Hiding points of interest turns off only the carto markers; landmarks stay visible.
            Assert.True(native.Map.LandmarksVisible);
            Assert.False(native.Map.CartoMarkersVisible);
            Assert.False(native.PositionIndicator.IsVisible);
            // Hiding the position indicator leaves its accuracy indicator on.
            Assert.True(native.PositionIndicator.IsAccuracyIndicatorVisible);
            Assert.False(native.MapGesture.AllGesturesEnabled);
        }

        [Fact]
        public void PauseAndResume_OfTheActivity_ReachTheNativeMap()
        {
            MapView native = Render(new HereMapView()).Control;
            // A newly rendered map starts out resumed.
            Assert.True(native.IsResumed);

            _activity.PerformPause();
            Assert.False(native.IsResumed);

            _activity.PerformResume();
            Assert.True(native.IsResumed);
        }

        [Fact]
        public async Task MarkersAndLines_AreReplacedOnChange()
        {
            var view = new HereMapView
            {
                Markers = new List<HereMarker> { Marker("pin-a", 40, 60, 45.76, 4.83) },
                Lines = new List<HerePolyline> { new HerePolyline(new List<HereGeoCoordinate> { new HereGeoCoordinate(45.76, 4.83, 0), new HereGeoCoordinate(45.77, 4.84, 0) }, Color.Red, 4) }
            };
            Map map = Render(view).Control.Map;
            await WaitUntil(() => map.MapObjects.OfType<MapMarker>().Any());

            MapMarker first = map.MapObjects.OfType<MapMarker>().Single();
            // The icon size comes from the width and height in the PNG header that Marker builds.
            Assert.Equal(40, first.Icon.Width);
            // The anchor sits at the bottom centre of the icon: for a 40 × 60 image that is (40 /
            // 2, 60) = (20, 60).
            Assert.Equal(20, first.AnchorPoint.X);
            Assert.Equal(60, first.AnchorPoint.Y);
            MapPolyline line = map.MapObjects.OfType<MapPolyline>().Single();
            // Color.Red becomes the ARGB value 0xFFFF0000, cast to a signed int because that is
            // the native line colour's type.
            Assert.Equal(unchecked((int)0xFFFF0000), line.LineColor);
            Assert.Equal(2, line.Polyline.AllPoints.Count);

            view.Markers = new List<HereMarker> { Marker("pin-b", 10, 10, 45.70, 4.80), Marker("pin-c", 10, 10, 45.71, 4.81) };
            // Setting Lines to null removes the drawn polyline instead of leaving the old one in
            // place.
            view.Lines = null;
            await WaitUntil(() => map.MapObjects.OfType<MapMarker>().Count() == 2);

            // The first marker is removed from the map, not just joined by the new ones.
            Assert.DoesNotContain(first, map.MapObjects);
            // The markers are added in list order.
            Assert.Equal(new[] { 45.70, 45.71 }, map.MapObjects.OfType<MapMarker>().Select(x => x.Coordinate.Latitude));
            Assert.Empty(map.MapObjects.OfType<MapPolyline>());
        }

        [Fact]
        public async Task QuickMarkerChanges_LeaveOnlyTheLastSet()
        {
            var view = new HereMapView();
            Map map = Render(view).Control.Map;

            view.Markers = new List<HereMarker> { Marker("pin-a", 10, 10, 45.76, 4.83) };
            // The second set is assigned before the first has been built, so a late build of the
            // first set must not be added after it.
            view.Markers = new List<HereMarker> { Marker("pin-b", 10, 10, 45.70, 4.80), Marker("pin-c", 10, 10, 45.71, 4.81) };
            await WaitUntil(() => map.MapObjects.OfType<MapMarker>().Count() >= 2);
            // The extra wait gives any build of the first set time to land before the check.
            await Task.Delay(200);

            Assert.Equal(new[] { 45.70, 45.71 }, map.MapObjects.OfType<MapMarker>().Select(x => x.Coordinate.Latitude));
        }

        [Fact]
        public void ElementSwap_ReplaysEveryProperty()
        {
            var first = new HereMapView { ZoomLevel = 10, Center = new HerePosition(45.76, 4.83) };
            var second = new HereMapView { ZoomLevel = 17, Orientation = 90, Center = new HerePosition(48.85, 2.35), TrafficInfoVisible = false };
            HereMapViewRenderer renderer = Render(first);
            MapView native = renderer.Control;

            // The native view is kept, and the second element's values are applied to it.
            renderer.SetElement(second);
            // A change to the old element after the swap must not reach the native map, so the
            // zoom stays at 17.
            first.ZoomLevel = 3;

            Assert.Same(native, renderer.Control);
            Assert.Equal(17, native.Map.ZoomLevel);
            Assert.Equal(90, native.Map.Orientation);
            Assert.Equal(48.85, native.Map.Center.Latitude);
            Assert.False(native.Map.TrafficInfoVisible);
        }

        /// <summary>
        /// The image is named and takes the PNG header bytes for the given size, which set the
        /// marker icon's width and height.
        /// </summary>
        private static HereMarker Marker(string name, int width, int height, double latitude, double longitude) =>
            new HereMarker(new HereImage(name, Png(width, height)), new HereGeoCoordinate(latitude, longitude, 0), 1);
    }
}
