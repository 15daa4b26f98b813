/*
 * Copies each field of a native NMAAddress into the shared HereAddress model in constructor order,
 * with no checks or defaults.
 */
using ObviVik.Here.Models;
using NMAKit;

namespace ObviVik.Here.iOS.Extensions {
	internal static class AddressExtensions
	{
		public static HereAddress ToAddress(this NMAAddress address)
		{
			return new HereAddress(address.City, address.County, address.District, address.State, address.Street,
				address.FormattedAddress, address.CountryCode, address.CountryName, address.HouseNumber,
				address.PostalCode);
		}
	}
}
