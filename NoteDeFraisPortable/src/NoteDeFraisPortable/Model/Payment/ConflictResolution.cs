/*
 * Decision on a membership conflict.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public class ConflictResolution
    {
        public string MembershipId { get; set; }
        public bool AcceptConflict { get; set; }
    }
}
