using SQLite.Net.Attributes;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Represents <see cref="Invoice"/> with <see cref="User_Id"/>
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoiceWithUserId : Invoice
    {
        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        [Ignore, IgnoreDataMember]
        public Guid User_Id { get; set; }
    }
}
