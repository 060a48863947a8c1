using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EvriRa.MarkupExtension
{
    /// <summary>
    /// A MarkupExtension can return a value for a XAML property. ( Like the Binding class )
    /// For more information, https://www.wpf-tutorial.com/misc/create-your-own-markup-extension/
    /// </summary>
    public class ObjectExtension : System.Windows.Markup.MarkupExtension
    {
        private readonly object obj;

        public IValueConverter? Converter { get; set; }
        /// <summary>
        /// Converter 的參數(可選)
        /// </summary>
        public object? ConverterParameter { get; set; }

        public ObjectExtension(object obj)
        {
            this.obj = obj;
        }

        /// <summary>
        /// Without a converter the stored object is returned as-is. With one, it is converted at
        /// XAML load time, once, using the target element's type and the UI culture.
        /// </summary>
        public override object? ProvideValue(IServiceProvider serviceProvider)
        {
            if (Converter is null)
            {
                return obj;
            }
            var targetProvider = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget; //get Xaml Element
            if (targetProvider is not null)
            {
                return this.Converter.Convert(obj, targetProvider.TargetObject.GetType(),
                    this.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            // No target provider means the converted value cannot be produced, so null is
            // returned.
            return null;
        }
        
    }

}
