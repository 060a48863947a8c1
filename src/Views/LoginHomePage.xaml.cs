/*
 * A page shown entirely through its XAML that holds no data of its own to clear.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvriRa.Views;

public partial class LoginHomePage : PageUserControl
{
    public LoginHomePage()
    {
        InitializeComponent();        
    }

    protected override void ClearData()
    {
        
    }
}
