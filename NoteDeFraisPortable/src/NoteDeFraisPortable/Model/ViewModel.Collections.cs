using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The lists that the storing and syncing code names by the stored type (Invoices, Missions, Vehicles,
    /// VirtualCards, InvoiceRules, CustomFieldValues, AssignedTags). They are the ViewModel's lists of the
    /// screens: an item added as its stored type is added in its extended form.
    /// </summary>
    public partial class ViewModel
    {
        public List<Rule> InvoiceRules => Rules;

        public List<CustomFieldValue> CustomFieldValues => CustomFieldsValues;

        public List<TagAssignment> AssignedTags => TagAssignments;

        public ExtendingList<Invoice, ExtendedInvoice> Invoices =>
            new ExtendingList<Invoice, ExtendedInvoice>(ExtendedInvoices, ExtendInvoice);

        /// <summary>
        /// The expense as the lists show it: with its category, expense report, payment instrument and project
        /// taken from the loaded collections.
        /// </summary>
        private ExtendedInvoice ExtendInvoice(Invoice invoice)
        {
            return ExtendedInvoice.GetExtendedInvoiceFromInvoice(invoice,
                Categories.FirstOrDefault(c => c.Id == invoice.Category_Id),
                ExtendedMissions.FirstOrDefault(m => m.Id == invoice.Mission_Id),
                PaymentInstruments.FirstOrDefault(p => p.Id == invoice.PaymentInstrument_Id),
                invoice.Project_Id.HasValue ? Projects.FirstOrDefault(p => p.Id == invoice.Project_Id.Value) : null,
                perdiemHelpers.GetLastActivePerdiemConfig(GetPerDiemConfig()));
        }

        /// <summary>
        /// The expense report as the lists show it, in the user's language and currency.
        /// </summary>
        private ExtendedMission ExtendMission(Mission mission)
        {
            return mission as ExtendedMission ?? new ExtendedMission(mission, GetLocContextToUse(), User?.Currency);
        }

        /// <summary>
        /// After an invoice joins the list, the views bound to the invoices (and their "no invoice" state) are
        /// told the list changed.
        /// </summary>
        private void InternalSwitchHasNoInvoice(Invoice addedInvoice)
        {
            NotifyModelChanged();
        }

        /// <summary>
        /// A vehicle submitted as it is created is stored already submitted.
        /// </summary>
        private void InsertVehicleOnNewItem(Vehicle vehicle, Action<Action> dispatch)
        {
            vehicle.State = VehicleState.Submitted;
            AddDBObject(vehicle, dispatch);
        }

        public ExtendingList<Mission, ExtendedMission> Missions =>
            new ExtendingList<Mission, ExtendedMission>(ExtendedMissions, ExtendMission);

        public ExtendingList<Vehicle, ExtendedVehicle> Vehicles =>
            new ExtendingList<Vehicle, ExtendedVehicle>(ExtendedVehicles, vehicle => new ExtendedVehicle(vehicle, null, null, HasWorkflowByVehicles()));

        public ExtendingList<VirtualCard, ExtendedVirtualCard> VirtualCards =>
            new ExtendingList<VirtualCard, ExtendedVirtualCard>(ExtendedVirtualCards, card => new ExtendedVirtualCard(card, GetLocContextToUse(), User.Id,
                card.Project_Id.HasValue ? Projects.FirstOrDefault(p => p.Id == card.Project_Id.Value) : null, DecryptFunctionFromLocalDb));

        /// <summary>
        /// A list of extended items that also takes items of the stored type, extending them on the way in.
        /// </summary>
        public class ExtendingList<TBase, TExtended> : IList<TExtended> where TExtended : TBase
        {
            private readonly List<TExtended> items;
            private readonly Func<TBase, TExtended> extend;

            public ExtendingList(List<TExtended> items, Func<TBase, TExtended> extend)
            {
                this.items = items ?? new List<TExtended>();
                this.extend = extend;
            }

            public void Add(TBase item)
            {
                items.Add(item is TExtended extended ? extended : extend(item));
            }

            public TExtended this[int index] { get => items[index]; set => items[index] = value; }
            public int Count => items.Count;
            public bool IsReadOnly => false;
            public void Add(TExtended item) => items.Add(item);
            public void Clear() => items.Clear();
            public bool Contains(TExtended item) => items.Contains(item);
            public void CopyTo(TExtended[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
            public IEnumerator<TExtended> GetEnumerator() => items.GetEnumerator();
            public int IndexOf(TExtended item) => items.IndexOf(item);
            public void Insert(int index, TExtended item) => items.Insert(index, item);
            public bool Remove(TExtended item) => items.Remove(item);
            public void RemoveAt(int index) => items.RemoveAt(index);
            IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        }
    }
}
