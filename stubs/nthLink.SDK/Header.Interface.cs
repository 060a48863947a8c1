// Stand-in for the nthLink SDK (nthLink.Header.Interface), which no registry serves: only the
// members that EvriRa calls.
using System.ComponentModel;
using System.Windows.Input;
using nthLink.Header.Struct;

namespace nthLink.Header.Interface
{
    /// <summary>
    /// Collects the registrations; the last call builds the container.
    /// </summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance<T>(T instance) where T : class;
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        IContainerRegistry LoadModule(string folder);
        IContainerProvider InitializeModuleAndCreateContainerProvider();
    }

    public interface IContainerProvider
    {
        /// <summary>
        /// The registered service, else a new instance of a concrete class built through its
        /// constructor; null for an abstract type that nothing registers.
        /// </summary>
        object? Resolve(Type type);
    }

    public interface IEventBus<T>
    {
        void Subscribe(string channel, Action<string, T> handler);
        void Publish(string channel, T args);
    }

    public interface IRelayCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public interface ILanguageService
    {
        string GetString(string stringKey);
    }

    public interface IMainThreadSyncContext
    {
        Task Post(Action action);
    }

    public interface ILogger
    {
        void Info(string message);
    }

    public interface IClientInfo
    {
        Version AppVersion { get; }
    }

    public interface IDataPersistence
    {
        void ExecuteCache();
    }

    public interface ILoginService : INotifyPropertyChanged
    {
        event EventHandler<AccountEventArgs>? AccountStateChanged;
        bool IsLogined { get; }
        int VerificationCodeCount { get; }
        Task Login(string email, string password);
        Task Logout();
        Task ForgetPassword(string email);
        Task ResendForgetPasswordCode(string email);
        Task VerificationForgetPasswordCode(string email, string code, string password);
        Task GetPasswordAccessCode();
        Task ResetPassword(string code, string password);
    }

    public interface ISignUpService
    {
        event EventHandler<AccountEventArgs>? AccountStateChanged;
        int VerificationCodeCount { get; }
        Task SignUp(string email, string password);
        Task ActiveAccount(string code);
    }
}
