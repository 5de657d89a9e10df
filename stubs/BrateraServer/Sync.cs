// Stand-in for the product's server synchronisation (sync/, syncWithImage/) and its exchange rates (currencies/).
// A sync keeps by id what the device sends (SyncInput: expenses, reports, vehicles, their assignments, payment
// instruments, contacts, contact companies, transactions) as Items of the shared kinds, and answers a SyncResult: the
// company's configuration (settings with the theme, mileage scale, per diem tables), the user's own per diem tables
// (where the user has some) and every item of the company and of the user changed since the version the device was
// given last time (lastSyncDate; empty means all), the items it has just sent included, marked synchronised (but for
// an expense whose picture the server does not hold yet).
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.ExchangeRates.Models;
using MessagePack;
using MessagePack.Resolvers;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SyncObject;
using NoteDeFraisPortable.WebService;

namespace BrateraServer
{
    public sealed partial class Server
    {
        /// <summary>SyncRaw / Sync / SyncWithResult: the SyncInput posted as JSON; the ViewModel reads the answer as JSON.</summary>
        [Endpoint("sync")]
        private object Sync(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            return Answer.Json(Synchronise(user, call.Json<SyncInput>(), call["lastSyncDate"]));
        }

        /// <summary>
        /// SyncWithImage: a form with the SyncInput (field "syncInput", MessagePack) and a picture (part "file"); the
        /// client reads the answer as MessagePack. The picture is kept as the image of the first expense sent.
        /// </summary>
        [Endpoint("syncWithImage")]
        private object SyncWithImage(Call call)
        {
            var user = call.User;
            if (user == null)
                return new Answer { Status = 401 };
            var form = call.Form();
            SyncInput input = null;
            if (form.TryGetValue("syncInput", out var encoded))
            {
                try
                {
                    input = MessagePackSerializer.Deserialize<SyncInput>(encoded, ContractlessStandardResolverAllowPrivate.Options);
                }
                catch (MessagePackSerializationException)
                {
                    // The client turns the MessagePack bytes into text before sending them; bytes that are no
                    // UTF-8 do not survive that, and the input cannot be read back.
                    Log.WriteLine("server: syncWithImage: the syncInput field is no readable MessagePack");
                    return new Answer { Status = 400 };
                }
            }
            var imageOf = input?.Invoices?.FirstOrDefault(i => i?.Item != null)?.Item.Id;
            if (imageOf != null && form.TryGetValue("file", out var picture))
                KeepImage(user, imageOf.Value, picture, new ImageData { ImageId = imageOf.Value, ImageName = call.FileName });
            return Synchronise(user, input, call["lastSyncDate"]);
        }

        /// <summary>
        /// Exchange rates of the dates posted: what one unit of each currency the company knows is worth in the
        /// currency asked for (that of the user), as CurrenciesHandler reads them.
        /// </summary>
        [Endpoint("currencies")]
        private object Currencies(Call call)
        {
            var currency = (call["currency"] ?? string.Empty).ToUpperInvariant();
            var company = call.User == null ? null : Store.Company(call.User.CompanyId);
            var rates = (company?.CurrencyRates != null ? company : Store.Companies.FirstOrDefault(c => c.CurrencyRates != null && c.CurrencyRates.ContainsKey(currency)))?.CurrencyRates;
            if (rates == null)
                return new List<CurrencyOutput>();
            var dates = call.Json<List<DateTime>>() ?? new List<DateTime>();
            if (dates.Count == 0)
                dates.Add(DateTime.UtcNow.Date);
            var unit = rates.TryGetValue(currency, out var asked) && asked != 0 ? asked : 1m;
            return rates.Select(rate => new CurrencyOutput
            {
                Symbol = rate.Key,
                Name = rate.Key,
                Rates = dates.Distinct().ToDictionary(date => date, date => rate.Value / unit)
            }).ToList();
        }

