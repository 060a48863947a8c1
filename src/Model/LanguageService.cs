/*
 * Builds two lookup tables of UI strings at construction, one from the embedded en-US resource and
 * one from the resource for the current UI culture, each falling back to a hard-coded English set
 * when no matching resource is found. Each resource is an XML document whose "resources" root is
 * deserialized into LanguageResources and then flattened into keys by InitializeStringDictionary.
 * GetString reads the current-culture table and GetStringWithDefaultCulture reads the en-US table;
 * both follow "@string/" references. Nothing refills the tables after construction, so a later
 * culture change is not picked up.
 */
using nthLink.Header.Interface;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace EvriRa.Model
{
    public class LanguageService : ILanguageService
    {
        /// <summary>
        /// Strings for CultureInfo.CurrentUICulture as it was at construction; read only by
        /// GetString.
        /// </summary>
        private readonly Dictionary<string, string> stringDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Strings from the en-US resource, read only by GetStringWithDefaultCulture.
        /// </summary>
        private readonly Dictionary<string, string> defaultStringDictionary = new Dictionary<string, string>();

        public LanguageService()
        {
            // When the current UI culture is also en-US, the same resource is parsed twice and
            // both tables hold identical content.
            var defaultLanguageResources = GetLanguageResources(CultureInfo.GetCultureInfo("en-US")); // Default language resources which are in English
            InitializeStringDictionary(defaultStringDictionary, defaultLanguageResources);

            var currentLanguageResources = GetLanguageResources(CultureInfo.CurrentUICulture);         // Current system language resources
            InitializeStringDictionary(stringDictionary, currentLanguageResources);
        }

        // Initialize string dictionary
        private void InitializeStringDictionary(Dictionary<string, string> dictionary, LanguageResources? languageResources)
        {
            // Clearing first makes this a full rebuild of the given table rather than a merge.
            dictionary.Clear();

            // Null means no embedded resource name contained the culture name, or none of those
            // had a "resources" root. This set's keys follow the same scheme as the XML-derived
            // ones, such as disclaimer_b_0 and issue_categories_0, so lookups work the same either
            // way.
            if (languageResources == null)
            {
                dictionary.Add("app_name", "EvriRa");
                dictionary.Add("email", "Email");
                dictionary.Add("login", "Login");
                dictionary.Add("sign_up", "Sign Up");
                dictionary.Add("password", "Password");
                dictionary.Add("confirm_password", "Confirm Password");
                dictionary.Add("forget_password", "Forget password");
                dictionary.Add("forget_password_link", "Forget password");
                dictionary.Add("close", "Close");

                dictionary.Add("send", "Send");
                dictionary.Add("back_to_login_back", "Back to login page.");
                dictionary.Add("reset_password", "Reset Password");

                dictionary.Add("validation_code", "Validation Code");
                dictionary.Add("resend", "Resend");
                dictionary.Add("submit", "Submit");
                dictionary.Add("validation", "Validation");
                dictionary.Add("validation_description", "Please check your email and enter verification code");

                dictionary.Add("agree", "Agree");
                dictionary.Add("disagree", "Disagree");
                // Unlike XML-sourced strings, these values are not passed through Trim, so the
                // leading and trailing blank lines stay in the text.
                dictionary.Add("disclaimer", "\n" +
                    "\n" +
                    "Please read the following disclaimer carefully before using the VPN services provided by EvriRa:\n" +
                    "\n" +
                    "1. Privacy and Data: While we prioritize your data security, online transmission may carry inherent risks. EvriRa and its owners cannot be held responsible for unauthorized access or breaches despite our security measures.\n" +
                    "\n" +
                    "2. Lawful Use: Using our services for illegal activities is strictly prohibited. Adherence to the laws of your jurisdiction is essential.\n" +
                    "\n" +
                    "3. Service Availability: We strive to offer reliable services, but cannot guarantee uninterrupted access due to factors beyond our control.\n" +
                    "\n" +
                    "4. Third-Party Services: Accessing third-party platforms via our VPN is at your own risk, as we aren't responsible for their content or security.\n" +
                    "\n" +
                    "5. No Warranties: EvriRa services are provided \" as is, \" without warranties of any kind.\n" +
                    "\n" +
                    "6. Limitation of Liability: We're not liable for any damages arising from service use, including direct or indirect losses.\n" +
                    "\n" +
                    "7. Modifications: EvriRa reserves the right to modify these terms, with updates posted on our website.\n" +
                    "\n" +
                    "8. Jurisdiction: These terms are governed by the laws of Taiwan. Any disputes are subject to Taiwan's courts.\n" +
                    "\n");
                dictionary.Add("disclaimer_b_0", "Disclaimer: EvriRa Service Usage");
                dictionary.Add("disclaimer_b_1", "By using EvriRa's services, you agree to these terms. If you disagree, kindly refrain from using our services.");
                dictionary.Add("privacy_policy_link", "Privacy Policy");
                dictionary.Add("privacy_policy_url", "https://policy.example/EvriRa/en/privacy.html");

                dictionary.Add("about", "About");
                dictionary.Add("app_version", "Version %s");
                dictionary.Add("about_description", "\n" +
                    "Have questions or suggestions? Reach out to us at support@evrira.example. We'd love to hear from you.\n" +
                    "\n" +
                    "Last Updated: [Date]");
                dictionary.Add("about_description_b_0", "About EvriRa");
                dictionary.Add("about_description_b_1", "Our Story");
                dictionary.Add("about_description_b_2", "The EvriRa Difference");
                dictionary.Add("about_description_b_3", "Join Us on the Journey");
                dictionary.Add("about_description_b_4", "Connect with Us");

                dictionary.Add("feedback", "Feedback");
                dictionary.Add("issue_category", "Issue category");
                dictionary.Add("description", "Description");
                dictionary.Add("feedback_note_text", "Your description, email address (if provided), and additional information will be sent to the EvriRa team. Please refer to the EvriRa website's Privacy Policy for our data collection policy.");
                dictionary.Add("send_error_feedback", "Send error feedback");
                dictionary.Add("ok", "OK");
                dictionary.Add("cancel", "Cancel");

                dictionary.Add("wrong_credentials", "Wrong Credentials.");
                dictionary.Add("invalid_api_key", "Invalid API key credential.");
                dictionary.Add("invalid_validation_code", "Invalid validation code");
                dictionary.Add("invalid_token_or_email", "Invalid token or email address.");
                dictionary.Add("invalid_token_or_password", "Invalid token or empty/invalid password.");
                dictionary.Add("invalid_user", "Invalid username, email, mobile, or password format.");
                dictionary.Add("account_exists", "An account with the same username/email already exists.");
                dictionary.Add("invalid_json_request", "Invalid JSON request.");
                dictionary.Add("too_many_requests", "Too many requests from this client.");
                dictionary.Add("loading", "loading…");
                dictionary.Add("my_account", "My Account");
                dictionary.Add("referral", "Referral");
                dictionary.Add("send_validation_message", "A validation email will be sent to you. Do you want to continue?");

                dictionary.Add("logout", "Logout");
                dictionary.Add("logout_hint", "Are you sure you want to log out?");
                dictionary.Add("settings", "Settings");

                dictionary.Add("kill_switch", "Kill Switch");
                dictionary.Add("kill_switch_description", "A kill switch cuts off the internet connection if the VPN connection is lost, protecting users' data from being exposed.");

                dictionary.Add("connection_hint_connect", "Tap To Connect");
                dictionary.Add("connection_hint_initializing", "Initializing…");
                dictionary.Add("connection_hint_connecting", "Connecting…");
                dictionary.Add("connection_hint_connected", "You are connected !!");
                dictionary.Add("connection_hint_disconnecting", "Disconnecting…");

                dictionary.Add("menu_drawer_item_1", "Home");
                dictionary.Add("menu_drawer_item_2", "About");
                // This value is a reference rather than display text; GetString resolves it to the
                // string stored under "feedback".
                dictionary.Add("menu_drawer_item_3", "@string/feedback");
                dictionary.Add("menu_drawer_item_4", "Help");
                dictionary.Add("menu_drawer_item_5", "Rate App");

                dictionary.Add("user_validation", "User Validation");
                dictionary.Add("user_validation_empty_email", "There is no email");
                dictionary.Add("user_validation_invalid_email", "Invalid email");
                dictionary.Add("user_validation_empty_password", "There is no password");
                dictionary.Add("user_validation_invalid_password", "Invalid password\n" +
                    "At least 8 characters long.\n" +
                    "At least one lowercase letter.\n" +
                    "At least one digit.");
                dictionary.Add("user_validation_confirm_password_diff", "Confirm password not matches");

                dictionary.Add("error_title", "Oops…");
                dictionary.Add("error_no_permission", "We need the permission to start the VPN.");
                dictionary.Add("error_no_internet", "Unstable network. Please check your internet connection.");
                dictionary.Add("error_no_configuration", "No configuration.");
                dictionary.Add("error_configuring_error", "Invalid configuration.");
                dictionary.Add("error_invalid_token", "Invalid token. Please login again.");
                dictionary.Add("error_others", "Error occurs. Please try it later or contact the customer service.");

                dictionary.Add("feedback_submit_success_message", "Thanks for helping us improve! We love hearing from you.");

                dictionary.Add("issue_categories_0", "General feedback");
                dictionary.Add("issue_categories_1", "Cannot connect");
                dictionary.Add("issue_categories_2", "Connection speed is slow");
                dictionary.Add("issue_categories_3", "Suggestions");
                dictionary.Add("issue_categories_4", "Other");
            }
            else
            {
                // Each String entry is flattened by how many Text parts it has: none uses its u
                // value under the plain name, exactly one uses that text under the plain name, and
                // several get one key per non-empty part as name_index.
                if (languageResources.String != null)
                {
                    for (var i0 = 0; i0 < languageResources.String.Length; i0++)
                    {
                        if (languageResources.String[i0].Text == null || languageResources.String[i0].Text.Length == 0)
                        {
                            // An empty or missing u adds nothing, so the name has no key and
                            // GetString later returns the name itself.
                            if (!string.IsNullOrEmpty(languageResources.String[i0].u))
                                dictionary.Add(languageResources.String[i0].name, Trim(languageResources.String[i0].u));
                        }
                        else if (languageResources.String[i0].Text.Length == 1)
                        {
                            dictionary.Add(languageResources.String[i0].name ?? "", Trim(languageResources.String[i0].Text[0]));
                        }
                        else
                        {
                            // The index is the part's position, not a running count, so for Text
                            // parts "A", "", "C" the keys are name_0 and name_2, with no name_1.
                            for (var i1 = 0; i1 < languageResources.String[i0].Text.Length; i1++)
                            {
                                if (!string.IsNullOrEmpty(languageResources.String[i0].Text[i1]))
                                {
                                    dictionary.Add($"{languageResources.String[i0].name}_{i1}",
                                        Trim(languageResources.String[i0].Text[i1]));
                                }
                            }
                        }

                        // Any b parts are added alongside the text keys as name_b_0, name_b_1 and
                        // so on.
                        if (languageResources.String[i0].b != null)
                        {
                            for (var b = 0; b < languageResources.String[i0].b?.Length; b++)
                            {
                                // Dictionary.Add throws on a key already present. A repeated name
                                // aborts construction of the service, and so does a name that
                                // collides with a generated suffix, such as an entry named x_0
                                // beside a multi-part entry x.
                                dictionary.Add($"{languageResources.String[i0].name}_b_{b}",
                                    Trim(languageResources.String[i0].b![b]));
                            }
                        }
                    }
                }

                // Every item of a StringArray entry is keyed as name_index, including the first,
                // so an array named issue_categories with five items yields issue_categories_0
                // through issue_categories_4.
                if (languageResources.StringArray != null)
                {
                    for (var i0 = 0; i0 < languageResources.StringArray.Length; i0++)
                    {
                        if (languageResources.StringArray[i0].item != null)
                        {
                            for (var i1 = 0; i1 < languageResources.StringArray[i0].item!.Length; i1++)
                            {
                                dictionary.Add($"{languageResources.StringArray[i0].name}_{i1}",
                                    Trim(languageResources.StringArray[i0].item[i1]));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each backslash-n pair into a real newline and each backslash-apostrophe pair into
        /// an apostrophe, then strips surrounding whitespace; for example, "  Don\'t\nstop "
        /// becomes Don't, a line break, and stop.
        /// </summary>
        private string Trim(string str)
        {
            return str.Replace("\\n", "\n").Replace("\\'", "\'").Trim();
        }

        private LanguageResources? GetLanguageResources(CultureInfo cultureInfo)
        {
            // Only the application assembly is searched, so the XML language files must be
            // embedded there.
            var assembly = typeof(App).Assembly;
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                // The match is a case-insensitive substring test on the resource name, so for
                // culture en-US any name containing en-US or EN-us qualifies. The first matching
                // resource with a "resources" root wins, and later matches are not read.
                if (resourceName.Contains(cultureInfo.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // A matching resource without a top-level "resources" element is skipped, and
                    // the search goes on to the next resource name.
                    using (var stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        if (stream != null)
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.Load(stream);

                            foreach (XmlNode node in xmlDocument.ChildNodes)
                            {
                                if (node.Name == "resources")
                                {
                                    // Only the root's inner XML is kept and rewrapped in a bare
                                    // resources element, which drops any attributes on the
                                    // original root before XmlSerializer maps the children onto
                                    // LanguageResources.
                                    var content = $"<resources>{node.InnerXml}</resources>";
                                    XmlSerializer serializer = new XmlSerializer(typeof(LanguageResources));
                                    using (StringReader reader = new StringReader(content))
                                    {
                                        // Malformed content makes Deserialize throw, and the
                                        // exception propagates out of the constructor; the "as"
                                        // cast yields null only for an object that is not a
                                        // LanguageResources.
                                        return serializer.Deserialize(reader) as LanguageResources;
                                    };
                                }
                            }
                        }
                    }
                }
            }

            // Null here sends InitializeStringDictionary to the hard-coded English set.
            return null;
        }

        public string GetString(string stringKey)
        {
            if (stringDictionary != null && stringDictionary.ContainsKey(stringKey))
            {
                var value = stringDictionary[stringKey];
                if (value is not null)
                {
                    if (value.StartsWith("@string/"))
                        return GetString(value.Substring("@string/".Length));
                    else
                        return value.Replace("\\'", "'");
                }
            }
            // An unknown key comes back unchanged rather than null, so the result is never null.
            return stringKey;
        }

        /// <summary>
        /// Resolves the same way as GetString, but against the en-US table; references are followed
        /// within that table only, so a referenced key missing there comes back as the bare key.
        /// </summary>
        public string GetStringWithDefaultCulture(string stringKey)
        {
            if (defaultStringDictionary != null && defaultStringDictionary.ContainsKey(stringKey))
            {
                var value = defaultStringDictionary[stringKey];
                if (value is not null)
                {
                    if (value.StartsWith("@string/"))
                        return GetStringWithDefaultCulture(value.Substring("@string/".Length));
                    else
                        return value.Replace("\\'", "'");
                }
            }
            return stringKey;
        }
    }
}
