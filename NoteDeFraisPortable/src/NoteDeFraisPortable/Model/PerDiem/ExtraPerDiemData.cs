/*
 * Optional per-diem settings carried by the input types: a configuration id and an office-region
 * flag, either of which may be absent from a payload.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexService")]
    public class ExtraPerDiemData
    {
        [DataMember(IsRequired = false)]
        public Guid? PerDiemConfigurationId { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsInOfficeRegion { get; set; }
    }
}
