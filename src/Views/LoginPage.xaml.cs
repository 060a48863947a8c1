/*
 * Login form page that keeps the password in a password control and passes it directly as the
 * LoginCommand parameter instead of binding it. The login button's enabled state is recomputed
 * from LoginCommand.CanExecute with the current password. This happens whenever the password
 * changes or the command raises CanExecuteChanged. Whenever the shared login service reports a
 * property change while logged in, the password field is cleared.
 */
using EvriRa.CustomControl;
using EvriRa.Enum;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.SDK.Extension;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EvriRa.Views
{
    /// <summary>
    /// LoginPage.xaml 的互動邏輯
    /// </summary>
    public partial class LoginPage : PageUserControl
    {
        private ILoginService? loginService;

        public LoginPage()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<LoginPageViewModel>();

            loginService = App.ContainerProvider.Resolve<ILoginService>();
            if (loginService is not null)
            {
                loginService.PropertyChanged += LoginService_PropertyChanged;
            }

            // The button starts disabled and stays so until the first CanExecute check. That check
            // runs only on a password edit or a CanExecuteChanged event.
            this.PART_LoginButton.SetCurrentValue(UIElement.IsEnabledProperty, false);

            LoginPageViewModel? viewModel = this.DataContext as LoginPageViewModel;
            if (viewModel is not null)
            {
                viewModel.LoginCommand.CanExecuteChanged += LoginCommand_CanExecuteChanged;
            }
        }

        private void LoginCommand_CanExecuteChanged(object? sender, EventArgs e)
        {
            LoginPageViewModel? viewModel = this.DataContext as LoginPageViewModel;
            if (viewModel is not null)
            {
                this.RaiseCommandCanExecuteEvent(viewModel);
            }
        }

        private void LoginService_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The page reacts to any property change and checks only IsLogined. The password is
            // therefore cleared on every change raised while logged in, not just on the login
            // itself.
            ILoginService? loginService = sender as ILoginService;
            if (loginService is not null)
            {
                if (loginService.IsLogined)
                {
                    Dispatcher.Invoke(() =>
                    {
                        this.ClearData();
                    });
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            LoginPageViewModel? viewModel = this.DataContext as LoginPageViewModel;
            if (viewModel is not null)
            {
                // The password is read at click time and handed over as the command parameter;
                // this is the only way it reaches the view model.
                viewModel.LoginCommand.Execute(this.PART_PasswordBox.GetPassword());
            }
        }

        private void PART_PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            LoginPageViewModel? viewModel = this.DataContext as LoginPageViewModel;
            if (viewModel is not null)
            {
                this.RaiseCommandCanExecuteEvent(viewModel);
            }
        }

        private void RaiseCommandCanExecuteEvent(LoginPageViewModel viewModel)
        {
            // SetCurrentValue changes the enabled state without replacing any binding or style
            // setter that targets IsEnabled. The current password is passed so that CanExecute
            // judges the same value the click would send.
            this.PART_LoginButton.SetCurrentValue(UIElement.IsEnabledProperty, viewModel.LoginCommand.CanExecute(this.PART_PasswordBox.GetPassword()));
        }

        protected override void ClearData()
        {
            this.PART_PasswordBox.ClearPassword();
        }
    }
}
