/*
 * Base for pages that navigate by running a bound MenuExecuteCommand with a MenuExecuteEnum
 * target. A menu button carries its target in its Tag, and clicking it clears the page's data
 * before navigating.
 */
using EvriRa.Enum;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace EvriRa.Views
{
    public abstract class PageUserControl : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so the host can bind the command. It has no default,
        /// so NavigateTo does nothing until it is set.
        /// </summary>
        public static readonly DependencyProperty MenuExecuteCommandProperty = DependencyProperty.Register("MenuExecuteCommand", typeof(ICommand), typeof(PageUserControl));

        public ICommand MenuExecuteCommand
        {
            get { return (ICommand)GetValue(MenuExecuteCommandProperty); }
            set { SetValue(MenuExecuteCommandProperty, value); }
        }

        protected virtual void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is ButtonBase button)
            {
                // If the Tag is not a MenuExecuteEnum, the click is ignored and ClearData is not
                // called.
                if (button.Tag is MenuExecuteEnum menuExecute)
                {
                    this.ClearData();
                    this.NavigateTo(menuExecute);
                }
            }
        }

        protected void NavigateTo(MenuExecuteEnum menuExecute)
        {
            if (this.MenuExecuteCommand != null)
            {
                this.MenuExecuteCommand.Execute(menuExecute);
            }
        }

        protected abstract void ClearData();
    }
}
