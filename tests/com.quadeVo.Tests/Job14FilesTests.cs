using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace com.quadeVo.Tests
{
    public class Job14FilesTests
    {
        // An 8x8 red PNG and a one-page PDF, as a phone's gallery and files hold them.
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC";
        const string Pdf = "%PDF-1.4\n1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n2 0 obj\n<< /Type /Pages /Kids [3 0 R] /Count 1 >>\nendobj\n"
            + "3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] >>\nendobj\nxref\n0 4\n0000000000 65535 f \n0000000009 00000 n \n"
            + "0000000058 00000 n \n0000000115 00000 n \ntrailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n186\n%%EOF\n";

        [Fact]
        public void APdfAndAPictureAttachedToAnExpenseAreListedAndOpen_AReportExportsAsCsv()
        {
            var files = AppRun.NewDirectory();
            var pdf = Path.Combine(files, "bill.pdf");
            var png = Path.Combine(files, "receipt.png");
            File.WriteAllText(pdf, Pdf, Encoding.ASCII);
            File.WriteAllBytes(png, Convert.FromBase64String(Png));
            var run = new AppRun();

            run.Run(
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                // A new expense, from the floating button's sheet; its attached files.
                "tap fabMenu",
                "tap layBottomOptionAddInvoice",
                "answer alerteSeen.cancel",
                "tap ux_understood_button",
                "tap layoutAttachedFiles",
                "tap btnAddNewAttachedFile",
                "tap album",
                "file " + pdf,
                "tap attached.button.title",
                "tap btnAddNewAttachedFile",
                "tap album",
                "file " + png,
                "tap save",
                "tap bill.pdf",
                "tap receipt.png",
                "back",
                "back",
                // A report, exported in the server's format and mailed.
                "tap main.menu.missions",
                "tap appBar.list.add",
                "tap ux_understood_button",
                "type novo_tarefa_nomeTextView Trip",
                "tap appBar.list.add",
                "tap additem.appbar.exportMission",
                "tap CSV",
                "tap sendBottomButton");

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("screen: com.quadevo.bratera.PdfViewerActivity", run.Screens);
            var attached = run.Output.Substring(run.Output.IndexOf("> tap save"));
            attached = attached.Substring(0, attached.IndexOf("> tap bill.pdf"));
            Assert.Contains("row: bill.pdf", attached);
            Assert.Contains("row: receipt.png", attached);
            Assert.Contains("opened outside the app: view application/pdf", run.Output);
            Assert.Contains("opened outside the app: view image/png", run.Output);

            Assert.Contains("screen: QuadeVo.FormatSelectorActivity showing XamlForms.FormatSelectorPage", run.Screens);
            Assert.Contains("row: CSV", run.Output);
            Assert.Contains("opened outside the app: send message/rfc822", run.Output);
            var exported = Directory.GetFiles(run.DataDirectory, "*.csv", SearchOption.AllDirectories).Single();
            Assert.StartsWith("Date;Name;Category;Amount", File.ReadAllText(exported));
        }
    }
}
