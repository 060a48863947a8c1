/*
 * Code-behind for entering a sign-up verification code, using the same SignUpPageViewModel type as
 * the sign-up page. An ActiveAccount event from the sign-up service clears the code box and
 * navigates to Login on success. It then shows an OK dialog at the app centre reporting success or
 * failure.
 */
using EvriRa.Enum;
using EvriRa.Interface;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System.Windows;
using System.Windows.Controls;

namespace EvriRa.Views
{
    /// <summary>
    /// VerificationCodePage.xaml 的互動邏輯
    /// </summary>
    public partial class VerificationCodePage : PageUserControl
    {
        private ISignUpService signUpService;
        private IDialogBox dialogBox;

        public VerificationCodePage() : base()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<SignUpPageViewModel>();
            this.signUpService = App.ContainerProvider.Resolve<ISignUpService>();
            if (this.signUpService != null)
            {
                this.signUpService.AccountStateChanged += this.SignUpService_AccountStateChanged;
            }
            this.dialogBox = App.ContainerProvider.Resolve<IDialogBox>();
        }
        private void SignUpService_AccountStateChanged(object sender, AccountEventArgs e)
        {
            if (e.AccountAction == AccountActionEnum.ActiveAccount)
            {
                // The code box is cleared whether or not activation succeeded.
                this.ClearData();
                string message;
                if (e.IsSuccess)
                {
                    this.NavigateTo(MenuExecuteEnum.Login);
                    message = "Sign up successfully";
                }
                else
                {
                    message = "Sign up failed";
                }
                // Without a resolved dialog box, no message is shown, though navigation on success
                // still happens.
                if (this.dialogBox != null)
                {
                    this.dialogBox.ShowDialog(DialogLocationEnum.AppCenter, string.Empty, message, "OK");
                }
            }
        }

        protected override void ClearData()
        {
            this.PART_VerificationCodeBox.ClearCode();
        }
    }
}
