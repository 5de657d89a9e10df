/*
 * Input describing a budget: name, description, amount, currency, expiration date, optional
 * project and custom fields. It is a data contract that also implements IWithCustomFieldsBase and
 * IWithCategories.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Card
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BudgetInput : IWithCustomFieldsBase, IWithCategories
    {
        public BudgetInput()
        {
        }

        /// <summary>
        /// Copy constructor that copies every field except Id and CategoriesIdsStr, which stay null
        /// in the copy.
        /// </summary>
        public BudgetInput(BudgetInput other) : this(other.Name, other.Description, other.Amount, other.ExpirationDate,
            other.Currency, other.Project_Id, other.CustomFieldsStr)
        {
        }

        /// <summary>
        /// Currency, project and custom fields default to null, and neither Id nor CategoriesIdsStr
        /// is set here.
        /// </summary>
        public BudgetInput(string name, string description, decimal amount, string expirationDate,
            string currency = null, Guid? projectId = null, string customFieldsStr = null)
        {
            Name = name;
            Amount = amount;
            ExpirationDate = expirationDate;
            Currency = currency;
            Description = description;
            Project_Id = projectId;
            CustomFieldsStr = customFieldsStr;
        }

        [DataMember]
        public Guid? Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember(IsRequired = false)]
        public string Currency { get; set; }

        /// <summary>
        /// The expiration date is kept as a string, and this class does no parsing or format check
        /// on it.
        /// </summary>
        [DataMember]
        public string ExpirationDate { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid? Project_Id { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string CustomFieldsStr { get; set; }

        /// <summary>
        /// Only the parameterless path or a setter fills this, since no constructor takes it.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string CategoriesIdsStr { get; set; }

    }
}
