/*
 * Custom title bar whose buttons close, minimize or toggle maximize on the window hosting it, and
 * whose left-button press drags that window. Each handler finds the host window when it runs and
 * does nothing if there is none.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvriRa.Views;

/// <summary>
/// WindowTitle.xaml 的互動邏輯
/// </summary>
public partial class WindowTitle : UserControl
{
    public WindowTitle()
    {
        InitializeComponent();
    }

    private void Close_Button_Click(object sender, RoutedEventArgs e)
    {
        Window? w = Window.GetWindow(this);
        if (w != null)
            w.Close();
    }

    private void Minimum_Button_Click(object sender, RoutedEventArgs e)
    {
        Window? w = Window.GetWindow(this);
        if (w != null)
            w.WindowState = WindowState.Minimized;
    }

    private void Maximum_Button_Click(object sender, RoutedEventArgs e)
    {
        Window? w = Window.GetWindow(this);
        // Toggles the window: a maximized window goes back to Normal, and any other state,
        // minimized included, becomes maximized.
        if (w != null)
            if (w.WindowState == WindowState.Maximized)
                w.WindowState = WindowState.Normal;
            else
                w.WindowState = WindowState.Maximized;
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonDown(e);
        // DragMove needs the left mouse button held down, which this override guarantees.
        Window? w = Window.GetWindow(this);
        if (w != null)
            w.DragMove();
    }
}
