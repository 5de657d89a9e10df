/*
 * Titled set of name and value points for employee statistics grouped by a field, and unlike most
 * responses here it has no BaseResponse parent. Its empty constructor is private, so only Json.NET
 * uses it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetStatsByFieldForEmployeeResponse
    {
        [DataMember]
        public List<NameValuePoint> NameValuePoints { get; set; }

        [DataMember]
        public string Title { get; set; }

        [JsonConstructor]
        private GetStatsByFieldForEmployeeResponse()
        {

        }

        public GetStatsByFieldForEmployeeResponse(string title, List<NameValuePoint> nameValuePoints)
        {
            NameValuePoints = nameValuePoints;
            Title = title;
        }
    }
}
