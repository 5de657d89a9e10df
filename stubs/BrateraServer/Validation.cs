// Stand-in for the product's back-end server: sending expenses for validation and validating them, on what the
// server keeps. Prepared expenses are grouped into a report named after the user and their dates; submitting
// makes the report (or changes the state of an existing one) and hands it to a manager of the company, who lists
// the reports waiting for them, reads their expenses, and validates or rejects them. Duplicates: an expense of the
// same user with the same amount on the same day is offered as one; duplicating copies the kept expense.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json.Linq;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

namespace BrateraServer
{
    public sealed partial class Server
    {
        [Endpoint("invoices/prepareMissions")]
        private object PrepareMissionsToSubmit(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<InvoicesToPrepareResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var accepted = new List<JObject>();
            var ignored = new List<InvoiceWithProblemsDetails>();
            foreach (var id in call.Json<List<Guid>>() ?? new List<Guid>())
            {
                var item = Store.FindLive("Invoice", id, user.CompanyId);
                if (item == null || item.UserId != user.Id)
                    continue;
                var invoice = item.Inner();
                var missionId = invoice.GuidOf("Mission_Id");
                var mission = missionId == null ? null : Store.FindLive("Mission", missionId.Value, user.CompanyId)?.Inner();
                var missionState = (MissionState)(mission?.IntOf("State") ?? 0);
                // Only a complete expense (validated by its owner) of a report still open is sent.
                if ((InvoiceState)invoice.IntOf("State") == InvoiceState.Validated && missionState == MissionState.Active)
                    accepted.Add(invoice);
                else
                    ignored.Add(new InvoiceWithProblemsDetails(id, (string)invoice["Name"], new List<InvoiceIssueTypeEnum> { InvoiceIssueTypeEnum.InvoiceStateNotReady },
                        false, missionState, false));
            }

            var missions = new List<MissionToPrepare>();
            if (accepted.Count > 0)
            {
                var dates = accepted.Select(i => i["DateInvoice"]?.ToObject<DateTime?>() ?? i["DateCreation"]?.ToObject<DateTime?>() ?? DateTime.UtcNow).ToList();
                var name = user.FullName() + " - " + dates.Min().ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                if (dates.Max().Date != dates.Min().Date)
                    name += "-" + dates.Max().ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                missions.Add(new MissionToPrepare(name.Length > 50 ? name.Substring(0, 50) : name, accepted.Select(i => i.GuidOf("Id").Value).ToList()));
            }
            return new InvoicesToPrepareResponse(ResultCodeEnum.Success, null, new InvoicesToPrepare(missions, ignored));
        }

        [Endpoint("SubmitAll")]
        private object SubmitAll(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<UpdateMissionStateResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            Item last = null;
            foreach (var toPrepare in call.Json<List<MissionToPrepare>>() ?? new List<MissionToPrepare>())
            {
                var invoices = (toPrepare.InvoicesIds ?? new List<Guid>()).Select(id => Store.FindLive("Invoice", id, user.CompanyId))
                    .Where(i => i != null && i.UserId == user.Id).ToList();
                if (invoices.Count == 0)
                    continue;
                var mission = new Mission(Guid.NewGuid(), toPrepare.MissionName, MissionState.Active, MissionType.UserCreated, user.CompanyId)
                {
                    Description = toPrepare.MissionDescription,
                    DateCreation = DateTime.UtcNow,
                    IdShort = NextIdShort(user.CompanyId)
                };
                last = Store.PutSync("Mission", mission.Id, user.CompanyId, user.Id, HeldItems.ToJson(mission));
                foreach (var invoice in invoices)
                {
                    invoice.Inner()["Mission_Id"] = mission.Id;
                    Store.Touch(invoice);
                }
                Submit(last, user);
            }
            if (last == null)
                return Fail<UpdateMissionStateResponse>(ResultCodeEnum.NothingToDo, "No expense to send");
            return new UpdateMissionStateResponse(ResultCodeEnum.Success, "Sent for validation", Store.ExtendedMission(last, user));
        }

        [Endpoint("listCompanyMissions")]
        private object ListCompanyMissionsFiltered(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<ListCompanyMissionsFilteredResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var filters = call.Json<MissionFilters>();
            return new ListCompanyMissionsFilteredResponse(ResultCodeEnum.Success, CompanyMissions(user, filters).Select(m => JoinUser(m, filters)).ToList());
        }

        [Endpoint("hasCompanyMissions")]
        private object HasCompanyMissions(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<HasMissionsToValidateResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            return new HasMissionsToValidateResponse(CompanyMissions(user, call.Json<MissionFilters>()).Count());
        }

