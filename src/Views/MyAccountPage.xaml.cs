/*
 * Code-behind for an account page that reacts to login-service events. A successful password
 * access-code request moves to the ResetPassword page, and a successful logout moves to Home.
 * Services are resolved from App.ContainerProvider in the constructor, and navigation is posted
 * through the main-thread sync context instead of running inline in the handler.
 */
using EvriRa.Enum;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System.Windows;
using System.Windows.Controls;

namespace EvriRa.Views
{
    /// <summary>
    /// MyAccountPage.xaml 的互動邏輯
    /// </summary>
    public partial class MyAccountPage : PageUserControl
    {
        private ILoginService loginService;
        private readonly IMainThreadSyncContext mainThreadSyncContext;

        public MyAccountPage()
        {
            InitializeComponent();
            this.loginService = App.ContainerProvider.Resolve<ILoginService>();
            if (this.loginService != null)
            {
                // If the service can't be resolved, the subscription is skipped and the page then
                // never navigates on account events.
                this.loginService.AccountStateChanged += this.LoginService_AccountStateChanged;
            }
            this.mainThreadSyncContext = App.ContainerProvider.Resolve<IMainThreadSyncContext>();
        }

        private void LoginService_AccountStateChanged(object sender, AccountEventArgs e)
        {
            // Only these two actions are handled. Failures and other actions are ignored, and
            // nothing happens if no sync context was resolved.
            if (e.AccountAction == AccountActionEnum.GetPasswordAccessCode)
            {
                if (e.IsSuccess && this.mainThreadSyncContext != null)
                {
                    this.mainThreadSyncContext.Post(() =>
                    {
                        this.NavigateTo(MenuExecuteEnum.ResetPassword);
                    });
                }
            }
            else if (e.AccountAction == AccountActionEnum.Logout)
            {
                if (e.IsSuccess && this.mainThreadSyncContext != null)
                {
                    this.mainThreadSyncContext.Post(() =>
                    {
                        this.NavigateTo(MenuExecuteEnum.Home);
                    });
                }
            }
        }

        /// <summary>
        /// This page has nothing to reset, but the base menu click still calls this before it
        /// navigates.
        /// </summary>
        protected override void ClearData()
        {
        }

        /// <summary>
        /// Asks for the access code; its arrival moves the page to ResetPassword.
        /// </summary>
        private void ResetPasswordButton_Click(object sender, RoutedEventArgs e)
        {
            this.loginService?.GetPasswordAccessCode();
        }
    }
}
