using Foundation;
using ObviVik.Here.Models;
using ObviVik.Here.Views;
using NMAKit;
using Xamarin.Forms.Platform.iOS;
using ExportRendererAttribute = Xamarin.Forms.ExportRendererAttribute;

[assembly: ExportRenderer(typeof(HereMapView), typeof(ObviVik.Here.iOS.Views.HereMapViewRenderer))]

namespace ObviVik.Here.iOS.Views
{
    /// <summary>
    ///     Implements <see cref="HereMapViewRenderer" /> using native HERE Maps SDK for iOS.
    /// </summary>
    public class HereMapViewRenderer : BaseHereMapViewRenderer<HereMapView>
    {
    }
}
