/*
 * Mirrors a Xamarin.Forms HereMapView's properties onto a native NMAMapView. OnElementChanged
 * builds the native view once, then TriggerAllPropertyChanged replays every tracked property
 * through OnElementPropertyChanged so the new control matches the element. That handler sets
 * camera values, layer toggles and gestures, attaches or detaches the shared navigation manager,
 * and swaps markers and lines. The native objects for markers and lines are kept in two fields so
 * that each update can remove the previous set before it adds the new one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using ObviVik.Here.iOS.Extensions;
using ObviVik.Here.Models;
using ObviVik.Here.Views;
using NMAKit;
using Xamarin.Forms.Platform.iOS;

namespace ObviVik.Here.iOS.Views
{
    public class BaseHereMapViewRenderer<TMapView> : ViewRenderer<TMapView, NMAMapView> where TMapView : HereMapView
    {
        /// <summary>
        /// Native markers now on the map, or null when none are shown; the next Markers change
        /// removes exactly these.
        /// </summary>
        private NMAMapObject[] _markersOnMap;
        /// <summary>
        /// Native polylines now on the map, or null; every Lines change replaces them as a whole.
        /// </summary>
        private NMAMapObject[] _linesOnMap;

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        protected override void OnElementChanged(ElementChangedEventArgs<TMapView> e)
        {
            base.OnElementChanged(e);

            // A null NewElement means the element was detached, so nothing is created or synced.
            if (e.NewElement != null)
            {
                // The native view is reused when the renderer gets a new element, so only the
                // first attachment builds one.
                if (Control == null)
                {
                    var mapView = new NMAMapView
                    {
                        CopyrightLogoPosition = NMALayoutPosition.BottomCenter
                    };
                    SetNativeControl(mapView);
                }

                // Replay runs after SetNativeControl, so Control is non-null and every branch of
                // the handler applies.
                TriggerAllPropertyChanged();
            }
        }

        /// <summary>
        /// Derived renderers extend this list, as the navigation renderer does with Route. Each of
        /// Center, ZoomLevel, Orientation and Tilt triggers its own animated camera update.
        /// </summary>
        protected virtual void TriggerAllPropertyChanged()
        {
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.Center)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.ZoomLevel)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.Orientation)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.Tilt)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.FadingAnimation)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.LandmarksVisible)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.SafetySpotsVisible)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.TrafficInfoVisible)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.PointOfInterestsVisible)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.ExtrudedBuildingsVisible)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.IsNavigationEnabled)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.Markers)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.Lines)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.PositionIndicatorVisible)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.AccuracyIndicatorVisible)));
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.UserInteractionEnabled)));
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Works on the shared navigation manager instance, so this map becomes its map while
            // navigation is enabled and is released when it is disabled.
            void OnNavigationEnabledChanged(bool isNavigationEnabled)
            {
                var navigationManager = NMANavigationManager.SharedNavigationManager;

                if (isNavigationEnabled)
                {
                    navigationManager.Map = Control;
                    navigationManager.MapTrackingEnabled = true;
                    navigationManager.MapTrackingAutoZoomEnabled = true;
                    navigationManager.SpeedWarningEnabled = true;
                    navigationManager.MapTrackingOrientation = NMAMapTrackingOrientation.Default;
                }
                else
                {
                    navigationManager.MapTrackingEnabled = false;
                    navigationManager.MapTrackingAutoZoomEnabled = false;
                    navigationManager.SpeedWarningEnabled = false;
                    navigationManager.Map = null;
                }
            }

            void OnMarkersChanged(List<HereMarker> markers)
            {
                // Previous markers are removed first, so a null or empty list leaves the map
                // without markers.
                if (_markersOnMap?.Length > 0)
                {
                    Control.RemoveMapObjects(_markersOnMap);
                    _markersOnMap = null;
                }

                if (markers?.Count > 0)
                {
                    var markerArray = MapObjectExtensions.ToMapMarkerArray(markers);
                    if (_markersOnMap?.Length > 0)
                    {
                        Control.RemoveMapObjects(_markersOnMap);
                        _markersOnMap = null;
                    }

                    // The array is kept so that the next change can remove these same objects.
                    _markersOnMap = markerArray;
                    Control.AddMapObjects(_markersOnMap);
                }
            }

            void OnLinesChanged(List<HerePolyline> lines)
            {
                // Unlike markers, only null is checked here, so an empty list is still converted
                // and added.
                if (_linesOnMap != null)
                {
                    Control.RemoveMapObjects(_linesOnMap);
                    _linesOnMap = null;
                }

                if (lines != null)
                {
                    _linesOnMap = lines.ToPolylines();
                    Control.AddMapObjects(_linesOnMap);
                }
            }

            base.OnElementPropertyChanged(sender, e);

            // Changes that arrive before the native view exists are dropped;
            // TriggerAllPropertyChanged replays them once the view is created.
            if (Control != null)
            {
                if (e.PropertyName == nameof(Element.Tilt) || e.PropertyName == nameof(Element.Orientation) ||
                    e.PropertyName == nameof(Element.ZoomLevel) || e.PropertyName == nameof(Element.Center))
                {
                    // Starts from the native camera and overwrites only the changed property, so
                    // one change does not reset the others. Example: a ZoomLevel change to 15
                    // keeps the control's current tilt and orientation and animates only the zoom.
                    var tilt = Control.Tilt;
                    var orientation = Control.Orientation;
                    var zoom = Control.ZoomLevel;
                    if (e.PropertyName == nameof(Element.Tilt))
                        tilt = Element.Tilt;
                    else if (e.PropertyName == nameof(Element.Orientation))
                        orientation = Element.Orientation;
                    else if (e.PropertyName == nameof(Element.ZoomLevel)) zoom = Element.ZoomLevel;

                    // While navigating, or when Center is null, the map keeps its current native
                    // center; a Center change then only re-applies the current zoom, orientation
                    // and tilt.
                    if (Element.IsNavigationEnabled || Element.Center == null)
                        Control.SetGeoCenterZoomLevelOrientationTiltWithAnimation(Control.GeoCenter, zoom, orientation,
                            tilt, NMAMapAnimation.NMAMapAnimationBow);
                    else
                        Control.SetGeoCenterZoomLevelOrientationTiltWithAnimation(Element.Center.ToGeoCoordinates(),
                            zoom, orientation, tilt, NMAMapAnimation.NMAMapAnimationBow);
                }

                switch (e.PropertyName)
                {
                    case nameof(Element.LandmarksVisible):
                        Control.LandmarksVisible = Element.LandmarksVisible;
                        break;
                    case nameof(Element.SafetySpotsVisible):
                        Control.SafetySpotsVisible = Element.SafetySpotsVisible;
                        break;
                    case nameof(Element.TrafficInfoVisible):
                        Control.TrafficVisible = Element.TrafficInfoVisible;
                        break;
                    case nameof(Element.PointOfInterestsVisible):
                        // Only the NMAMapPoiIPoi category is toggled, not every POI category.
                        Control.SetVisibilityForPoiCategory(Element.PointOfInterestsVisible,
                            NMAMapPoiCategory.NMAMapPoiIPoi);
                        break;
                    case nameof(Element.ExtrudedBuildingsVisible):
                        Control.ExtrudedBuildingsVisible = Element.ExtrudedBuildingsVisible;
                        break;
                    case nameof(Element.IsNavigationEnabled):
                        OnNavigationEnabledChanged(Element.IsNavigationEnabled);
                        break;
                    case nameof(Element.Markers):
                        OnMarkersChanged(Element.Markers);
                        break;
                    case nameof(Element.Lines):
                        OnLinesChanged(Element.Lines);
                        break;
                    case nameof(Element.UserInteractionEnabled):
                        // All gesture types are enabled or disabled together.
                        if (Element.UserInteractionEnabled)
                            Control.EnableMapGestures(NMAMapGestureType.All);
                        else
                            Control.DisableMapGestures(NMAMapGestureType.All);
                        break;
                }
            }

            // The indicator settings sit outside the Control block because they need
            // PositionIndicator itself, which may be null.
            if (Control?.PositionIndicator != null)
                switch (e.PropertyName)
                {
                    case nameof(Element.PositionIndicatorVisible):
                        Control.PositionIndicator.Visible = Element.PositionIndicatorVisible;
                        break;
                    case nameof(Element.AccuracyIndicatorVisible):
                        Control.PositionIndicator.AccuracyIndicatorVisible = Element.AccuracyIndicatorVisible;
                        break;
                }
        }
    }
}
