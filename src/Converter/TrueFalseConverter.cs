/*
 * Maps how truthy a value is onto one of the two configurable objects, True and False. Null,
 * false, an empty string and a boxed int zero select False. Anything else selects True.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EvriRa.Converter
{
    [ValueConversion(typeof(bool), typeof(object))]
    public class TrueFalseConverter : IValueConverter
    {
        public object True { get; set; }

        public object False { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return False;
            }
            else if (value is bool b)
            {
                return b ? True : False;
            }
            else if (value is Nullable<bool>)
            {
                bool? nulBool = (bool?)value;
                return !nulBool.HasValue || !nulBool.Value ? False : True;
            }
            else if (value is string strValue)
            {
                return !string.IsNullOrEmpty(strValue) ? True : False;
            }
            // A boxed long 0L or double 0.0 does not equal int 0, so those values map to True.
            return !value.Equals(0) ? True : False;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
