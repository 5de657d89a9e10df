using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using Xunit;

namespace NoteDeFraisPortable.Tests.ViewModelJobs
{
    /// <summary>
    /// The expense and expense-report jobs through the real ViewModel: what the forms hand it, what it keeps
    /// in the local database and in the lists the pages show, and what it refuses.
    /// </summary>
    [Collection(RunningViewModelCollection.Name)]
    public class ExpenseAndMissionJobTests : IDisposable
    {
        /// <summary>
        /// A new host per test instance, so each test has its own database file and server
        /// directory, which Dispose releases.
        /// </summary>
        private readonly ViewModelHost host = new ViewModelHost();
        private readonly Mission defaultMission = new Mission { Name = "Default", MissionType = MissionType.Default };
        /// <summary>
        /// The same instance is handed to Save, so field states a test sets on it reach the
        /// ViewModel with the category.
        /// </summary>
        private readonly Category taxi = new Category { Name = "Taxi", IsActive = true, CategoryUseType = CategoryUseType.Invoices };
        private readonly PaymentInstrument card = new PaymentInstrument { Name = "Company card", Currency = "EUR" };
        private readonly Currency euro = new Currency("Euro", "EUR");

        public ExpenseAndMissionJobTests()
        {
            // Seeded before login with a null second argument; the test that needs no report
            // deletes these again after loading.
            host.Db.AddMission(defaultMission, null);
            host.Db.AddCategory(taxi, null);
            host.Db.AddPaymentInstrument(card, null);
        }

        public void Dispose() => host.Dispose();

        private NoteDeFraisPortable.Model.ViewModel Model => host.Model;

        /// <summary>
        /// Falls back to the key itself when no localization is loaded, so the message comparisons
        /// hold either way.
        /// </summary>
        private string Localized(string key) => Model.Localization?.GetLocalizedString(key) ?? key;

        /// <summary>
        /// Fixes every field except name, value, category, report, currency and date, so each case
        /// varies one input; dated=false passes a null date.
        /// </summary>
        private Task<ValidationResult> Save(Invoice invoice, string name, string value, Category category, Mission mission, Currency currency, bool dated = true) =>
            Model.TryAddOrUpdateInvoice(ViewModelHost.Dispatch, invoice, name, value, card, mission, category, dated ? new DateTime(2024, 3, 5) : (DateTime?)null,
                currency, null, null, "Airport run", "Taxi Co", Model.Countries.FirstOrDefault(c => c.Code == "FR"), "Paris", "75001", null, null,
                null, 0, true, false, false, false, false, false, null, false, new List<CustomFieldValue>(), units: 1m);

        /// <summary>
        /// The caseName picks which input goes wrong; for example, "no currency" passes the valid
        /// value 12 with a null currency, so only the currency rule can fail.
        /// </summary>
        [Theory]
        [InlineData("no category", "12", "exception.invoice.category")]
        [InlineData("not a number", "twelve", "exception.invoice.value")]
        [InlineData("too large", "100000000", "exception.invoice.value")]
        [InlineData("zero without a flat-rate rule", "0", "exception.invoice.value")]
        [InlineData("no expense report", "12", "exception.invoice.mission")]
        [InlineData("no currency", "12", "exception.invoice.currency")]
        public async Task ExpenseRules_RefuseWhatCannotBeSavedAndKeepNothing(string caseName, string value, string expectedKey)
        {
            await host.LogInAndLoad();
            var invoice = Model.GetNewInvoice(isFromPdf: false, isMileage: false, fromPicture: false);

            var result = await Save(invoice, "Taxi", value, caseName == "no category" ? null : taxi, caseName == "no expense report" ? null : defaultMission,
                caseName == "no currency" ? null : euro);

            Assert.Equal(ValidationResultState.Failure, result.State);
            Assert.Equal(Localized(expectedKey), result.Message);
            // The failed save must leave no row under the new invoice's id.
            Assert.Null(host.Db.GetInvoice(invoice.Id));
        }

        /// <summary>
        /// Two cases: a named expense with a date, and an unnamed one whose category marks
        /// InvoiceDate read-only, saved with a null date.
        /// </summary>
        [Theory]
        [InlineData("Taxi", false)]
        [InlineData(null, true)]
        public async Task Expense_IsSavedWithoutADateItMayNotChangeOrATitleItNeedNotHave(string name, bool dated)
        {
            await host.LogInAndLoad();
            // The read-only state is put on the category before the invoice is created and saved.
            if (!dated)
                taxi.SetFieldsStates(new Dictionary<string, FieldState> { ["InvoiceDate"] = new FieldState { FieldStateType = FieldStateEnum.ReadOnly } });
            var invoice = Model.GetNewInvoice(isFromPdf: false, isMileage: false, fromPicture: false);

            var result = await Save(invoice, name, "12", taxi, defaultMission, euro, dated);

            Assert.True(result.IsSuccess, result.Message);
            Assert.NotNull(host.Db.GetInvoice(invoice.Id));
        }

