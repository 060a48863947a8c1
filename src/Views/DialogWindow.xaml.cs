/*
 * A window whose body is whatever object is placed in DialogContent; App puts its sign-in page
 * here.
 */
using System.Windows;

namespace EvriRa.Views
{
    /// <summary>
    /// Interaction logic for DialogWindow.xaml
    /// </summary>
    public partial class DialogWindow : Window
    {
        /// <summary>
        /// Registered as a dependency property so XAML can bind to it.
        /// </summary>
        public static readonly DependencyProperty DialogContentProperty =
            DependencyProperty.Register("DialogContent", typeof(object), typeof(DialogWindow));

        public object DialogContent
        {
            get { return GetValue(DialogContentProperty); }
            set { SetValue(DialogContentProperty, value); }
        }
        public DialogWindow()
        {
            InitializeComponent();
        }
    }
}
