/*
 * Carries optional Id, Name and BringAll values, and every constructor argument defaults to null.
 * IsRequired = false lets a serialized form omit any of the three.
 */
using Bratera.Service.Common;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CollectorFilters
    {
        #region Constructors
        public CollectorFilters(Guid? id = null, string name = null, bool? bringAll = null)
        {
            Id = id;
            Name = name;
            BringAll = bringAll;
        }
        #endregion Constructors

        #region Properties
        [DataMember(IsRequired = false)]
        public Guid? Id { get; set; }
        [DataMember(IsRequired = false)]
        public string Name { get; set; }
        [DataMember(IsRequired = false)]
        public bool? BringAll { get; set; }
        #endregion Properties
    }
}
