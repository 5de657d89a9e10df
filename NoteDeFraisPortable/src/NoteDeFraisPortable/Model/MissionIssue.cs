/*
 * Holds one issue found on a mission: its InvoiceIssueTypeEnum type, the issue text and the
 * mission's name, all set by the only constructor.
 */
namespace NoteDeFraisPortable.Model
{
    public class MissionIssue
    {
        public InvoiceIssueTypeEnum IssueType { get; set; }
        public string Issue { get; set; }
        public string MissionName { get; set; }

        public MissionIssue(InvoiceIssueTypeEnum issueType, string issue, string missionName)
        {
            IssueType = issueType;
            Issue = issue;
            MissionName = missionName;
        }
    }
}
