/*
 * Groups one or more custom export definitions with optional creator details and a receipt file
 * name pattern. The optional members are left out of the serialized output when they hold their
 * default value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CustomExportsConfig
    {
        /// <summary>
        /// ExportsConfigs stays null here, so readers must handle a missing list.
        /// </summary>
        public CustomExportsConfig()
        {
            
        }

        public CustomExportsConfig(System.Collections.Generic.List<CustomExportConfig> exportsConfigs)
        {
            ExportsConfigs = exportsConfigs;
        }

        /// <summary>
        /// Wraps a single config in a one-element list. ExportConfig's single-config constructor
        /// reaches the same state through the list constructor instead.
        /// </summary>
        public CustomExportsConfig(CustomExportConfig customExportConfig, string attachedFileNameStructure = null)
        {
            ExportsConfigs = new System.Collections.Generic.List<CustomExportConfig> { customExportConfig };
            ReceiptFileNameStructure = attachedFileNameStructure;
        }

        [DataMember]
        public List<CustomExportConfig> ExportsConfigs { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CreatorComment { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExportCreatorName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExportCreatorMail { get; set; }

        /// <summary>
        /// Nullable so that an unset date is omitted, rather than serialized as DateTime's default
        /// value.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? ExportCreationOrUpdateDate { get; set; }

        /// <summary>
        /// Structure of the file name for pdf, png, jpg receipt inside the export archive. E.x: myCompany_{yyyy-MM-dd}_{uniqueNumber}_{amountAsString}
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ReceiptFileNameStructure { get; set; }
    }
}
