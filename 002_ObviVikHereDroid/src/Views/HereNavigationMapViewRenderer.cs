/*
 * Adds turn-by-turn guidance to the map renderer. When the element's Route is set while navigation
 * is enabled, the renderer registers its listeners on the shared NavigationManager. It builds
 * RouteOptions from the route's transport mode, type and avoided features, and asks a CoreRouter
 * for one route. The route listener starts navigation on that result and on each successful
 * reroute, and draws the geometry. The instruction and position listeners forward the next
 * maneuver and arrival estimates to the element's commands. Clearing the route or removing the
 * element unregisters the listeners and stops any navigation this renderer started.
 */
using ObviVik.Here.Droid.Extensions;
using ObviVik.Here.Views;
using System;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Guidance;
using Com.Here.Android.Mpa.Mapping;
using Com.Here.Android.Mpa.Routing;
using Java.Lang.Ref;
using System.Collections.Generic;
using Java.Util;
using System.Linq;
using ObviVik.Here.Models;
using ObviVik.Here.Droid.Helpers;
using WeakReference = Java.Lang.Ref.WeakReference;
using ExportRendererAttribute = Xamarin.Forms.ExportRendererAttribute;

[assembly: ExportRenderer(typeof(HereNavigationMapView), typeof(ObviVik.Here.Droid.Views.HereNavigationMapViewRenderer))]

namespace ObviVik.Here.Droid.Views
{
	public class HereNavigationMapViewRenderer : BaseHereMapViewRenderer<HereNavigationMapView>
	{
		private readonly Lazy<NavigationManager> _navigationManager = new Lazy<NavigationManager>(() => NavigationManager.Instance);
		/// <summary>
		/// Listeners are created on first use and held in these fields; registration passes only
		/// Java weak references, so these fields are what keep the listeners alive.
		/// </summary>
		private readonly Lazy<NewInstructionEventListener> _newInstructionEventListener;
		private readonly Lazy<RouteListener> _routeListener;
		private readonly Lazy<PositionListener> _positionListener;
		private readonly Lazy<CoreRouter> _router = new Lazy<CoreRouter>(() => new CoreRouter());

		/// <summary>
		/// The drawn route line; being non-null also marks that this renderer started navigation,
		/// which StopRouting relies on.
		/// </summary>
		private MapPolyline _routeOnMap;

		public HereNavigationMapViewRenderer(Context context) : base(context)
		{
			_newInstructionEventListener = new Lazy<NewInstructionEventListener>(() => new NewInstructionEventListener(this));
			_routeListener = new Lazy<RouteListener>(() => new RouteListener(this));
			_positionListener = new Lazy<PositionListener>(() => new PositionListener(this));
		}

		protected override void OnElementChanged(ElementChangedEventArgs<HereNavigationMapView> e)
		{
			// The element is being removed, so navigation is torn down before the base handling.
			if(e.OldElement != null && e.NewElement == null)
			{
				StopRouting();
			}
		
			base.OnElementChanged(e);
		}

		protected override void TriggerAllPropertyChanged()
		{
			base.TriggerAllPropertyChanged();

			OnElementPropertyChanged(this, new PropertyChangedEventArgs(nameof(Element.Route)));
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Route changes are ignored unless navigation is enabled; turning IsNavigationEnabled
			// on afterwards does not by itself start routing for a Route that is already set.
			if(Control?.Map != null && e.PropertyName == nameof(Element.Route) && Element.IsNavigationEnabled)
			{
				if (Element.Route == null)
				{
					StopRouting();
				}
				else
				{
					StartRouting(Element.Route);
				}
			}
		}

