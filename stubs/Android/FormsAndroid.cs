// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android.dll), which holds
// ExportRendererAttribute too. ViewRenderer does the Forms host's part: a view handed to it raises
// OnElementChanged and its PropertyChanged reaches OnElementPropertyChanged. Platform creates, for
// a view, the renderer that an ExportRenderer attribute of a loaded assembly registers for its type
// or the nearest base type, as Forms does.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type view, Type renderer)
        {
            View = view;
            Renderer = renderer;
        }

        public Type View { get; }
        public Type Renderer { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var registrations = AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.GetCustomAttributes<ExportRendererAttribute>()).ToList();
            for (Type type = element.GetType(); type != null; type = type.BaseType)
            {
                ExportRendererAttribute registration = registrations.FirstOrDefault(x => x.View == type);
                if (registration != null)
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(registration.Renderer, context);
                    renderer.SetElement(element);
                    return renderer;
                }
            }

            return null;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : class
    {
        protected ViewRenderer(Context context) => Context = context;

        public Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            TView oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }

            Element = (TView)element;
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
            }

            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) =>
            new global::Android.Graphics.Color(((int)(color.A * 255) << 24) | ((int)(color.R * 255) << 16) | ((int)(color.G * 255) << 8) | (int)(color.B * 255));
    }
}
