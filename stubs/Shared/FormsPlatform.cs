// Stand-in for what Xamarin.Forms' Android and iOS platform assemblies share (linked into both
// stand-ins; ANDROID picks the Android namespace): ExportRendererAttribute, and a ViewRenderer that
// does the Forms host's part: a view handed to it raises OnElementChanged and its PropertyChanged
// reaches OnElementPropertyChanged. Renderers.Create makes, for a view, the renderer that an
// ExportRenderer attribute of a loaded assembly registers for its type or the nearest base type,
// as Forms does.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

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

#if ANDROID
namespace Xamarin.Forms.Platform.Android
#else
namespace Xamarin.Forms.Platform.iOS
#endif
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    internal static class Renderers
    {
        public static IVisualElementRenderer Create(VisualElement element, params object[] arguments)
        {
            var registrations = AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.GetCustomAttributes<ExportRendererAttribute>()).ToList();
            for (Type type = element.GetType(); type != null; type = type.BaseType)
            {
                ExportRendererAttribute registration = registrations.FirstOrDefault(x => x.View == type);
                if (registration != null)
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(registration.Renderer, arguments);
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

    public abstract partial class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : class
    {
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
}
