using System.Collections.Generic;
using Xamarin.Forms;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a polyline overlay.
    /// </summary>
    public class HerePolyline
    {
        /// <summary>
        /// Gets the coordinates of the polyline overlay.
        /// </summary>
        public List<HereGeoCoordinate> Coordinates { get; }

        /// <summary>
        /// Gets the color to use to draw the polyline overlay.
        /// </summary>
        public Color LineColor { get; }

        /// <summary>
        /// Gets the width to use when drawing the polyline overlay.
        /// </summary>
        public int LineWidth { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HerePolyline"/> class.
        /// </summary>
        /// <param name="coordinates">The coordinates.</param>
        /// <param name="lineColor">The line color.</param>
        /// <param name="lineWidth">Width of the line.</param>
        public HerePolyline(List<HereGeoCoordinate> coordinates, Color lineColor, int lineWidth)
        {
            // The list is stored by reference, so adding to or removing from it later changes this
            // polyline's coordinates.
            Coordinates = coordinates;
            LineColor = lineColor;
            // The width is stored without validation, so zero or negative values pass through.
            LineWidth = lineWidth;
        }
    }
}
