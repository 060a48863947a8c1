/*
 * Names the menu and navigation actions the app can execute, plus where a dialog is centred.
 */
namespace EvriRa.Enum
{
    public enum MenuExecuteEnum
    {
        Login,
        SignUp,
        VerificationCode,
        ForgetPassword,
        ResetPassword,
        Home,
        About,
        Help,
        Feedback,
        Settings,
        MyAccount,
        Policy,
        LogOut,
    }

    internal enum DialogLocationEnum
    {
        AppCenter,
        MainContentCenter,
    }
}