        [Endpoint("invoices")]
        private object GetInvoices(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            var filters = call.Json<InvoiceFilters>();
            var invoices = Store.OfCompany("Invoice", user.CompanyId)
                .Where(i => i.UserId == user.Id || user.IsManager)
                .Where(i => filters?.Mission_Id == null || i.Inner().GuidOf("Mission_Id") == filters.Mission_Id)
                .Where(i => filters?.InvoiceIds == null || filters.InvoiceIds.Contains(Guid.Parse(i.Id)));
            return invoices.Select(i => Store.ExtendedInvoice(i, user)).ToList();
        }

        [Endpoint("updateMissionStatus")]
        private object UpdateMissionStatus(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<UpdateMissionStateResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var input = call.Json<UpdateMissionStateInput>();
            var mission = input == null ? null : Store.FindLive("Mission", input.MissionId, user.CompanyId);
            if (mission == null)
                return Fail<UpdateMissionStateResponse>(ResultCodeEnum.NotFound, "Unknown expense report");
            var json = mission.Inner();
            var isOwner = mission.UserId == user.Id;
            var isValidator = json.GuidOf("CurrentValidator_Id") == user.Id || (user.IsManager && !isOwner);
            switch (input.Operation)
            {
                case OperationType.Submit when isOwner:
                    Submit(mission, user);
                    break;
                case OperationType.Validate when isValidator || isOwner:
                case OperationType.Approve when isValidator || isOwner:
                    SetMissionState(mission, MissionState.Validated, input.Message);
                    json["LastApprovalDate"] = DateTime.UtcNow;
                    foreach (var invoiceId in input.InvoiceIdsToReject ?? new List<Guid>())
                        GiveBackToOwner(mission, invoiceId);
                    break;
                case OperationType.Reject when isValidator:
                    SetMissionState(mission, MissionState.Rejected, input.Message);
                    json["LastRejectDate"] = DateTime.UtcNow;
                    break;
                case OperationType.Close when isOwner || isValidator:
                    SetMissionState(mission, MissionState.Closed, input.Message);
                    json["LastCloseDate"] = DateTime.UtcNow;
                    break;
                default:
                    return Fail<UpdateMissionStateResponse>(ResultCodeEnum.NotManager, "This operation is not allowed on this expense report");
            }
            Store.Touch(mission);
            return new UpdateMissionStateResponse(ResultCodeEnum.Success, null, Store.ExtendedMission(mission, user));
        }

        [Endpoint("getDuplicatedInvoices")]
        private object GetDuplicatedInvoices(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<DuplicatedInvoicesResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var invoice = call.Json<Invoice>();
            var duplicates = new Dictionary<Guid, string>();
            if (invoice?.Value != null && invoice.DateInvoice != null)
            {
                foreach (var item in Store.OfCompany("Invoice", user.CompanyId).Where(i => i.UserId == user.Id))
                {
                    var held = item.Inner();
                    var id = Guid.Parse(item.Id);
                    var date = held["DateInvoice"]?.ToObject<DateTime?>();
                    if (id != invoice.Id && held.DecimalOf("Value") == invoice.Value.Value && date?.Date == invoice.DateInvoice.Value.Date
                        && (held["UseType"] == null || held.IntOf("UseType") != (int)InvoiceUseType.MissionOrder))
                        duplicates[id] = (string)held["Name"];
                }
            }
            return new DuplicatedInvoicesResponse(ResultCodeEnum.Success, duplicates);
        }

