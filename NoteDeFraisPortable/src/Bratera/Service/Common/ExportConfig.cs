/*
 * Top-level export settings. They carry a set of custom exports, a parameter-based config, or
 * both, plus an optional mission flag and a reviewer reminder date.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common.CommonExport;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportConfig
    {
        [DataMember]
        public CustomExportsConfig CustomExportConfig { get; set; }

        /// <summary>
        /// Nullable so that an unset flag is left out of the output, which keeps it distinct from
        /// an explicit false.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? ShouldExportAsMission { get; set; }

        [DataMember]
        public ExportParamConfig ExportParamConfig { get; set; }

        /// <summary>
        /// The reminder date is stored as text, and no format is checked here.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string LastReviewerReminderDate { get; set; }

        public ExportConfig()
        {
        }

        /// <summary>
        /// The custom exports and the reminder date are set to null explicitly, so the parameter
        /// config is the only source.
        /// </summary>
        public ExportConfig(ExportParamConfig exportParamConfig)
        {
            ExportParamConfig = exportParamConfig;
            CustomExportConfig = null;
            LastReviewerReminderDate = null;
        }

        public ExportConfig(CustomExportsConfig customExportsConfig, ExportParamConfig exportParamConfig = null)
        {
            ExportParamConfig = exportParamConfig;
            CustomExportConfig = customExportsConfig;
            LastReviewerReminderDate = null;
        }

        public ExportConfig(System.Collections.Generic.List<CustomExportConfig> customExportConfigs) : this(new CustomExportsConfig(customExportConfigs), null)
        {
        }

        /// <summary>
        /// ExportParamConfig and LastReviewerReminderDate keep their defaults. The receipt name
        /// pattern is stored on the newly built wrapper.
        /// </summary>
        public ExportConfig(CustomExportConfig customExportConfig, string attachedFileNameStructure = null)
        {
            CustomExportConfig = new CustomExportsConfig(new System.Collections.Generic.List<CustomExportConfig> { customExportConfig });
            CustomExportConfig.ReceiptFileNameStructure = attachedFileNameStructure;
        }
    }
}
