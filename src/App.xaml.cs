/*
 * Runs the desktop client's startup and sign-in flow. It builds one shared container of services,
 * plugin modules and views, then shows a splash window. Next it shows either the main window or a
 * sign-in dialog, depending on the login service's state. Three event handlers then move between
 * these windows: policy-agreement changes, sign-in and sign-out events, and the dialog's closing.
 * Each of them resolves its services from the same container. The `dialogWindow` field tracks
 * whether a sign-in dialog is open, so only one is created at a time.
 */
using EvriRa.Converter;
using EvriRa.Interface;
using EvriRa.Model;
using EvriRa.Properties;
using EvriRa.Views;
using nthLink.SDK.Extension;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;

namespace EvriRa
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private DialogWindow? dialogWindow;
        /// <summary>
        /// Built once, when the type is first used, by RegisterType; views such as AboutPage
        /// resolve their view models from it too.
        /// </summary>
        public static nthLink.Header.Interface.IContainerProvider ContainerProvider { get; } = RegisterType(nthLink.SDK.Entry.CreateContainerRegistry());

        public App()
        {
            // The theme dictionary is read from an embedded resource, and Resources is replaced
            // only when that resource is found.
            using (Stream stream = typeof(App).Assembly.GetManifestResourceStream("EvriRa.Theme.Generic.xaml")!)
                if (stream != null)
                    Resources = XamlReader.Load(stream) as ResourceDictionary;

            // Closing the splash or dialog window therefore never ends the process; only the
            // Shutdown calls in DialogWindow_Closing do.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        /// <summary>
        /// Marked async so the splash delay can await without blocking the UI thread.
        /// </summary>
        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Set before any window is resolved, so language bindings in those windows can
            // translate.
            LanguageStringConverter.LanguageService = ContainerProvider.Resolve<nthLink.Header.Interface.ILanguageService>();
            SplashWindow? splashWindow = ContainerProvider.Resolve<SplashWindow>();
            if (splashWindow != null)
                splashWindow.Show();
            Stopwatch stopwatch = Stopwatch.StartNew();
            stopwatch.Stop();
            // The wait is 1000 ms minus the measured time and is skipped when that is zero or
            // less.
            var remainingTime = 1000 - (int)stopwatch.ElapsedMilliseconds;
            if (remainingTime > 0)
                await Task.Delay(remainingTime);

            IAppInfo? appInfo = ContainerProvider.Resolve<IAppInfo>();
            if (appInfo != null)
                appInfo.PropertyChanged += this.AppInfo_PropertyChanged;

            nthLink.Header.Interface.ILoginService? loginService = ContainerProvider.Resolve<nthLink.Header.Interface.ILoginService>();
            LoginMainPage? loginMainPage = null;
            MainWindow? mainWindow = ContainerProvider.Resolve<MainWindow>();
            if (mainWindow != null)
            {
                mainWindow.Title = "EvriRa";
                MainWindow = mainWindow;
            }
            // A sign-out brings the sign-in dialog back, also after a start that was signed in.
            if (loginService != null)
                loginService.AccountStateChanged += LoginService_AccountStateChanged;
            // The dialog is resolved only when not signed in, so a non-null dialogWindow selects
            // the dialog branch below.
            if (loginService != null && loginService.IsLogined == false)
            {
                dialogWindow = ContainerProvider.Resolve<DialogWindow>();
                loginMainPage = ContainerProvider.Resolve<LoginMainPage>();
            }

            if (splashWindow != null)
            {
                splashWindow.Hide();
                splashWindow.Close();
            }

            if (dialogWindow == null)
                MainWindow?.Show();
            else
            {
                if (loginMainPage != null)
                    dialogWindow.DialogContent = loginMainPage;

                // When the dialog closes, this handler decides whether the main window appears or
                // the app shuts down.
                dialogWindow.Closing += DialogWindow_Closing;
                dialogWindow.Show();
            }
        }

        /// <summary>
        /// Shows the main window once the policy is agreed, covering a sign-in that happened before
        /// agreement.
        /// </summary>
        private void AppInfo_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsPolicyAgreed")
            {
                IAppInfo? appInfo = sender as IAppInfo;
                if (appInfo != null && appInfo.IsPolicyAgreed == true)
                    MainWindow?.Show();
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the window changes on the UI thread. A successful sign-in shows
        /// the main window if the policy is agreed, or if no IAppInfo resolves. A successful
        /// sign-out builds a new sign-in dialog and hides the main window.
        /// </summary>
        private void LoginService_AccountStateChanged(object? sender, nthLink.Header.Struct.AccountEventArgs e)
        {
            if ((e.AccountAction == nthLink.Header.Enum.AccountActionEnum.Login && e.IsSuccess == true))
            {
                IAppInfo? appInfo = ContainerProvider.Resolve<IAppInfo>();
                if (appInfo != null)
                {
                    if (appInfo.IsPolicyAgreed == true)
                        Dispatcher.Invoke(() => MainWindow?.Show());
                }
                else
                    Dispatcher.Invoke(() => MainWindow?.Show());
            }
            else if (e.AccountAction == nthLink.Header.Enum.AccountActionEnum.Logout && e.IsSuccess == true)
            {
                Dispatcher.Invoke(() =>
                {
                    // A dialog that is already open is reused as is, so repeated sign-outs do not
                    // stack dialogs.
                    if (dialogWindow == null)
                    {
                        dialogWindow = ContainerProvider.Resolve<DialogWindow>();
                        if (dialogWindow != null)
                        {
                            LoginMainPage? loginMainPage = ContainerProvider.Resolve<LoginMainPage>();
                            if (loginMainPage != null)
                            {
                                dialogWindow.DialogContent = loginMainPage;
                                dialogWindow.Closing += DialogWindow_Closing;
                                dialogWindow.Show();
                                MainWindow?.Hide();
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// The field is cleared first so a later sign-out can create a fresh dialog. With no login
        /// service, the main window is shown. When signed in with the policy agreed, the main
        /// window is shown too. When signed in but the policy is not agreed, or when not signed in,
        /// the app shuts down.
        /// </summary>
        private void DialogWindow_Closing(object? sender, CancelEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                nthLink.Header.Interface.ILoginService? loginService = ContainerProvider.Resolve<nthLink.Header.Interface.ILoginService>();
                dialogWindow = null;

                if (loginService == null)
                {
                    MainWindow?.Show();
                    return;
                }

                if (loginService.IsLogined)
                {
                    IAppInfo? appInfo = ContainerProvider.Resolve<IAppInfo>();
                    if (appInfo != null)
                    {
                        if (appInfo.IsPolicyAgreed == true)
                            MainWindow?.Show();
                        else
                            Shutdown();
                    }
                }
                else
                {
                    Shutdown();
                }
            });
        }

        /// <summary>
        /// All registrations and the plugin load from the "Plugins" folder come before
        /// InitializeModuleAndCreateContainerProvider, which turns the registry into the provider
        /// the app resolves from.
        /// </summary>
        private static nthLink.Header.Interface.IContainerProvider RegisterType(nthLink.Header.Interface.IContainerRegistry containerRegistry)
        {
            nthLink.Header.Interface.IMainThreadSyncContext mainThreadSyncContext = new MainThreadSyncContext();
            IDialogBox dialogBox = new DialogBox();
            IAppLoadingEffect appLoadingEffect = new AppLoadingEffect();

            return containerRegistry

                .RegisterInstance<IDialogBox>(dialogBox)
                .RegisterInstance<IAppLoadingEffect>(appLoadingEffect)

                .RegisterInstance<nthLink.Header.Interface.IMainThreadSyncContext>(mainThreadSyncContext)

                .RegisterSingleton<nthLink.Header.Interface.ILanguageService, LanguageService>()
                .RegisterSingleton<MarkupExtension.TranslationSource, MarkupExtension.TranslationSource>()

                .RegisterInstance(System.Text.Encoding.UTF8)

                .RegisterSingleton<IWindowsRegister, RegisterImp>()
                .RegisterSingleton<IAppInfo, AppInfoImp>()

                .UseLoginService()
                .UseSignUpService()

                .LoadModule("Plugins")
                .InitializeModuleAndCreateContainerProvider();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            // The data-persistence service is resolved and unwrapped, and ExecuteCache is called
            // on it after base exit handling.
            App.ContainerProvider.Resolve<nthLink.Header.Interface.IDataPersistence>()!.Unwrap()!.ExecuteCache();
        }
    }
}
