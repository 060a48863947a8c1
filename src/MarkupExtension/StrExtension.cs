using nthLink.SDK.Extension;
using System.Windows.Data;

namespace EvriRa.MarkupExtension
{
    /// <summary>
    /// A MarkupExtension can return a value for a XAML property. ( Like the Binding class )
    /// For more information, https://www.wpf-tutorial.com/misc/create-your-own-markup-extension/
    /// </summary>
    public class StrExtension : Binding
    {
        /// <param name="key">The key of the localized string</param>
        public StrExtension(string key)
            : base("[" + key + "]")
        {
            // Indexer path "[key]" binds to TranslationSource's indexer; one-way because the text
            // is read-only.
            Mode = BindingMode.OneWay;
            // The source is resolved from the container at each construction, so the container
            // must be set up before any XAML that uses this extension loads.
            Source = App.ContainerProvider.Resolve<TranslationSource>().Unwrap();
        }
    }
}
