using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace com.quadeVo.Tests
{
    /// <summary>Add / edit an expense: the expense form with a receipt picture, and a receipt shared to the app.</summary>
    public class ExpenseTests
    {
        // A 40 x 60 PNG: the receipt picture the user picks (the host keeps a bitmap's bytes as they are).
        private static readonly byte[] Receipt = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAACgAAAA8CAIAAACb22+3AAAAU0lEQVR4nO3SQQ0AMAyAwCqZf5edDBIKBu7DPKgJ9sMLFXwAxq4O9sPY1cF+GLs62A9jVwf7YezqYD+MXR3sh7Grg/0wdnWwH8auDvbD2NXBevgDAlWosryZSZQAAAAASUVORK5CYII=");

        private static readonly string[] LogIn =
        {
            "tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin",
            "tap ux_understood_button"
        };

        [Fact]
        public void AnExpenseWithItsReceiptIsSavedListedEditedAndSyncedWithItsPicture()
        {
            var run = new AppRun();
            var picture = ReceiptFile(run);

            run.Run(LogIn.Concat(new[]
            {
                "tap fabMenu", "tap layBottomOptionAddInvoice", "answer alerteSeen.cancel", "tap ux_understood_button",
                // The receipt from a file, through the camera screen and the crop.
                "tap layoutPhoto", "tap album", "file " + picture, "tap ux_understood_button", "tap save",
                "tap currencyLabel", "tap \"GBP British Pound\"",
                "pick spinnerCategory Transport",
                // Saved with no amount: the form's own check refuses it.
                "tap appBar.list.add", "answer choice.ok",
                "type editTextInvoiceValue 12.50",
                // A French rate, 10 %: the form checks it against France's rates and saves.
                "type editTextVatRate 10", "tap ux_understood_button",
                "tap pickDate", "answer 2025-06-30",
                // The attached files opened and closed: the form keeps what was typed and chosen.
                "tap layoutAttachedFiles", "back",
                "tap appBar.list.add",
                // Edited from the list: its category, to meals, and its amount.
                "tap 6/30/2025", "pick spinnerCategory Meals", "type editTextInvoiceValue 20.00", "tap accessibility.invoice.save.button",
                "tap 6/30/2025"
            }).ToArray());

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("alert: exception.invoice.value [choice.ok]", run.Output);
            Assert.Contains("edit editTextInvoiceValue: 12.50", run.Between("> back", "> tap appBar.list.add"));
            Assert.Contains("toast: invoice.create.notification", run.Output);
            // 20.00 GBP is under both of the company's meal rules (25 and 35 euros): none shows.
            Assert.DoesNotContain("rule.", run.Between("> type editTextInvoiceValue 20.00", "> tap accessibility.invoice.save.button"));
            Assert.Contains("toast: invoice.edit.notification", run.Output);
            Assert.Matches(@"row: .*6/30/2025 .*invoice\.State\.Validated", run.Output);
            // Opened again from the list, the expense shows its new amount.
            var reopened = run.Output.Substring(run.Output.LastIndexOf("> tap 6/30/2025", StringComparison.Ordinal));
            Assert.Contains("edit editTextInvoiceValue: 20.00", reopened);
            Assert.Contains("label currencyLabel: GBP", reopened);

            // The server holds the expense, edited, with its picture.
            var invoice = HeldItems(run, "Invoice").Single();
            var item = invoice.GetProperty("Data").GetProperty("Item");
            Assert.Equal(20.0m, item.GetProperty("Value").GetDecimal());
            Assert.Equal("GBP", item.GetProperty("Currency").GetString());
            Assert.True(item.GetProperty("HasPhoto").GetBoolean());
            Assert.Equal(10m, item.GetProperty("VATAvgRate").GetDecimal());
            var id = invoice.GetProperty("Id").GetString();
            Assert.Contains(HeldItems(run, "Image"), image => image.GetProperty("Id").GetString() == id && !image.GetProperty("Deleted").GetBoolean());
            Assert.Equal(Receipt, File.ReadAllBytes(Path.Combine(run.ServerDirectory, "files", "image-" + id)));
        }

        [Fact]
        public void AReceiptSharedToTheAppBecomesAnExpenseWhosePictureTheServerHolds()
        {
            var run = new AppRun();
            var picture = ReceiptFile(run);

            run.Run(LogIn.Concat(new[] { "share " + picture, "tap ux_understood_button", "tap save", "tap ux_understood_button" }).ToArray());

            Assert.Equal(0, run.ExitCode);
            Assert.Equal("screen: com.quadeVo.Fragments.SlidingMenuActivity", run.Screens.Last());
            Assert.Matches(@"row: .*invoice\.default\.name .*invoice\.State\.Uploaded", run.Output);
            var id = HeldItems(run, "Invoice").Single().GetProperty("Id").GetString();
            Assert.Equal(Receipt, File.ReadAllBytes(Path.Combine(run.ServerDirectory, "files", "image-" + id)));
        }

        [Fact]
        public void AConvertedValueTypedForACurrencyWithoutARateIsKeptWhenTheFormShowsAgain()
        {
            // Acme's administrator lets users edit the converted value; the company has no rate for Canadian dollars.
            var run = new AppRun();
            run.SeedServer(data => data["Companies"][0]["Settings"]["CanUpdateValueInCurrency"] = "True");

            run.Run(LogIn.Concat(new[]
            {
                "tap fabMenu", "tap layBottomOptionAddInvoice", "answer alerteSeen.cancel", "tap ux_understood_button",
                "tap currencyLabel", "tap \"CAD Canadian Dollar\"", "type editTextInvoiceValue 12.50",
                "type editTextConversion 20.01", "tap layoutAttachedFiles", "back"
            }).ToArray());

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("edit editTextConversion: 20.01", run.Output.Substring(run.Output.LastIndexOf("> back", StringComparison.Ordinal)));
        }

        [Fact]
        public void TheReimbursementRatesOfferedAreThoseOfTheCategoryLastChosen()
        {
            // Acme reimburses transport at 50 or 100 % and hotels at 20, 30 or 80 %.
            var run = new AppRun();
            run.SeedServer(data =>
            {
                data["Companies"][0]["Settings"]["HasCategoriesReimbursementRates"] = "true";
                var categories = data["Items"].AsArray().Where(item => (string)item["Kind"] == "Category").Select(item => item["Data"]["Item"]).ToList();
                categories.Single(category => (string)category["Name"] == "Transport")["ReimbursementRatesStr"] = "[50,100]";
                categories.Single(category => (string)category["Name"] == "Hotel")["ReimbursementRatesStr"] = "[20,30,80]";
            });

            run.Run(LogIn.Concat(new[]
            {
                "tap fabMenu", "tap layBottomOptionAddInvoice", "answer alerteSeen.cancel", "tap ux_understood_button",
                "pick spinnerCategory Transport", "pick spinnerCategory Hotel", "pick spinnerRate \"30 %\""
            }).ToArray());

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("spinner spinnerRate: 30 %", run.Output.Substring(run.Output.LastIndexOf("> pick spinnerRate", StringComparison.Ordinal)));
        }

        private static string ReceiptFile(AppRun run)
        {
            var file = Path.Combine(AppRun.NewDirectory(), "receipt.png");
            File.WriteAllBytes(file, Receipt);
            return file;
        }

        private const string AnnId = "7e2d4b6a-3c5e-4f70-9a1b-2c3d4e5f6a7b";

        private static JsonElement[] HeldItems(AppRun run, string kind)
        {
            using var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json")));
            return state.RootElement.GetProperty("Items").EnumerateArray()
                .Where(item => item.GetProperty("Kind").GetString() == kind && item.TryGetProperty("UserId", out var user) && user.GetString() == AnnId).Select(item => item.Clone()).ToArray();
        }
    }
}
