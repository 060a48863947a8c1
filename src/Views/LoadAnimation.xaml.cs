/*
 * Ties a storyboard to visibility: each visibility change looks up Storyboard1 and starts or stops
 * it on this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EvriRa.Views
{
    public partial class LoadAnimation : UserControl
    {
        public LoadAnimation()
        {
            InitializeComponent();
            // The ring turns only while it shows.
            IsVisibleChanged += (sender, e) =>
            {
                Storyboard storyboard = (Storyboard)Resources["Storyboard1"];
                // Begin passes true so the storyboard is controllable; otherwise the later Stop on
                // this element would not halt it.
                if (IsVisible)
                    storyboard.Begin(this, true);
                else
                    storyboard.Stop(this);
            };
        }

    }
}
