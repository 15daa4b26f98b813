/*
 * Converts a HERE search Address into the shared HereAddress model, passing its ten fields
 * positionally in the constructor's order.
 */
using ObviVik.Here.Models;
using Com.Here.Android.Mpa.Search;

namespace ObviVik.Here.Droid.Extensions
{
    static class AddressExtensions
    {
        public static HereAddress ToAddress(this Address address)
        {
            return new HereAddress(address.City, address.County, address.District, address.State, address.Street,
                address.Text, address.CountryCode, address.CountryName, address.HouseNumber, address.PostalCode);
        }
    }
}
