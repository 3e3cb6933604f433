/*
 * Turns ItemTappedEventArgs into the tapped item for use as a command parameter, and any other
 * input into null. It converts one way only: ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Renbevel.Mobile.Converters
{
    /// <summary>
    /// Gives the tapped item of a ListView's ItemTapped event.
    /// </summary>
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ItemTappedEventArgs)?.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