        [Endpoint("duplicateInvoices")]
        private object DuplicateInvoices(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>>>(ResultCodeEnum.InvalidToken, "Session expired");
            var result = new ElementsMultiOperationsResult<ModifiedInvoice> { ModifiedElements = new List<ModifiedInvoice>(), IgnoredElements = new List<ModifiedInvoice>() };
            foreach (var input in call.Json<List<InvoiceToDuplicateInput>>() ?? new List<InvoiceToDuplicateInput>())
            {
                var item = Store.FindLive("Invoice", input.InvoiceId, user.CompanyId);
                var original = item?.Inner();
                var state = (InvoiceState)(original?.IntOf("State") ?? 0);
                if (original == null || item.UserId != user.Id || (state != InvoiceState.Ready && state != InvoiceState.Validated))
                {
                    result.IgnoredElements.Add(new ModifiedInvoice { Id = input.InvoiceId, Name = (string)original?["Name"], UserMessage = "This expense cannot be duplicated" });
                    continue;
                }
                if (input.InvoiceDate != null && IsTooFarInTheFuture(user.CompanyId, original, input.InvoiceDate.Value))
                {
                    result.IgnoredElements.Add(new ModifiedInvoice { Id = input.InvoiceId, Name = (string)original["Name"], UserMessage = "An expense cannot be dated in the future." });
                    continue;
                }
                var copy = (JObject)original.DeepClone();
                var id = Guid.NewGuid();
                copy["Id"] = id;
                copy["DateCreation"] = DateTime.UtcNow;
                copy.Remove("SyncVersion");
                copy.Remove("CreationVersion");
                copy["AttachedFilesCount"] = 0;
                if (input.InvoiceDate != null)
                    copy["DateInvoice"] = input.InvoiceDate.Value;
                if (input.InvoiceState != null)
                    copy["State"] = (int)input.InvoiceState.Value;
                // The copy goes to the owner's report still open: the original's when open, else the default one.
                var missionId = original.GuidOf("Mission_Id");
                var mission = missionId == null ? null : Store.FindLive("Mission", missionId.Value, user.CompanyId)?.Inner();
                if (mission == null || (MissionState)mission.IntOf("State") != MissionState.Active)
                    copy["Mission_Id"] = DefaultMissionOf(user.CompanyId, user.Id)?.Id is string defaultId ? Guid.Parse(defaultId) : missionId;
                // The receipt picture goes with it when the server holds it under the expense's id.
                var picture = input.DuplicatePhoto ? Store.ReadFile(input.InvoiceId.ToString()) : null;
                if (picture != null)
                    Store.SaveFile(id.ToString(), picture);
                else
                    copy["HasPhoto"] = false;
                Store.PutSync("Invoice", id, user.CompanyId, user.Id, copy);
                result.ModifiedElements.Add(new ModifiedInvoice { Id = id, Name = (string)copy["Name"] });
            }
            var code = result.IgnoredElements.Count == 0 ? ResultCodeEnum.Success : result.ModifiedElements.Count == 0 ? ResultCodeEnum.Failed : ResultCodeEnum.PartialSuccess;
            var message = code == ResultCodeEnum.Failed ? "No expense could be duplicated" : $"{result.ModifiedElements.Count} expense(s) duplicated";
            return new BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>>(code, message, message, result);
        }

        /// <summary>
        /// The app's rule on expenses dated in the future (ViewModel.GetExpenseInTheFutureSettingValidationResult): under the
        /// company's policy for that kind of expense, no more days after today than it allows; else no later than tomorrow.
        /// </summary>
        private bool IsTooFarInTheFuture(Guid companyId, JObject invoice, DateTime date)
        {
            var policy = Store.Company(companyId)?.Settings.GetExpensesInTheFutureConfigurations();
            var categoryId = invoice.GuidOf("Category_Id");
            var category = categoryId == null ? null : Store.FindLive("Category", categoryId.Value, companyId)?.Inner<Category>();
            var kind = invoice.As<Invoice>().GetInvoiceUseTypeAsExpenseInFutureUseTypeEnum(category);
            if (policy == null || !policy.IsActive || kind == null || !policy.IsExpenseInFutureUseTypeIncluded(kind.Value))
                return date > DateTime.Today.AddDays(2).AddSeconds(-1);
            return policy.MaxAllowedDurationInDays != null && (date.Date - DateTime.Today).TotalDays > policy.MaxAllowedDurationInDays;
        }

        /// <summary>The report goes to a manager of the company: in validation (submitted, with its validator).</summary>
        private void Submit(Item mission, Account owner)
        {
            var json = mission.Inner();
            var validator = Store.ValidatorFor(owner);
            json["State"] = (int)MissionState.Submitted;
            json["LastSubmitDate"] = DateTime.UtcNow;
            if (validator != null)
            {
                json["CurrentValidator_Id"] = validator.Id;
                json["CurrentValidatorFullName"] = validator.FullName();
            }
            Store.Touch(mission);
        }

        private void SetMissionState(Item mission, MissionState state, string message)
        {
            var json = mission.Inner();
            json["State"] = (int)state;
            json.Remove("CurrentValidator_Id");
            json.Remove("CurrentValidatorFullName");
            if (!string.IsNullOrWhiteSpace(message))
                json["Comments"] = message;
        }

        /// <summary>An expense a manager refuses while validating the rest goes back to its owner's default report.</summary>
        private void GiveBackToOwner(Item mission, Guid invoiceId)
        {
            var invoice = Store.FindLive("Invoice", invoiceId, mission.CompanyId);
            var defaultMission = DefaultMissionOf(mission.CompanyId, mission.UserId);
            if (invoice == null || invoice.Inner().GuidOf("Mission_Id") != Guid.Parse(mission.Id) || defaultMission == null)
                return;
            invoice.Inner()["Mission_Id"] = Guid.Parse(defaultMission.Id);
            Store.Touch(invoice);
        }

        private Item DefaultMissionOf(Guid companyId, Guid? userId) =>
            Store.OfCompany("Mission", companyId).FirstOrDefault(m => (m.UserId == userId || m.UserId == null) && m.Inner<Mission>().MissionType == MissionType.Default);

