/*
 * Extends BudgetInput with an activation date for updating a virtual card. Each constructor also
 * sets the inherited Id, which BudgetInput's constructors leave unset.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Card
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VirtualCardUpdateInput : BudgetInput
    {
        [DataMember]
        public DateTime? ActivationDate { get; set; }

        public VirtualCardUpdateInput()
        {
        }

        /// <summary>
        /// Copies the budget fields from input, except its Id and categories, and then applies the
        /// given id. ActivationDate stays null.
        /// </summary>
        public VirtualCardUpdateInput(BudgetInput input, Guid id) : base(input)
        {
            Id = id;
        }

        /// <summary>
        /// This constructor passes no project and no custom fields to the base.
        /// </summary>
        public VirtualCardUpdateInput(string name, decimal amount, string expirationDate,
            string currency, Guid id, DateTime? activationDate, string description) : base(name, description, amount, expirationDate,
             currency, null, null)
        {
            Id = id;
            ActivationDate = activationDate;
        }

        /// <summary>
        /// Currency comes before expirationDate here, the reverse of the other constructor. This
        /// one keeps the project but leaves ActivationDate null.
        /// </summary>
        public VirtualCardUpdateInput(Guid id, string name, decimal amount, string currency,
            string expirationDate, Guid? projectId, string description) : base(name, description, amount, expirationDate,
             currency, projectId, null)
        {
            Id = id;
        }
    }
}
