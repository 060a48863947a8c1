using System.Resources;

namespace EvriRa.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx. Public, so that XAML reaches it through x:Static.
    /// </summary>
    public class Resources
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("EvriRa.Properties.Resources", typeof(Resources).Assembly);

        public static string Login_FeelMore_How => ResourceManager.GetString(nameof(Login_FeelMore_How))!;
        public static string Menu_Home => ResourceManager.GetString(nameof(Menu_Home))!;
        public static string Menu_About => ResourceManager.GetString(nameof(Menu_About))!;
        public static string Menu_FeedBack => ResourceManager.GetString(nameof(Menu_FeedBack))!;
        public static string Menu_Support => ResourceManager.GetString(nameof(Menu_Support))!;
        public static string Menu_Setting => ResourceManager.GetString(nameof(Menu_Setting))!;
        public static string Menu_MyAccount => ResourceManager.GetString(nameof(Menu_MyAccount))!;
    }
}
