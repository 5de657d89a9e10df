/*
 * Card record extending ExtendedPaymentInstrument with requester, currency, payment settings and
 * company link. NotPersisted marks members that are serialized but not stored. RequesterFullName
 * and AccountName are computed on read.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.Card;

namespace NoteDeFraisPortable.Model.Payment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BrateraCard : ExtendedPaymentInstrument, ICardBase
    {
        [DataMember]
        public Guid RequesterId { get; set; }
        [DataMember]
        public string RequesterFirstName { get; set; }
        [DataMember]
        public string RequesterLastName { get; set; }

        /// <summary>
        /// A missing last name leaves a trailing space; a missing first name leaves a leading one.
        /// </summary>
        [DataMember]
        public string RequesterFullName => RequesterFirstName + " " + RequesterLastName;

        [DataMember]
        public string Currency { get; set; }
        [DataMember, NotPersisted]
        public string CardUrl { get; set; }
        [DataMember]
        public PaymentConfigs PaymentConfigs { get; set; }
        [DataMember]
        public string OwnerPhoneNumber { get; set; }
        [DataMember, NotPersisted]
        public PhysicalCard PhysicalCard { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public CompanyLink CompanyLink { get; set; }
        [DataMember, NotPersisted]
        public IdentificationStatus IdentificationStatus { get; set; }
        /// <summary>
        /// Read from the company link's "accountName" setting. It is null when the link or its
        /// settings are null.
        /// </summary>
        [DataMember]
        public string AccountName {
            get {
                string accountName = null;
                CompanyLink?.GetSpecificSettings()?.TryGetValue("accountName", out accountName);
                return accountName;
            }
        }
    }
}
