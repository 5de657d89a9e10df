/*
 * Gathers what an export needs to handle the missions it left out. It holds the ignored missions,
 * an optional operation to apply to them, whether to send an alert mail, the To and CC recipients,
 * the mail language and the export name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IgnoredMissionsWithOperation
    {
        public OperationType? OperationOnIgnoredMissions { get; set; }
        
        public bool ShouldSendMailForIgnoredMissions { get; set; }
        
        public List<MissionIgnoredInExport> MissionsIgnoredInExport { get; set; }
        
        public string[] EmailsToAlertTo { get; set; }
        
        public string[] EmailsToAlertCC { get; set; }
        
        public string MailLanguage { get; set; }
        
        public string ExportName { get; set; }
        
        /// <summary>
        /// Arguments are stored as passed, so null recipient arrays stay null. exportName is the
        /// only optional argument and defaults to null.
        /// </summary>
        public IgnoredMissionsWithOperation(List<MissionIgnoredInExport> missionsIgnoredInExport, bool shouldSendMailForIgnoredMissions, OperationType? operationOnIgnoredMissions, string[] emailsToAlertTo, string[] emailsToAlertCC, string mailLanguage, string exportName = null)
        {
            EmailsToAlertTo = emailsToAlertTo;
            EmailsToAlertCC = emailsToAlertCC;
            MissionsIgnoredInExport = missionsIgnoredInExport;
            ShouldSendMailForIgnoredMissions = shouldSendMailForIgnoredMissions;
            OperationOnIgnoredMissions = operationOnIgnoredMissions;
            ExportName = exportName;
            MailLanguage = mailLanguage;
        }
    }
}
