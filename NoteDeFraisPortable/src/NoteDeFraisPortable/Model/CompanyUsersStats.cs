/*
 * Pairs a count of active users with a count of all users as a serializable result; its only
 * constructor sets both.
 */
using System.Runtime.Serialization;

using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyUsersStats
    {
        [DataMember]
        public int ActiveUsers { get; set; }

        [DataMember]
        public int TotalUsers { get; set; }

        public CompanyUsersStats(int activeUsers, int totalUsers)
        {
            ActiveUsers = activeUsers;
            TotalUsers = totalUsers;
        }
    }
}
