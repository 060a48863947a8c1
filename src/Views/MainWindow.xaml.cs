/*
 * Main application window that hosts the home, account and reset-password pages, and moves itself
 * to a system-tray icon when minimized. It keeps the latest VPN state received on the VpnService
 * event bus channel. Each time it goes to the tray, it builds a fresh icon and context menu from
 * that state and the login state. Menu items either publish a Connect or Disconnect request on the
 * same channel or restore the window, and any non-right click on the icon also restores it.
 * Closing the window disposes the tray icon and shuts down the whole application.
 */
using EvriRa.Enum;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DForms = System.Windows.Forms;
using DDraw = System.Drawing;

namespace EvriRa.Views
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        private ILanguageService? languageService;
        private IMainThreadSyncContext? mainThreadSyncContext;
        private ILoginService? loginService;
        private DForms.NotifyIcon? notifyIcon;
        /// <summary>
        /// Holds the last state received on the VpnService channel, and holds the enum default
        /// until the first event arrives. It is read both when the tray menu is built and when a
        /// menu item is clicked.
        /// </summary>
        private StateEnum vpnServiceState;

        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = App.ContainerProvider.Resolve<MainWindowViewModel>();

            MainWindowViewModel? viewModel = this.DataContext as MainWindowViewModel;
            if (viewModel is not null)
            {
                // The same shared-binding approach is used here: with the view model as explicit
                // Source, every hosted page's MenuExecuteCommand points at MenuExecuteCommand.
                Binding binding_MenuExecuteCommand = new Binding(nameof(MainWindowViewModel.MenuExecuteCommand));
                binding_MenuExecuteCommand.Source = viewModel;

                this.PART_HomePage.SetBinding(PageUserControl.MenuExecuteCommandProperty, binding_MenuExecuteCommand);
                this.PART_MyAccountPage.SetBinding(PageUserControl.MenuExecuteCommandProperty, binding_MenuExecuteCommand);
                this.PART_ResetPasswordPage.SetBinding(PageUserControl.MenuExecuteCommandProperty, binding_MenuExecuteCommand);
            }

            this.languageService = App.ContainerProvider.Resolve<ILanguageService>();
            this.mainThreadSyncContext = App.ContainerProvider.Resolve<IMainThreadSyncContext>();
            this.loginService = App.ContainerProvider.Resolve<ILoginService>();

            IEventBus<VpnServiceStateArgs>? eventBusVpnServiceState = App.ContainerProvider.Resolve<IEventBus<VpnServiceStateArgs>>();
            if (eventBusVpnServiceState is not null)
            {
                // The channel name matches the one ConnectButton_Click publishes requests on.
                eventBusVpnServiceState.Subscribe("VpnService", this.OnVpnServiceStateChanged);
            }
        }

        private void OnVpnServiceStateChanged(string s, VpnServiceStateArgs args)
        {
            // The state is stored at once on the calling thread, while the window check is posted
            // to the main thread.
            this.vpnServiceState = args.State;
            if (this.mainThreadSyncContext is not null)
            {
                this.mainThreadSyncContext.Post(() =>
                {
                    // While minimized, the tray icon is rebuilt so that its menu reflects the new
                    // state; a visible window is left alone.
                    if (this.WindowState == WindowState.Minimized)
                    {
                        this.ShowNotifyIcon();
                    }
                });
            }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);

            if (this.WindowState == WindowState.Minimized)
            {
                ShowNotifyIcon();
            }
        }

        private void ShowNotifyIcon()
        {
            // Releasing first leaves notifyIcon null, so a new icon and menu are always created
            // from the current state instead of reusing a menu built for an older state.
            this.ReleaseNotifyIcon();

            if (this.notifyIcon is null)
            {
                this.notifyIcon = this.InitialNotifyIcon();
            }

            this.notifyIcon.Visible = true;
            // With the window hidden and off the taskbar, the tray icon is the only way back.
            this.ShowInTaskbar = false;
            this.Hide();
        }

        private DForms.NotifyIcon InitialNotifyIcon()
        {
            DForms.NotifyIcon newNotifyIcon = new DForms.NotifyIcon();
            using (Stream iconStream = Application.GetResourceStream(new Uri("Resource/Icon.ico", UriKind.Relative)).Stream)
                newNotifyIcon.Icon = new DDraw.Icon(iconStream);
            newNotifyIcon.Text = "EvriRa";
            newNotifyIcon.MouseClick += NotifyIcon_MouseClick;

            if (this.loginService is not null)
            {
                // The menu is built once here from the state at this moment; it is not updated
                // later unless the icon is rebuilt. If loginService did not resolve, the icon has
                // no context menu.
                newNotifyIcon.ContextMenuStrip = InitialContextMenu(this.loginService, this.vpnServiceState);
            }

            return newNotifyIcon;
        }

        private void NotifyIcon_MouseClick(object? sender, DForms.MouseEventArgs e)
        {
            // Right clicks are left to the context menu; left, middle and any other button restore
            // the window.
            if (e.Button == DForms.MouseButtons.Right)
            {
                return;
            }

            this.ShowWindow(this, new EventArgs());
        }

        private DForms.ContextMenuStrip InitialContextMenu(ILoginService loginService, StateEnum vpnServiceState)
        {
            DForms.ContextMenuStrip contextMenuStrip = new DForms.ContextMenuStrip();
            if (loginService.IsLogined)
            {
                // Only Close, the connected state, offers Disconnect; every other state, including
                // connecting ones, offers Connect, while the click handler decides the actual action.
                if (vpnServiceState == StateEnum.Close)
                {
                    contextMenuStrip.Items.Add("Disconnect").Click += ConnectButton_Click;
                }
                else
                {
                    contextMenuStrip.Items.Add("Connect").Click += ConnectButton_Click;
                }
            }
            else
            {
                // When logged out, the only entry restores the window so the user can sign in.
                contextMenuStrip.Items.Add("Login").Click += this.ShowWindow;
            }

            return contextMenuStrip;
        }

        private void ConnectButton_Click(object? sender, EventArgs e)
        {
            IEventBus<VpnServiceFunctionArgs>? eventBusVpnServiceFunction = App.ContainerProvider.Resolve<IEventBus<VpnServiceFunctionArgs>>();
            if (eventBusVpnServiceFunction is not null)
            {
                // Disconnect, NetworkError, SystemExcept and UnknowError request a connect; every
                // other state, including transitional ones, requests a disconnect.
                if (this.vpnServiceState == StateEnum.Disconnect || this.vpnServiceState == StateEnum.NetworkError || this.vpnServiceState == StateEnum.SystemExcept || this.vpnServiceState == StateEnum.UnknowError)
                {
                    eventBusVpnServiceFunction.Publish("VpnService", new VpnServiceFunctionArgs(FunctionEnum.Connect));
                }
                else
                {
                    eventBusVpnServiceFunction.Publish("VpnService", new VpnServiceFunctionArgs(FunctionEnum.Disconnect));
                }
            }
        }

        private void ShowWindow(object? sender, EventArgs e)
        {
            this.ShowWindow();
        }

        public void ShowWindow()
        {
            // The tray icon is removed before the window shows, so the window and the icon never
            // appear together.
            this.ReleaseNotifyIcon();

            if (this.IsVisible is false)
            {
                this.ShowInTaskbar = true;
                this.Show();
                // Normal is set after Show because a window hidden while minimized would otherwise
                // reappear minimized.
                this.WindowState = WindowState.Normal;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closing hides the window and removes the tray icon so it does not linger in the
            // notification area, then shuts down the application.
            this.Hide();
            this.ReleaseNotifyIcon();

            Application.Current.Shutdown();
        }

        private void ReleaseNotifyIcon()
        {
            if (this.notifyIcon is not null)
            {
                // Every part is disposed and the field set to null, so a second call does nothing
                // and ShowNotifyIcon always sees no icon.
                this.notifyIcon.Visible = false;
                this.notifyIcon.ContextMenuStrip?.Dispose();
                this.notifyIcon.Icon?.Dispose();
                this.notifyIcon.Dispose();
                this.notifyIcon = null;
            }
        }
    }
}
