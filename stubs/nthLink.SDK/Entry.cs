// Stand-in for the nthLink SDK (nthLink.SDK), which no registry serves: a container over
// Microsoft.Extensions.DependencyInjection with the SDK's own services, the sign-in stand-in and the
// VPN stand-in.
using System.Diagnostics;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using nthLink.Header.Interface;

namespace nthLink.SDK
{
    public static class Entry
    {
        public static IContainerRegistry CreateContainerRegistry()
        {
            return new ContainerRegistry();
        }

        /// <summary>
        /// The folder in the user's application data where the SDK keeps its files, named after
        /// the program that runs.
        /// </summary>
        internal static string DataFolder { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            Assembly.GetEntryAssembly()?.GetName().Name ?? nameof(nthLink));
    }

    internal sealed class ContainerRegistry : IContainerRegistry
    {
        internal ServiceCollection Services { get; } = new ServiceCollection();

        public ContainerRegistry()
        {
            Services.AddSingleton(typeof(IEventBus<>), typeof(EventBus<>));
            Services.AddSingleton<ILogger, Logger>();
            Services.AddSingleton<IClientInfo, ClientInfo>();
            Services.AddSingleton<VpnService>();
        }

        public IContainerRegistry RegisterInstance<T>(T instance) where T : class
        {
            Services.AddSingleton(instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
        {
            Services.AddSingleton<TFrom, TTo>();
            return this;
        }

        /// <summary>
        /// No plug-in ships with the app, so no module is loaded from the folder.
        /// </summary>
        public IContainerRegistry LoadModule(string folder)
        {
            return this;
        }

        public IContainerProvider InitializeModuleAndCreateContainerProvider()
        {
            ContainerProvider? provider = null;
            Services.AddSingleton<IContainerProvider>(_ => provider!);
            provider = new ContainerProvider(Services.BuildServiceProvider());
            // The VPN stand-in starts with the container and listens on the function bus.
            provider.Resolve(typeof(VpnService));
            return provider;
        }
    }

    internal sealed class ContainerProvider : IContainerProvider
    {
        private readonly IServiceProvider serviceProvider;

        public ContainerProvider(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public object? Resolve(Type type)
        {
            object? service = serviceProvider.GetService(type);
            if (service is not null || type.IsAbstract || type.IsInterface)
                return service;
            return ActivatorUtilities.CreateInstance(serviceProvider, type);
        }
    }

    /// <summary>
    /// Delivers each publication, on the publisher's thread, to the subscribers of its channel.
    /// </summary>
    internal sealed class EventBus<T> : IEventBus<T>
    {
        private readonly List<(string Channel, Action<string, T> Handler)> subscribers = new();

        public void Subscribe(string channel, Action<string, T> handler)
        {
            lock (subscribers)
                subscribers.Add((channel, handler));
        }

        public void Publish(string channel, T args)
        {
            Action<string, T>[] handlers;
            lock (subscribers)
                handlers = subscribers.Where(s => s.Channel == channel).Select(s => s.Handler).ToArray();
            foreach (var handler in handlers)
                handler(channel, args);
        }
    }

    /// <summary>
    /// Writes to the trace listeners and to log.txt in the SDK's data folder.
    /// </summary>
    internal sealed class Logger : ILogger
    {
        private readonly object gate = new();

        public void Info(string message)
        {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}";
            Trace.WriteLine(line);
            lock (gate)
            {
                Directory.CreateDirectory(Entry.DataFolder);
                File.AppendAllText(Path.Combine(Entry.DataFolder, "log.txt"), line + Environment.NewLine);
            }
        }
    }

    internal sealed class ClientInfo : IClientInfo
    {
        public Version AppVersion { get; } = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0);
    }
}
