/*
 * Latitude and longitude pair, bound by property name without attributes.
 */
using System;

namespace ObviVik.Here.Rest.Internals
{
    internal class Location
    {
        public Double Latitude { get; set; }
        public Double Longitude { get; set; }
    }
}
