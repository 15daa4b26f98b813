// Stand-in for the UIKit and CoreLocation types of Xamarin.iOS that 003 uses: images (read from a
// PNG's header), colours and the location manager's flags.
using Foundation;

namespace UIKit
{
    public class UIImage : NSObject
    {
        private UIImage(int width, int height)
        {
            Width = width;
            Height = height;
        }

        internal int Width { get; }
        internal int Height { get; }

        /// <summary>
        /// Only PNG data is read here; anything else gives null.
        /// </summary>
        public static UIImage LoadFromData(NSData data)
        {
            var size = StandIns.Png.ReadSize(data.Bytes, 0, data.Bytes.Length);
            return size == null ? null : new UIImage(size.Value.width, size.Value.height);
        }
    }

    public class UIColor : NSObject
    {
        public UIColor(double red, double green, double blue, double alpha)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public double Red { get; }
        public double Green { get; }
        public double Blue { get; }
        public double Alpha { get; }
    }
}

namespace CoreLocation
{
    public enum CLActivityType
    {
        Other,
        AutomotiveNavigation
    }

    public class CLLocationManager : NSObject
    {
        public bool AllowsBackgroundLocationUpdates { get; set; }
        public bool ShowsBackgroundLocationIndicator { get; set; }
        public bool PausesLocationUpdatesAutomatically { get; set; } = true;
        public CLActivityType ActivityType { get; set; }
    }
}
