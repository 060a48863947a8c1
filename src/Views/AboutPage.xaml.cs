/*
 * Shows the About page, with its view model taken from the app-wide container.
 */
using EvriRa.ViewModels;
using nthLink.SDK.Extension;
using System.Windows.Controls;

namespace EvriRa.Views
{
    /// <summary>
    /// AboutPage.xaml 的互動邏輯
    /// </summary>
    public partial class AboutPage : UserControl
    {
        public AboutPage()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<AboutPageViewModel>();
        }
    }
}
