/*
 * Code-behind for a settings page that only builds its markup and has nothing to clear.
 */
using System.Windows.Controls;

namespace EvriRa.Views;

/// <summary>
/// SettingPage.xaml 的互動邏輯
/// </summary>
public partial class SettingPage : PageUserControl
{
    public SettingPage()
    {
        InitializeComponent();
    }

    protected override void ClearData()
    {
    }

}
