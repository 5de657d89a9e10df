/*
 * Data-contract request types for adding a per-diem expense: BaseAddPerDiemInput holds the name,
 * optional mission and project ids and custom fields as one string, and AddPerDiemInput adds the
 * trip steps, deducted items and optional extra per-diem data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexService")]
    public class AddPerDiemInput : BaseAddPerDiemInput
    {
        [DataMember]
        public List<TripStep> TripSteps { get; set; }

        [DataMember]
        public DeductedItems DeductionItems { get; set; }

        /// <summary>
        /// IsRequired = false lets a payload leave this member out, and it then stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ExtraPerDiemData ExtraPerDiemData { get; set; }
    }


    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexService")]
    public class BaseAddPerDiemInput
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? Mission_Id { get; set; }

        [DataMember]
        public string CustomFieldsStr { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? ProjectId { get; set; }
    }


}
