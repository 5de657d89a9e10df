using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.Model;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Card
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BudgetAddOrUpdateInput : BudgetInput
    {
        /// <summary>
        /// Leaves every property at its default, so RequestSource is the enum's zero value rather
        /// than being set explicitly as the other constructors do.
        /// </summary>
        public BudgetAddOrUpdateInput() { }

        /// <summary>
        /// Reuses an existing BudgetInput through the base constructor and adds an Id, which may be
        /// null, plus the request source.
        /// </summary>
        public BudgetAddOrUpdateInput(BudgetInput input, Guid? id, AddBudgetSourceEnum requestSource = AddBudgetSourceEnum.Unknown) : base(input)
        {
            Id = id;
            RequestSource = requestSource;
        }

        /// <summary>
        /// Sets AutoRenewalFrequency but leaves Id, CardType and the other nullable members null.
        /// </summary>
        public BudgetAddOrUpdateInput(string name, string description, decimal amount, string expirationDate, AutoRenewalFrequency autoRenewalFrequency, AddBudgetSourceEnum requestSource = AddBudgetSourceEnum.Unknown) : base(name, description, amount, expirationDate)
        {
            AutoRenewalFrequency = autoRenewalFrequency;
            RequestSource = requestSource;
        }

        public BudgetAddOrUpdateInput(Guid? id, string name, string description, decimal amount, string expirationDate, string currency, Guid? project_id, AddBudgetSourceEnum requestSource = AddBudgetSourceEnum.Unknown) : this(name, description, amount, expirationDate, currency, project_id, AddBudgetSourceEnum.Unknown)
        {
            Id = id;
            RequestSource = requestSource;
        }

        /// <summary>
        /// Passes null as the base constructor's last argument, and Id stays null.
        /// </summary>
        public BudgetAddOrUpdateInput(string name, string description, decimal amount, string expirationDate, string currency, Guid? project_id, AddBudgetSourceEnum requestSource = AddBudgetSourceEnum.Unknown) : base(name, description, amount, expirationDate, currency, project_id, null)
        {
            RequestSource = requestSource;
        }


        [DataMember]
        public CardType? CardType { get; set; }

        [DataMember]
        public AutoRenewalFrequency? AutoRenewalFrequency { get; set; }

        [DataMember]
        public DateTime? ActivationDate { get; set; }

        [DataMember]
        public AddBudgetSourceEnum RequestSource { get; set; }

        [DataMember]
        public BudgetMembershipCreationInput BudgetMembership { get; set; }

        [DataMember]
        public BudgetType BudgetType { get; set; }
    }
}
