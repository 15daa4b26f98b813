namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents an image that can be added to maps and notifications.
    /// </summary>
    public class HereImage
    {
        /// <summary>
        /// Gets the icon's filename.
        /// </summary>
        /// <remarks>This can include full filesystem path, just the filename or name of a resource.</remarks>
        public string IconFile { get; }

        /// <summary>
        /// Gets the icon's data.
        /// </summary>
        public byte[] IconData { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HereImage"/> class.
        /// </summary>
        /// <param name="iconFile">The icon file.</param>
        public HereImage(string iconFile)
        {
            // IconData stays null when this constructor is used alone, so consumers must fall back
            // to IconFile.
            IconFile = iconFile;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HereImage"/> class.
        /// </summary>
        /// <param name="iconFile">The icon file.</param>
        /// <param name="icon">The icon data.</param>
        public HereImage(string iconFile, byte[] icon) : this(iconFile)
        {
            // The chained constructor sets IconFile first. The array is stored by reference, so
            // later changes to the caller's array are visible through IconData.
            IconData = icon;
        }
    }
}
