/*
 * Runs sign-up as three app runs that share one server directory. The first run asks for a
 * validation code, and the code is read from the server's mail line in its output. The second run
 * reuses that phone's data, enters the code and walks through the sign-up pages to the main
 * screen. The server state is then checked for the new company, the job title and the signed
 * terms. The third run uses fresh phone data and signs in with the temporary password from the
 * welcome mail. It is forced to choose its own password and then reaches the main screen.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json;
using Xunit;

namespace com.quadeVo.Tests
{
    public class SignupTests
    {
        [Fact]
        public void ANewMailSignsUpToTheMainScreenAndTheAccountSignsInOnAnotherPhone()
        {
            // The privacy link opens in the browser; no mail is refused; the server mails a new address a validation code first; the user reads it, then signs up.
            var asked = new AppRun();
            // The first "tap btnContinueSignup" has no mail typed, which raises the empty-mail
            // alert closed by "answer Ok"; the second tap, with a mail, makes the server mail the
            // code.
            asked.Run("tap lblPrivacy", "back", "tap btnContinueSignup", "answer Ok", "type UserMail zoe@newco.example", "tap btnContinueSignup");
            Assert.Contains("opened outside the app: view https://www.bratera.example/en/privacy-policy", asked.Output);
            Assert.Contains("alert \"error\": message.oneClickSignup.emailAdresse.empty", asked.Output);
            // With no match Groups[1].Value is an empty string, so NotEmpty stops the test here
            // instead of typing an empty code below.
            var code = Regex.Match(asked.Output, @"server: mail to zoe@newco\.example: your validation code is (\d+)").Groups[1].Value;
            Assert.NotEmpty(code);

            // Same phone data and server, so the code mailed in the first run is the one the
            // server checks.
            var signup = new AppRun(asked.DataDirectory, asked.ServerDirectory);
            // The mail is typed again because this run restarts on the sign-up page.
            signup.Run(
                "type UserMail zoe@newco.example",
                "tap btnContinueSignup",
                "answer Ok",
                "type ValidationCode " + code,
                "tap btnContinueSignup",
                "tap lblCountryNotFound",
                "back",
                "pick currencyPicker US Dollar",
                "pick languagePicker Français",
                "pick languagePicker English",
                "type txtCompany Zoe Studio",
                "tap btnSignup",
                "answer signup.oneclick.sucessButton",
                "pick companySizePicker 10-49",
                "pick activityArea signup.page3.positionField3",
                "type position Founder",
                "tap btnSubmit",
                "pick acceptingCheckBox on",
                "tap btnAccept",
                "tap ux_understood_button",
                "tap main.menu.customize",
                "tap btnContact");

            Assert.Equal(0, signup.ExitCode);
            // "Country not found" and, for the new admin, the Customize page's Contact button: the mail app, to support.
            Assert.Contains("opened outside the app: send message/rfc822", signup.Between("> tap lblCountryNotFound", "> back"));
            Assert.Contains("opened outside the app: send message/rfc822", signup.Between("> tap btnContact", "end of input"));
            // Another language keeps the chosen currency.
            Assert.Contains("picker currencyPicker (signup.form.currency): US Dollar", signup.Between("> pick languagePicker Français", "> pick languagePicker English"));
            // SkipWhile drops the screens before the bot validation page, and Distinct removes
            // screens reported again after returning to them. The first five left must be exactly
            // the pages from validation through the terms to the main menu, in this order.
            Assert.Equal(new[]
            {
                "screen: com.quadevo.bratera.OneClickSignup.BotValidationSignupActivity showing XamlForms.BotValidationSignupPage",
                "screen: com.quadevo.bratera.OneClickSignup.OneClickSignupActivity2 showing XamlForms.OneClickSignupPage2",
                "screen: com.quadevo.bratera.OneClickSignup.OneClickSignupActivity3 showing XamlForms.OneClickSignupPage3",
                "screen: com.quadevo.bratera.OneClickSignup.TosActivity showing XamlForms.Pages.TosPage",
                "screen: com.quadeVo.Fragments.SlidingMenuActivity"
            }, signup.Screens.SkipWhile(s => !s.Contains("BotValidation")).Distinct().Take(5));

            // A using declaration keeps the document open until the method ends, so the reads
            // below stay valid.
            using var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(signup.ServerDirectory, "state.json")));
            var account = state.RootElement.GetProperty("Accounts").EnumerateArray().Single(a => a.GetProperty("Mail").GetString() == "zoe@newco.example");
            // The company is found through the account's CompanyId, which fails if the account
            // points at no company or at several.
            var company = state.RootElement.GetProperty("Companies").EnumerateArray().Single(c => c.GetProperty("Id").GetString() == account.GetProperty("CompanyId").GetString());
            Assert.Equal("Zoe Studio", company.GetProperty("Name").GetString());
            Assert.Equal("Founder", account.GetProperty("JobTitle").GetString());
            Assert.True(account.GetProperty("IsTOSSigned").GetBoolean());

            // Another phone: the welcome mail's temporary password, a password of the user's own, then the main screen.
            var temporaryPassword = Regex.Match(signup.Output, @"server: mail to zoe@newco\.example: welcome to Zoe Studio; sign in with the temporary password (\S+)").Groups[1].Value;
            // Only the server is shared: the phone starts with no data, like another device
            // signing in to the same account.
            var other = new AppRun(serverDirectory: signup.ServerDirectory);
            other.Run(
                "tap lblSigninAction",
                "type UserLogin zoe@newco.example",
                "type UserPassword " + temporaryPassword,
                "tap btnLogin",
                "type userResetPassword Zoe-Secret-2025",
                "type confirmResetPassword Zoe-Secret-2025",
                "tap btnResetPassword",
                "tap btnBackToLogin",
                "type UserLogin zoe@newco.example",
                "type UserPassword Zoe-Secret-2025",
                "tap btnLogin");

            Assert.Equal(0, other.ExitCode);
            Assert.Contains("screen: com.quadevo.bratera.ResetPasswordActivity showing XamlForms.Pages.ResetPasswordPage", other.Screens);
            // The remaining screens are counted only from the first screen whose text contains
            // "ResetPasswordNotAllowed"; if none appears the sequence is empty and the main-screen
            // check fails.
            Assert.Contains("screen: com.quadeVo.Fragments.SlidingMenuActivity", other.Screens.SkipWhile(s => !s.Contains("ResetPasswordNotAllowed")));
        }
    }
}
