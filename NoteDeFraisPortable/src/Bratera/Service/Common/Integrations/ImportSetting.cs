using Bratera.Service.Common.ModelExtensions;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Integrations
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ImportSetting
    {
        /// <summary>
        /// No parameterless constructor, so every setting has to state file type, operation and
        /// validation mode.
        /// </summary>
        public ImportSetting(ImportFileType importFileType, ImportOperationType importOperationType, bool shouldValidateImport = false)
        {
            ImportFileType = importFileType;
            ImportOperationType = importOperationType;
            ShouldValidateImport = shouldValidateImport;
        }

        //Which file this configuration is handling
        [DataMember]
        public ImportFileType ImportFileType { get; set; }

        //Define whether the import is an update or add only import
        [DataMember]
        public ImportOperationType ImportOperationType { get; set; }

        //Define whether the import file needs to be validate import (pre requisites defined in import service) or can be loaded live (no pre requesites)
        [DataMember]
        public bool ShouldValidateImport { get; set; }
    }
}
