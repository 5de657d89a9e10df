/*
 * Extends ContactCompany with a Company_Id serialized as a data member. The parameterless
 * constructor sets nothing, and all other members come from the base class.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ContactCompanyInDb : ContactCompany, IWithCompanyId
    {
        #region Constructors
        public ContactCompanyInDb()
        { }
        #endregion

        #region New members
        [DataMember]
        public Guid Company_Id { get; set; }
        #endregion
    }
}
