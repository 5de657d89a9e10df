/*
 * Response listing missions joined with their users. The constructor takes only a result code and
 * passes no message to BaseResponse, and it stores the list as given.
 */
using Bratera.Service;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ListCompanyMissionsFilteredResponse : BaseResponse
    {
        [DataMember]
        public List<MissionsJoinUsersOutput> MissionsJoinUsersOutput { get; set; }

        [JsonConstructor]
        public ListCompanyMissionsFilteredResponse()
        {
        }
        public ListCompanyMissionsFilteredResponse(ResultCodeEnum code, List<MissionsJoinUsersOutput> missionsJoinUsersOutput) : base(code)
        {
            this.MissionsJoinUsersOutput = missionsJoinUsersOutput;
        }
    }
}
