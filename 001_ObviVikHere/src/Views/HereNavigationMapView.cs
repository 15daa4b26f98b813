/*
 * Extends the map view with navigation inputs: the route's points and color, two commands, and a
 * RouteDetails list that travels from the view out to its bound source. The route points also
 * accept XAML text through a list converter.
 */
using System.Collections.Generic;
using System.Windows.Input;
using ObviVik.Here.Converters;
using ObviVik.Here.Models;
using Xamarin.Forms;

namespace ObviVik.Here.Views
{
    public class HereNavigationMapView : HereMapView
    {
        public static readonly BindableProperty RoutePointsProperty = BindableProperty.Create(
            nameof(RoutePoints), typeof(List<HerePosition>), typeof(HereNavigationMapView),
            default(List<HerePosition>),
            BindingMode.OneWay);

        /// <summary>
        /// OneWayToSource means a value set on the view is written to the bound source and the
        /// source never writes back, so the view side is what fills this list.
        /// </summary>
        public static readonly BindableProperty RouteDetailsProperty = BindableProperty.Create(
            nameof(RouteDetails), typeof(List<HereGeoCoordinate>), typeof(HereNavigationMapView),
            default(List<HereGeoCoordinate>),
            BindingMode.OneWayToSource);

        /// <summary>
        /// The route is drawn in DodgerBlue unless another color is set.
        /// </summary>
        public static readonly BindableProperty RouteColorProperty = BindableProperty.Create(
            nameof(RouteColor), typeof(Color), typeof(HereNavigationMapView),
            Color.DodgerBlue,
            BindingMode.OneWay);

        /// <summary>
        /// Both commands default to null, so whatever invokes them has to cope with an unset
        /// command.
        /// </summary>
        public static readonly BindableProperty NextManeuverCommandProperty = BindableProperty.Create(
            nameof(NextManeuverCommand), typeof(ICommand), typeof(HereNavigationMapView),
            default(ICommand),
            BindingMode.OneWay);

        public static readonly BindableProperty ArrivalInformationCommandProperty = BindableProperty.Create(
            nameof(ArrivalInformationCommand), typeof(ICommand), typeof(HereNavigationMapView),
            default(ICommand),
            BindingMode.OneWay);

        /// <summary>
        /// Lets a XAML attribute string be converted into the list of positions through
        /// ListPositionTypeConverter.
        /// </summary>
        [TypeConverter(typeof(ListPositionTypeConverter))]
        public List<HerePosition> RoutePoints
        {
            get => (List<HerePosition>)GetValue(RoutePointsProperty);
            set => SetValue(RoutePointsProperty, value);
        }

        public List<HereGeoCoordinate> RouteDetails
        {
            get => (List<HereGeoCoordinate>)GetValue(RouteDetailsProperty);
            set => SetValue(RouteDetailsProperty, value);
        }

        public Color RouteColor
        {
            // The unboxing cast matches the property's declared Color type and its Color default.
            get => (Color)GetValue(RouteColorProperty);
            set => SetValue(RouteColorProperty, value);
        }

        public ICommand NextManeuverCommand
        {
            get => (ICommand)GetValue(NextManeuverCommandProperty);
            set => SetValue(NextManeuverCommandProperty, value);
        }

        public ICommand ArrivalInformationCommand
        {
            get => (ICommand)GetValue(ArrivalInformationCommandProperty);
            set => SetValue(ArrivalInformationCommandProperty, value);
        }
    }
}
