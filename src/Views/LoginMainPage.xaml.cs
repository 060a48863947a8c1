/*
 * Hosts the sign-in pages (login home, login, sign-up and forgot-password) and routes their menu
 * commands to one view-model NavigateCommand. It listens for the login service's account events.
 * After a successful login it closes the hosting window if the policy is already agreed; otherwise
 * it switches the menu to Policy and waits for IAppInfo.IsPolicyAgreed to change. Agreeing then
 * closes the window, while any other outcome returns to the Home menu and logs out. The account
 * subscription is dropped on Unloaded, and the policy subscription removes itself after its first
 * IsPolicyAgreed change.
 */
using EvriRa.CustomControl;
using EvriRa.Enum;
using EvriRa.Interface;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EvriRa.Views
{
    /// <summary>
    /// LoginMainPage.xaml 的互動邏輯
    /// </summary>
    public partial class LoginMainPage : UserControl
    {
        public LoginMainPage()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<LoginMainPageViewModel>();

            LoginMainPageViewModel? viewModel = this.DataContext as LoginMainPageViewModel;
            if (viewModel is not null)
            {
                // A single Binding with the view model as its explicit Source is shared by all
                // four child pages. Each page's MenuExecuteCommand therefore resolves to the same
                // NavigateCommand, whatever DataContext that child has.
                Binding binding_NavigateCommand = new Binding(nameof(LoginMainPageViewModel.NavigateCommand));
                binding_NavigateCommand.Source = viewModel;

                this.PART_LoginHomePage.SetBinding(PageUserControl.MenuExecuteCommandProperty, binding_NavigateCommand);
                this.PART_LoginPage.SetBinding(PageUserControl.MenuExecuteCommandProperty, binding_NavigateCommand);
                this.PART_SignUpPage.SetBinding(PageUserControl.MenuExecuteCommandProperty, binding_NavigateCommand);
                this.PART_ForgetPasswordPage.SetBinding(PageUserControl.MenuExecuteCommandProperty, binding_NavigateCommand);
            }

            ILoginService? loginService = App.ContainerProvider.Resolve<ILoginService>();
            if (loginService is not null)
            {
                loginService.AccountStateChanged += LoginService_AccountStateChanged;
                // Released when the page leaves its closed window, so a later sign-in does not reach it.
                this.Unloaded += (sender, e) => loginService.AccountStateChanged -= LoginService_AccountStateChanged;
            }
        }

        private void LoginService_AccountStateChanged(object? sender, AccountEventArgs e)
        {
            // Only a successful Login action is handled; failed logins and every other account
            // action are ignored.
            if (e.AccountAction == AccountActionEnum.Login && e.IsSuccess)
            {
                IAppInfo? appInfo = App.ContainerProvider.Resolve<IAppInfo>();
                if (appInfo is not null)
                {
                    // The account event is not assumed to arrive on the UI thread, so the window
                    // and view-model changes run synchronously through the Dispatcher.
                    Dispatcher.Invoke(() =>
                    {
                        if (appInfo.IsPolicyAgreed)
                        {
                            Window parentWindow = Window.GetWindow(this);
                            if (parentWindow is not null)
                            {
                                parentWindow.Hide();
                                parentWindow.Close();
                            }
                        }
                        else
                        {
                            // The policy listener is attached before Menu switches to Policy, so
                            // any agreement recorded after the policy page appears is observed.
                            appInfo.PropertyChanged += AppInfo_PropertyChanged;

                            LoginMainPageViewModel? viewModel = this.DataContext as LoginMainPageViewModel;
                            if (viewModel is not null)
                            {
                                viewModel.Menu = MenuExecuteEnum.Policy;
                            }
                        }
                    });
                }
            }
        }

        private void AppInfo_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties are ignored. On an IsPolicyAgreed change the handler
            // detaches itself first, so one answer is handled exactly once; the next successful
            // login without agreement attaches it again.
            IAppInfo? appInfo = sender as IAppInfo;
            if (appInfo is not null)
            {
                if (e.PropertyName == nameof(IAppInfo.IsPolicyAgreed))
                {
                    appInfo.PropertyChanged -= AppInfo_PropertyChanged;
                    Dispatcher.Invoke(() =>
                    {
                        if (appInfo.IsPolicyAgreed)
                        {
                            // The window is hidden before Close is called.
                            Window parentWindow = Window.GetWindow(this);
                            if (parentWindow is not null)
                            {
                                parentWindow.Hide();
                                parentWindow.Close();
                            }
                        }
                        else
                        {
                            // When the flag is false, the user is returned to Home and logged out,
                            // which undoes the successful login while keeping the login window
                            // open.
                            LoginMainPageViewModel? viewModel = this.DataContext as LoginMainPageViewModel;
                            if (viewModel is not null)
                            {
                                viewModel.Menu = MenuExecuteEnum.Home;
                            }

                            ILoginService? loginService = App.ContainerProvider.Resolve<ILoginService>();
                            if (loginService is not null)
                            {
                                loginService.Logout();
                            }
                        }
                    });
                }
            }
        }
    }
}
