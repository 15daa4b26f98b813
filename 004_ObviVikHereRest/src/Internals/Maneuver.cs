/*
 * One maneuver: its position, instruction, travel time and length, with its shape as a list of
 * strings.
 */
using System;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals
{
    internal class Maneuver
    {
        public Location Position { get; set; }
        public String Instruction { get; set; }
        public Double TravelTime { get; set; }
        public Double Length { get; set; }
        public List<String> Shape { get; set; }
    }
}
