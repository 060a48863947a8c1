/*
 * Shows the home page bound to a view model resolved from the container, and watches that model's
 * State property. When State becomes UnknowError, it opens a confirmation dialog on the UI thread.
 * If the dialog returns false, it navigates to the Feedback menu. The dialog box and language
 * service are resolved anew for each event, and if either one fails to resolve, the dialog is
 * silently skipped.
 */
using EvriRa.CustomControl;
using EvriRa.Enum;
using EvriRa.Interface;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using nthLink.SDK.Extension;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EvriRa.Views
{
    /// <summary>
    /// HomePage.xaml 的互動邏輯
    /// </summary>
    public partial class HomePage : PageUserControl
    {
        public HomePage()
        {
            InitializeComponent();
            // The view model is assigned to DataContext before subscribing, so the handler below
            // reads the same instance back through DataContext.
            this.DataContext = App.ContainerProvider.Resolve<HomePageViewModel>();

            HomePageViewModel? viewModel = this.DataContext as HomePageViewModel;
            if (viewModel is not null)
            {
                viewModel.PropertyChanged += HomePageViewModel_PropertyChanged;
            }
        }

        private void HomePageViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HomePageViewModel.State))
            {
                // PropertyChanged can be raised from any thread, so the dialog work is marshalled
                // through the Dispatcher. Because the lambda is async, Invoke returns once it
                // reaches the dialog await, and the result is handled later on the UI thread.
                Dispatcher.Invoke(async () =>
                {
                    HomePageViewModel? viewModel = this.DataContext as HomePageViewModel;
                    if (viewModel is not null)
                    {
                        // 若接收到錯誤代碼為UnknowError，則顯示對話框提醒使用者此為VPN無法預期的錯誤，並引導給Feedback
                        if (viewModel.State == StateEnum.UnknowError)
                        {
                            IDialogBox? dialogBox = App.ContainerProvider.Resolve<IDialogBox>();
                            if (dialogBox is not null)
                            {
                                ILanguageService? languageService = App.ContainerProvider.Resolve<ILanguageService>();
                                if (languageService is not null)
                                {
                                    bool okChosen = await dialogBox.ShowConfirmationDialog(DialogLocationEnum.AppCenter, string.Empty, languageService.GetString("error_others"), languageService.GetString("ok"), languageService.GetString("feedback"));

                                    // The handler treats a false result from the dialog as the
                                    // feedback choice. Only that case navigates away; any other
                                    // result leaves the page as it is.
                                    if (okChosen is false)
                                    {
                                        NavigateTo(MenuExecuteEnum.Feedback);
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }

        protected override void ClearData()
        {
            
        }
    }
}
