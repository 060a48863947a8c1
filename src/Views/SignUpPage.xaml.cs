/*
 * Code-behind for the sign-up form. The sign-up button is enabled only when both password boxes
 * match and the view model's SignUpCommand accepts the password. This is rechecked on password
 * edits and whenever the command raises CanExecuteChanged. Clicking passes the password to the
 * command. A successful SignUp event from the sign-up service clears the email and both boxes on
 * the main thread, then navigates to Login.
 */
using EvriRa.Enum;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvriRa.Views
{
    /// <summary>
    /// SignUpPage.xaml 的互動邏輯
    /// </summary>
    public partial class SignUpPage : PageUserControl
    {
        private ISignUpService signUpService;
        private IMainThreadSyncContext mainThreadSyncContext;

        public SignUpPage() : base()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<SignUpPageViewModel>();
            this.signUpService = App.ContainerProvider.Resolve<ISignUpService>();
            if (this.signUpService != null)
            {
                this.signUpService.AccountStateChanged += this.SignUpService_AccountStateChanged;
            }
            this.mainThreadSyncContext = App.ContainerProvider.Resolve<IMainThreadSyncContext>();
            // The button starts disabled until RaiseCommandCanExecuteEvent enables it.
            this.PART_SignUpButton.SetCurrentValue(IsEnabledProperty, false);
            if (this.DataContext is SignUpPageViewModel viewModel)
            {
                // CanExecute changes raised by the view model rerun the password match check and
                // the button update.
                viewModel.SignUpCommand.CanExecuteChanged += this.SignUpCommand_CanExecuteChanged;
            }
        }

        private void SignUpCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            if (this.DataContext is SignUpPageViewModel viewModel)
            {
                this.RaiseCommandCanExecuteEvent(viewModel);
            }
        }

        private void SignUpService_AccountStateChanged(object sender, AccountEventArgs e)
        {
            if (e.AccountAction == AccountActionEnum.SignUp)
            {
                // Failed sign-ups are ignored here, so the form keeps what was typed.
                if (e.IsSuccess && this.mainThreadSyncContext != null)
                {
                    this.mainThreadSyncContext.Post(() =>
                    {
                        // Clearing before navigating means the form is empty if the page is shown
                        // again.
                        this.ClearData();
                        if (e.IsSuccess && this.MenuExecuteCommand != null)
                        {
                            this.MenuExecuteCommand.Execute(MenuExecuteEnum.Login);
                        }
                    });
                }
            }
        }

        private void SignUpButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is SignUpPageViewModel viewModel)
            {
                var password = this.PART_PasswordBox.GetPassword();
                var confirmPassword = this.PART_ConfirmPasswordBox.GetPassword();
                if (password == confirmPassword)
                {
                    viewModel.SignUpCommand.Execute(password);
                }
            }
        }

        /// <summary>
        /// This also runs from the base menu click before navigating, so leaving by the menu
        /// discards the email and passwords.
        /// </summary>
        protected override void ClearData()
        {
            if (this.DataContext is SignUpPageViewModel viewModel)
            {
                viewModel.Email = string.Empty;
            }
            this.PART_PasswordBox.ClearPassword();
            this.PART_ConfirmPasswordBox.ClearPassword();
        }

        private void PART_PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is SignUpPageViewModel viewModel)
            {
                this.RaiseCommandCanExecuteEvent(viewModel);
            }
        }

        /// <summary>
        /// Raises no event itself. On a match, it clears the confirm border and sets the button
        /// from CanExecute; on a mismatch, it only paints the border red and leaves the button
        /// state unchanged.
        /// </summary>
        private void RaiseCommandCanExecuteEvent(SignUpPageViewModel viewModel)
        {
            var password = this.PART_PasswordBox.GetPassword();
            var confirmPassword = this.PART_ConfirmPasswordBox.GetPassword();
            if (password == confirmPassword)
            {
                this.PART_ConfirmPasswordBoxBorder.ClearValue(BorderBrushProperty);
                this.PART_SignUpButton.SetCurrentValue(IsEnabledProperty, viewModel.SignUpCommand.CanExecute(password));
            }
            else
            {
                this.PART_ConfirmPasswordBoxBorder.SetCurrentValue(BorderBrushProperty, Brushes.Red);
            }
        }
    }
}
