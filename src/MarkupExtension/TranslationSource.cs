/*
 * Exposes localized strings through a string indexer, so bindings with a path like "[key]" can
 * read them; each lookup goes to the injected language service, with a not-found message for null
 * or empty results.
 */
using nthLink.Header.Interface;
using nthLink.SDK.Model;

namespace EvriRa.MarkupExtension
{
    internal class TranslationSource : NotifyPropertyChangedBase
    {
        private ILanguageService languageService;

        public TranslationSource(ILanguageService languageService)
        {
            this.languageService = languageService;
        }

        public string this[string key]
        {
            get
            {
                var value = languageService.GetString(key);
                if (!string.IsNullOrEmpty(value))
                    return value;
                return $"Language key {key} not found.";
            }
        }
    }
}
