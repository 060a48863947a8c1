using EvriRa.Interface;
using nthLink.SDK.Extension;
using System.Windows;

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

    /// <summary>
    /// Agreeing lets App and LoginMainPage go on to the main window.
    /// </summary>
    private void PART_AcceptButton_Click(object sender, RoutedEventArgs e)
    {
        App.ContainerProvider.Resolve<IAppInfo>()?.SetPolicyAgreed();
    }

}
