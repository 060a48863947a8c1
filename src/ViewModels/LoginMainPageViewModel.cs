/*
 * Keeps track of which menu page is shown. NavigateCommand takes a MenuExecuteEnum parameter and
 * assigns it to Menu, which starts at Home and notifies bindings when it changes. The loading
 * effect and dialog box given to the constructor are exposed unchanged for the view to use.
 */
using EvriRa.Enum;
using EvriRa.Interface;
using nthLink.Header.Interface;
using nthLink.SDK.Model;

namespace EvriRa.ViewModels;

internal class LoginMainPageViewModel : NotifyPropertyChangedBase
{
    private MenuExecuteEnum menu = MenuExecuteEnum.Home;
    public MenuExecuteEnum Menu
    {
        get
        {
            return menu;
        }
        set 
        {
            this.SetProperty(ref menu, value);
        }
    }
    public IRelayCommand NavigateCommand { get; }
    
    public LoginMainPageViewModel(IAppLoadingEffect appLoadingEffect, IDialogBox dialogBox)
    {
        AppLoadingEffect = appLoadingEffect;
        DialogBox = dialogBox;
        NavigateCommand = new RelayCommand<MenuExecuteEnum>(OnNavigateCommandExecute);
    }

    private void OnNavigateCommandExecute(MenuExecuteEnum menu)
    {
        this.Menu = menu;
    }
    public IAppLoadingEffect AppLoadingEffect { get; }
    public IDialogBox DialogBox { get; }

}
