/*
 * Bundles optional filter sets for many kinds of elements into one data contract, so a single call
 * can carry any mix of them. Each filter group is independent, and a null group means no filter
 * was supplied for that kind. IsRequired = false lets a serialized payload leave out any of them.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.ModelExtensions;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GeneralFilters
    {
        /// <summary>
        /// Every parameter defaults to null, so callers name only the groups they need. For
        /// example, new GeneralFilters(userFilters: f) leaves the other twelve groups null. Note
        /// that bankAccountFilters is stored in BankAccountsFilters.
        /// </summary>
        public GeneralFilters(CategoryFilters categoryFilters = null, MissionFilters missionFilters = null, VehicleFilters vehicleFilters = null, RuleFilters ruleFilters = null, ProjectFilters projectFilters = null, PaymentInstrumentFilters paymentInstrumentFilters = null, PaymentInstrumentsFilters proPaymentInstrumentsFilters = null, BankAccountFilters bankAccountFilters = null, ContactAndCompanyContactFilters contactAndCompanyContactFilters = null, TransactionFilters transactionFilters = null, BillingUsageDataFilters billingUsageDataFilters = null, UserFilters userFilters = null, TagFilters tagFilters = null)
        {
            this.CategoryFilters = categoryFilters;
            MissionFilters = missionFilters;
            this.VehicleFilters = vehicleFilters;
            this.RuleFilters = ruleFilters;
            this.ProjectFilters = projectFilters;
            PaymentInstrumentFilters = paymentInstrumentFilters;
            ProPaymentInstrumentsFilters = proPaymentInstrumentsFilters;
            BankAccountsFilters = bankAccountFilters;
            this.ContactAndCompanyContactFilters = contactAndCompanyContactFilters;
            TransactionFilters = transactionFilters;
            this.BillingUsageDataFilters = billingUsageDataFilters;
            UserFilters = userFilters;
            TagFilters = tagFilters;
        }


        [DataMember(IsRequired = false)]
        public CategoryFilters CategoryFilters { get; set; }
        [DataMember(IsRequired = false)] public MissionFilters MissionFilters { get; set; }
        [DataMember(IsRequired = false)] public VehicleFilters VehicleFilters { get; set; }
        [DataMember(IsRequired = false)] public RuleFilters RuleFilters { get; set; }
        [DataMember(IsRequired = false)] public ProjectFilters ProjectFilters { get; set; }
        [DataMember(IsRequired = false)] public PaymentInstrumentFilters PaymentInstrumentFilters { get; set; }
        /// <summary>
        /// This property and PaymentInstrumentFilters hold different filter types,
        /// PaymentInstrumentsFilters and PaymentInstrumentFilters, so they are not interchangeable.
        /// </summary>
        [DataMember(IsRequired = false)] public PaymentInstrumentsFilters ProPaymentInstrumentsFilters { get; set; }
        [DataMember(IsRequired = false)] public BankAccountFilters BankAccountsFilters { get; set; }
        [DataMember(IsRequired = false)] public ContactAndCompanyContactFilters ContactAndCompanyContactFilters { get; set; }
        [DataMember(IsRequired = false)] public TransactionFilters TransactionFilters { get; set; }
        [DataMember(IsRequired = false)] public BillingUsageDataFilters BillingUsageDataFilters { get; set; }
        [DataMember(IsRequired = false)] public UserFilters UserFilters { get; set; }
        [DataMember(IsRequired = false)] public TagFilters TagFilters{ get;set;}  
    }
}
