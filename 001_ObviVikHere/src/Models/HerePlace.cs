using System.Collections.Generic;

namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents a place.
    /// </summary>
    public class HerePlace
    {
        /// <summary>
        /// Unique identifier of this place.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Title or name given to this place.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Address of this place.
        /// </summary>
        public HereAddress Address { get; set; }

        /// <summary>
        /// Geographical position of this place.
        /// </summary>
        public HerePosition Position { get; set; }

        /// <summary>
        /// List of entry points for driving to or walking to this place.
        /// </summary>
        public List<HerePosition> Access { get; set; }
    }
}