        private string NextIdShort(Guid companyId) =>
            (Store.OfCompany("Mission", companyId).Count(m => (MissionType)m.Inner().IntOf("MissionType") != MissionType.Default) + 1).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// The company's reports a filter asks for. "In validation" (the computed state) is a submitted report with a
        /// validator: with BringOnlyMissionsToValidate, those whose validator is the caller. No type filter leaves out
        /// default reports and mission orders.
        /// </summary>
        private IEnumerable<Item> CompanyMissions(Account user, MissionFilters filters)
        {
            var states = filters?.MissionStates ?? new List<MissionState>();
            foreach (var mission in Store.OfCompany("Mission", user.CompanyId))
            {
                var json = mission.Inner();
                var type = (MissionType)json.IntOf("MissionType");
                var state = (MissionState)json.IntOf("State");
                var validator = json.GuidOf("CurrentValidator_Id");
                var typeMatches = filters?.MissionTypeFilter switch
                {
                    MissionTypeFilter.MissionOrder => type == MissionType.MissionOrder,
                    MissionTypeFilter.All => true,
                    MissionTypeFilter.UserCreatedAndDefaultMission => type == MissionType.UserCreated || type == MissionType.Default,
                    MissionTypeFilter.Advance => type == MissionType.Advance,
                    MissionTypeFilter.AllMissionsExceptDefault => type != MissionType.Default,
                    _ => type != MissionType.Default && type != MissionType.MissionOrder
                };
                var inValidation = state == MissionState.Submitted && validator != null && (filters?.BringOnlyMissionsToValidate != true || validator == user.Id);
                var stateMatches = states.Count == 0 || states.Any(s => s == MissionState.InValidation ? inValidation : s == state);
                if (typeMatches && stateMatches && (filters?.User_Id == null || mission.UserId == filters.User_Id))
                    yield return mission;
            }
        }

        /// <summary>
        /// A report as the company's list shows it, with its owner. A report waiting for the caller comes with the state
        /// the approver's screen opens (modifiable by the approver); a mission order keeps its own state.
        /// </summary>
        private MissionsJoinUsersOutput JoinUser(Item mission, MissionFilters filters)
        {
            var json = mission.Inner();
            var owner = Store.Owner(mission);
            var invoices = Store.InvoicesOfMission(mission.CompanyId, Guid.Parse(mission.Id)).Select(i => i.Inner()).ToList();
            var dates = invoices.Select(i => i["DateInvoice"]?.ToObject<DateTime?>()).Where(d => d != null).Select(d => d.Value).ToList();
            var type = (MissionType)json.IntOf("MissionType");
            var state = (MissionState)json.IntOf("State");
            var output = new MissionsJoinUsersOutput
            {
                Id = Guid.Parse(mission.Id),
                Name = (string)json["Name"],
                Description = (string)json["Description"],
                DateCreation = json["DateCreation"]?.ToObject<DateTime?>() ?? DateTime.UtcNow,
                Budget = json["Budget"]?.ToObject<decimal?>(),
                MissionType = type,
                State = type != MissionType.MissionOrder && state == MissionState.Submitted && filters?.BringOnlyMissionsToValidate == true
                    ? MissionState.MissionNotInValidationModifiable : state,
                User_Id = owner?.Id ?? Guid.Empty,
                UserFirstName = owner?.FirstName,
                UserLastName = owner?.LastName,
                UserMail = owner?.Mail,
                Company_Id = mission.CompanyId,
                CurrentValidator_Id = json.GuidOf("CurrentValidator_Id"),
                IdShort = (string)json["IdShort"],
                InvoicesCount = invoices.Count,
                Value = invoices.Sum(i => i.DecimalOf("Value")),
                ValueInLocalCurrency = invoices.Sum(i => i.DecimalOf("ValueInLocalCurrency")),
                ValueToReimburse = invoices.Sum(i => i.ToReimburse()),
                ValueToReimburseInLocalCurrency = invoices.Sum(i => i.ToReimburse()),
                StartDate = dates.Count > 0 ? dates.Min() : DateTime.UtcNow,
                EndDate = dates.Count > 0 ? dates.Max() : DateTime.UtcNow,
                UserCurrency = Store.Company(mission.CompanyId)?.Currency,
                UserLocalCurrency = Store.Company(mission.CompanyId)?.Currency
            };
            if (type == MissionType.MissionOrder)
            {
                var order = MissionOrderDetailsOf(mission);
                output.MissionOrderStartDate = order?.Inner()["DateInvoice"]?.ToObject<DateTime?>();
                var details = order?.Inner()["CategoryExtraDataStr"]?.ToString();
                var extra = string.IsNullOrEmpty(details) ? null : JObject.Parse(details);
                output.MissionOrderEndDate = extra?["EndDate"]?.ToObject<DateTime?>();
                output.MissionOrderDeparture = (string)extra?["Departure"];
                output.MissionOrderDestination = (string)extra?["Destination"];
            }
            return output;
        }
    }
}
