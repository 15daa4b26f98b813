using Android.Content;
using ObviVik.Here.Droid.Views;
using ObviVik.Here.Views;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(HereMapView), typeof(HereMapViewRenderer))]

namespace ObviVik.Here.Droid.Views
{
	/// <summary>
	/// Plain map renderer with no navigation behaviour of its own.
	/// </summary>
	public class HereMapViewRenderer : BaseHereMapViewRenderer<HereMapView>
	{
		public HereMapViewRenderer(Context context) : base(context)
		{
		}
	}
}
