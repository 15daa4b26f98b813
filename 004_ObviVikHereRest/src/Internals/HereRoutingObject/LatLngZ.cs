namespace ObviVik.Here.Rest.Internals.HereRoutingObject
{
    /// <summary>
    /// A decoded polyline point; Z is the third dimension when the polyline carries one, else 0.
    /// </summary>
    internal class LatLngZ
    {
        public double Lat { get; }

        public double Lng { get; }

        public double Z { get; }

        public LatLngZ(double lat, double lng, double z)
        {
            Lat = lat;
            Lng = lng;
            Z = z;
        }
    }
}
