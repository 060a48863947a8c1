// Stand-in for the nthLink SDK (nthLink.Header.Struct), which no registry serves: only the members
// that EvriRa calls.
using nthLink.Header.Enum;

namespace nthLink.Header.Struct
{
    public class AccountEventArgs : EventArgs
    {
        public AccountEventArgs(AccountActionEnum accountAction, bool isSuccess)
        {
            AccountAction = accountAction;
            IsSuccess = isSuccess;
        }

        public AccountActionEnum AccountAction { get; }
        public bool IsSuccess { get; }
    }

    public class VpnServiceStateArgs
    {
        public VpnServiceStateArgs(StateEnum state)
        {
            State = state;
        }

        public StateEnum State { get; }
    }

    public class VpnServiceFunctionArgs
    {
        public VpnServiceFunctionArgs(FunctionEnum function)
        {
            Function = function;
        }

        public FunctionEnum Function { get; }
    }
}
