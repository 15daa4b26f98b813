/*
 * Plain data holder pairing a route's shape strings with its Maneuvers list.
 */
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals
{
    class Route
    {
        public List<string> Shape { get; set; }
        public List<Maneuvers> Leg { get; set; }
    }
}
