// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android.dll), with the parts
// that it shares with the iOS platform in stubs/Shared/FormsPlatform.cs: the renderers' Android
// context, Platform.CreateRendererWithContext and the colour conversion.
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context) => Renderers.Create(element, context);
    }

    public abstract partial class ViewRenderer<TView, TNativeView>
    {
        protected ViewRenderer(Context context) => Context = context;

        public Context Context { get; }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) =>
            new global::Android.Graphics.Color(((int)(color.A * 255) << 24) | ((int)(color.R * 255) << 16) | ((int)(color.G * 255) << 8) | (int)(color.B * 255));
    }
}
