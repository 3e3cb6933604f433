using System;
using System.Globalization;
using Xamarin.Forms;
using Renbevel.Mobile.Enumerations;

namespace Renbevel.Mobile.Converters
{
    /// <summary>
    /// Checks the radio button whose ConverterParameter is the SearchFilter's number; checking one
    /// sets the SearchFilter to it, and unchecking one leaves it alone.
    /// </summary>
    public class SearchFilterToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (SearchFilter)value == ToSearchFilter(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? ToSearchFilter(parameter) : Binding.DoNothing;
        }

        static SearchFilter ToSearchFilter(object parameter)
        {
            return (SearchFilter)System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
        }
    }
}
