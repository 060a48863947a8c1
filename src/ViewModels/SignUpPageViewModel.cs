/*
 * Two steps share the page. SignUpCommand needs a non-empty email and the password passed as its
 * parameter. ActiveAccountCommand needs a code of exactly VerificationCodeCount characters. Each
 * setter re-queries only the command that depends on it. Both commands check their rule again on
 * execution and show the loading effect around the awaited service call, and the view model never
 * looks at the outcome.
 */
using EvriRa.Interface;
using nthLink.Header.Interface;
using nthLink.SDK.Model;

namespace EvriRa.ViewModels;

/// <summary>
/// Sign-up flow: sign up with an email and a password, then activate the account with the code
/// sent by email. The password is passed as the command parameter instead of being stored.
/// </summary>
internal class SignUpPageViewModel : NotifyPropertyChangedBase
{
    private readonly ISignUpService signUpService;
    private readonly IAppLoadingEffect appLoadingEffect;

    private string email = string.Empty;
    public string Email
    {
        get
        {
            return email;
        }
        set
        {
            // Only SignUpCommand reads the email, so ActiveAccountCommand is not re-queried here.
            if (SetProperty(ref email, value))
                SignUpCommand.RaiseCanExecuteChanged();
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
            // Only ActiveAccountCommand reads the code.
            if (SetProperty(ref verificationCode, value))
                ActiveAccountCommand.RaiseCanExecuteChanged();
        }
    }

    public int VerificationCodeCount { get; }
    public IRelayCommand SignUpCommand { get; }
    public IRelayCommand ActiveAccountCommand { get; }

    public SignUpPageViewModel(ISignUpService signUpService, IAppLoadingEffect appLoadingEffect)
    {
        this.signUpService = signUpService;
        this.appLoadingEffect = appLoadingEffect;
        // Read once, so later changes to the service's count do not reach the length check.
        this.VerificationCodeCount = signUpService.VerificationCodeCount;
        SignUpCommand = new RelayCommand<string>(OnSignUpCommandExecute, CanSignUpCommandExecute);
        ActiveAccountCommand = new RelayCommand(OnActiveAccountCommandExecute, CanActiveAccountCommandExecute);
    }

    private bool CanSignUpCommandExecute(string? password)
    {
        // The email is only tested for being non-empty; any text, such as "a", passes here.
        return !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password);
    }

    private async void OnSignUpCommandExecute(string? password)
    {
        // Repeats the check, because Execute can be called without CanExecute.
        if (CanSignUpCommandExecute(password))
        {
            appLoadingEffect.Start();
            await signUpService.SignUp(email, password!);
            appLoadingEffect.Stop();
        }
    }

    private bool CanActiveAccountCommandExecute()
    {
        // Only the length counts: with a count of 6, "12345" fails and any six characters pass.
        return verificationCode.Length == VerificationCodeCount;
    }

    private async void OnActiveAccountCommandExecute()
    {
        if (CanActiveAccountCommandExecute())
        {
            appLoadingEffect.Start();
            // Only the code is sent; the email entered for the first step is not passed with it.
            await signUpService.ActiveAccount(verificationCode);
            appLoadingEffect.Stop();
        }
    }
}
