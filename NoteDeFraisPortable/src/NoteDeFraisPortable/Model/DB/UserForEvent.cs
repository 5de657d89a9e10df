using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model.DB
{
    /// <summary>
    /// The user's details as a user event records them; UserEvent copies them at the time of the
    /// event.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserForEvent : UserAndLogin
    {
        /// <summary>
        /// Recorded with the event, unlike User.UserRole, which is read-only.
        /// </summary>
        [DataMember]
        public new UserRoleEnum? UserRole { get; set; }
    }
}
