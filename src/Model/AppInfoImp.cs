using EvriRa.Interface;
using nthLink.SDK.Model;

namespace EvriRa.Model
{
    /// <summary>
    /// The policy agreement is kept in the settings store. An agreement holds for the rest of the
    /// run even where the store cannot be written.
    /// </summary>
    internal class AppInfoImp : NotifyPropertyChangedBase, IAppInfo
    {
        private const string PolicyAgreedKey = "IsPolicyAgreed";
        private readonly IWindowsRegister windowsRegister;
        private bool isPolicyAgreed;

        public AppInfoImp(IWindowsRegister windowsRegister)
        {
            this.windowsRegister = windowsRegister;
            isPolicyAgreed = windowsRegister.GetRegister(PolicyAgreedKey) == bool.TrueString;
        }

        public string ProductName => "EvriRa";

        public bool IsPolicyAgreed => isPolicyAgreed;

        public void SetPolicyAgreed()
        {
            windowsRegister.SetRegister(PolicyAgreedKey, bool.TrueString);
            SetProperty(ref isPolicyAgreed, true, nameof(IsPolicyAgreed));
        }
    }
}
