using System.Windows;
using EvriRa.Client.UI;
using EvriRa.Client.Win;

namespace EvriRa.Views;

/// <summary>
/// PolicyPage.xaml 的互動邏輯
/// </summary>
public partial class PolicyPage : PageUserControl
{
    public PolicyPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The policy page holds no data of its own, so there is nothing to reset.
    /// </summary>
    protected override void ClearData()
    {

    }

}
