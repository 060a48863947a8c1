/*
 * Allows the reset only for a code of exactly VerificationCodeCount characters and a non-empty
 * password that the view passes as the command parameter. Each change to the code re-queries the
 * command, so bound buttons update. Execution checks the rule again and shows the loading effect
 * around the service call.
 */
using EvriRa.Interface;
using nthLink.Header.Interface;
using nthLink.SDK.Model;

namespace EvriRa.ViewModels;

/// <summary>
/// Sets a new password for the signed-in account with the access code sent by email.
/// </summary>
internal class ResetPasswordPageViewModel : NotifyPropertyChangedBase
{
    private readonly ILoginService loginService;
    private readonly IAppLoadingEffect appLoadingEffect;

    private string verificationCode = string.Empty;
    public string VerificationCode
    {
        get
        {
            return verificationCode;
        }
        set
        {
            if (SetProperty(ref verificationCode, value))
                SubmitCommand.RaiseCanExecuteChanged();
        }
    }

    public int VerificationCodeCount { get; }
    public IRelayCommand SubmitCommand { get; }

    public ResetPasswordPageViewModel(ILoginService loginService, IAppLoadingEffect appLoadingEffect)
    {
        this.loginService = loginService;
        this.appLoadingEffect = appLoadingEffect;
        // Read once at construction, so the length check uses the service's count as it was then.
        this.VerificationCodeCount = loginService.VerificationCodeCount;
        SubmitCommand = new RelayCommand<string>(OnSubmitCommandExecute, CanSubmitCommandExecute);
    }

    private bool CanSubmitCommandExecute(string? password)
    {
        // With a count of 6, "12345" fails and "123456" passes. The password is checked only when
        // it arrives as the parameter.
        return verificationCode.Length == VerificationCodeCount && !string.IsNullOrEmpty(password);
    }

    private async void OnSubmitCommandExecute(string? password)
    {
        // Checked again because Execute can be called without a prior CanExecute.
        if (CanSubmitCommandExecute(password))
        {
            appLoadingEffect.Start();
            await loginService.ResetPassword(verificationCode, password!);
            appLoadingEffect.Stop();
        }
    }
}
