/*
 * Carries a search query, a category filter and a coordinate pair into an account search.
 */
using Renbevel.Mobile.Enumerations;

namespace Renbevel.Mobile.Entities
{
    public class SearchParameters
    {
        public SearchFilter Filter { get; set; }
        public string Query { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }
}
