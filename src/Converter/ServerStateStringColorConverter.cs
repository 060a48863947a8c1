/*
 * Picks a brush from a server state. The terminating state gets a red brush, and every other
 * input, including values that are not StateEnum, gets the cyan default.
 */
using nthLink.Header.Enum;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace EvriRa.Converter
{
    internal class ServerStateStringColorConverter : IValueConverter
    {
        /// <summary>
        /// Both brushes are created once per converter instance and returned on every call, not
        /// allocated for each conversion.
        /// </summary>
        private readonly SolidColorBrush defaultBrush = new SolidColorBrush(Color.FromRgb(25, 232, 224));
        private readonly SolidColorBrush terminatingBrush = new SolidColorBrush(Color.FromRgb(236, 91, 97));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is StateEnum stateEnumValue)
            {
                if (stateEnumValue == StateEnum.Terminating)
                {
                    return terminatingBrush;
                }
            }
            return defaultBrush;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
