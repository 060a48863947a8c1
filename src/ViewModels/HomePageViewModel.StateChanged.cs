using nthLink.Header.Enum;

namespace EvriRa.ViewModels;

internal partial class HomePageViewModel
{
    /// <summary>
    /// Derives the flags, the message and the button's availability from a state. States arrive
    /// on the bus's thread, so the changes the view sees go through the main-thread context.
    /// </summary>
    private void StateChanged(StateEnum state)
    {
        mainThreadSyncContext.Post(() =>
        {
            IsConnected = state == StateEnum.Close;
            IsConnectingOrDisconnecting = state == StateEnum.Connecting || state == StateEnum.Terminating;
            Message = languageService.GetString(state switch
            {
                StateEnum.Disconnect => "connection_hint_connect",
                StateEnum.Connecting => "connection_hint_connecting",
                StateEnum.Close => "connection_hint_connected",
                StateEnum.Terminating => "connection_hint_disconnecting",
                StateEnum.NetworkError => "error_no_internet",
                _ => "error_others",
            });
            ConnectButtonCommand.RaiseCanExecuteChanged();
        });
    }
}
