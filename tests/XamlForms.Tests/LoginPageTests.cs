using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Service.Client;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xunit;

namespace XamlForms.Tests
{
    /// <summary>
    /// The login page built by App.GetLoginPage on a ViewModel made as the launcher makes it (an
    /// AppContainer, a server client, a device), here with a recording client, device and dialogs.
    /// </summary>
    [Collection("Forms")]
    public class LoginPageTests : IDisposable
    {
        private readonly Recorder<IBrateraBaseClient> client;
        private readonly Recorder<IUserDialogs> dialogs;
        private readonly IUserDialogs screenlessDialogs = UserDialogs.Instance;
        private readonly LoginPage page;

        public LoginPageTests()
        {
            FormsHost.Init();
            var service = Recorder<IBrateraBaseClient>.Create(out client);
            var device = Recorder<IDevice>.Create(out _);
            new ViewModel(new AppContainer(), service, null, device, null);
            UserDialogs.Instance = Recorder<IUserDialogs>.Create(out dialogs);
            page = App.GetLoginPage((mail, ssoSettings, serviceUrl) => Task.CompletedTask, null, false, null, null, false);
        }

        public void Dispose()
        {
            UserDialogs.Instance = screenlessDialogs;
        }

        private bool IsLoginRequest((string Name, object[] Args) call) => call.Args.FirstOrDefault() is string url && url.StartsWith("login/", StringComparison.Ordinal);

        [Fact]
        public async Task An_empty_email_is_refused_with_the_page_message()
        {
            page.FindByName<LoginEntry>("UserLogin").Text = string.Empty;
            page.FindByName<PasswordEntry>("UserPassword").Text = "Secret1!";
            Assert.False(page.FindByName<PasswordEntry>("UserPassword").IsEnabled);

            page.FindByName<RoundedButton>("btnLogin").SendClicked();

            Assert.True(await dialogs.WaitFor(call => call.Name == nameof(IUserDialogs.Alert) && call.Args[0] is AlertConfig));
            var alert = (AlertConfig)dialogs.Snapshot().Last(call => call.Name == nameof(IUserDialogs.Alert)).Args[0];
            Assert.Equal(ViewModel.Current.Localization.GetLocalizedString("exception.login.credentials"), alert.Message);
            Assert.DoesNotContain(client.Snapshot(), IsLoginRequest);
        }

        [Fact]
        public async Task A_filled_form_logs_in_through_the_ViewModel()
        {
            page.FindByName<LoginEntry>("UserLogin").Text = "jane.doe@company.example";
            page.FindByName<PasswordEntry>("UserPassword").Text = "Secret1!";
            Assert.True(page.FindByName<PasswordEntry>("UserPassword").IsEnabled);

            page.FindByName<RoundedButton>("btnLogin").SendClicked();

            Assert.True(await client.WaitFor(call => IsLoginRequest(call) && ((string)call.Args[0]).Contains("login=jane.doe%40company.example", StringComparison.Ordinal)));
        }
    }
}
