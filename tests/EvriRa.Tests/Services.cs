using EvriRa.Interface;
using EvriRa.Model;
using nthLink.Header.Interface;
using nthLink.SDK;
using nthLink.SDK.Extension;

namespace EvriRa.Tests;

/// <summary>
/// The container joined as App.RegisterType joins it, with a language service and a main-thread
/// context of the tests' own (LanguageService and MainThreadSyncContext need WPF), and a logger
/// that keeps what the sign-in stand-in "sends".
/// </summary>
internal sealed class Services : ILanguageService, IMainThreadSyncContext, ILogger
{
    public IContainerProvider Container { get; }
    public List<string> Logged { get; } = new();

    public Services()
    {
        Container = Entry.CreateContainerRegistry()
            .RegisterInstance<IDialogBox>(new DialogBox())
            .RegisterInstance<IAppLoadingEffect>(new AppLoadingEffect())
            .RegisterInstance<IMainThreadSyncContext>(this)
            .RegisterInstance<ILanguageService>(this)
            .RegisterInstance<ILogger>(this)
            .UseLoginService()
            .UseSignUpService()
            .LoadModule("Plugins")
            .InitializeModuleAndCreateContainerProvider();
    }

    public T Resolve<T>() where T : class => Container.Resolve<T>()!;

    /// <summary>
    /// The last code written to the log.
    /// </summary>
    public string LastCode => Logged[^1][^6..];

    public string GetString(string stringKey) => stringKey;

    public Task Post(Action action)
    {
        action();
        return Task.CompletedTask;
    }

    public void Info(string message)
    {
        lock (Logged)
            Logged.Add(message);
    }
}
