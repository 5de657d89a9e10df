/*
 * Stores one stored row that links an element, by type and id, to a budget inside a company. It
 * also keeps a display name, an active flag and a creation timestamp. Its column attributes map
 * the row for SQLite, and its data-contract attributes serialize it.
 */
using SQLite.Net.Attributes;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model {
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BudgetMembership : IWithId, IPersistentObject, IWithLastChangedBy, IWithCompanyId
    {
        [DataMember]
        public Guid Id { get; set; }

        [Column("Company_Id")]
        [DataMember]
        public Guid Company_Id { get; set; }

        [Column("Budget_Id")]
        [DataMember]
        public Guid Budget_Id { get; set; }

        [Column("ElementType")]
        [DataMember]
        public ElementType ElementType { get; set; }

        [Column("Element_Id")]
        [DataMember]
        public Guid Element_Id { get; set; }

        [Column("IsActive")]
        [DataMember]
        public bool IsActive { get; set; }

        [Column("CreationDate")]
        [DataMember]
        public DateTime CreationDate { get; set; }

        [Column("Name")]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Each new membership gets a fresh Guid and a UTC creation time. IsActive is never set
        /// here, so it starts as false.
        /// </summary>
        public BudgetMembership() {
            Id = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
		}

        /// <summary>
        /// Chaining to this() means this constructor also assigns a new Id and a CreationDate
        /// before it copies the link fields.
        /// </summary>
        public BudgetMembership(Guid companyId, Guid budgetId, ElementType elementType, Guid elementId, string name) : this() {
            Company_Id = companyId;
            Budget_Id = budgetId;
            ElementType = elementType;
            Element_Id = elementId;
            Name = name;
		}
    }
}
