/*
 * Defines a journal entry stored through SQLite.Net columns and data-contract members. It records
 * a line type, a test flag, a currency and amount, and company, element, user and event ids. Four
 * constructors cover a fresh entry, a fully specified entry, a copy, and an entry built from a
 * balance reimbursement event. SyncState carries neither a Column nor a DataMember attribute, so
 * data-contract serialization leaves it out.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    using SQLite.Net.Attributes;
    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class JournalWithoutIncrement : IWithId, IPersistentObject
    {
        /// <summary>
        /// Gives a new Id and the current UTC time. Every other member keeps its default.
        /// </summary>
        public JournalWithoutIncrement()
        {
            Id = Guid.NewGuid();
            this.CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// utcOverride lets a caller set the creation time. Without it, the current UTC time is
        /// used. syncState defaults to IdenticalWithMobile.
        /// </summary>
        public JournalWithoutIncrement(Journal.JournalLinesType useType, bool isTest,
                                       string currency, decimal valueInLocalCurrency,
                                       Guid company_Id, Guid? element_Id, Guid user_Id, DateTime? utcOverride = null, SyncState syncState = SyncState.IdenticalWithMobile)
        {
            Id = Guid.NewGuid();
            CreationDate = utcOverride ?? DateTime.UtcNow;
            this.UseType = useType;
            this.IsTest = isTest;
            this.Currency = currency;
            this.ValueInLocalCurrency = valueInLocalCurrency;
            this.Company_Id = company_Id;
            this.Element_Id = element_Id;
            this.User_Id = user_Id;
            this.SyncState = syncState;
        }

        /// <summary>
        /// Keeps the source's Id, so the copy stands for the same entry. SyncState and Event_Id are
        /// not copied and keep their defaults.
        /// </summary>
        public JournalWithoutIncrement(JournalWithoutIncrement journal)
        {
            this.Id = journal.Id;
            this.CreationDate = journal.CreationDate;
            this.UseType = journal.UseType;
            this.IsTest = journal.IsTest;
            this.Currency = journal.Currency;
            this.ValueInLocalCurrency = journal.ValueInLocalCurrency;
            this.Company_Id = journal.Company_Id;
            this.Element_Id = journal.Element_Id;
            this.User_Id = journal.User_Id;
        }

        /// <summary>
        /// A null event returns at once, and this constructor does not chain to the parameterless
        /// one. So Id, CreationDate and the other members all stay at their type defaults.
        /// </summary>
        public JournalWithoutIncrement(EventWithDetails balanceReimbursementEvent, bool isTest)
        {
            if (balanceReimbursementEvent == null)
            {
                return;
            }

            // If the event has no details, or they do not yield ReimbursementDetails, Currency
            // becomes null and the amount becomes 0.
            var balanceReimbursementDetails = balanceReimbursementEvent?.GetEventDetails()?.GetObjectFromDetails<ReimbursementDetails>();

            // The entry reuses the event's Id and EventDate, so it keeps the event's identity and
            // timing.
            this.Id = balanceReimbursementEvent.Id;
            this.CreationDate = balanceReimbursementEvent.EventDate;
            this.UseType = Journal.JournalLinesType.Balance;
            this.IsTest = isTest;
            this.Currency = balanceReimbursementDetails?.Currency;
            this.ValueInLocalCurrency = balanceReimbursementDetails?.ValueToReimburseInLocalCurrency ?? 0;
            this.Company_Id = balanceReimbursementEvent.Company_Id;
            // The event's Element_Id becomes User_Id here. Element_Id and Event_Id stay null.
            this.User_Id = balanceReimbursementEvent.Element_Id;
            this.SyncState = SyncState.IdenticalWithMobile;
        }

        [Column("Id")]
        [DataMember]
        public Guid Id { get; set; }

        [Column("CreationDate")]
        [DataMember]
        public DateTime CreationDate { get; set; }

        [Column("UseType")]
        [DataMember]
        public Journal.JournalLinesType UseType { get; set; }

        [Column("IsTest")]
        [DataMember]
        public bool IsTest { get; set; }

        [Column("Currency")]
        [DataMember]
        public string Currency { get; set; }

        [Column("ValueInLocalCurrency")]
        [DataMember]
        public decimal ValueInLocalCurrency { get; set; }

        [Column("Company_Id")]
        [DataMember]
        public Guid Company_Id { get; set; }

        [Column("Element_Id")]
        [DataMember]
        public Guid? Element_Id { get; set; }

        [Column("User_Id")]
        [DataMember]
        public Guid User_Id { get; set; }

        [Column("Event_Id")]
        [DataMember]
        public Guid? Event_Id { get; set; }

        public SyncState SyncState { get; set; }
    }
}
