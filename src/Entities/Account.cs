/*
 * Maps one account record from JSON onto plain properties, with attributes naming the keys that
 * differ from the property names. It adds two read-only values built on demand from the stored
 * fields: a coordinate pair and a one-line city, state and zip string.
 */
using System;
using Newtonsoft.Json;

namespace Renbevel.Mobile.Entities
{
    public class Account
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
        [JsonProperty("country_display_name")]
        public string Country { get; set; }
        /// <summary>
        /// Only the first physical address line is mapped.
        /// </summary>
        [JsonProperty("physicalLine1")]
        public string Address { get; set; }
        [JsonProperty("physicalCity")]
        public string City { get; set; }
        [JsonProperty("physicalState")]
        public string State { get; set; }
        [JsonProperty("physicalZip")]
        public string Zip { get; set; }
        /// <summary>
        /// Nullable, so a record without coordinates deserializes to null, and directions code
        /// checks for it.
        /// </summary>
        [JsonProperty("latitude")]
        public float? Latitude { get; set; }
        [JsonProperty("longitude")]
        public float? Longitude { get; set; }
        [JsonProperty("typeCategory")]
        public string Type { get; set; }
        [JsonProperty("typeOnSite")]
        public bool OnSite { get; set; }
        [JsonProperty("available_products")]
        public string[] Brands { get; set; }
        public FormattablePoint Coordinates => new FormattablePoint(Latitude, Longitude);
        /// <summary>
        /// For example, City "Austin", State "TX" and Zip "78701" give "Austin, TX 78701". A null
        /// part becomes an empty string.
        /// </summary>
        public string CityStateZip => $"{City}, {State} {Zip}";
    }
}