        [Fact]
        public async Task NewExpense_WithNoDefaultExpenseReportAnywhereHasNoReportYet()
        {
            await host.LogInAndLoad();
            // Removes every mission from both the database and the loaded list, so GetNewInvoice
            // has no report to default to.
            host.Db.GetMissions().ForEach(mission => host.Db.DeleteMission(mission, null));
            Model.ExtendedMissions.Clear();

            var invoice = Model.GetNewInvoice(isFromPdf: false, isMileage: false, fromPicture: false);

            // An unset report shows as Guid.Empty rather than null.
            Assert.Equal(Guid.Empty, invoice.Mission_Id);
        }

        [Fact]
        public async Task Job_NewExpenseReportIsSavedTrimmedWithItsBudget()
        {
            await host.LogInAndLoad();
            var mission = new Mission { MissionType = MissionType.Default };

            // The name has surrounding spaces and the budget is text; the stored row must show a
            // trimmed name, a budget of 250.5m and SyncState.New.
            var result = await Model.TryAddOrUpdateMission(ViewModelHost.Dispatch, mission, "  Lyon trip ", "Client visit", "250.5", false);

            Assert.True(result.IsSuccess, result.Message);
            var stored = host.Db.GetMission(mission.Id);
            Assert.Equal(("Lyon trip", "Client visit", 250.5m, SyncState.New), (stored.Name, stored.Description, stored.Budget.Value, stored.SyncState));
            Assert.Contains(Model.ExtendedMissions, listed => listed.Id == mission.Id);
        }

        /// <summary>
        /// Name cases are a blank and a 51-character name; budget cases are a negative number and a
        /// non-number.
        /// </summary>
        [Theory]
        [InlineData(" ", "", "exception.mission.errorName")]
        [InlineData("123456789012345678901234567890123456789012345678901", "", "exception.mission.errorName")]
        [InlineData("Lyon trip", "-1", "exception.mission.errorBudget")]
        [InlineData("Lyon trip", "lots", "exception.mission.errorBudget")]
        public async Task ExpenseReportRules_RefuseABadNameOrBudget(string name, string budget, string expectedKey)
        {
            await host.LogInAndLoad();
            var mission = new Mission();

            var result = await Model.TryAddOrUpdateMission(ViewModelHost.Dispatch, mission, name, null, budget, false);

            Assert.Equal(ValidationResultState.Failure, result.State);
            Assert.Equal(Localized(expectedKey), result.Message);
            Assert.Null(host.Db.GetMission(mission.Id));
        }

        [Fact]
        public async Task ExpenseReport_AnEmptyBudgetIsKeptAsNoBudget()
        {
            await host.LogInAndLoad();
            // A budget is set beforehand, so the test shows that an empty budget string clears it
            // to null instead of leaving it unchanged.
            var mission = new Mission { Budget = 10m };

            var result = await Model.TryAddOrUpdateMission(ViewModelHost.Dispatch, mission, "Lyon trip", null, "", false);

            Assert.True(result.IsSuccess, result.Message);
            Assert.Null(host.Db.GetMission(mission.Id).Budget);
        }

        [Fact]
        public async Task MissionOrderFieldOffersAnOrderHoldingTwoExpenses()
        {
            // Seeded before login, so the load sees the approved mission order and its two
            // invoices.
            var order = new Mission { Id = Guid.NewGuid(), Name = "Lyon order", MissionType = MissionType.MissionOrder, State = MissionState.APPROVED };
            host.Db.AddMission(order, null);
            host.Db.AddInvoice(new Invoice { Id = Guid.NewGuid(), Mission_Id = order.Id }, null);
            host.Db.AddInvoice(new Invoice { Id = Guid.NewGuid(), Mission_Id = order.Id }, null);
            await host.LogInAndLoad();

            // A mission-order custom field must offer exactly one value, named after the order.
            var values = Model.GetCustomFieldsValues(new CustomField { Id = Guid.NewGuid(), FieldType = FieldTypeEnum.MissionOrder }, null, false, false);

            Assert.Equal("Lyon order", Assert.Single(values).Value);
        }
    }
}
