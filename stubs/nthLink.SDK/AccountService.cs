// Stand-in for the nthLink SDK's account server, which cannot be had here: a plain in-memory
// account store behind ILoginService and ISignUpService. There is no mail server, so each
// verification code it "sends" is written through ILogger (log.txt in the SDK's data folder).
using System.ComponentModel;
using System.Security.Cryptography;
using nthLink.Header.Enum;
using nthLink.Header.Interface;
using nthLink.Header.Struct;

namespace nthLink.SDK
{
    internal sealed class AccountService : ILoginService, ISignUpService, IDataPersistence
    {
        private sealed class Account
        {
            public string Password = string.Empty;
            public bool IsActive;
            public string Code = string.Empty;
        }

        private readonly Dictionary<string, Account> accounts = new(StringComparer.OrdinalIgnoreCase);
        private readonly ILogger logger;
        private readonly string cacheFile = Path.Combine(Entry.DataFolder, "account.txt");
        private string? signedInEmail;

        /// <summary>
        /// An account saved by ExecuteCache at the last exit is signed in again.
        /// </summary>
        public AccountService(ILogger logger)
        {
            this.logger = logger;
            if (File.Exists(cacheFile) && File.ReadAllLines(cacheFile) is [var email, var password])
            {
                accounts[email] = new Account { Password = password, IsActive = true };
                signedInEmail = email;
            }
        }

        public event EventHandler<AccountEventArgs>? AccountStateChanged;
        public event PropertyChangedEventHandler? PropertyChanged;

        public bool IsLogined => signedInEmail is not null;

        public int VerificationCodeCount => 6;

        public Task SignUp(string email, string password)
        {
            bool ok = !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password)
                && !(accounts.TryGetValue(email, out var existing) && existing.IsActive);
            if (ok)
                accounts[email] = new Account { Password = password, Code = SendCode(email) };
            return Raise(AccountActionEnum.SignUp, ok);
        }

        public Task ActiveAccount(string code)
        {
            Account? account = accounts.Values.FirstOrDefault(a => !a.IsActive && a.Code.Length > 0 && a.Code == code);
            if (account is not null)
            {
                account.IsActive = true;
                account.Code = string.Empty;
            }
            return Raise(AccountActionEnum.ActiveAccount, account is not null);
        }

        public Task Login(string email, string password)
        {
            bool ok = accounts.TryGetValue(email, out var account) && account.IsActive && account.Password == password;
            if (ok)
                SetSignedIn(email);
            return Raise(AccountActionEnum.Login, ok);
        }

        public Task Logout()
        {
            bool ok = IsLogined;
            SetSignedIn(null);
            return Raise(AccountActionEnum.Logout, ok);
        }

        public Task ForgetPassword(string email)
        {
            bool ok = accounts.TryGetValue(email, out var account) && account.IsActive;
            if (ok)
                account!.Code = SendCode(email);
            return Raise(AccountActionEnum.ForgetPassword, ok);
        }

        public Task ResendForgetPasswordCode(string email)
        {
            return ForgetPassword(email);
        }

        public Task VerificationForgetPasswordCode(string email, string code, string password)
        {
            return Raise(AccountActionEnum.VerificationForgetPasswordCode,
                accounts.TryGetValue(email, out var account) && SetPassword(account, code, password));
        }

        public Task GetPasswordAccessCode()
        {
            if (signedInEmail is not null)
                accounts[signedInEmail].Code = SendCode(signedInEmail);
            return Raise(AccountActionEnum.GetPasswordAccessCode, signedInEmail is not null);
        }

        public Task ResetPassword(string code, string password)
        {
            return Raise(AccountActionEnum.ResetPassword,
                signedInEmail is not null && SetPassword(accounts[signedInEmail], code, password));
        }

        /// <summary>
        /// Keeps the signed-in account for the next start; with nobody signed in, none is kept.
        /// </summary>
        public void ExecuteCache()
        {
            if (signedInEmail is null)
            {
                File.Delete(cacheFile);
                return;
            }
            Directory.CreateDirectory(Entry.DataFolder);
            File.WriteAllLines(cacheFile, new[] { signedInEmail, accounts[signedInEmail].Password });
        }

        private static bool SetPassword(Account account, string code, string password)
        {
            if (!account.IsActive || account.Code.Length == 0 || account.Code != code || string.IsNullOrEmpty(password))
                return false;
            account.Password = password;
            account.Code = string.Empty;
            return true;
        }

        private string SendCode(string email)
        {
            string code = string.Concat(Enumerable.Range(0, VerificationCodeCount).Select(_ => RandomNumberGenerator.GetInt32(10)));
            logger.Info($"Verification code for {email}: {code}");
            return code;
        }

        private void SetSignedIn(string? email)
        {
            signedInEmail = email;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLogined)));
        }

        private Task Raise(AccountActionEnum action, bool isSuccess)
        {
            AccountStateChanged?.Invoke(this, new AccountEventArgs(action, isSuccess));
            return Task.CompletedTask;
        }
    }
}
