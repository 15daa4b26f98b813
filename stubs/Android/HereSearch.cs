// Stand-in for the HERE Android SDK's reverse geocoding: the request answers the nearest address of
// the stand-ins' small table (stubs/Shared) within 1 km, else NotFound.
using Com.Here.Android.Mpa.Common;
using StandIns;

namespace Com.Here.Android.Mpa.Search
{
    public enum ErrorCode
    {
        None,
        Accepted,
        Created,
        NotFound
    }

    public interface IResultListener
    {
        void OnCompleted(Java.Lang.Object data, ErrorCode error);
    }

    public class Address : Java.Lang.Object
    {
        internal Address(StreetAddress address)
        {
            City = address.City;
            County = address.County;
            District = address.District;
            State = address.State;
            Street = address.Street;
            Text = address.Text;
            HouseNumber = address.HouseNumber;
            PostalCode = address.PostalCode;
        }

        public string City { get; }
        public string County { get; }
        public string District { get; }
        public string State { get; }
        public string Street { get; }
        public string Text { get; }
        /// <summary>
        /// Fixed to France for every address; the HERE SDK gives the found address's own country.
        /// </summary>
        public string CountryCode => "FRA";
        public string CountryName => "France";
        public string HouseNumber { get; }
        public string PostalCode { get; }
    }

    public class Location : Java.Lang.Object
    {
        internal Location(Address address) => Address = address;

        public Address Address { get; }
    }

    public class ReverseGeocodeRequest : Java.Lang.Object
    {
        private readonly GeoCoordinate _coordinate;

        public ReverseGeocodeRequest(GeoCoordinate coordinate) => _coordinate = coordinate;

        public ErrorCode Execute(IResultListener listener)
        {
            // The listener runs before Execute returns; the HERE SDK calls it asynchronously,
            // later.
            StreetAddress nearest = StreetAddress.Nearest(_coordinate.Latitude, _coordinate.Longitude);
            if (nearest == null)
            {
                listener.OnCompleted(null, ErrorCode.NotFound);
            }
            else
            {
                listener.OnCompleted(new Location(new Address(nearest)), ErrorCode.None);
            }

            return ErrorCode.None;
        }
    }
}
