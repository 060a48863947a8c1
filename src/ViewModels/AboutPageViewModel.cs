/*
 * Builds the about-page text once, at construction: eight localized strings are taken in
 * alternating b_N and plain key order for N from 0 to 3 and joined one per line. The version label
 * comes from a localized template with the app version filled in. Both properties are get-only, so
 * neither changes after construction.
 */
using nthLink.Header.Interface;
using nthLink.SDK.Model;
using System;
using System.Text;

namespace EvriRa.ViewModels
{
    internal class AboutPageViewModel : NotifyPropertyChangedBase
    {
        public string AboutString { get; }
        public string VersionString { get; }
        public AboutPageViewModel(ILanguageService languageService, IClientInfo clientInfo)
        {
            var builder = new StringBuilder();
            builder.AppendLine(languageService.GetString("about_description_b_0"));
            builder.AppendLine(languageService.GetString("about_description_0"));
            builder.AppendLine(languageService.GetString("about_description_b_1"));
            builder.AppendLine(languageService.GetString("about_description_1"));
            builder.AppendLine(languageService.GetString("about_description_b_2"));
            builder.AppendLine(languageService.GetString("about_description_2"));
            builder.AppendLine(languageService.GetString("about_description_b_3"));
            builder.AppendLine(languageService.GetString("about_description_3"));
            this.AboutString = builder.ToString();
            var appVersionPrefix = languageService.GetString("app_version");
            if (string.IsNullOrEmpty(appVersionPrefix))
            {
                // A missing or empty template falls back to "V %s"; for example, a version of
                // 1.2.0 gives "V 1.2.0".
                appVersionPrefix = "V %s";
            }
            // Every "%s" in the template is replaced, not only the first.
            this.VersionString = appVersionPrefix.Replace("%s", clientInfo.AppVersion.ToString());
        }
    }
}
