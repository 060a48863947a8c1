/*
 * Drives the account flows of the sign-in, sign-up, forgotten-password, reset-password and
 * sign-out view models through the container that Services builds, and checks the login service's
 * state and the events it raises. xUnit makes a new instance of the class for each test, so each
 * test gets its own container and event list. Verification codes come from the logger: each flow
 * that sends a code is followed by a read of Services.LastCode. The last test instead checks that
 * the policy agreement is announced once and kept in the register.
 */
using EvriRa.Enum;
using EvriRa.Interface;
using EvriRa.Model;
using EvriRa.ViewModels;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;
using Xunit;

namespace EvriRa.Tests;

public class AccountTests
{
    private readonly Services services = new();
    /// <summary>
    /// Every AccountStateChanged of the login service, in arrival order; events[^1] is the outcome
    /// of the latest account call, sign-up and activation included.
    /// </summary>
    private readonly List<AccountEventArgs> events = new();
    private readonly ILoginService loginService;

    public AccountTests()
    {
        loginService = services.Resolve<ILoginService>();
        loginService.AccountStateChanged += (_, e) => events.Add(e);
    }

    private async Task AddAccount(string email, string password)
    {
        ISignUpService signUpService = services.Resolve<ISignUpService>();
        await signUpService.SignUp(email, password);
        // LastCode is the last six characters of the newest log message, so activation must come
        // straight after SignUp, before anything else writes to the log.
        await signUpService.ActiveAccount(services.LastCode);
    }

    /// <summary>
    /// Signs in through a fresh LoginPageViewModel, with the password as the command parameter. It
    /// reads IsLogined right after Execute, so it counts on the sign-in finishing before Execute
    /// returns.
    /// </summary>
    private bool SignsIn(string email, string password)
    {
        var viewModel = services.Resolve<LoginPageViewModel>();
        viewModel.Email = email;
        viewModel.LoginCommand.Execute(password);
        return loginService.IsLogined;
    }

    [Fact]
    public async Task SignInNeedsTheEmailAndTheRightPassword()
    {
        await AddAccount("ann@example.com", "secret");
        var viewModel = services.Resolve<LoginPageViewModel>();
        int changes = 0;
        viewModel.LoginCommand.CanExecuteChanged += (_, _) => changes++;
        // With no Email set, the command is disabled whatever password is passed.
        Assert.False(viewModel.LoginCommand.CanExecute("secret"));

        viewModel.Email = "ann@example.com";
        // Setting Email raises CanExecuteChanged exactly once.
        Assert.Equal(1, changes);
        viewModel.LoginCommand.Execute("wrong");
        Assert.False(loginService.IsLogined);
        // A wrong password leaves the account signed out and still raises an event, a failed one.
        Assert.False(events[^1].IsSuccess);

        bool notified = false;
        // Subscribed only now, so it sees just the notifications of the successful sign-in.
        loginService.PropertyChanged += (_, e) => notified |= e.PropertyName == nameof(ILoginService.IsLogined);
        viewModel.LoginCommand.Execute("secret");
        Assert.True(loginService.IsLogined);
        Assert.True(notified);
        Assert.Equal(AccountActionEnum.Login, events[^1].AccountAction);
        Assert.True(events[^1].IsSuccess);
    }

    [Fact]
    public void SignUpThenActivationWithTheLoggedCodeLetsTheAccountSignIn()
    {
        var viewModel = services.Resolve<SignUpPageViewModel>();
        // Sign-up also stays disabled until an Email is set; the password travels as the command
        // parameter.
        Assert.False(viewModel.SignUpCommand.CanExecute("secret"));
        viewModel.Email = "bob@example.com";
        viewModel.SignUpCommand.Execute("secret");
        Assert.Equal(AccountActionEnum.SignUp, events[^1].AccountAction);
        // An account that is signed up but not yet activated cannot sign in.
        Assert.False(SignsIn("bob@example.com", "secret"));

        viewModel.VerificationCode = "12345";
        // A five-digit code keeps the activation command disabled.
        Assert.False(viewModel.ActiveAccountCommand.CanExecute(null));
        viewModel.VerificationCode = services.LastCode;
        viewModel.ActiveAccountCommand.Execute(null);
        Assert.Equal(AccountActionEnum.ActiveAccount, events[^1].AccountAction);
        Assert.True(events[^1].IsSuccess);
        Assert.True(SignsIn("bob@example.com", "secret"));
    }

