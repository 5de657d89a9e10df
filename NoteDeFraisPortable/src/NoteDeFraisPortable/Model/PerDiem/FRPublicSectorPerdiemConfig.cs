/*
 * Rate tables for the FRPublicSector2006 per-diem type: LocalFR is a list of dictionaries from
 * string keys to packages, and Foreign is a list of string-to-string dictionaries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class FRPublicSectorPerdiemConfig
    {
        [DataMember]
        public List<Dictionary<string, PerdiemPackage>> LocalFR { get; set; }

        [DataMember]
        public List<Dictionary<string, string>> Foreign { get; set; }

    }
}
