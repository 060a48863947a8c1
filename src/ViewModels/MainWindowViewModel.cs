using EvriRa.Enum;
using EvriRa.Interface;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Model;
using System.Windows;

namespace EvriRa.ViewModels;

/// <summary>
/// Holds the page the main window shows, starting on Home; LogOut asks before signing out and is
/// never shown as a page.
/// </summary>
internal class MainWindowViewModel : NotifyPropertyChangedBase
{
    private readonly ILoginService loginService;
    private readonly ILanguageService languageService;

    private MenuExecuteEnum menu = MenuExecuteEnum.Home;
    public MenuExecuteEnum Menu
    {
        get
        {
            return menu;
        }
        set
        {
            this.SetProperty(ref menu, value);
        }
    }

    /// <summary>
    /// Whether the VPN is connected (Close); kept as a flag so that only the view, which reads
    /// Connected_Visibility, needs the WPF type.
    /// </summary>
    private bool isConnected;
    public Visibility Connected_Visibility => isConnected ? Visibility.Visible : Visibility.Collapsed;

    public IRelayCommand MenuExecuteCommand { get; }
    public IAppLoadingEffect AppLoadingEffect { get; }
    public IDialogBox DialogBox { get; }

    public MainWindowViewModel(ILoginService loginService, ILanguageService languageService, IAppLoadingEffect appLoadingEffect, IDialogBox dialogBox,
        IMainThreadSyncContext mainThreadSyncContext, IEventBus<VpnServiceStateArgs> vpnServiceState)
    {
        this.loginService = loginService;
        this.languageService = languageService;
        AppLoadingEffect = appLoadingEffect;
        DialogBox = dialogBox;
        MenuExecuteCommand = new RelayCommand<MenuExecuteEnum>(OnMenuExecuteCommandExecute);
        vpnServiceState.Subscribe("VpnService", (_, args) =>
            mainThreadSyncContext.Post(() => SetProperty(ref isConnected, args.State == StateEnum.Close, nameof(Connected_Visibility))));
    }

    private async void OnMenuExecuteCommandExecute(MenuExecuteEnum menu)
    {
        if (menu != MenuExecuteEnum.LogOut)
        {
            Menu = menu;
            return;
        }
        if (await DialogBox.ShowConfirmationDialog(DialogLocationEnum.AppCenter, languageService.GetString("logout"), languageService.GetString("logout_hint"),
            languageService.GetString("ok"), languageService.GetString("cancel")))
        {
            await loginService.Logout();
        }
    }
}
