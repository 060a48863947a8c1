using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using Xunit;

namespace EvriRa.Tests;

public class VpnTests
{
    private readonly Services services = new();

    /// <summary>
    /// Polls every 50 ms, at most 100 times (about five seconds), then asserts, so a state that
    /// never arrives fails rather than hangs.
    /// </summary>
    private static async Task WaitFor(HomePageViewModel viewModel, StateEnum state)
    {
        for (int i = 0; i < 100 && viewModel.State != state; i++)
            await Task.Delay(50);
        Assert.Equal(state, viewModel.State);
    }

    [Fact]
    public async Task HomeButtonConnectsAndDisconnects()
    {
        var viewModel = services.Resolve<HomePageViewModel>();
        Assert.Equal("connection_hint_connect", viewModel.Message);

        viewModel.ConnectButtonCommand.Execute(null);
        Assert.Equal(StateEnum.Connecting, viewModel.State);
        Assert.True(viewModel.IsConnectingOrDisconnecting);
        Assert.False(viewModel.ConnectButtonCommand.CanExecute(null));

        // Close is the connected state; the button is enabled again, and the next press asks to
        // disconnect.
        await WaitFor(viewModel, StateEnum.Close);
        Assert.True(viewModel.IsConnected);
        Assert.False(viewModel.IsConnectingOrDisconnecting);
        Assert.Equal("connection_hint_connected", viewModel.Message);
        Assert.True(viewModel.ConnectButtonCommand.CanExecute(null));

        viewModel.ConnectButtonCommand.Execute(null);
        Assert.Equal("connection_hint_disconnecting", viewModel.Message);
        await WaitFor(viewModel, StateEnum.Disconnect);
        Assert.False(viewModel.IsConnected);
        Assert.Equal("connection_hint_connect", viewModel.Message);
    }

    [Theory]
    [InlineData(StateEnum.NetworkError, FunctionEnum.Connect, "error_no_internet")]
    [InlineData(StateEnum.SystemExcept, FunctionEnum.Connect, "error_others")]
    [InlineData(StateEnum.Close, FunctionEnum.Disconnect, "connection_hint_connected")]
    public void HomeButtonRequestFollowsTheState(StateEnum state, FunctionEnum expected, string message)
    {
        var viewModel = services.Resolve<HomePageViewModel>();
        var requests = new List<FunctionEnum>();
        services.Resolve<IEventBus<VpnServiceFunctionArgs>>().Subscribe("VpnService", (_, args) => requests.Add(args.Function));

        services.Resolve<IEventBus<VpnServiceStateArgs>>().Publish("VpnService", new VpnServiceStateArgs(state));
        Assert.Equal(message, viewModel.Message);
        viewModel.ConnectButtonCommand.Execute(null);
        // Each press sends exactly one request: after a network or system error it asks to
        // connect, and after Close it asks to disconnect.
        Assert.Equal(new[] { expected }, requests);
    }

    [Fact]
    public void HomeButtonIsDisabledOnAnUnknownError()
    {
        var viewModel = services.Resolve<HomePageViewModel>();
        services.Resolve<IEventBus<VpnServiceStateArgs>>().Publish("VpnService", new VpnServiceStateArgs(StateEnum.UnknowError));
        // Unlike the other errors, an unknown error disables the button, though it shows the same
        // message as a system error.
        Assert.False(viewModel.ConnectButtonCommand.CanExecute(null));
        Assert.Equal("error_others", viewModel.Message);
    }

    [Fact]
    public void MyAccountItemFollowsTheConnection()
    {
        var viewModel = services.Resolve<MainWindowViewModel>();
        var changed = new List<string?>();
        viewModel.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        var states = services.Resolve<IEventBus<VpnServiceStateArgs>>();

        states.Publish("VpnService", new VpnServiceStateArgs(StateEnum.Connecting));
        // Connecting changes nothing on the main window. Entering Close, then leaving it through
        // Terminating, each raise Connected_Visibility once.
        Assert.Empty(changed);
        states.Publish("VpnService", new VpnServiceStateArgs(StateEnum.Close));
        states.Publish("VpnService", new VpnServiceStateArgs(StateEnum.Terminating));
        Assert.Equal(new[] { "Connected_Visibility", "Connected_Visibility" }, changed);
    }
}
