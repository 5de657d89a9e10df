// Stand-in for the product's back-end server: how the validation, vehicle, mission-order, card, contact and
// export answers read and change what the server keeps. Each item's Data is the app's Sync* object as the sync
// keeps it ({ "ChangeType", "Item" }), its Item the app's own object (Invoice, Mission, Vehicle, Contact ...);
// a change is written back with Store.Put, so the next sync brings it to the app.
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

namespace BrateraServer
{
    internal static class HeldItems
    {
        /// <summary>The app's object inside the item's Sync* object, or null.</summary>
        public static JObject Inner(this Item item) => item?.Data?["Item"] as JObject;

        public static T Inner<T>(this Item item) => item.Inner() is JObject inner ? inner.ToObject<T>(Store.Serializer) : default(T);

        public static JObject ToJson(object value) => JObject.FromObject(value, Store.Serializer);

        public static T As<T>(this JObject value) => value.ToObject<T>(Store.Serializer);

        public static Guid? GuidOf(this JObject value, string name) => value?[name]?.Type is JTokenType.Guid or JTokenType.String ? value[name].ToObject<Guid?>() : null;

        public static int IntOf(this JObject value, string name) => value?[name]?.Type == JTokenType.Integer ? value[name].Value<int>() : 0;

        public static decimal DecimalOf(this JObject value, string name) => value?[name]?.Type is JTokenType.Integer or JTokenType.Float ? value[name].Value<decimal>() : 0m;

        /// <summary>What an expense reimburses: the amount set, else the one the app computed.</summary>
        public static decimal ToReimburse(this JObject invoice) => invoice?["ValueToReimburse"]?.Type is JTokenType.Integer or JTokenType.Float ? invoice.DecimalOf("ValueToReimburse") : invoice.DecimalOf("ValueToReimburseComputed");

        /// <summary>Keeps the app's object as a Sync* object of that kind ({ ChangeType: Add, Item }), at the next version.</summary>
        public static Item PutSync(this Store store, string kind, Guid id, Guid companyId, Guid? userId, JObject inner) =>
            store.Put(kind, id.ToString(), companyId, userId, new JObject { ["ChangeType"] = (int)ChangeType.Add, ["Item"] = inner });

        /// <summary>Writes back an item whose Data was changed in place, so that the next sync brings it.</summary>
        public static Item Touch(this Store store, Item item) => store.Put(item.Kind, item.Id, item.CompanyId, item.UserId, item.Data, item.Deleted);

        /// <summary>The live items of that kind of a company, whoever owns them.</summary>
        public static IEnumerable<Item> OfCompany(this Store store, string kind, Guid companyId) =>
            store.Items.Where(i => i.Kind == kind && !i.Deleted && i.CompanyId == companyId && i.Inner() != null);

        public static Item FindLive(this Store store, string kind, Guid id, Guid companyId)
        {
            var item = store.Find(kind, id.ToString());
            return item != null && !item.Deleted && item.CompanyId == companyId && item.Inner() != null ? item : null;
        }

        public static IEnumerable<Item> InvoicesOfMission(this Store store, Guid companyId, Guid missionId) =>
            store.OfCompany("Invoice", companyId).Where(i => i.Inner().GuidOf("Mission_Id") == missionId);

        /// <summary>The manager of the company who validates what an employee sends (another manager when a manager sends).</summary>
        public static Account ValidatorFor(this Store store, Account owner) =>
            store.Accounts.FirstOrDefault(a => a.CompanyId == owner.CompanyId && a.IsManager && a.Id != owner.Id);

        public static Account Owner(this Store store, Item item) => item.UserId == null ? null : store.Accounts.FirstOrDefault(a => a.Id == item.UserId);

        public static string FullName(this Account account) => account == null ? null : $"{account.FirstName} {account.LastName}".Trim();

        /// <summary>The extended report the app reads in answers: the stored report with its expenses' count and sums.</summary>
        public static ExtendedMission ExtendedMission(this Store store, Item mission, Account caller) => store.ExtendedMissionJson(mission, caller).As<ExtendedMission>();

        private static JObject ExtendedMissionJson(this Store store, Item mission, Account caller)
        {
            var json = (JObject)mission.Inner().DeepClone();
            var invoices = store.InvoicesOfMission(mission.CompanyId, Guid.Parse(mission.Id)).Select(i => i.Inner()).ToList();
            var dates = invoices.Select(i => i["DateInvoice"]?.ToObject<DateTime?>()).Where(d => d != null).Select(d => d.Value).ToList();
            json["InvoicesCount"] = invoices.Count;
            json["Value"] = invoices.Sum(i => i.DecimalOf("Value"));
            json["ValueInLocalCurrency"] = invoices.Sum(i => i.DecimalOf("ValueInLocalCurrency"));
            json["ValueToReimburse"] = invoices.Sum(i => i.ToReimburse());
            json["ValueToReimburseInLocalCurrency"] = invoices.Sum(i => i.ToReimburse());
            if (dates.Count > 0)
            {
                json["StartDate"] = dates.Min();
                json["EndDate"] = dates.Max();
            }
            json["IsOwner"] = mission.UserId == caller.Id;
            json["CallerCanUpdateMissionState"] = mission.UserId == caller.Id || json.GuidOf("CurrentValidator_Id") == caller.Id;
            return json;
        }

        /// <summary>The extended expense the app reads in answers: the stored expense with its report, category and owner.</summary>
        public static ExtendedInvoice ExtendedInvoice(this Store store, Item invoice, Account caller)
        {
            var json = (JObject)invoice.Inner().DeepClone();
            var missionId = json.GuidOf("Mission_Id");
            var mission = missionId == null ? null : store.FindLive("Mission", missionId.Value, invoice.CompanyId);
            if (mission != null)
                json["Mission"] = store.ExtendedMissionJson(mission, caller);
            var categoryId = json.GuidOf("Category_Id");
            var category = categoryId == null ? null : store.FindLive("Category", categoryId.Value, invoice.CompanyId);
            if (category != null)
                json["Category"] = category.Inner().DeepClone();
            json["User_Id"] = invoice.UserId;
            json["Company_Id"] = invoice.CompanyId;
            json["IsOwner"] = invoice.UserId == caller.Id;
            json["CanEdit"] = invoice.UserId == caller.Id;
            return json.As<ExtendedInvoice>();
        }
    }
}
