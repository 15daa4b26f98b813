/*
 * Xamarin.Forms view that describes a map: camera (center, zoom, orientation, tilt), layer and
 * indicator visibility flags, interaction and navigation switches, and the markers, lines and
 * route to show. Every property is backed by a BindableProperty, so values live in the bindable
 * object's store and can be set in XAML or bound to a view model. All of them flow one way into
 * the view except Center, which is two-way so a camera position set on the view can reach the
 * bound source.
 */
using System.Collections.Generic;
using ObviVik.Here.Converters;
using ObviVik.Here.Models;
using Xamarin.Forms;

namespace ObviVik.Here.Views
{
    public class HereMapView : View
    {
        /// <summary>
        /// TwoWay means a Center value set on the view side is also written back to the bound
        /// source, unlike the other properties here.
        /// </summary>
        public static readonly BindableProperty CenterProperty = BindableProperty.Create(
            nameof(Center), typeof(HerePosition), typeof(HereMapView),
            default(HerePosition),
            BindingMode.TwoWay);

        /// <summary>
        /// The map starts at zoom 12 until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty ZoomLevelProperty = BindableProperty.Create(
            nameof(ZoomLevel), typeof(float), typeof(HereMapView),
            12f,
            BindingMode.OneWay);

        /// <summary>
        /// Orientation and Tilt both start at 0.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(
            nameof(Orientation), typeof(float), typeof(HereMapView),
            0f,
            BindingMode.OneWay);

        public static readonly BindableProperty TiltProperty = BindableProperty.Create(
            nameof(Tilt), typeof(float), typeof(HereMapView),
            0f,
            BindingMode.OneWay);

        /// <summary>
        /// This and the visibility flags below all default to true, so each layer and indicator is
        /// shown unless turned off.
        /// </summary>
        public static readonly BindableProperty FadingAnimationProperty = BindableProperty.Create(
            nameof(FadingAnimation), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty LandmarksVisibleProperty = BindableProperty.Create(
            nameof(LandmarksVisible), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty SafetySpotsVisibleProperty = BindableProperty.Create(
            nameof(SafetySpotsVisible), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty TrafficInfoVisibleProperty = BindableProperty.Create(
            nameof(TrafficInfoVisible), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty PointOfInterestsVisibleProperty = BindableProperty.Create(
            nameof(PointOfInterestsVisible), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty ExtrudedBuildingsVisibleProperty = BindableProperty.Create(
            nameof(ExtrudedBuildingsVisible), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty PositionIndicatorVisibleProperty = BindableProperty.Create(
            nameof(PositionIndicatorVisible), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty AccuracyIndicatorVisibleProperty = BindableProperty.Create(
            nameof(AccuracyIndicatorVisible), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        public static readonly BindableProperty UserInteractionEnabledProperty = BindableProperty.Create(
            nameof(UserInteractionEnabled), typeof(bool), typeof(HereMapView),
            true,
            BindingMode.OneWay);

        /// <summary>
        /// Unlike the other flags, navigation starts disabled.
        /// </summary>
        public static readonly BindableProperty IsNavigationEnabledProperty = BindableProperty.Create(
            nameof(IsNavigationEnabled), typeof(bool), typeof(HereMapView),
            false,
            BindingMode.OneWay);

        /// <summary>
        /// Defaults to null, as do Lines and Route, so readers must allow for nothing having been
        /// assigned.
        /// </summary>
        public static readonly BindableProperty MarkersProperty = BindableProperty.Create(
            nameof(Markers), typeof(List<HereMarker>), typeof(HereMapView),
            default(List<HereMarker>),
            BindingMode.OneWay);

        public static readonly BindableProperty LinesProperty = BindableProperty.Create(
            nameof(Lines), typeof(List<HerePolyline>), typeof(HereMapView),
            default(List<HerePolyline>),
            BindingMode.OneWay);

        public static readonly BindableProperty RouteProperty = BindableProperty.Create(
            nameof(Route), typeof(HereRoute), typeof(HereMapView),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Lets XAML attribute text be converted into a HerePosition through PositionTypeConverter.
        /// </summary>
        [TypeConverter(typeof(PositionTypeConverter))]
        public HerePosition Center
        {
            get => (HerePosition)GetValue(CenterProperty);
            set => SetValue(CenterProperty, value);
        }

        public float ZoomLevel
        {
            // The unboxing cast works because ZoomLevelProperty is declared as float with a float
            // default of 12f; a default written as the int 12 would make this cast throw. The same
            // holds for the other float and bool properties.
            get => (float)GetValue(ZoomLevelProperty);
            set => SetValue(ZoomLevelProperty, value);
        }

        public float Orientation
        {
            get => (float)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public float Tilt
        {
            get => (float)GetValue(TiltProperty);
            set => SetValue(TiltProperty, value);
        }

        public bool FadingAnimation
        {
            get => (bool)GetValue(FadingAnimationProperty);
            set => SetValue(FadingAnimationProperty, value);
        }

        public bool LandmarksVisible
        {
            get => (bool)GetValue(LandmarksVisibleProperty);
            set => SetValue(LandmarksVisibleProperty, value);
        }

        public bool SafetySpotsVisible
        {
            get => (bool)GetValue(SafetySpotsVisibleProperty);
            set => SetValue(SafetySpotsVisibleProperty, value);
        }

        public bool PointOfInterestsVisible
        {
            get => (bool)GetValue(PointOfInterestsVisibleProperty);
            set => SetValue(PointOfInterestsVisibleProperty, value);
        }

        public bool ExtrudedBuildingsVisible
        {
            get => (bool)GetValue(ExtrudedBuildingsVisibleProperty);
            set => SetValue(ExtrudedBuildingsVisibleProperty, value);
        }

        public bool PositionIndicatorVisible
        {
            get => (bool)GetValue(PositionIndicatorVisibleProperty);
            set => SetValue(PositionIndicatorVisibleProperty, value);
        }

        public bool AccuracyIndicatorVisible
        {
            get => (bool)GetValue(AccuracyIndicatorVisibleProperty);
            set => SetValue(AccuracyIndicatorVisibleProperty, value);
        }

        public bool UserInteractionEnabled
        {
            get => (bool)GetValue(UserInteractionEnabledProperty);
            set => SetValue(UserInteractionEnabledProperty, value);
        }

        public bool IsNavigationEnabled
        {
            get => (bool)GetValue(IsNavigationEnabledProperty);
            set => SetValue(IsNavigationEnabledProperty, value);
        }

        /// <summary>
        /// Changing items inside the list does not call SetValue, so no property change is raised;
        /// assign a new list to notify bindings.
        /// </summary>
        public List<HereMarker> Markers
        {
            get => (List<HereMarker>)GetValue(MarkersProperty);
            set => SetValue(MarkersProperty, value);
        }

        public List<HerePolyline> Lines
        {
            get => (List<HerePolyline>)GetValue(LinesProperty);
            set => SetValue(LinesProperty, value);
        }

        public bool TrafficInfoVisible
        {
            get => (bool)GetValue(TrafficInfoVisibleProperty);
            set => SetValue(TrafficInfoVisibleProperty, value);
        }

        public HereRoute Route { get => (HereRoute)GetValue(RouteProperty);  set => SetValue(RouteProperty, value); }
    }
}
