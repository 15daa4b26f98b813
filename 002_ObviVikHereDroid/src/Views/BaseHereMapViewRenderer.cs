/*
 * Shows a Xamarin.Forms HERE map element as a native HERE MapView on Android. When an element
 * arrives, the renderer builds the native view once and hooks activity pause and resume to it. It
 * then replays the tracked properties so the native map matches the element. Each later property
 * change is routed to the view's Map, PositionIndicator or MapGesture, and is skipped while that
 * part is null. Markers and lines are kept in fields so the previous set can be removed before the
 * next is added. A counter stops an older asynchronous marker conversion from overwriting a newer
 * one.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using ObviVik.Here.Droid.Extensions;
using ObviVik.Here.Views;
using Xamarin.Forms.Platform.Android;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Guidance;
using Com.Here.Android.Mpa.Mapping;
using Java.Lang.Ref;
using System.Collections.Generic;
using ObviVik.Here.Models;

namespace ObviVik.Here.Droid.Views
{
	public class BaseHereMapViewRenderer<TMapView> : ViewRenderer<TMapView, MapView>, Application.IActivityLifecycleCallbacks
		where TMapView : HereMapView
	{
		/// <summary>
		/// Map objects currently added for the element's markers, or null when none are on the map;
		/// the next change removes them as a whole.
		/// </summary>
		private MapObject[] _markersOnMap;
		private MapObject[] _linesOnMap;
		/// <summary>
		/// Raised by one on each marker change; a conversion that finishes after a later change has
		/// started sees a different value and drops its result.
		/// </summary>
		private int _markersChange;

		public BaseHereMapViewRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<TMapView> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				// The native view is built only the first time; a later element swap reuses it and
				// only replays the properties.
				if (Control == null)
				{
					var hereMapView = new MapView(Context)
					{
						Map = new Map(),
						CopyrightLogoPosition = Com.Here.Android.Mpa.Common.CopyrightLogoPosition.BottomLeft
					};

					SetNativeControl(hereMapView);
					// Pause and resume reach the native view through the activity lifecycle callbacks.
					(Context as Activity)?.Application.RegisterActivityLifecycleCallbacks(this);
					// Resumed at once here; later pauses and resumes arrive through the registered
					// callbacks.
					hereMapView.OnResume();
				}

				// Pushes every tracked element value to the native view, including values set
				// before the renderer existed.
				TriggerAllPropertyChanged();
			}
		}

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
			base.OnElementPropertyChanged(sender, e);

			// Each block tests the native part it needs, so a property that arrives while that
			// part is null is not applied until the next replay from OnElementChanged.
			if (Control?.Map != null)
			{
				switch (e.PropertyName)
				{
					case nameof(Element.Center):
						// While navigation is enabled the element's center is not applied, and a
						// null center is ignored.
						if (!Element.IsNavigationEnabled && Element.Center != null)
						{
							Control.Map.SetCenter(new GeoCoordinate(Element.Center.Latitude, Element.Center.Longitude), Map.Animation.Linear);
						}
						break;
					case nameof(Element.ZoomLevel):
						Control.Map.SetZoomLevel(Element.ZoomLevel, Map.Animation.Linear);
						break;
					case nameof(Element.Orientation):
						Control.Map.SetOrientation(Element.Orientation, Map.Animation.Linear);
						break;
					case nameof(Element.Tilt):
						Control.Map.SetTilt(Element.Tilt, Map.Animation.Linear);
						break;
					case nameof(Element.FadingAnimation):
						Control.Map.SetFadingAnimations(Element.FadingAnimation);
						break;
					case nameof(Element.LandmarksVisible):
						Control.Map.SetLandmarksVisible(Element.LandmarksVisible);
						break;
					case nameof(Element.SafetySpotsVisible):
						Control.Map.SetSafetySpotsVisible(Element.SafetySpotsVisible);
						break;
					case nameof(Element.TrafficInfoVisible):
						Control.Map.SetTrafficInfoVisible(Element.TrafficInfoVisible);
						break;
					case nameof(Element.PointOfInterestsVisible):
						// PointOfInterestsVisible controls the SDK's carto markers.
						Control.Map.SetCartoMarkersVisible(Element.PointOfInterestsVisible);
						break;
					case nameof(Element.ExtrudedBuildingsVisible):
						Control.Map.SetExtrudedBuildingsVisible(Element.ExtrudedBuildingsVisible);
						break;
					case nameof(Element.IsNavigationEnabled):
						OnNavigationEnabledChanged(Element.IsNavigationEnabled);
						break;
					case nameof(Element.Markers):
						// Marker conversion is asynchronous and not awaited. Two quick changes can
						// overlap, and the one made last decides what stays on the map.
						OnMarkersChanged(Element.Markers).FireAndForget();
						break;
					case nameof(Element.Lines):
						OnLinesChanged(Element.Lines);
						break;
				}

				// Binds the shared NavigationManager singleton to this map or detaches it; with
				// navigation off, road-view updates and speed warnings are turned off as well.
				void OnNavigationEnabledChanged(bool isNavigationEnabled)
				{
					var navigationManager = NavigationManager.Instance;

					if (isNavigationEnabled)
					{
						navigationManager.SetMap(Control.Map);
						navigationManager.SetMapUpdateMode(NavigationManager.MapUpdateMode.Roadview);
						navigationManager.SetSpeedWarningEnabled(true);
					}
					else
					{
						navigationManager.SetMap(null);
						navigationManager.SetMapUpdateMode(NavigationManager.MapUpdateMode.None);
						navigationManager.SetSpeedWarningEnabled(false);
					}
				}

				// Replaces all drawn polylines: removes the previous array, then converts and adds
				// the new list; a null list leaves the map with no lines.
				void OnLinesChanged(List<HerePolyline> lines)
				{
					if (_linesOnMap != null)
					{
						Control.Map.RemoveMapObjects(_linesOnMap);
						_linesOnMap = null;
					}

					if (lines != null)
					{
						_linesOnMap = lines.ToPolylines();
						Control.Map.AddMapObjects(_linesOnMap);
					}
				}
			}

			// Separate checks mean that a null PositionIndicator or MapGesture skips only its own
			// properties.
			if (Control?.PositionIndicator != null)
			{
				switch (e.PropertyName)
				{
					case nameof(Element.PositionIndicatorVisible):
						Control.PositionIndicator.SetVisible(Element.PositionIndicatorVisible);
						break;
					case nameof(Element.AccuracyIndicatorVisible):
						Control.PositionIndicator.SetAccuracyIndicatorVisible(Element.AccuracyIndicatorVisible);
						break;
				}
			}

			if(Control?.MapGesture != null)
			{
				switch (e.PropertyName)
				{
					case nameof(Element.UserInteractionEnabled):
						Control.MapGesture.SetAllGesturesEnabled(Element.UserInteractionEnabled);
						break;
				}
			}
		}

		public void OnActivityCreated(Android.App.Activity activity, Bundle savedInstanceState)
		{

		}

		public void OnActivityDestroyed(Android.App.Activity activity)
		{

		}

		public void OnActivityPaused(Android.App.Activity activity)
		{
			// Callbacks are registered on the Application, so pause and resume from any of its
			// activities reach this view.
			Control?.OnPause();
		}

		public void OnActivityResumed(Android.App.Activity activity)
		{
			Control?.OnResume();
		}

		public void OnActivitySaveInstanceState(Android.App.Activity activity, Bundle outState)
		{

		}

		public void OnActivityStarted(Android.App.Activity activity)
		{

		}

		public void OnActivityStopped(Android.App.Activity activity)
		{

		}

		/// <summary>
		/// The field is cleared before the await. A change that runs while this one waits therefore
		/// will not remove markers that are already gone, and this one then adds nothing.
		/// </summary>
		private async Task OnMarkersChanged(List<HereMarker> markers)
		{
			// Example: change 1 starts converting and change 2 raises the counter to 2; when
			// change 1 resumes, 1 != 2, so it returns without adding anything.
			int change = ++_markersChange;
			if (_markersOnMap != null)
			{
				// Control is not checked again here; the Markers case only runs after Control.Map
				// was found non-null.
				Control.Map.RemoveMapObjects(_markersOnMap);
				_markersOnMap = null;
			}

			if (markers != null)
			{
				MapObject[] markersOnMap = await markers.ToMapMarkerArrayAsync();
				if (change != _markersChange)
				{
					return;
				}

				// Stored before adding so that the next change removes exactly these objects.
				_markersOnMap = markersOnMap;
				Control.Map.AddMapObjects(_markersOnMap);
			}
		}
	}
}
