using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Device;
using Bratera.Service.Client;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xunit;

namespace XamlForms.Tests
{
    /// <summary>
    /// The login page built by App.GetLoginPage on a ViewModel made as the launcher makes it (an
    /// AppContainer, a server client, a device), here with a recording client and device.
    /// </summary>
    [Collection("Forms")]
    public class LoginPageTests
    {
        private readonly Recorder<IBrateraBaseClient> client;

        public LoginPageTests()
        {
            FormsHost.Init();
            var service = Recorder<IBrateraBaseClient>.Create(out client);
            var device = Recorder<IDevice>.Create(out _);
            new ViewModel(new AppContainer(), service, null, device, null);
        }

        [Fact]
        public void An_empty_email_keeps_the_password_locked()
        {
            Assert.NotNull(ViewModel.Current);
            var page = App.GetLoginPage((mail, ssoSettings, serviceUrl) => Task.CompletedTask, null, false, null, null, false);
            var userLogin = page.FindByName<LoginEntry>("UserLogin");
            var userPassword = page.FindByName<PasswordEntry>("UserPassword");

            userLogin.Text = "jane.doe@company.example";
            Assert.True(userPassword.IsEnabled);

            userLogin.Text = string.Empty;
            Assert.False(userPassword.IsEnabled);
        }

        [Fact]
        public async Task A_filled_form_logs_in_through_the_ViewModel()
        {
            var page = App.GetLoginPage((mail, ssoSettings, serviceUrl) => Task.CompletedTask, null, false, null, null, false);
            page.FindByName<LoginEntry>("UserLogin").Text = "jane.doe@company.example";
            page.FindByName<PasswordEntry>("UserPassword").Text = "Secret1!";

            page.FindByName<RoundedButton>("btnLogin").SendClicked();

            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!client.Snapshot().Any(call => call.Contains("Login", StringComparison.OrdinalIgnoreCase)) && DateTime.UtcNow < deadline)
                await Task.Delay(50);
            Assert.Contains(client.Snapshot(), call => call.Contains("Login", StringComparison.OrdinalIgnoreCase));
        }
    }
}
