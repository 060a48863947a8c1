/*
 * Shows an element only when the bound value equals the converter parameter, compared with
 * object.Equals.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EvriRa.Converter
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    internal class ObjectEqualParameterToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The types must match for Equals to succeed. A plain XAML parameter arrives as a
            // string, so a boxed int 1 never equals "1". A null value and a null parameter count
            // as equal.
            return Equals(value, parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
