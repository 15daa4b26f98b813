namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a marker that can be placed on a map.
    /// </summary>
    public class HereMarker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HereMarker"/> class.
        /// </summary>
        /// <param name="icon">The icon of the marker.</param>
        /// <param name="coordinates">The coordinates where to show the marker.</param>
        /// <param name="zIndex">The Z index of the marker.</param>
        public HereMarker(HereImage icon, HereGeoCoordinate coordinates, int zIndex)
        {
            // The icon and coordinates are stored without null checks.
            Icon = icon;
            Coordinates = coordinates;
            // ZIndex accepts any int, including negative values, and ordering against other
            // overlays is left to the renderer.
            ZIndex = zIndex;
        }

        /// <summary>
        /// Gets an image to show on the map.
        /// </summary>
        public HereImage Icon { get; }

        /// <summary>
        /// Get the coordinates of the center of the marker on the map.
        /// </summary>
        public HereGeoCoordinate Coordinates { get; }

        /// <summary>
        /// Gets the Z index of the map marker overlay to be created.
        /// </summary>
        public int ZIndex { get; }
    }
}
