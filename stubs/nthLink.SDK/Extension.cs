// Stand-in for the nthLink SDK (nthLink.SDK.Extension), which no registry serves: only the members
// that EvriRa calls.
using Microsoft.Extensions.DependencyInjection;
using nthLink.Header.Interface;

namespace nthLink.SDK.Extension
{
    public static class ContainerExtension
    {
        public static T? Resolve<T>(this IContainerProvider containerProvider) where T : class
        {
            return containerProvider.Resolve(typeof(T)) as T;
        }

        /// <summary>
        /// Registers the sign-in stand-in as ILoginService, and as IDataPersistence, which keeps
        /// the signed-in account between starts.
        /// </summary>
        public static IContainerRegistry UseLoginService(this IContainerRegistry containerRegistry)
        {
            IServiceCollection services = AddAccountService(containerRegistry);
            services.AddSingleton<ILoginService>(s => s.GetRequiredService<AccountService>());
            services.AddSingleton<IDataPersistence>(s => s.GetRequiredService<AccountService>());
            return containerRegistry;
        }

        /// <summary>
        /// Registers the same stand-in as ISignUpService, so both share one account store.
        /// </summary>
        public static IContainerRegistry UseSignUpService(this IContainerRegistry containerRegistry)
        {
            AddAccountService(containerRegistry).AddSingleton<ISignUpService>(s => s.GetRequiredService<AccountService>());
            return containerRegistry;
        }

        private static IServiceCollection AddAccountService(IContainerRegistry containerRegistry)
        {
            IServiceCollection services = ((ContainerRegistry)containerRegistry).Services;
            if (!services.Any(s => s.ServiceType == typeof(AccountService)))
                services.AddSingleton<AccountService>();
            return services;
        }
    }

    public static class ObjectExtension
    {
        /// <summary>
        /// The value itself; a missing value is an error.
        /// </summary>
        public static T Unwrap<T>(this T? value) where T : class
        {
            return value ?? throw new InvalidOperationException($"No {typeof(T).Name} is registered.");
        }

        public static string ToStr(this object? value)
        {
            return value?.ToString() ?? string.Empty;
        }
    }
}
