/*
 * Extends Contact with a Company_Id serialized as a data member. The parameterless constructor
 * sets nothing, and ContactInDbHistory builds on this class.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ContactInDb : Contact, IWithCompanyId, IWithLastChangedBy
    {
        #region Constructors
        public ContactInDb()
        {}
        #endregion

        #region New members
        [DataMember]
        public Guid Company_Id { get; set; }
        #endregion
    }
}
