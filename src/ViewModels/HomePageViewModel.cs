/*
 * Holds the connection screen's state. It listens on the event bus's "VpnService" channel for
 * VpnServiceStateArgs and copies each reported state into State, and its connect button publishes
 * a Connect or Disconnect request as VpnServiceFunctionArgs on the same channel. Both event buses
 * are resolved from the container, and if either resolves to null, the subscription or publish is
 * skipped. Assigning a new value to State calls StateChanged with it.
 */
using EvriRa.Interface;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using nthLink.SDK.Model;
using System.Windows;

namespace EvriRa.ViewModels;

internal partial class HomePageViewModel : NotifyPropertyChangedBase
{
    #region 属性

    private StateEnum state;
    /// <summary>
    /// 当前连接状态
    /// </summary>
    public StateEnum State
    {
        get { return state; }
        // Private, so State changes only through the VPN state subscription.
        private set 
        { 
            if(SetProperty(ref state, value)) 
            {
                // Runs only when the value actually changed, so a repeated identical state is
                // ignored.
                StateChanged(state);
            }
        }
    }

    private bool isConnected;
    /// <summary>
    /// 是否已连接
    /// </summary>
    public bool IsConnected
    {
        get { return isConnected; }
       set { SetProperty(ref isConnected, value); }
    }

    private bool isConnectingOrDisconnecting;
    /// <summary>
    /// 是否正在断开连接或正在连接
    /// </summary>
    public bool IsConnectingOrDisconnecting
    {
        get { return isConnectingOrDisconnecting; }
        set { SetProperty(ref isConnectingOrDisconnecting, value); }
    }


    /// <summary>
    /// 连接按钮命令
    /// </summary>
    public IRelayCommand ConnectButtonCommand { get; }

    private string message = string.Empty;
    public string Message
    {
        get { return message; }
        set { SetProperty(ref message, value); }
    }

    #endregion

    #region 字段

    private readonly IContainerProvider containerProvider;
    private readonly ILogger logger;
    private readonly IMainThreadSyncContext mainThreadSyncContext;
    private readonly ILanguageService languageService;

    #endregion
    public HomePageViewModel(IContainerProvider containerProvider, ILogger logger, IMainThreadSyncContext mainThreadSyncContext, IDialogBox dialogBox, ILanguageService languageService)
    {
        this.containerProvider = containerProvider;
        this.logger = logger;
        this.mainThreadSyncContext = mainThreadSyncContext;
        this.languageService = languageService;
        ConnectButtonCommand = new RelayCommand(OnConnectButtonCommandExecute, CanConnectButtonCommandExecute);
        // Calls StateChanged directly with Disconnect without assigning the state field, because
        // the State setter would skip the call if the value did not change.
        StateChanged(StateEnum.Disconnect);

        IEventBus<VpnServiceStateArgs>? eventBusVpnServiceState = containerProvider.Resolve<IEventBus<VpnServiceStateArgs>>();
        // With no event bus registered, the view model never receives state updates.
        eventBusVpnServiceState?.Subscribe("VpnService", OnVpnServiceStateChanged);
    }
    private void OnVpnServiceStateChanged(string s, VpnServiceStateArgs args)
    {
        State = args.State;
    }



    /// <summary>
    /// 按下连接按钮
    /// </summary>
    private void OnConnectButtonCommandExecute()
    {
        // Resolved on every press rather than cached in a field.
        IEventBus<VpnServiceFunctionArgs>? eventBusVpnServiceFunction = this.containerProvider.Resolve<IEventBus<VpnServiceFunctionArgs>>();
        if (eventBusVpnServiceFunction is not null)
        {
            // Disconnect, NetworkError and SystemExcept count as offline and request Connect; any
            // other state, including Close, publishes Disconnect.
            if (State == StateEnum.Disconnect || State == StateEnum.NetworkError || State == StateEnum.SystemExcept)
                eventBusVpnServiceFunction.Publish("VpnService", new VpnServiceFunctionArgs(FunctionEnum.Connect));
            else
                eventBusVpnServiceFunction.Publish("VpnService", new VpnServiceFunctionArgs(FunctionEnum.Disconnect));
        }
    }

    private bool CanConnectButtonCommandExecute()
    {
        // The button is enabled only in the four idle or failed states, so it stays disabled while
        // a connection is in progress or established.
        return (State == StateEnum.Disconnect || State == StateEnum.Close || State == StateEnum.NetworkError || State == StateEnum.SystemExcept);
    }
}
