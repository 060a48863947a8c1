/*
 * A menu control that sends clicks out and mirrors the current selection. Each button carries a
 * MenuExecuteEnum in its Tag, and a click hands that value to the bound MenuExecuteCommand.
 * Setting Menu from outside checks the matching toggle button without running the command, so the
 * highlight follows the current page.
 */
using EvriRa.Enum;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace EvriRa.Views;

public partial class MenuPage : UserControl
{
    /// <summary>
    /// Supplied by the host through binding; while it is null, clicks do nothing because of the
    /// null-conditional call.
    /// </summary>
    public static readonly DependencyProperty MenuExecuteCommandProperty = DependencyProperty.Register("MenuExecuteCommand", typeof(ICommand), typeof(MenuPage));
    public ICommand MenuExecuteCommand
    {
        get { return (ICommand)GetValue(MenuExecuteCommandProperty); }
        set { SetValue(MenuExecuteCommandProperty, value); }
    }

    public static readonly DependencyProperty MenuProperty = DependencyProperty.Register("Menu", typeof(MenuExecuteEnum), typeof(MenuPage));
    public MenuExecuteEnum Menu
    {
        get { return (MenuExecuteEnum)GetValue(MenuProperty); }
        set { SetValue(MenuProperty, value); }
    }

    public MenuPage()
    {
        InitializeComponent();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        if (sender is ButtonBase button)
        {
            // A button whose Tag is missing or not a MenuExecuteEnum is ignored.
            if (button.Tag is MenuExecuteEnum menu)
                MenuExecuteCommand?.Execute(menu);
        }
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        // Only changes to Menu are handled; every other property gets just the base behaviour.
        if (e.Property == MenuProperty)
        {
            switch (Menu)
            {
                case MenuExecuteEnum.Home:
                    // SetCurrentValue leaves any binding or style setter on IsChecked in place,
                    // where a direct assignment would replace it.
                    PART_HomeButton.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                    break;
                case MenuExecuteEnum.About:
                    PART_AboutButton.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                    break;
                case MenuExecuteEnum.Feedback:
                    PART_FeedbackButton.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                    break;
                // Help and Settings have no toggle button here, so selecting them changes no
                // button state.
                case MenuExecuteEnum.Help:
                    break;
                case MenuExecuteEnum.Settings:
                    break;
                case MenuExecuteEnum.MyAccount:
                    PART_MyAccountButton.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                    break;
            }
        }
    }
}
