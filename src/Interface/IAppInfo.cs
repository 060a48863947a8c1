/*
 * Exposes the product name and policy-agreement state with change notification, plus a call that
 * records agreement.
 */
using System.ComponentModel;

namespace EvriRa.Interface
{
    internal interface IAppInfo : INotifyPropertyChanged
    {
        string ProductName { get; }
        bool IsPolicyAgreed { get; }
        void SetPolicyAgreed();
    }
}
