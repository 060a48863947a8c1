using System.Windows;
using System.Windows.Controls;

namespace EvriRa.Views
{
    public partial class LoadAnimation : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the ring, arc and noFreeze rotation from XAML.
        /// </summary>
        public LoadAnimation()
        {
            InitializeComponent();
        }

    }
}
