/*
 * Code-behind for the reset-password form. The submit button stays disabled until both password
 * boxes match and the view model's SubmitCommand accepts the password, and submitting hands that
 * password to the command. A ResetPassword event from the login service clears both boxes on the
 * main thread and, on success, navigates to MyAccount. The view model and services are resolved
 * from App.ContainerProvider.
 */
using EvriRa.Enum;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvriRa.Views
{
    /// <summary>
    /// ResetPasswordPage.xaml 的互動邏輯
    /// </summary>
    public partial class ResetPasswordPage : PageUserControl
    {
        private ILoginService loginService;
        private IMainThreadSyncContext mainThreadSyncContext;

        public ResetPasswordPage()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<ResetPasswordPageViewModel>();
            this.loginService = App.ContainerProvider.Resolve<ILoginService>();
            if (this.loginService != null)
            {
                this.loginService.AccountStateChanged += this.LoginService_AccountStateChanged;
            }
            this.mainThreadSyncContext = App.ContainerProvider.Resolve<IMainThreadSyncContext>();
            // The button starts disabled, and only CheckSubmitButtonIsEnable can turn it on.
            this.PART_SubmitButton.SetCurrentValue(IsEnabledProperty, false);
        }

        private void LoginService_AccountStateChanged(object sender, AccountEventArgs e)
        {
            if (e.AccountAction == AccountActionEnum.ResetPassword)
            {
                // The boxes are cleared on both success and failure, but navigation happens only
                // on success.
                this.mainThreadSyncContext.Post(() =>
                {
                    ClearData();
                    if (e.IsSuccess && this.MenuExecuteCommand != null)
                    {
                        this.MenuExecuteCommand.Execute(MenuExecuteEnum.MyAccount);
                    }
                });
            }
        }

        protected override void ClearData()
        {
            this.PART_PasswordBox.ClearPassword();
            this.PART_ConfirmPasswordBox.ClearPassword();
        }

        private void PART_PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            this.CheckSubmitButtonIsEnable();
        }

        /// <summary>
        /// When the boxes match, the local border brush is removed so the styled one shows again.
        /// When they differ, only the confirm border turns red and the button keeps whatever
        /// enabled state it had.
        /// </summary>
        private void CheckSubmitButtonIsEnable()
        {
            if (this.DataContext is ResetPasswordPageViewModel viewModel)
            {
                var password = this.PART_PasswordBox.GetPassword();
                var confirmPassword = this.PART_ConfirmPasswordBox.GetPassword();
                if (password == confirmPassword)
                {
                    this.PART_ConfirmPasswordBoxBorder.ClearValue(BorderBrushProperty);
                    // Two empty boxes count as matching, so the command's CanExecute alone decides
                    // whether empty input enables submit.
                    this.PART_SubmitButton.SetCurrentValue(IsEnabledProperty, viewModel.SubmitCommand.CanExecute(password));
                }
                else
                {
                    this.PART_ConfirmPasswordBoxBorder.SetCurrentValue(BorderBrushProperty, Brushes.Red);
                }
            }
        }

        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ResetPasswordPageViewModel viewModel)
            {
                var password = this.PART_PasswordBox.GetPassword();
                var confirmPassword = this.PART_ConfirmPasswordBox.GetPassword();
                // If the boxes don't match, the click does nothing.
                if (password == confirmPassword)
                {
                    viewModel.SubmitCommand.Execute(password);
                }
            }
        }

        /// <summary>
        /// The verification code itself is not read here; a change only reruns the check on the two
        /// password boxes.
        /// </summary>
        private void PART_VerificationCodeBox_VerificationCodeChanged(object sender, RoutedEventArgs e)
        {
            this.CheckSubmitButtonIsEnable();
        }
    }
}
