/*
 * A product category with its icon and product count; a count of 12 reads "12 Products".
 */
namespace Renbevel.Mobile.Entities
{
    public class ProductType
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public int ProductCount { get; set; }
        public string ProductCountLabel => $"{ProductCount} Products";
    }
}
