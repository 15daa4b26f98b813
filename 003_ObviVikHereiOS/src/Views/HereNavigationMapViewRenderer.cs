/*
 * Extends the base map renderer with turn-by-turn routing driven by the element's Route. A Route
 * change while navigation is enabled either stops routing or starts it. StartRouting subscribes to
 * position updates, installs a navigation delegate and asks the core router for a route; the
 * completion callback then draws the route line and starts or updates turn-by-turn guidance.
 * Position updates and delegate callbacks send arrival and maneuver data back to the element
 * through its commands.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObviVik.Here.iOS.Extensions;
using ObviVik.Here.iOS.Helpers;
using ObviVik.Here.Models;
using ObviVik.Here.Views;
using Foundation;
using NMAKit;
using Xamarin.Forms.Platform.iOS;
using ExportRendererAttribute = Xamarin.Forms.ExportRendererAttribute;

[assembly: ExportRenderer(typeof(HereNavigationMapView), typeof(ObviVik.Here.iOS.Views.HereNavigationMapViewRenderer))]

namespace ObviVik.Here.iOS.Views
{
    public class HereNavigationMapViewRenderer : BaseHereMapViewRenderer<HereNavigationMapView>
    {
        /// <summary>
        /// Notification from the positioning manager, observed only while routing, with the manager
        /// as the sender filter.
        /// </summary>
        private readonly NSString _updatePositionNotificationKey =
            new NSString("NMAPositioningManagerDidUpdatePositionNotification");

        /// <summary>
        /// Created lazily because its constructor needs this, which a field initializer cannot
        /// reference.
        /// </summary>
        private readonly Lazy<NavigationManagerDelegate> _navigationDelegate;
        /// <summary>
        /// Token returned by NSNotificationCenter; disposing it removes the position observer.
        /// </summary>
        private NSObject _observerDisposable;
        /// <summary>
        /// The shared SDK instances are fetched on first use, not when the renderer is constructed.
        /// </summary>
        private readonly Lazy<NMAPositioningManager> _positioningManager = new Lazy<NMAPositioningManager>(() => NMAPositioningManager.SharedPositioningManager);
        private readonly Lazy<NMANavigationManager> _navigationManager = new Lazy<NMANavigationManager>(() => NMANavigationManager.SharedNavigationManager);
        /// <summary>
        /// One router per renderer, created on the first StartRouting.
        /// </summary>
        private readonly Lazy<NMACoreRouter> _router = new Lazy<NMACoreRouter>(() => new NMACoreRouter());
        /// <summary>
        /// Route line now drawn, or null when none is shown.
        /// </summary>
        private NMAMapPolyline _routeOnMap;

        public HereNavigationMapViewRenderer()
        {
            _navigationDelegate = new Lazy<NavigationManagerDelegate>(() => new NavigationManagerDelegate(this));
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        protected override void OnElementChanged(ElementChangedEventArgs<HereNavigationMapView> e)
        {
            // Routing stops when the element is detached, before the base handler runs.
            if (e.OldElement != null && e.NewElement == null) StopRouting();

            base.OnElementChanged(e);
        }

        protected override void TriggerAllPropertyChanged()
        {
            base.TriggerAllPropertyChanged();
            // Route is replayed after the base properties, so IsNavigationEnabled is already
            // applied when the handler below reads it.
            OnElementPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Element.Route)));
        }

        protected override void OnElementPropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Route changes are ignored while navigation is disabled, and enabling navigation
            // later does not start routing by itself.
            if (Control != null)
                if (e.PropertyName == nameof(Element.Route) && Element.IsNavigationEnabled)
                {
                    if (Element.Route == null)
                        StopRouting();
                    else
                        StartRouting(Element.Route);
                }
        }

        private void StopRouting()
        {
            // The delegate is detached first so that no callback reaches this renderer while it
            // stops.
            _navigationManager.Value.Delegate = null;
            _observerDisposable?.Dispose();
            // Only navigation that this renderer started, shown by its route line, is stopped.
            if (_routeOnMap != null)
            {
                _navigationManager.Value.Stop();
                ShowRoutePolylines(null);
            }
        }

        private void StartRouting(HereRoute route)
        {
            VoiceSkinsHelper.DownloadIfNeededAndSetVoiceSkin();

            // Any earlier observer is removed so that repeated Route changes do not stack
            // subscriptions.
            _observerDisposable?.Dispose();
            _observerDisposable = NSNotificationCenter.DefaultCenter.AddObserver(_updatePositionNotificationKey, OnPositionUpdated, _positioningManager.Value);

            _navigationManager.Value.Delegate = _navigationDelegate.Value;
            _navigationManager.Value.MapTrackingEnabled = true;
            _navigationManager.Value.MapTrackingAutoZoomEnabled = true;
            _navigationManager.Value.MapTrackingOrientation = NMAMapTrackingOrientation.Default;
            _navigationManager.Value.SpeedWarningEnabled = true;
            _navigationManager.Value.SpeedWarningAudioFeedbackEnabled = true;

            // Unknown transport modes fall back to car, and unknown route types to balanced,
            // through the two converters below.
            var mode = new NMARoutingMode
            {
                TransportMode = ConvertFromHereTransportModeToNMATransportMode(route.TransportMode),
                RoutingType = ConvertFromHereRoutingTypeToNMARoutingType(route.RouteType),
                ResultLimit = 0x1
            };

            // Features are folded into a flag set, and only Avoid weights add flags. Example:
            // tollroad Avoid plus tunnel Avoid gives Default | AvoidTollRoad | AvoidTunnel, while
            // a motorway entry with another weight adds nothing.
            if (route.RouteFeature.Count > 0)
            {
                var options = NMARoutingOption.NMARoutingOptionDefault;
                foreach (var feature in route.RouteFeature)
                {
                    var (routeFeatureType, routeFeatureWeightType) = feature;
                    switch (routeFeatureType)
                    {
                        case HereRouteFeatureType.tollroad:
                            if (routeFeatureWeightType == HereRouteFeatureWeightType.Avoid)
                                options |= NMARoutingOption.NMARoutingOptionAvoidTollRoad;

                            break;
                        case HereRouteFeatureType.motorway:
                            if (routeFeatureWeightType == HereRouteFeatureWeightType.Avoid)
                                options |= NMARoutingOption.NMARoutingOptionAvoidHighway;

                            break;
                        case HereRouteFeatureType.tunnel:
                            if (routeFeatureWeightType == HereRouteFeatureWeightType.Avoid)
                                options |= NMARoutingOption.NMARoutingOptionAvoidTunnel;

                            break;
                    }
                }

                mode.RoutingOptions = options;
            }

            // The points become the router's stops in list order; the result arrives later in
            // OnRoutingCalculationCompleted.
            _router.Value.CalculateRouteWithStopsRoutingModeCompletionBlock(
                route.Points.ConvertAll<NSObject>(point => point.ToGeoCoordinates()).ToArray(), mode,
                OnRoutingCalculationCompleted);
        }

        /// <summary>
        /// None maps to car, the same as the default branch.
        /// </summary>
        private NMATransportMode ConvertFromHereTransportModeToNMATransportMode(HereTransportMode hereTransportMode)
        {
            switch (hereTransportMode)
            {
                case HereTransportMode.None: return NMATransportMode.Car;
                case HereTransportMode.Car: return NMATransportMode.Car;
                case HereTransportMode.Pedestrian: return NMATransportMode.Pedestrian;
                case HereTransportMode.PublicTransport: return NMATransportMode.Publc;
                case HereTransportMode.Truck: return NMATransportMode.HighwayTruck;
                default: return NMATransportMode.Car;
            }
        }

        private NMARoutingType ConvertFromHereRoutingTypeToNMARoutingType(HereRouteType hereRouteType)
        {
            switch (hereRouteType)
            {
                case HereRouteType.Fastest: return NMARoutingType.Fastest;
                case HereRouteType.Shortest: return NMARoutingType.Shortest;
                default: return NMARoutingType.Balanced;
            }
        }

        private void OnRoutingCalculationCompleted(NMARouteResult routeResult, NMARoutingError error)
        {
            // Only the first route is read; when no route comes back, the line and the navigation
            // stay as they were.
            var route = routeResult?.Routes?[0];
            if (route != null)
            {
                ShowRoutePolylines(route.Geometry);
                // When turn-by-turn is already running the route is swapped in place; any other
                // active mode is stopped before turn-by-turn starts.
                if (_navigationManager.Value.NavigationMode != NMANavigationMode.TurnByTurn)
                {
                    if (_navigationManager.Value.NavigationMode != NMANavigationMode.None)
                        _navigationManager.Value.Stop();

                    _navigationManager.Value.StartTurnByTurnNavigationWithRoute(route);
                }
                else
                {
                    _navigationManager.Value.SetRoute(route);
                }
            }
        }

        /// <summary>
        /// Passing null only clears the current line.
        /// </summary>
        private void ShowRoutePolylines(NMAGeoCoordinates[] routePoints)
        {
            if (_routeOnMap != null)
            {
                Control.RemoveMapObject(_routeOnMap);
                _routeOnMap = null;
            }

            // A detached element gets no new line.
            if (routePoints != null && Element != null)
            {
                // The route geometry is also published to the element as RouteDetails before it is
                // drawn.
                Element.RouteDetails =
                    routePoints.Select(x => x.ToGeoCoordinates()).ToList();

                _routeOnMap = NMAMapPolyline.MapPolylineWithVertices(routePoints);
                _routeOnMap.LineColor = Element.RouteColor.ToUIColor();
                _routeOnMap.LineWidth = 10;
                Control.AddMapObject(_routeOnMap);
            }
        }

        /// <summary>
        /// Runs on each positioning update while routing, and reads the navigation manager's
        /// current figures rather than the notification payload.
        /// </summary>
        private void OnPositionUpdated(NSNotification e)
        {
            NotifyArrivalInformation((long)_navigationManager.Value.TimeToArrival, (long)_navigationManager.Value.DistanceToDestination);
            NotifyNextManeuver(_navigationManager.Value.CurrentManeuver);
        }

        private void NotifyNextManeuver(NMAManeuver maneuver)
        {
            if (maneuver == null) return;

            // The distance to the current maneuver is read from the manager at call time, not from
            // the maneuver object.
            this.Element?.NextManeuverCommand?.Execute(maneuver.ToHereManeuver((long)_navigationManager.Value.DistanceToCurrentManeuver));
        }

        private void NotifyArrivalInformation(long remainingSeconds, long distance)
        {
            // A negative time or distance suppresses the report.
            if (remainingSeconds < 0 || distance < 0) return;

            // Arrival is now in UTC plus the remaining seconds; for example, 600 seconds gives a
            // time ten minutes ahead.
            var arrivalDate = DateTime.UtcNow.AddSeconds(remainingSeconds);

            this.Element?.ArrivalInformationCommand?.Execute(new HereArrivalInformation
                {ArrivalDate = arrivalDate, DistanceToArrival = distance});
        }

        /// <summary>
        /// Forwards navigation manager callbacks to the owning renderer; StartRouting sets it as
        /// the manager's delegate, and StopRouting clears it.
        /// </summary>
        private class NavigationManagerDelegate : NMANavigationManagerDelegate
        {
            private readonly HereNavigationMapViewRenderer _renderer;

            public NavigationManagerDelegate(HereNavigationMapViewRenderer renderer)
            {
                _renderer = renderer;
            }

            public override void NavigationManagerDidFindPosition(NMANavigationManager navigationManager)
            {
                _renderer.NotifyArrivalInformation((long)navigationManager.TimeToArrival,
                    (long)navigationManager.DistanceToDestination);
                _renderer.NotifyNextManeuver(navigationManager.CurrentManeuver);
            }

            public override void NavigationManagerHasCurrentManeuverNextManeuver(NMANavigationManager navigationManager,
                NMAManeuver currentManeuver, NMAManeuver nextManeuver)
            {
                _renderer.NotifyNextManeuver(currentManeuver);
            }

            public override void NavigationManagerDidUpdateRouteWithResult(NMANavigationManager navigationManager,
                NMARouteResult routeResult)
            {
                // After a reroute, the line is redrawn from the new result's first route, which
                // also refreshes the element's RouteDetails.
                var route = routeResult?.Routes?[0];
                if (route != null)
                    _renderer.ShowRoutePolylines(route.Geometry);
            }

            public override void NavigationManagerWillReroute(NMANavigationManager navigationManager)
            {
            }

            public override void NavigationManagerDidRerouteWithError(NMANavigationManager navigationManager,
                NMARoutingError error)
            {
            }
        }
    }
}
