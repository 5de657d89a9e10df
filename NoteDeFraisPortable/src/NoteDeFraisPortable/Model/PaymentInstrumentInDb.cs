/*
 * Holds the stored form of a payment instrument, tied to its owning user through User_Id and
 * carrying sync versions from its base type. It mirrors the fields of PaymentInstrument and adds
 * CardUrl and the owner. The card constructor builds a new active Card instrument, taking its id,
 * owner and sync versions from the optional owner in one step.
 */
using System;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Integrations;
using NoteDeFraisPortable.Utils;
using SQLite.Net.Attributes;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.Payment;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentInstrumentInDb : ABindableWithSyncState, IWithUserId, IWithName, IWithLastChangedBy, IWithPaymentConfigs
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public PaymentInstrumentType InstrumentType { get; set; }

        [DataMember]
        public bool? IsActive { get; set; }

        [DataMember]
        public Guid User_Id { get; set; }

        [DataMember]
        public PaymentInstrumentAccountType? AccountType { get; set; }

        [DataMember]
        public string LastDigits { get; set; }

        [DataMember]
        public string CardKey { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string JournalCode { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string Auxiliary { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string AccountNumber { get; set; }

        [Column("PaymentCardType")]
        [DataMember]
        public CardType? PaymentCardType { get; set; }

        [DataMember]
        public string CardId { get; set; }

        [DataMember]
        public DateTime? CardExpirationDate { get; set; }

        [DataMember]
        public string Currency { get; set; }

        [DataMember]
        public string CardUrl { get; set; }

        /// <summary>
        /// The only property here without DataMember, so DataContract serialization leaves
        /// PaymentConfigsId out.
        /// </summary>
        public Guid? PaymentConfigsId { get; set; }

        [DataMember]
        public BrateraCardStatus? CombinedStatus { get; set; }

        //Used to store Advancepayment
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public DateTime? CreationDate { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public decimal? RemainingBalance { get; set; }

        //Only for type card
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? CompanyLinkId { get; set; }

        /// <summary>
        /// Same rule as PaymentInstrument: a null IsActive counts as active.
        /// </summary>
        public bool GetIsActive()
        {
            return this.IsActive ?? true;
        }

        /// <summary>
        /// Stamps CreationDate with the current UTC time; the card constructor chains here so it
        /// gets the stamp too.
        /// </summary>
        public PaymentInstrumentInDb()
        {
            CreationDate = DateTime.UtcNow;
        }

        public PaymentInstrumentInDb(string name, CardType cardType, PaymentInstrumentAccountType accountType, UserAndLogin owner = null, Guid? paymentConfigsId = null, Guid? companyLinkId = null) : this()
        {
            // Fetched once so SyncVersion and CreationVersion receive the same value; with no
            // owner it is null, which gives versions of 0 and an empty User_Id.
            var syncVersion = owner?.GetNextSyncVersion();
            // A new id on every call, so two calls with equal arguments create distinct
            // instruments.
            Id = Guid.NewGuid();
            Name = name;
            AccountType = accountType;
            PaymentCardType = cardType;
            User_Id = owner?.Id ?? Guid.Empty;
            SyncVersion = syncVersion ?? 0;
            CreationVersion = syncVersion ?? 0;
            PaymentConfigsId = paymentConfigsId;
            // Fixed to Card and active whatever the caller passes; Description, LastDigits,
            // CardKey and Currency stay null.
            InstrumentType = PaymentInstrumentType.Card;
            IsActive = true;
            CompanyLinkId = companyLinkId;
        }
    }
}
