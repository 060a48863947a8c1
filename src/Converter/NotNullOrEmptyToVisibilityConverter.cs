/*
 * Shows an element only for a non-empty string. A null value, an empty string or a value of any
 * other type collapses it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EvriRa.Converter
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    internal class NotNullOrEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string stringValue)
            {
                return string.IsNullOrEmpty(stringValue) ? Visibility.Collapsed : Visibility.Visible;
            }
            // Collapsed rather than Hidden, so the element takes up no layout space.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
