/*
 * Backs the sign-in form. Email is a bound property, while the password arrives only as the
 * LoginCommand parameter and is never stored on the view model. The command is enabled when both
 * are non-empty, and running it shows the loading effect while loginService.Login is awaited.
 */
using EvriRa.Interface;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Model;

namespace EvriRa.ViewModels;

internal class LoginPageViewModel : NotifyPropertyChangedBase
{
    #region 字段

    private readonly ILoginService loginService;
    private readonly IAppLoadingEffect appLoadingEffect;
    private readonly IMainThreadSyncContext mainThreadSyncContext;

    #endregion
    #region 属性

    private string email = string.Empty;
    public string Email
    {
        get
        {
            return email;
        }
        set
        {
            // Only Email changes raise CanExecuteChanged here, since the password is not a
            // property of this class.
            if (SetProperty(ref email, value))
                LoginCommand.RaiseCanExecuteChanged();
        }
    }

    #endregion
    public LoginPageViewModel(ILoginService loginService,IAppLoadingEffect appLoadingEffect, IMainThreadSyncContext mainThreadSyncContext)
    {
        this.loginService = loginService;
        this.appLoadingEffect = appLoadingEffect;
        this.mainThreadSyncContext = mainThreadSyncContext;
        LoginCommand = new RelayCommand<string>(OnLoginCommandExecute, CanLoginCommandExecute);
    }
    private bool CanLoginCommandExecute(string? password)
    {
        // For example, email "a@b" with an empty or null password gives false.
        return !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password);
    }
    private async void OnLoginCommandExecute(string? password)
    {
        // Checks again at execution time in case the command runs without a prior CanExecute
        // check.
        if (CanLoginCommandExecute(password))
        {
            appLoadingEffect.Start();
            await loginService.Login(email, password);
            appLoadingEffect.Stop();
        }
    }

    public IRelayCommand LoginCommand { get; }
}
