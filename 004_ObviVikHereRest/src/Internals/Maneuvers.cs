/*
 * Wraps a list of maneuvers under a property named Maneuver.
 */
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals
{
    internal class Maneuvers
    {
        public List<Maneuver> Maneuver { get; set; }
    }
}
