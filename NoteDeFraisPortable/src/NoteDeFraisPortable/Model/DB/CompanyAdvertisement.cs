/*
 * Stores three advertising identifiers for a company, keyed by Id and Company_Id. Each Column
 * attribute fixes the SQLite.Net column name, here the same as the property name, so renaming a
 * property would not rename its column.
 */
using Newtonsoft.Json;
using SQLite.Net.Attributes;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    public class CompanyAdvertisement : IWithId, IPersistentObject, IWithCompanyId
    {
        #region Properties
        [Column("Idfa")]
        [DataMember]
        public string Idfa { get; set; }

        [Column("GoogleAdId")]
        [DataMember]
        public string GoogleAdId { get; set; }

        [Column("AdjustId")]
        [DataMember]
        public string AdjustId { get; set; }
        #endregion
        #region IWithId implementation 
        [Column("Id")]
        [DataMember]
        public Guid Id { get; set; }
        #endregion


        #region IWithCompanyId implementation 

        [Column("Company_Id")]
        [DataMember]
        public Guid Company_Id { get; set; }
        #endregion
    }
}
