/*
 * Defines the shared project record that is stored as a SQLite row, serialized through
 * DataContract and Json.NET, and described for import and export by the column and exportable
 * attributes on each property. Subclasses such as UserProject inherit these columns and add their
 * own. Every instance reports itself as read-only, and the active flag can be changed either
 * through its property or through SetIsActive.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Utils;
using SQLite.Net.Attributes;
using NoteDeFraisPortable.Model.Integrations;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Integrations.Imports;
using NoteDeFraisPortable.Model.DB;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseProject : ABindableWithSyncStateAndReadOnly, IWithIKRatesId
    {

        [Column("HasBillable")]
        [DataMember(IsRequired = false)]
        [ColumnSettings(ImportColumnType.Boolean, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Object.HasBillable", new[] { "ProjectHasBillable" }, DescriptionKey = "GenExport.Project.ProjectHasBillable.Description")]
        [ExportableProperty("Integration.Object.HasBillable", 9)]
        public bool HasBillable { get; set; }

        /// <summary>
        /// Nullable so that a missing date stays null; with EmitDefaultValue false the DataContract
        /// serializer leaves StartDate and EndDate out when they are null instead of writing an
        /// empty value.
        /// </summary>
        [Column("StartDate")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ColumnSettings(ImportColumnType.DateTime, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Project.StartDate", new[] { "ProjectStartDate" }, DescriptionKey = "GenExport.Project.ProjectStartDate.Description")]
        [ExportableProperty("Integration.Project.StartDate", 5)]
        public DateTime? StartDate { get; set; }

        [Column("EndDate")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ColumnSettings(ImportColumnType.DateTime, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Project.EndDate", new[] { "ProjectEndDate" }, DescriptionKey = "GenExport.Project.ProjectEndDate.Description")]
        [ExportableProperty("Integration.Project.EndDate", 6)]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Used is App and also to keep Project information when changed from server.
        /// </summary>
        [Column("IsActive")]
        [DataMember]
        [ColumnSettings(ImportColumnType.Boolean, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DefaultKeys.IsActive", new[] { "ProjectIsActive" }, DescriptionKey = "GenExport.Project.ProjectIsActive.Description")]
        [ExportableProperty("GenExport.DefaultKeys.IsActive", 7)]
        public virtual bool IsActive { get; set; }

        /// <summary>
        /// Raw string column that UserProject still reads: it parses it in GetMileageConfigurations
        /// and copies it in GetUserProjectAsExactType, so those uses depend on it staying in place.
        /// </summary>
        [Column("MileageConfigurationsStr")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [Obsolete("Please use IKRates_Id instead")]
        public string MileageConfigurationsStr { get; set; }

        [Column("Address")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Address { get; set; }

        [Column("ZipCode")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ZipCode { get; set; }

        [Column("City")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string City { get; set; }

        [Column("IKRates_Id")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? IKRates_Id { get; set; }

        /// <summary>
        /// Always true, and marked Ignore so SQLite.Net creates no column for it; Json.NET still
        /// writes it because default values are included for this property.
        /// </summary>
        [Ignore]
        [JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Include)]
        public override bool IsReadOnly => true;

        /// <summary>
        /// Assigns through the virtual IsActive property, so an override of it in a subclass also
        /// runs when this method is called.
        /// </summary>
        public void SetIsActive(bool isActive)
        {
            IsActive = isActive;
        }
    }
}