        private SyncResult Synchronise(Account user, SyncInput input, string lastSyncDate)
        {
            long.TryParse(lastSyncDate, out var since);
            var errors = new List<OperationResult>();
            var sentInvoices = new HashSet<Guid>(input?.Invoices?.Where(i => i?.Item != null).Select(i => i.Item.Id) ?? Enumerable.Empty<Guid>());
            if (input != null)
            {
                Keep<SyncInvoice, Invoice>("Invoice", ElementType.Invoice, input.Invoices, user, errors);
                Keep<SyncMission, Mission>("Mission", ElementType.Mission, input.Missions, user, errors);
                Keep<SyncPaymentInstrument, PaymentInstrument>("PaymentInstrument", ElementType.PaymentInstrument, input.PaymentInstruments, user, errors);
                Keep<SyncVehicle, Vehicle>("Vehicle", ElementType.Vehicle, input.Vehicles, user, errors);
                KeepVehiclesSaved(input.Vehicles, user);
                Keep<SyncVehicleAssignment, VehicleAssignment>("VehicleAssignment", ElementType.VehicleAssignment, input.VehiclesAssignments, user, errors);
                Keep<SyncContact, Contact>("Contact", ElementType.Contact, input.Contacts, user, errors, companyWide: true);
                Keep<SyncContactCompany, ContactCompany>("ContactCompany", ElementType.CompanyContact, input.ContactCompanies, user, errors, companyWide: true);
                Keep<SyncInvoiceTransaction, InvoiceTransaction>("InvoiceTransaction", ElementType.Invoice, input.InvoiceTransactions, user, errors);
                Keep<SyncTransaction, Transaction>("Transaction", ElementType.Card, input.Transactions, user, errors);
            }
            EnsureDefaultMission(user);

            var company = Store.Company(user.CompanyId);
            var result = new SyncResult
            {
                // Partial: the device applies the items one by one and keeps what it has not sent yet.
                SyncType = SyncType.Partial,
                OperationsResult = errors,
                Categories = Changed<SyncCategory, Bratera.Service.Common.Category>("Category", user, since),
                Missions = Changed<SyncMission, Mission>("Mission", user, since),
                Vehicles = Changed<SyncVehicle, Vehicle>("Vehicle", user, since),
                VehicleAssignment = Changed<SyncVehicleAssignment, VehicleAssignment>("VehicleAssignment", user, since),
                Projects = Changed<SyncProject, Project>("Project", user, since),
                VirtualCards = Changed<SyncVirtualCard, VirtualCard>("VirtualCard", user, since),
                PaymentInstruments = Changed<SyncPaymentInstrument, PaymentInstrument>("PaymentInstrument", user, since),
                Invoices = Changed<SyncInvoice, Invoice>("Invoice", user, since),
                Rules = Changed<SyncRule, Rule>("Rule", user, since),
                Contacts = Changed<SyncContact, Contact>("Contact", user, since),
                ContactCompanies = Changed<SyncContactCompany, ContactCompany>("ContactCompany", user, since),
                Tags = Changed<SyncTag, Tag>("Tag", user, since),
                Transactions = Changed<SyncTransaction, Transaction>("Transaction", user, since),
                InvoiceTransactions = Changed<SyncInvoiceTransaction, InvoiceTransaction>("InvoiceTransaction", user, since),
                LastSyncVersion = Store.Version.ToString(System.Globalization.CultureInfo.InvariantCulture),
                HasMoreData = false,
                Company_Id = user.CompanyId,
                CompanyConfigStr = company?.Settings?.ToSerializedString(SerializationType.Json),
                MileageConfigStr = company?.MileageConfig?.ToString(Newtonsoft.Json.Formatting.None),
                PerDiemConfigStr = company?.PerDiemConfig?.ToString(Newtonsoft.Json.Formatting.None),
                UserPerDiemConfigStr = user.PerDiemConfig?.ToString(Newtonsoft.Json.Formatting.None)
            };
            // An expense just sent with a picture the server does not hold yet comes back not synchronised (NotSynced),
            // so that the device uploads its picture; once the picture is held it comes back synchronised.
            foreach (var echoed in result.Invoices.Where(i => i.Item.HasPhoto && sentInvoices.Contains(i.Item.Id)))
                if (Store.Find("Image", echoed.Item.Id.ToString()) is not { Deleted: false })
                    echoed.Item.SyncState = SyncState.NotSynced;
            return result;
        }

        /// <summary>
        /// Keeps each change sent, by id: an added or changed item replaces the one held (marked synchronised), a
        /// deleted one is kept as deleted so the user's other devices drop it. An item of another user or company
        /// is refused in the answer's OperationsResult.
        /// </summary>
        private void Keep<TSync, T>(string kind, ElementType elementType, IEnumerable<TSync> changes, Account user, List<OperationResult> errors, bool companyWide = false)
            where TSync : SyncObject<T>
            where T : class, IWithSyncState
        {
            foreach (var change in changes ?? Enumerable.Empty<TSync>())
            {
                if (change?.Item == null)
                {
                    errors.Add(new OperationResult { ChangeType = change?.ChangeType ?? ChangeType.Add, ElementType = elementType, ElementIdStr = kind + " " + errors.Count, ErrorMessage = "The change carries no item." });
                    continue;
                }
                var id = change.Item.Id.ToString();
                var held = Store.Find(kind, id);
                if (held != null && (held.CompanyId != user.CompanyId || (held.UserId != null && held.UserId != user.Id)))
                {
                    errors.Add(new OperationResult { ChangeType = change.ChangeType, ElementType = elementType, ElementIdStr = id, ErrorMessage = "This item belongs to someone else." });
                    continue;
                }
                change.Item.SyncState = SyncState.Synchronized;
                Store.Put(kind, id, user.CompanyId, companyWide ? (Guid?)null : user.Id, change, deleted: change.ChangeType == ChangeType.Delete);
            }
        }

        /// <summary>The items of that kind the user sees, changed after the version given, as the sync answers them.</summary>
        private List<TSync> Changed<TSync, T>(string kind, Account user, long since)
            where TSync : SyncObject<T>
        {
            return Store.ChangedSince(kind, user, since)
                .Select(item =>
                {
                    var change = item.As<TSync>();
                    change.ChangeType = item.Deleted ? ChangeType.Delete : ChangeType.Add;
                    return change;
                })
                .Where(change => change.Item != null)
                .ToList();
        }

        /// <summary>Each user has a default expense report, which the app files new expenses in: an account without one gets it.</summary>
        private void EnsureDefaultMission(Account user)
        {
            if (Store.Of("Mission", user).Any(item => item.UserId == user.Id && item.As<SyncMission>().Item?.MissionType == MissionType.Default))
                return;
            var mission = new Mission(Guid.NewGuid(), "Expenses", MissionState.Active, MissionType.Default, user.CompanyId) { SyncState = SyncState.Synchronized };
            Store.Put("Mission", mission.Id.ToString(), user.CompanyId, user.Id, new SyncMission(mission, ChangeType.Add));
        }
    }
}
