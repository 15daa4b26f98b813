/*
 * Holds one link's shape as a single string.
 */
using System;

namespace ObviVik.Here.Rest.Internals
{
    internal class RouteLinkResponse
    {
        public String Shape { get; set; }
    }
}
