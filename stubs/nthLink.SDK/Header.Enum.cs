// Stand-in for the nthLink SDK (nthLink.Header.Enum), which no registry serves: only the values
// that EvriRa uses.
namespace nthLink.Header.Enum
{
    public enum AccountActionEnum
    {
        Login,
        Logout,
        SignUp,
        ActiveAccount,
        ForgetPassword,
        VerificationForgetPasswordCode,
        GetPasswordAccessCode,
        ResetPassword,
    }

    /// <summary>
    /// VPN states. Disconnect comes first, so it is the default; Close is the connected state and
    /// Terminating the disconnecting one.
    /// </summary>
    public enum StateEnum
    {
        Disconnect,
        Connecting,
        Close,
        Terminating,
        NetworkError,
        SystemExcept,
        UnknowError,
    }

    public enum FunctionEnum
    {
        Connect,
        Disconnect,
    }
}
