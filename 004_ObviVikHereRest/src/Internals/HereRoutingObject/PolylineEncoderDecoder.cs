using System;
using System.Collections.Generic;

namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    /// <summary>
    /// Reads the routing service's flexible polyline format: a version and a header (precision,
    /// third dimension and its precision), then the delta of each coordinate from the previous
    /// point, as signed variable-length integers written five bits a character.
    /// </summary>
    internal static class PolylineEncoderDecoder
    {
        private const string DecodingTable = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";
        private const int FormatVersion = 1;

        /// <summary>
        /// An unknown version or character throws ArgumentException, and a string cut inside a
        /// value throws IndexOutOfRangeException.
        /// </summary>
        public static List<LatLngZ> Decode(string encoded)
        {
            int index = 0;

            long ReadUnsigned()
            {
                long result = 0;
                for (int shift = 0; ; shift += 5)
                {
                    int value = DecodingTable.IndexOf(encoded[index++]);
                    if (value < 0)
                    {
                        throw new ArgumentException("Invalid character in polyline", nameof(encoded));
                    }

                    result |= (long)(value & 0x1F) << shift;
                    // The sixth bit says that the value goes on in the next character.
                    if ((value & 0x20) == 0)
                    {
                        return result;
                    }
                }
            }

            long ReadSigned()
            {
                long value = ReadUnsigned();
                return (value & 1) != 0 ? ~(value >> 1) : value >> 1;
            }

            if (ReadUnsigned() != FormatVersion)
            {
                throw new ArgumentException("Unsupported polyline version", nameof(encoded));
            }

            long header = ReadUnsigned();
            double factor = Math.Pow(10, header & 15);
            bool hasThirdDimension = ((header >> 4) & 7) != 0;
            double thirdDimensionFactor = Math.Pow(10, (header >> 7) & 15);

            List<LatLngZ> points = new List<LatLngZ>();
            long lat = 0, lng = 0, z = 0;
            while (index < encoded.Length)
            {
                lat += ReadSigned();
                lng += ReadSigned();
                if (hasThirdDimension)
                {
                    z += ReadSigned();
                }

                points.Add(new LatLngZ(lat / factor, lng / factor, z / thirdDimensionFactor));
            }

            return points;
        }
    }
}
