using System.Windows.Controls;

namespace EvriRa.Views
{
    /// <summary>
    /// Interaction logic for DialogPage.xaml
    /// </summary>
    public partial class DialogPage : UserControl
    {
        /// <summary>
        /// The code-behind only loads the markup through InitializeComponent.
        /// </summary>
        public DialogPage()
        {
            InitializeComponent();
        }
    }
}
