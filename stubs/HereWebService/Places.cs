// The web service stand-in's own small table of places: street addresses, parkings and fuel
// stations in two cities, which its suggestion, geocoding and browse answers are computed from.
using Newtonsoft.Json.Linq;

namespace HereWebService
{
    internal class Place
    {
        public const string Parking = "800-8500-0000";
        public const string FuelStation = "700-7600-0000";

        public static readonly Place[] All =
        {
            new Place("addr-paris-1", "10 Rue de Rivoli", null, "Rue de Rivoli", "10", "75004", "Paris", 48.85560, 2.35790),
            new Place("addr-paris-2", "5 Avenue Anatole France", null, "Avenue Anatole France", "5", "75007", "Paris", 48.85840, 2.29450),
            new Place("park-paris-1", "Parking Hôtel de Ville", Parking, "Rue de Rivoli", "29", "75004", "Paris", 48.85710, 2.35360),
            new Place("park-paris-2", "Parking Louvre", Parking, "Rue de Rivoli", "99", "75001", "Paris", 48.86190, 2.33520),
            new Place("fuel-paris-1", "Station Quai de Bercy", FuelStation, "Quai de Bercy", "44", "75012", "Paris", 48.83430, 2.38020),
            new Place("addr-lyon-1", "20 Place Bellecour", null, "Place Bellecour", "20", "69002", "Lyon", 45.75780, 4.83200),
            new Place("addr-lyon-2", "1 Rue de la République", null, "Rue de la République", "1", "69001", "Lyon", 45.76700, 4.83600),
            new Place("park-lyon-1", "Parking Bellecour", Parking, "Place Bellecour", "2", "69002", "Lyon", 45.75690, 4.83310),
            new Place("fuel-lyon-1", "Station Perrache", FuelStation, "Cours de Verdun", "12", "69002", "Lyon", 45.74920, 4.82650)
        };

        public string Id { get; }
        public string Title { get; }
        public string Category { get; }
        public string Label { get; }
        public (double lat, double lng) Position { get; }
        private readonly JObject _address;

        private Place(string id, string title, string category, string street, string houseNumber, string postalCode, string city, double lat, double lng)
        {
            Id = id;
            Title = title;
            Category = category;
            Label = $"{houseNumber} {street}, {postalCode} {city}, France";
            Position = (lat, lng);
            _address = new JObject
            {
                ["label"] = Label, ["countryCode"] = "FRA", ["countryName"] = "France", ["city"] = city,
                ["street"] = street, ["postalCode"] = postalCode, ["houseNumber"] = houseNumber
            };
        }

        /// <summary>
        /// The item as the service writes it; a place is reached by its own position.
        /// </summary>
        public JObject ToItem()
        {
            JObject location = new JObject { ["lat"] = Position.lat, ["lng"] = Position.lng };
            // Unlike the HERE service's items, these have no resultType or categories, and their
            // address has no state, county or district.
            return new JObject
            {
                ["id"] = Id, ["title"] = Title, ["address"] = _address, ["position"] = location, ["access"] = new JArray(location)
            };
        }
    }
}
