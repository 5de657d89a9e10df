/*
 * Runs password recovery over two app starts that share data and server directories. The first
 * start asks for a reset mail for an unknown address, then for a known one. The second signs in
 * with the temporary password taken from the server's mail log, sets a new password, and signs in
 * again with it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace com.quadeVo.Tests
{
    public class PasswordTests
    {
        [Fact]
        public void AForgottenPasswordIsMailedThenResetAtTheTemporaryLogin()
        {
            var run = new AppRun();

            // The unknown address comes first, so its refusal is seen before a valid request is
            // sent.
            run.Run(
                "tap lblSigninAction",
                "tap lblForgetPasswordAction",
                "type UserMailToSend nobody@acme.example",
                "tap btnRecoverPassword",
                "answer Ok",
                "type UserMailToSend ann@acme.example",
                "tap btnRecoverPassword",
                "answer Ok");

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("alert: No account uses this e-mail address. [Ok]", run.Output);
            Assert.Contains("alert: login.form.passwordSent [Ok]", run.Output);
            Assert.Equal("screen: com.quadeVo.LoginActivity showing XamlForms.LoginPage", run.Screens[^1]);
            // The temporary password is the run of non-space characters after the mail text;
            // NotEmpty fails early if the mail line was not printed.
            var temporaryPassword = Regex.Match(run.Output, @"server: mail to ann@acme\.example: your temporary password is (\S+)").Groups[1].Value;
            Assert.NotEmpty(temporaryPassword);

            // The mail is read, then the app is started again on the same phone.
            var reset = new AppRun(run.DataDirectory, run.ServerDirectory);
            // The first confirmation differs from the new password, which gives the mismatch case;
            // the second one matches.
            reset.Run(
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword " + temporaryPassword,
                "tap btnLogin",
                "type userResetPassword New-Secret-2025",
                "type confirmResetPassword New-Secret-2024",
                "tap btnResetPassword",
                "type confirmResetPassword New-Secret-2025",
                "tap btnResetPassword",
                "tap btnBackToLogin",
                "type UserLogin ann@acme.example",
                "type UserPassword New-Secret-2025",
                "tap btnLogin");

            Assert.Equal(0, reset.ExitCode);
            // A mismatch leaves the button disabled under the page's own message; the match resets, back to login,
            // where the new password opens the main screen.
            Assert.Contains("label: resetPassword.error.confirmPassword", reset.Output);
            Assert.Contains("btnResetPassword is disabled", reset.Output);
            Assert.Equal(new[]
            {
                "screen: com.quadevo.bratera.ResetPasswordActivity showing XamlForms.Pages.ResetPasswordPage",
                "screen: com.quadevo.bratera.ResetPasswordNotAllowedActivity showing XamlForms.Pages.ResetPasswordNotAllowedPage",
                "screen: com.quadeVo.LoginActivity showing XamlForms.LoginPage",
                "screen: com.quadeVo.Fragments.SlidingMenuActivity"
            }, reset.Screens.SkipWhile(s => !s.Contains("ResetPasswordActivity")).Distinct().Take(4));
        }
    }
}
