// Stand-in for Xamarin.Forms' iOS platform (Xamarin.Forms.Platform.iOS.dll), with the parts that it
// shares with the Android platform in stubs/Shared/FormsPlatform.cs: Platform.CreateRenderer and
// the colour conversion.
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public static class Platform
    {
        public static IVisualElementRenderer CreateRenderer(VisualElement element) => Renderers.Create(element);
    }

    public static class ColorExtensions
    {
        public static UIColor ToUIColor(this Color color) => new UIColor(color.R, color.G, color.B, color.A);
    }
}
