/*
 * Data-contract record for one IEG per-diem entry: a name, zip codes and communes stored as
 * strings, an optional validity window, and the package of rates that applies within it.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IEGPerdiemConfig
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ZipCodes { get; set; }
        [DataMember]
        public string Communes { get; set; }
        [DataMember]
        public DateTime? StartDate { get; set; }
        [DataMember]
        public DateTime? EndDate { get; set; }
        [DataMember]
        public PerdiemPackage Package { get; set; }

        /// <summary>
        /// ZipCodes is not a parameter, so it stays null unless it is set after construction or
        /// filled by deserialization.
        /// </summary>
        public IEGPerdiemConfig(string name, string communes, DateTime? startDate, DateTime? endDate, PerdiemPackage package)
        {
            this.Name = name;
            this.Communes = communes;
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.Package = package;
        }
    }
}
