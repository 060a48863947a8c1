using EvriRa.Enum;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System;
using System.Windows;
using System.Windows.Media;

namespace EvriRa.Views
{
    /// <summary>
    /// Forgotten password: a code is sent to the address, then the code and a new password set the
    /// password.
    /// </summary>
    public partial class ForgetPasswordPage : PageUserControl
    {
        public ForgetPasswordPage()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<ForgetPasswordPageViewModel>();
            ILoginService? loginService = App.ContainerProvider.Resolve<ILoginService>();
            if (loginService is not null)
            {
                loginService.AccountStateChanged += this.LoginService_AccountStateChanged;
            }
            // Starts disabled until both password boxes match and the submit command accepts the
            // password.
            this.PART_SubmitButton.SetCurrentValue(IsEnabledProperty, false);
            if (this.DataContext is ForgetPasswordPageViewModel viewModel)
            {
                // The email takes part in the submit check too.
                viewModel.VerificationCodeCommand.CanExecuteChanged += (sender, e) => this.CheckSubmitButtonIsEnable(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Once the new password is set, the page is cleared and the user goes back to login.
        /// </summary>
        private void LoginService_AccountStateChanged(object? sender, AccountEventArgs e)
        {
            if (e.AccountAction == AccountActionEnum.VerificationForgetPasswordCode && e.IsSuccess)
            {
                Dispatcher.Invoke(() =>
                {
                    this.ClearData();
                    this.NavigateTo(MenuExecuteEnum.Login);
                });
            }
        }

        protected override void ClearData()
        {
            if (this.DataContext is ForgetPasswordPageViewModel viewModel)
            {
                viewModel.Email = string.Empty;
            }
            this.PART_VerificationCodeBox.ClearCode();
            this.PART_PasswordBox.ClearPassword();
            this.PART_ConfirmPasswordBox.ClearPassword();
        }

        /// <summary>
        /// As on the reset password page: a mismatch marks the confirm box red; a match enables the
        /// button only if the submit command accepts the password.
        /// </summary>
        private void CheckSubmitButtonIsEnable(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ForgetPasswordPageViewModel viewModel)
            {
                var password = this.PART_PasswordBox.GetPassword();
                if (password == this.PART_ConfirmPasswordBox.GetPassword())
                {
                    this.PART_ConfirmPasswordBoxBorder.ClearValue(BorderBrushProperty);
                    this.PART_SubmitButton.SetCurrentValue(IsEnabledProperty, viewModel.VerificationCodeCommand.CanExecute(password));
                }
                else
                {
                    this.PART_ConfirmPasswordBoxBorder.SetCurrentValue(BorderBrushProperty, Brushes.Red);
                }
            }
        }

        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ForgetPasswordPageViewModel viewModel)
            {
                var password = this.PART_PasswordBox.GetPassword();
                if (password == this.PART_ConfirmPasswordBox.GetPassword())
                {
                    viewModel.VerificationCodeCommand.Execute(password);
                }
            }
        }
    }
}