    [Fact]
    public async Task ForgottenPasswordIsReplacedWithTheMailedCode()
    {
        await AddAccount("dan@example.com", "old");
        var viewModel = services.Resolve<ForgetPasswordPageViewModel>();
        bool sendEnabled = false;
        // Keeps CanExecute as of the latest CanExecuteChanged, which is what a bound button would
        // show.
        viewModel.ForgetPasswordCommand.CanExecuteChanged += (_, _) => sendEnabled = viewModel.ForgetPasswordCommand.CanExecute(null);

        viewModel.Email = "nobody@example.com";
        viewModel.ForgetPasswordCommand.Execute(null);
        // An unknown address is refused by clearing Email, which also disables the send command
        // again.
        Assert.Equal(string.Empty, viewModel.Email);
        Assert.False(sendEnabled);

        viewModel.Email = "dan@example.com";
        Assert.True(sendEnabled);
        viewModel.ForgetPasswordCommand.Execute(null);
        // The new password is the parameter; the command stays disabled until a verification code
        // is set.
        Assert.False(viewModel.VerificationCodeCommand.CanExecute("new"));
        viewModel.VerificationCode = services.LastCode;
        Assert.True(viewModel.VerificationCodeCommand.CanExecute("new"));
        viewModel.VerificationCodeCommand.Execute("new");
        Assert.Equal(AccountActionEnum.VerificationForgetPasswordCode, events[^1].AccountAction);
        Assert.True(events[^1].IsSuccess);

        // This failed sign-in leaves the account signed out, so the next check depends on the new
        // password alone.
        Assert.False(SignsIn("dan@example.com", "old"));
        Assert.True(SignsIn("dan@example.com", "new"));
    }

    [Fact]
    public async Task ResetPasswordSetsTheSignedInAccountsPassword()
    {
        await AddAccount("eve@example.com", "old");
        Assert.True(SignsIn("eve@example.com", "old"));
        // Requests an access code for the signed-in account; the code reaches the log, where
        // LastCode reads it.
        await loginService.GetPasswordAccessCode();
        Assert.Equal(AccountActionEnum.GetPasswordAccessCode, events[^1].AccountAction);
        Assert.True(events[^1].IsSuccess);

        var viewModel = services.Resolve<ResetPasswordPageViewModel>();
        viewModel.VerificationCode = services.LastCode;
        // An empty new password keeps Submit disabled even with the code set.
        Assert.False(viewModel.SubmitCommand.CanExecute(string.Empty));
        viewModel.SubmitCommand.Execute("new");
        Assert.Equal(AccountActionEnum.ResetPassword, events[^1].AccountAction);
        Assert.True(events[^1].IsSuccess);

        // SignsIn reads only IsLogined, which the sign-in above left true, so signing out first
        // makes both checks depend on the passwords.
        await loginService.Logout();
        Assert.False(SignsIn("eve@example.com", "old"));
        Assert.True(SignsIn("eve@example.com", "new"));
    }

    [Fact]
    public async Task SignOutFollowsTheConfirmation()
    {
        await AddAccount("fay@example.com", "secret");
        Assert.True(SignsIn("fay@example.com", "secret"));
        var viewModel = services.Resolve<MainWindowViewModel>();
        // The cast holds because Services registers a DialogBox instance for IDialogBox, the same
        // one the view model opens.
        var dialogBox = (DialogBox)services.Resolve<IDialogBox>();

        // Choosing LogOut only opens the confirmation. Message is the bare key because the test
        // language service returns keys unchanged.
        viewModel.MenuExecuteCommand.Execute(MenuExecuteEnum.LogOut);
        Assert.True(dialogBox.IsOpen);
        Assert.Equal("logout_hint", dialogBox.Message);
        dialogBox.CancelCommand.Execute(null);
        Assert.True(loginService.IsLogined);

        viewModel.MenuExecuteCommand.Execute(MenuExecuteEnum.LogOut);
        // Checked with no await, so the sign-out that follows Confirm completes before Execute
        // returns.
        dialogBox.ConfirmCommand.Execute(null);
        Assert.False(loginService.IsLogined);
        Assert.Equal(AccountActionEnum.Logout, events[^1].AccountAction);
        Assert.True(events[^1].IsSuccess);
        Assert.Equal(MenuExecuteEnum.Home, viewModel.Menu);
    }

    /// <summary>
    /// An in-memory register: a missing key reads as an empty string, and each write is stored,
    /// announced through RegisterChanged and reported as done.
    /// </summary>
    private sealed class Register : IWindowsRegister
    {
        public Dictionary<string, string> Values { get; } = new();
        public event Action<string, string>? RegisterChanged;
        public string GetRegister(string key) => Values.GetValueOrDefault(key, string.Empty);
        public bool SetRegister(string key, string value)
        {
            Values[key] = value;
            RegisterChanged?.Invoke(key, value);
            return true;
        }
    }

    [Fact]
    public void PolicyAgreementIsAnnouncedAndKept()
    {
        var register = new Register();
        var appInfo = new AppInfoImp(register);
        Assert.False(appInfo.IsPolicyAgreed);
        var changed = new List<string?>();
        appInfo.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        // SetPolicyAgreed raises PropertyChanged exactly once, for IsPolicyAgreed only.
        appInfo.SetPolicyAgreed();
        Assert.True(appInfo.IsPolicyAgreed);
        Assert.Equal(new[] { nameof(IAppInfo.IsPolicyAgreed) }, changed);
        // A second AppInfoImp over the same register reads the agreement back, so it lives in the
        // register and not only in the object.
        Assert.True(new AppInfoImp(register).IsPolicyAgreed);
    }
}
