/*
 * Two end-to-end tests drive the app through AppRun with scripted actions, then check what it
 * printed (screens, rows, toasts, alerts) and what the server kept in state.json and its files
 * folder. The first attaches a PDF and a picture to a new expense, saves it, opens the files again
 * from the server, deletes the PDF and exports the report as CSV. The second edits a seeded server
 * state to give a receipt signature info, then starts a fresh install in another time zone and
 * reads the shown signature time. Output is sliced between "> action" markers with Between, often
 * from an index so a repeated action is matched at the right occurrence.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace com.quadeVo.Tests
{
    public class FilesTests
    {
        // An 8x8 red PNG and a one-page PDF, as a phone's gallery and files hold them.
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC";
        /// <summary>
        /// Written as ASCII, so its byte count equals Encoding.ASCII.GetByteCount(Pdf), which the
        /// assertion on the server's SizeInByte relies on.
        /// </summary>
        const string Pdf = "%PDF-1.4\n1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n2 0 obj\n<< /Type /Pages /Kids [3 0 R] /Count 1 >>\nendobj\n"
            + "3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] >>\nendobj\nxref\n0 4\n0000000000 65535 f \n0000000009 00000 n \n"
            + "0000000058 00000 n \n0000000115 00000 n \ntrailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n186\n%%EOF\n";

        [Fact]
        public void APdfAndAPictureAttachedToAnExpenseAreListedKeptByTheServerOpenedAndDeleted_AReportExportsAsCsv()
        {
            // Source files live in a directory of their own, and the "file" actions hand them to
            // the picker by full path.
            var files = AppRun.NewDirectory();
            var pdf = Path.Combine(files, "bill.pdf");
            var png = Path.Combine(files, "receipt.png");
            File.WriteAllText(pdf, Pdf, Encoding.ASCII);
            // The picture is decoded from base64 to bytes, so the server's stored copy can be
            // compared byte for byte further down.
            File.WriteAllBytes(png, Convert.FromBase64String(Png));
            var run = new AppRun();

            run.Run(
                "tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin",
                "tap ux_understood_button",
                // A report, which the new expense goes in.
                "tap main.menu.missions", "tap appBar.list.add", "tap ux_understood_button",
                "type novo_tarefa_nomeTextView Trip", "tap appBar.list.add", "tap main.menu.invoice",
                // A new expense's attached files: a PDF (previewed before it is attached) and a picture (cropped).
                "tap fabMenu", "tap layBottomOptionAddInvoice", "answer alerteSeen.cancel", "tap ux_understood_button",
                "tap layoutAttachedFiles",
                "tap btnAddNewAttachedFile", "tap album", "file " + pdf, "tap attached.button.title",
                "tap btnAddNewAttachedFile", "tap album", "file " + png, "tap save",
                "back",
                // Saved: its files go to the server; opened again from the list, they come from there.
                "pick spinnerMission Trip", "pick spinnerCategory Transport", "type editTextInvoiceValue 12.50", "tap appBar.list.add",
                "tap France", "tap layoutAttachedFiles", "tap bill.pdf", "back", "tap receipt.png", "back",
                // The first row's delete icon: confirmed, the server drops the PDF.
                "tap ic_delete_attached", "answer Ok", "answer Ok",
                "back", "back",
                // The report that holds the expense, exported in the server's format and mailed.
                "tap main.menu.missions", "tap additem.appbar.exportMission", "tap CSV", "tap sendBottomButton");

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("screen: com.quadevo.bratera.PdfViewerActivity", run.Screens);
            // "> tap save" occurs once, so this slice is the device-side list of both files before
            // the expense is saved.
            var onTheDevice = run.Between("> tap save", "> back");
            Assert.Contains("row: bill.pdf", onTheDevice);
            Assert.Contains("row: receipt.png", onTheDevice);
            Assert.Contains("toast: invoice.create.notification", run.Output);

            // The server got both files as they were, and holds the picture only once the PDF is deleted.
            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json"))))
            {
                // Only attached-file items, keyed by their Name; ToDictionary throws if the server
                // holds two files of the same name.
                var held = state.RootElement.GetProperty("Items").EnumerateArray()
                    .Where(i => i.GetProperty("Kind").GetString() == "AttachedFile")
                    .ToDictionary(i => i.GetProperty("Data").GetProperty("Name").GetString());
                // Keys are sorted because nothing here fixes the order of items in the state.
                Assert.Equal(new[] { "bill.pdf", "receipt.png" }, held.Keys.OrderBy(k => k));
                // The deleted PDF stays in the state, flagged Deleted, rather than being removed.
                Assert.True(held["bill.pdf"].GetProperty("Deleted").GetBoolean());
                Assert.Equal(Encoding.ASCII.GetByteCount(Pdf), held["bill.pdf"].GetProperty("Data").GetProperty("SizeInByte").GetInt64());
                Assert.False(held["receipt.png"].GetProperty("Deleted").GetBoolean());
                // The server keeps content under files/file-{Id}, where Id is the item's own Id.
                Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(Path.Combine(run.ServerDirectory, "files", "file-" + held["receipt.png"].GetProperty("Id").GetString())));
            }

            // Starting from "> tap France" skips the first "> tap layoutAttachedFiles", which
            // opened the files before saving, so this slice shows them as loaded from the server.
            var fromTheServer = run.Between("> tap layoutAttachedFiles", "> tap ic_delete_attached", run.Output.IndexOf("> tap France", StringComparison.Ordinal));
            Assert.Contains("row: bill.pdf", fromTheServer);
            Assert.Contains("row: receipt.png", fromTheServer);
            Assert.Contains("opened outside the app: view application/pdf", fromTheServer);
            Assert.Contains("opened outside the app: view image/png", fromTheServer);
            // Back returns from the PDF viewer to the attached files.
            Assert.Contains("row: bill.pdf", run.Between("> back", "> tap receipt.png", run.Output.IndexOf("> tap bill.pdf", StringComparison.Ordinal)));
            // From the first Ok after the delete tap to the next back, so the slice covers the
            // second Ok too.
            var afterDeleting = run.Between("> answer Ok", "> back", run.Output.IndexOf("> tap ic_delete_attached", StringComparison.Ordinal));
            Assert.Contains("confirm: attached.delete.confirmation", run.Between("> tap ic_delete_attached", "> answer Ok"));
            Assert.DoesNotContain("row: bill.pdf", afterDeleting);
            Assert.Contains("alert: File bill.pdf deleted. [Ok]", afterDeleting);
            Assert.Contains("row: receipt.png", afterDeleting);

            Assert.Contains("screen: QuadeVo.FormatSelectorActivity showing XamlForms.FormatSelectorPage", run.Screens);
            Assert.Contains("row: CSV", run.Output);
            Assert.Contains("opened outside the app: send message/rfc822", run.Output);
            // Single fails unless exactly one CSV was written anywhere under the data directory.
            var exported = Directory.GetFiles(run.DataDirectory, "*.csv", SearchOption.AllDirectories).Single();
            Assert.StartsWith("Date;Name;Category;Amount", File.ReadAllText(exported));
            // Row 1 is the first line after the header; its sixth field carries the typed 12.50,
            // printed as 12.5.
            Assert.Equal("12.5", File.ReadAllLines(exported)[1].Split(';')[5]);
        }

        [Fact]
        public void ASignedReceiptShowsItsSignatureTimeInThePhonesZone()
        {
            string[] logIn = { "tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin", "tap ux_understood_button" };
            var png = Path.Combine(AppRun.NewDirectory(), "receipt.png");
            File.WriteAllBytes(png, Convert.FromBase64String(Png));
            // The seed run shares the picture into the app and saves it, so the server comes to
            // hold an invoice for this user.
            var seed = new AppRun();
            seed.Run(logIn.Concat(new[] { "share " + png, "tap ux_understood_button", "tap save", "tap ux_understood_button" }).ToArray());
            // The server signs Ann's receipt at 10:00 UTC (the stand-in does not sign: its state is given the signature).
            var statePath = Path.Combine(seed.ServerDirectory, "state.json");
            var state = JsonNode.Parse(File.ReadAllText(statePath));
            // SignatureInfoStr is JSON kept as a string inside the item, so it is assigned as
            // escaped text; Single fails if the user has more than one invoice.
            state["Items"].AsArray().Single(i => (string)i["Kind"] == "Invoice" && (string)i["UserId"] == "7e2d4b6a-3c5e-4f70-9a1b-2c3d4e5f6a7b")["Data"]["Item"]["SignatureInfoStr"]
                = "{\"SignatureDate\":\"2025-01-15T10:00:00Z\",\"LocalCountry\":\"FR\"}";
            // Written back before the second run, which reads the same server directory.
            File.WriteAllText(statePath, state.ToJsonString());

            // A fresh install on a phone in India (UTC+05:30) opens the receipt's signature details.
            var run = new AppRun(serverDirectory: seed.ServerDirectory) { TimeZone = "Asia/Kolkata" };
            // This run has fresh data but the seeded server, so the receipt comes from the server.
            run.Run(logIn.Concat(new[] { "tap invoice.default.name", "tap ux_understood_button", "tap imageViewPhotoSignature" }).ToArray());

            Assert.Contains("screen: com.quadevo.bratera.DocumentInformationsActivity showing XamlForms.Pages.DocumentInformationsPage", run.Screens);
            // 10:00 UTC plus 5:30 is 15:30, shown as 3:30 PM; \s accepts any whitespace before PM,
            // including a narrow or non-breaking space some culture data uses.
            Assert.Matches(@"row: invoice\.legalArchiving\.signatureDate Wednesday, January 15, 2025 3:30\sPM", run.Output);
        }
    }
}
