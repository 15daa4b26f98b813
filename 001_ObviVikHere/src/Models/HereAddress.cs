namespace ObviVik.Here.Models
{
    /// <summary>
    /// Represents the address of an <see cref="HerePlace"/>.
    /// </summary>
    public class HereAddress
    {
        /// <summary>
        /// City where  <see cref="HerePlace"/> was located.
        /// </summary>
        public string City { get; }

        /// <summary>
        /// The county where the <see cref="HerePlace"/> was located.
        /// </summary>
        public string County { get; }

        /// <summary>
        /// The district where the <see cref="HerePlace"/> was located.
        /// </summary>
        public string District { get; }

        /// <summary>
        /// The state where the <see cref="HerePlace"/> was located.
        /// </summary>
        public string State { get; }

        /// <summary>
        /// The street where the <see cref="HerePlace"/> was located.
        /// </summary>
        public string Street { get; }

        /// <summary>
        /// The complete address text of the <see cref="HerePlace"/>,
        /// excluding country name and postal code.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// International standard code signifying each country, dependency, or area of special geopolitical interest
        /// </summary>
        public string CountryCode { get; }

        /// <summary>
        /// The name of the country where the <see cref="HerePlace"/> was located.
        /// </summary>
        public string CountryName { get;  }

        /// <summary>
        /// The house number where the <see cref="HerePlace"/> was located.
        /// </summary>
        public string HouseNumber { get; }

        /// <summary>
        /// The postal code (usually called zip code) where the <see cref="HerePlace"/> was located.
        /// </summary>
        public string PostalCode { get; }

        /// <summary>
        /// Every value is stored as given, and any of them may be null, so consumers must handle
        /// missing parts such as HouseNumber or PostalCode.
        /// </summary>
        public HereAddress(string city, string county, string district, string state, string street, string text, string countryCode, string countryName, string houseNumber, string postalCode)
        {
            City = city;
            County = county;
            District = district;
            State = state;
            Street = street;
            Text = text;
            CountryCode = countryCode;
            CountryName = countryName;
            HouseNumber = houseNumber;
            PostalCode = postalCode;
        }
    }
}
