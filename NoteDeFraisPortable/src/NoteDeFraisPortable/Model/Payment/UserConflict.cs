/*
 * Pairs the admin's and the user's EntityInformation for one membership id.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public class UserConflict
    {
        public EntityInformation AdminInput { get; set; }
        public EntityInformation UserInput { get; set; }
        public string MembershipId { get; set; }
    }
}
