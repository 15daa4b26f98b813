// Stand-in for the Android framework types of Xamarin.Android (Mono.Android) that 002 uses.
// Activity.PerformPause and PerformResume are how the host (example, tests) plays the system's
// part in the activity lifecycle.
using System.Collections.Generic;
using System.IO;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        private readonly string _externalFilesDir;

        /// <summary>
        /// The app's external files folder; a folder under the temporary path unless one is given.
        /// </summary>
        public Context(string externalFilesDir = null)
        {
            _externalFilesDir = externalFilesDir ?? Path.Combine(Path.GetTempPath(), "obvivik-here-android");
        }

        /// <summary>
        /// The type is ignored and every type gives the same folder, while Android gives a
        /// subfolder of the external files folder for a non-null type.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(_externalFilesDir);
    }
}

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);

        internal IEnumerable<IActivityLifecycleCallbacks> Callbacks => _callbacks.ToArray();

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Activity : Android.Content.Context
    {
        public Activity(Application application, string externalFilesDir = null) : base(externalFilesDir)
        {
            Application = application;
        }

        public Application Application { get; }

        public void PerformPause()
        {
            foreach (Application.IActivityLifecycleCallbacks callback in Application.Callbacks)
            {
                callback.OnActivityPaused(this);
            }
        }

        public void PerformResume()
        {
            foreach (Application.IActivityLifecycleCallbacks callback in Application.Callbacks)
            {
                callback.OnActivityResumed(this);
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Reads a PNG's width and height from its header; null for anything else.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Only a PNG header is read and no pixels are decoded, while Android's BitmapFactory
            // also decodes JPEG, GIF, WebP and other formats.
            var size = StandIns.Png.ReadSize(data, offset, length);
            return size == null ? null : new Bitmap(size.Value.width, size.Value.height);
        }
    }

    public class PointF : Java.Lang.Object
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }
    }

    public struct Color
    {
        private readonly int _argb;

        public Color(int argb) => _argb = argb;

        public int ToArgb() => _argb;
    }
}

namespace Android.Runtime
{
    public class JavaList : Java.Lang.Object
    {
        private readonly List<Java.Lang.Object> _items;

        public JavaList(IEnumerable<Java.Lang.Object> items) => _items = new List<Java.Lang.Object>(items);

        public int Count => _items.Count;

        public Java.Lang.Object Get(int location) => _items[location];
    }
}
