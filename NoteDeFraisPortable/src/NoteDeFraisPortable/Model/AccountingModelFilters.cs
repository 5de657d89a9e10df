/*
 * Holds three optional criteria, a user Id, a name and a creation date, as a serializable data
 * contract whose members stay null unless given.
 */
using System;

using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AccountingModelFilters
    {
	    /// <summary>
	    /// Every criterion is optional and defaults to null.
	    /// </summary>
	    public AccountingModelFilters(Guid? userId = null, string name = null, DateTime? creationDate = null)
        {
            // Each argument is stored as passed; an omitted one leaves its property null.
            User_Id = userId;
            Name = name;
            CreationDate = creationDate;
        }

        [DataMember]
        public Guid? User_Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime? CreationDate { get; set; }
    }
}
