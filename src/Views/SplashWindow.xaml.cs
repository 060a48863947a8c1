using System.Windows;

namespace EvriRa.Views;

/// <summary>
/// SplashWindow.xaml 的互動邏輯
/// </summary>
public partial class SplashWindow : Window
{
    /// <summary>
    /// The splash window only loads its markup; it has no behaviour of its own.
    /// </summary>
    public SplashWindow()
    {
        InitializeComponent();
    }

}
