/*
 * A product as read from the API: name, type and sub type.
 */
namespace Renbevel.Mobile.Entities
{
    public class Product
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string SubType { get; set; }
    }
}
