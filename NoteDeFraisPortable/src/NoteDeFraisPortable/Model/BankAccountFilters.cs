/*
 * Carries a set of optional, nullable bank-account values (user id, account identifiers, account
 * type, active flag and bank name) as a plain data-contract object that can be serialized.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model {
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BankAccountFilters {
        /// <summary>
        /// Every parameter defaults to null, so callers can pass only the values they need by name.
        /// Properties left out stay null.
        /// </summary>
        public BankAccountFilters(Guid? userId = null, string bic = null, string iban = null, string rib = null,
            BankAccountType? bankAccountType = null, string payId2 = null, bool? isActive = null, string bankName = null) {
            User_Id = userId;
            BIC = bic;
            IBAN = iban;
            RIB = rib;
            BankAccountType = bankAccountType;
            PayId2 = payId2;
            IsActive = isActive;
            BankName = bankName;
        }
        [DataMember] public Guid? User_Id { get; set; }
        [DataMember] public string BIC { get; set; }
        [DataMember] public string IBAN { get; set; }
        [DataMember] public string RIB { get; set; }
        [DataMember] public string PayId2 { get; set; }
        [DataMember] public BankAccountType? BankAccountType { get; set; }
        [DataMember] public bool? IsActive { get; set; }
        [DataMember] public string BankName { get; set; }
    }
}
