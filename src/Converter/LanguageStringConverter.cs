/*
 * Looks up a bound string key in a shared language service and returns the translation. Any
 * non-string value, and every value before a service is set, passes through unchanged.
 */
using nthLink.Header.Interface;
using System;
using System.Globalization;
using System.Windows.Data;

namespace EvriRa.Converter
{
    internal class LanguageStringConverter : IValueConverter
    {
        /// <summary>
        /// Static, so every instance uses the same service, which code inside the assembly assigns.
        /// </summary>
        public static ILanguageService LanguageService { get; internal set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string keyString && LanguageService != null)
            {
                return LanguageService.GetString(keyString);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
