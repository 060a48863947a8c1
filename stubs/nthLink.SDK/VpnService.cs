// Stand-in for the VPN tunnel that the nthLink SDK drives, a device that cannot be had here: it
// answers each request on the function bus with the states a tunnel passes through, and moves no
// traffic.
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;

namespace nthLink.SDK
{
    internal sealed class VpnService
    {
        private const string Channel = "VpnService";
        private readonly IEventBus<VpnServiceStateArgs> stateBus;

        public VpnService(IEventBus<VpnServiceFunctionArgs> functionBus, IEventBus<VpnServiceStateArgs> stateBus)
        {
            this.stateBus = stateBus;
            functionBus.Subscribe(Channel, OnFunction);
        }

        /// <summary>
        /// Connect passes through Connecting to Close, the connected state; Disconnect through
        /// Terminating to Disconnect. The second state follows a second later, on another thread.
        /// </summary>
        private async void OnFunction(string channel, VpnServiceFunctionArgs args)
        {
            bool connect = args.Function == FunctionEnum.Connect;
            stateBus.Publish(Channel, new VpnServiceStateArgs(connect ? StateEnum.Connecting : StateEnum.Terminating));
            await Task.Delay(1000).ConfigureAwait(false);
            stateBus.Publish(Channel, new VpnServiceStateArgs(connect ? StateEnum.Close : StateEnum.Disconnect));
        }
    }
}
