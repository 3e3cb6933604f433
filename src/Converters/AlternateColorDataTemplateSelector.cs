using System.Collections;
using Xamarin.Forms;

namespace Renbevel.Mobile.Converters
{
    /// <summary>
    /// Picks EvenTemplate or OddTemplate by the item's index in the list, so rows alternate.
    /// </summary>
    public class AlternateColorDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate OddTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var items = (IList)((ListView)container).ItemsSource;
            return items.IndexOf(item) % 2 == 0 ? EvenTemplate : OddTemplate;
        }
    }
}
