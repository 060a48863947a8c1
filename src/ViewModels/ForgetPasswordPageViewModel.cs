/*
 * Drives a password-reset screen: the user enters an email and requests a code through
 * ForgetPasswordCommand, can ask for a resend, and then submits the code with a new password
 * through VerificationCodeCommand. Each login-service call is wrapped in the loading effect's
 * Start and Stop. Whenever Email or VerificationCode changes, the affected commands re-evaluate
 * whether they can run. If the login service reports a failed ForgetPassword action, Email is
 * cleared, which disables both commands that depend on it.
 */
using EvriRa.Interface;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Model;
using System;

namespace EvriRa.ViewModels;

internal class ForgetPasswordPageViewModel:NotifyPropertyChangedBase
{
    private readonly ILoginService loginService;
    private readonly IAppLoadingEffect appLoadingEffect;
    private readonly IMainThreadSyncContext mainThreadSyncContext;
    private string email = string.Empty;
    public string Email
    {
        get
        {
            return email;
        }
        set
        {
            // Both commands check email in their CanExecute, so a change here must refresh both.
            if (SetProperty(ref email, value))
            {
                ForgetPasswordCommand.RaiseCanExecuteChanged();
                VerificationCodeCommand.RaiseCanExecuteChanged();
            }
        }
    }
    private string verificationCode = string.Empty;
    public string VerificationCode
    {
        get
        {
            return verificationCode;
        }
        set
        {
            // Only the submit command depends on the code length, so only it is refreshed.
            if (SetProperty(ref verificationCode, value))
                VerificationCodeCommand.RaiseCanExecuteChanged();
        }
    }
    public ForgetPasswordPageViewModel(ILoginService loginService, IAppLoadingEffect appLoadingEffect, IMainThreadSyncContext mainThreadSyncContext)
    {
        this.loginService = loginService;
        // Subscribes to account events so a failed reset request can reset the form.
        loginService.AccountStateChanged += LoginService_AccountStateChanged;
        // Read once at construction, while CanSubmitCommandExecute reads the service's value on
        // each call.
        this.VerificationCodeCount = loginService.VerificationCodeCount;
        this.appLoadingEffect = appLoadingEffect;
        this.mainThreadSyncContext = mainThreadSyncContext;

        ForgetPasswordCommand = new RelayCommand(OnForgetPasswordCommandExecute, CanForgetPasswordCommandExecute);
        VerificationCodeCommand = new RelayCommand<string>(OnSubmitCommandExecute, CanSubmitCommandExecute);
        ResendVerificationCodeCommand = new RelayCommand(OnResendVerificationCodeCommandExecute);
    }

    private void LoginService_AccountStateChanged(object? sender, AccountEventArgs e)
    {
        // Events for other account actions, and successful reset requests, leave Email untouched.
        if (e.AccountAction == AccountActionEnum.ForgetPassword)
        {
            if (!e.IsSuccess)
            {
                // Going through the property rather than the field raises CanExecuteChanged on
                // both commands.
                Email = string.Empty;
            }
        }
    }
    public int VerificationCodeCount { get; }
    public IRelayCommand ForgetPasswordCommand { get; }
    /// <summary>
    /// Runs as async void, so the command returns to the caller before the request finishes while
    /// the loading effect stays up.
    /// </summary>
    private async void OnForgetPasswordCommandExecute()
    {
        appLoadingEffect.Start();
        await loginService.ForgetPassword(email);
        appLoadingEffect.Stop();
    }

    private bool CanForgetPasswordCommandExecute()
    {
        return !string.IsNullOrEmpty(email);
    }
    public IRelayCommand VerificationCodeCommand { get; }
    public IRelayCommand ResendVerificationCodeCommand { get; }
    /// <summary>
    /// 重新发送验证码
    /// </summary>
    private async void OnResendVerificationCodeCommandExecute()
    {
        // There is no CanExecute for resend, so the empty-email check is done here instead.
        if (!string.IsNullOrEmpty(email))
        {
            appLoadingEffect.Start();
            await loginService.ResendForgetPasswordCode(email);
            appLoadingEffect.Stop();
        }
    }
    /// <summary>
    /// All three conditions must hold: for example, with VerificationCodeCount 6 and email set, the
    /// code "12345" (length 5) gives false, while "123456" with a non-empty password gives true.
    /// </summary>
    private bool CanSubmitCommandExecute(string? password)
    {
        return !string.IsNullOrEmpty(email) && (this.verificationCode.Length == this.loginService.VerificationCodeCount) && !string.IsNullOrEmpty(password);
    }
    private async void OnSubmitCommandExecute(string? password)
    {
        // Checks again at execution time because the command may be invoked without CanExecute
        // being consulted first.
        if (CanSubmitCommandExecute(password))
        {
            appLoadingEffect.Start();
            await loginService.VerificationForgetPasswordCode(email, verificationCode, password);
            appLoadingEffect.Stop();
        }
    }
}
