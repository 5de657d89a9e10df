/*
 * Carries the input for adding a payment instrument as a serializable data contract. The
 * parameterless constructor leaves every member at its default, while the full constructor fills
 * every member except CardId. UserIds keeps the caller's list reference, so later changes to that
 * list show here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddProPaymentInstrumentInput
    {
        /// <summary>
        /// Strings, the list and CompanyLinkId stay null, IsActive is false and InstrumentType
        /// holds its enum default until set.
        /// </summary>
        public AddProPaymentInstrumentInput() : base()
        {
        }

        /// <summary>
        /// CardId has no constructor parameter and stays null until it is set directly.
        /// </summary>
        public AddProPaymentInstrumentInput(string name, string description, PaymentInstrumentType paymentInstrumentType, string journalCode, string accountNumber, bool isActive, List<Guid> userIds, string auxiliary, string lastDigits, string cardKey = null, Guid? companyLinkId = null)
        {
            Name = name;
            Description = description;
            // The parameter paymentInstrumentType is stored as InstrumentType, and that property
            // name is what gets serialized.
            InstrumentType = paymentInstrumentType;
            JournalCode = journalCode;
            Auxiliary = auxiliary;
            AccountNumber = accountNumber;
            IsActive = isActive;
            UserIds = userIds;
            LastDigits = lastDigits;
            // cardKey and companyLinkId are optional and stay null when omitted.
            CardKey = cardKey;
            CompanyLinkId = companyLinkId;
        }
        #region Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public PaymentInstrumentType InstrumentType { get; set; }


        [DataMember]
        public string JournalCode { get; set; }

        [DataMember]
        public string Auxiliary { get; set; }

        [DataMember]
        public string AccountNumber { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Stored without a copy or null check, so a null list stays null.
        /// </summary>
        [DataMember]
        public List<Guid> UserIds { get; set; }

        [DataMember]
        public string LastDigits { get; set; }

        [DataMember]
        public string CardKey { get; set; }

        /// <summary>
        /// Set only through its property, never by the constructor.
        /// </summary>
        [DataMember]
        public string CardId { get; set; }

        [DataMember]
        public Guid? CompanyLinkId { get; set; }
        #endregion

    }
}
