/*
 * Error body; GetError reads only its Subtype to choose a routing error.
 */
using System;

namespace ObviVik.Here.Rest.Internals
{
    internal class ErrorResponse
    {
        public String Type { get; set; }
        public String Subtype { get; set; }
        public String Details { get; set; }
    }
}
