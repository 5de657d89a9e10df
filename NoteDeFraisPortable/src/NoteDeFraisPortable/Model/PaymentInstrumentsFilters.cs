/*
 * Carries the criteria for a payment-instrument query as a serializable object; the constructor
 * only copies its optional arguments into the matching properties. Every member is optional on
 * deserialization, so a payload may omit any of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model.Payment;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentInstrumentsFilters
    {
        /// <summary>
        /// Lists are stored by reference, not copied, so changing a list after construction changes
        /// this filter too. The includedCardStatues argument sets IncludedCardStatuses.
        /// </summary>
        public PaymentInstrumentsFilters(string name = null, bool? isActive = null, string employee = null, PaymentInstrumentType? instrumentType = null, PaymentInstrumentAccountType? accountType = null, string employeeMail = null, bool excludeExternalUserType = false, List<CardType> excludedCardTypes = null, List<CardType> includedCardTypes = null, Guid? ownerId = null, List<Guid> companyLinkIds = null, List<Guid> userIds = null, List<BrateraCardStatus> includedCardStatues = null)
        {
            Name = name;
            IsActive = isActive;
            Employee = employee;
            InstrumentType = instrumentType;
            AccountType = accountType;
            EmployeeMail = employeeMail;
            ExcludeExternalUserType = excludeExternalUserType;
            ExcludedCardTypes = excludedCardTypes;
            IncludedCardTypes = includedCardTypes;
            OwnerId = ownerId;
            CompanyLinkIds = companyLinkIds;
            UserIds = userIds;
            IncludedCardStatuses = includedCardStatues;
        }

        /// <summary>
        /// No DataMember sets a name, so each member is serialized under its own property name.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Name { get; set;  }

        [DataMember(IsRequired = false)]
        public bool? IsActive { get; set;  }

        [DataMember(IsRequired = false)]
        public string Employee { get; set; }

        [DataMember(IsRequired = false)]
        public PaymentInstrumentType? InstrumentType { get; set; }

        [DataMember(IsRequired = false)]
        public PaymentInstrumentAccountType? AccountType { get; set; }

        [DataMember(IsRequired = false)]
        public string EmployeeMail { get; set; }

        /// <summary>
        /// Plain bool, so an omitted value reads as false, while the other scalar filters are
        /// nullable.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ExcludeExternalUserType { get; set; }

        /// <summary>
        /// Included and excluded card types are separate lists; the constructor takes
        /// excludedCardTypes before includedCardTypes, the reverse of the order declared here.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<CardType> IncludedCardTypes { get; set; }

        [DataMember(IsRequired = false)]
        public List<CardType> ExcludedCardTypes { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? OwnerId { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> CompanyLinkIds { get; set; }

        //Used for adance filter, needed for users to see current user advance and their subordinates advance
        [DataMember(IsRequired = false)]
        public List<Guid> UserIds { get; set; }
        
        [DataMember(IsRequired = false)]
        public List<BrateraCardStatus> IncludedCardStatuses { get;   set; }
    }
}