		private void StopRouting()
		{
			// Listeners are removed whether or not routing was ever started.
			_navigationManager.Value.RemoveRerouteListener(_routeListener.Value);
			_navigationManager.Value.RemoveNewInstructionEventListener(_newInstructionEventListener.Value);
			_navigationManager.Value.RemovePositionListener(_positionListener.Value);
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

			_navigationManager.Value.SetMapUpdateMode(NavigationManager.MapUpdateMode.Roadview);
			_navigationManager.Value.SetSpeedWarningEnabled(true);

			// Each listener is removed before it is added again, so repeated StartRouting calls do
			// not register it twice.
			_navigationManager.Value.RemoveNewInstructionEventListener(_newInstructionEventListener.Value);
			_navigationManager.Value.AddNewInstructionEventListener(new WeakReference(_newInstructionEventListener.Value));
			_navigationManager.Value.RemoveRerouteListener(_routeListener.Value);
			_navigationManager.Value.AddRerouteListener(new WeakReference(_routeListener.Value));
			_navigationManager.Value.RemovePositionListener(_positionListener.Value);
			_navigationManager.Value.AddPositionListener(new WeakReference(_positionListener.Value));

			RouteOptions routeOptions = new RouteOptions()
				.SetTransportMode(ConvertFromHereTransportModeToTransportMode(route.TransportMode))
				.SetRouteType(ConvertFromHereRouteTypeToRouteType(route.RouteType));

			// Only Avoid weights change the options; other weights leave the defaults, and feature
			// types not listed here are ignored.
			foreach ((HereRouteFeatureType type, HereRouteFeatureWeightType weight) in route.RouteFeature)
			{
				switch (type)
				{
					case HereRouteFeatureType.dirtRoad:
						if (weight == HereRouteFeatureWeightType.Avoid)
						{
							routeOptions.SetDirtRoadsAllowed(false);
						}

						break;
					case HereRouteFeatureType.tollroad:
						if (weight == HereRouteFeatureWeightType.Avoid)
						{
							routeOptions.SetTollRoadsAllowed(false);
						}

						break;
					case HereRouteFeatureType.motorway:
						if (weight == HereRouteFeatureWeightType.Avoid)
						{
							routeOptions.SetHighwaysAllowed(false);
						}

						break;
					case HereRouteFeatureType.tunnel:
						if (weight == HereRouteFeatureWeightType.Avoid)
						{
							routeOptions.SetTunnelsAllowed(false);
						}

						break;
				}
			}

			// Points are passed in order, and the route count of 1 means the listener uses only
			// the first result.
			_router.Value.CalculateRoute(route.Points.ConvertAll(x => x.ToGeoCoordinate()), routeOptions.SetRouteCount(1), _routeListener.Value);
		}

		/// <summary>
		/// Values not listed fall back to Undefined, the same as None.
		/// </summary>
		private RouteOptions.TransportMode ConvertFromHereTransportModeToTransportMode(HereTransportMode hereTransportMode)
		{
			switch (hereTransportMode)
			{
				case HereTransportMode.None:
					return RouteOptions.TransportMode.Undefined;
				case HereTransportMode.Car:
					return RouteOptions.TransportMode.Car;
				case HereTransportMode.Pedestrian:
					return RouteOptions.TransportMode.Pedestrian;
				case HereTransportMode.PublicTransport:
					return RouteOptions.TransportMode.PublicTransport;
				case HereTransportMode.Truck:
					return RouteOptions.TransportMode.Truck;
				case HereTransportMode.Bike:
					return RouteOptions.TransportMode.Bicycle;
				case HereTransportMode.Scooter:
					return RouteOptions.TransportMode.Scooter;
				default:
					return RouteOptions.TransportMode.Undefined;
			}
		}

		/// <summary>
		/// Values not listed fall back to Balanced.
		/// </summary>
		private RouteOptions.Type ConvertFromHereRouteTypeToRouteType(HereRouteType hereRouteType)
		{
			switch (hereRouteType)
			{
				case HereRouteType.Shortest:
					return RouteOptions.Type.Shortest;
				case HereRouteType.Fastest:
					return RouteOptions.Type.Fastest;
				case HereRouteType.Balanced:
					return RouteOptions.Type.Balanced;
				default:
					return RouteOptions.Type.Balanced;
			}
		}

		/// <summary>
		/// Replaces the drawn route. An empty or null geometry, or a removed element, only removes
		/// the old line, and RouteDetails keeps its previous value.
		/// </summary>
		private void ShowRoutePolylines(IList<GeoCoordinate> routePoints)
		{
			if (_routeOnMap != null)
			{
				Control.Map.RemoveMapObject(_routeOnMap);
				_routeOnMap = null;
			}

			if (routePoints != null && routePoints.Count > 0 && Element != null)
			{
				// RouteDetails is set from the same points that are drawn.
				Element.RouteDetails = routePoints.Select(x => x.ToHereGeoCoordinate()).ToList();

				_routeOnMap = new MapPolyline(new GeoPolyline(routePoints.ToArray()));
				_routeOnMap.SetLineColor(Element.RouteColor.ToAndroid().ToArgb());
				_routeOnMap.SetLineWidth(10);
				Control.Map.AddMapObject(_routeOnMap);
			}
		}

