using EvriRa.Enum;
using EvriRa.Model;
using EvriRa.ViewModels;
using nthLink.Header.Interface;
using System.Xml.Serialization;
using Xunit;

namespace EvriRa.Tests;

public class ShellTests
{
    [Fact]
    public async Task DialogBoxAnswersWithTheButtonPressed()
    {
        var dialogBox = new DialogBox();

        // The task stays open while the dialog is shown. Confirm completes it with true and closes
        // the dialog.
        Task<bool> confirmed = dialogBox.ShowConfirmationDialog(DialogLocationEnum.AppCenter, "t", "m", "ok", "cancel");
        Assert.True(dialogBox.IsOpen);
        dialogBox.ConfirmCommand.Execute(null);
        Assert.True(await confirmed);
        Assert.False(dialogBox.IsOpen);

        Task<bool> cancelled = dialogBox.ShowConfirmationDialog(DialogLocationEnum.MainContentCenter, "t", "m", "ok", "cancel");
        dialogBox.CancelCommand.Execute(null);
        // Cancel completes it with false.
        Assert.False(await cancelled);

        // A one-button dialog, here with an empty title, completes only when Confirm is pressed.
        Task shown = dialogBox.ShowDialog(DialogLocationEnum.AppCenter, string.Empty, "m", "ok");
        Assert.False(shown.IsCompleted);
        dialogBox.ConfirmCommand.Execute(null);
        await shown;
    }

    /// <summary>
    /// Returns the template for the key app_version and every other key unchanged, with AppVersion
    /// fixed at 1.2.3.
    /// </summary>
    private sealed class Texts : ILanguageService, IClientInfo
    {
        private readonly string appVersion;
        public Texts(string appVersion) => this.appVersion = appVersion;
        public Version AppVersion { get; } = new Version(1, 2, 3);
        public string GetString(string stringKey) => stringKey == "app_version" ? appVersion : stringKey;
    }

    /// <summary>
    /// A %s in the template is replaced by the version, and an empty template falls back to "V", a
    /// space and the version.
    /// </summary>
    [Theory]
    [InlineData("Version %s", "Version 1.2.3")]
    [InlineData("", "V 1.2.3")]
    public void AboutPagePutsTheVersionIntoItsTemplate(string template, string expected)
    {
        var texts = new Texts(template);
        var viewModel = new AboutPageViewModel(texts, texts);
        Assert.Equal(expected, viewModel.VersionString);
        // The about text starts with the b piece of index 0, then the text piece of index 0, on
        // separate lines; here they show as keys.
        Assert.StartsWith("about_description_b_0" + Environment.NewLine + "about_description_0", viewModel.AboutString);
    }

    [Fact]
    public void MenuShowsTheChosenPage()
    {
        var viewModel = new Services().Resolve<MainWindowViewModel>();
        Assert.Equal(MenuExecuteEnum.Home, viewModel.Menu);
        viewModel.MenuExecuteCommand.Execute(MenuExecuteEnum.About);
        Assert.Equal(MenuExecuteEnum.About, viewModel.Menu);
        viewModel.MenuExecuteCommand.Execute(MenuExecuteEnum.MyAccount);
        Assert.Equal(MenuExecuteEnum.MyAccount, viewModel.Menu);
    }

    [Fact]
    public void LanguageFileGivesTheAboutAndDisclaimerPieces()
    {
        using Stream stream = typeof(LanguageResources).Assembly.GetManifestResourceStream("EvriRa.Language.en-us_strings.xml")!;
        // Single throws if either entry name is missing or appears twice.
        var resources = (LanguageResources)new XmlSerializer(typeof(LanguageResources)).Deserialize(stream)!;

        LanguageString about = resources.String!.Single(s => s.name == "about_description");
        // About holds four text and four b pieces; the disclaimer holds one text and two b pieces.
        Assert.Equal(4, about.Text!.Length);
        Assert.Equal(4, about.b!.Length);
        Assert.Equal("What EvriRa is", about.b[0]);
        LanguageString disclaimer = resources.String!.Single(s => s.name == "disclaimer");
        Assert.Single(disclaimer.Text!);
        Assert.Equal(2, disclaimer.b!.Length);
    }
}
