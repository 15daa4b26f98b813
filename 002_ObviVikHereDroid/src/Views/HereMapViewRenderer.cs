/*
 * Registers this renderer for HereMapView elements, with the base renderer's behavior unchanged.
 */
using Android.Content;
using ObviVik.Here.Views;
using ExportRendererAttribute = Xamarin.Forms.ExportRendererAttribute;

[assembly: ExportRenderer(typeof(HereMapView), typeof(ObviVik.Here.Droid.Views.HereMapViewRenderer))]

namespace ObviVik.Here.Droid.Views
{
	public class HereMapViewRenderer : BaseHereMapViewRenderer<HereMapView>
	{
		public HereMapViewRenderer(Context context) : base(context)
		{
		}
	}
}