		private void NotifyNextManeuver(Maneuver maneuver, long distance)
		{
			// A null maneuver sends nothing.
			if (maneuver == null)
			{
				return;
			}

			Element?.NextManeuverCommand?.Execute(maneuver.ToHereManeuver(distance));
		}

		private void NotifyArrivalInformation(Date etaDate, long distance)
		{
			long etaTime = etaDate.Time;

			// A negative ETA time or distance sends nothing.
			if (etaTime < 0 || distance < 0)
			{
				return;
			}

			// Date.Time is milliseconds since the Unix epoch; for example, 0 becomes 1970-01-01
			// 00:00 UTC.
			DateTime etaDateTime = DateTimeOffset.FromUnixTimeMilliseconds(etaTime).UtcDateTime;

			Element?.ArrivalInformationCommand?.Execute(new HereArrivalInformation
			{
				ArrivalDate = etaDateTime,
				DistanceToArrival = distance
			});
		}

		private class NewInstructionEventListener : NavigationManager.NewInstructionEventListener
		{
			private readonly HereNavigationMapViewRenderer _renderer;

			public NewInstructionEventListener(HereNavigationMapViewRenderer renderer)
			{
				_renderer = renderer;
			}

			public override void OnNewInstructionEvent()
			{
				base.OnNewInstructionEvent();

				var manager = NavigationManager.Instance;
				_renderer.NotifyNextManeuver(manager.NextManeuver, manager.NextManeuverDistance);
			}
		}

		private class PositionListener : NavigationManager.PositionListener
		{
			private readonly HereNavigationMapViewRenderer _renderer;

			public PositionListener(HereNavigationMapViewRenderer renderer)
			{
				_renderer = renderer;
			}

			public override void OnPositionUpdated(GeoPosition location)
			{
				base.OnPositionUpdated(location);

				var manager = NavigationManager.Instance;
				// Arrival information is sent first, then the maneuver, so the maneuver command
				// fires on every position update as well as on instruction events.
				_renderer.NotifyArrivalInformation(manager.GetEta(true, Route.TrafficPenaltyMode.Disabled), manager.DestinationDistance);
				_renderer.NotifyNextManeuver(manager.NextManeuver, manager.NextManeuverDistance);
			}
		}

		private class RouteListener : NavigationManager.RerouteListener, IRouterListener
		{
			private readonly HereNavigationMapViewRenderer _renderer;

			public RouteListener(HereNavigationMapViewRenderer renderer)
			{
				_renderer = renderer;
			}

			public override void OnRerouteBegin()
			{
				base.OnRerouteBegin();
			}

			public override void OnRerouteEnd(RouteResult route, RoutingError error)
			{
				base.OnRerouteEnd(route, error);

				// A failed reroute leaves the current navigation and route line in place.
				if (error != RoutingError.None)
					return;

				NavigationManager.Instance.StartNavigation(route.Route);
				_renderer.ShowRoutePolylines(route.Route.RouteGeometry);
			}

			public void OnCalculateRouteFinished(Java.Lang.Object response, Java.Lang.Object error)
			{
				// If the error object is not a RoutingError, the cast yields null, which differs
				// from None, so the result is dropped.
				if ((error as RoutingError) != RoutingError.None)
				{
					return;
				}

				// Only the first route in the result list is used.
				if (response is JavaList jList && jList.Count > 0)
				{
					if (jList.Get(0) is RouteResult result)
					{
						NavigationManager.Instance.StartNavigation(result.Route);
						_renderer.ShowRoutePolylines(result.Route.RouteGeometry);
					}
				}
			}

			/// <summary>
			/// Routing progress is ignored.
			/// </summary>
			public void OnProgress(int percentage)
			{
				
			}
		}
	}
}
