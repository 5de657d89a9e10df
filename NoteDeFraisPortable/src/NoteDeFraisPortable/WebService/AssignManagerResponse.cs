/*
 * Reply to a manager assignment. It carries the base code and message and, when given, the
 * employee's user and login data.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AssignManagerResponse : BaseResponse
    {

        /// <summary>
        /// Private, but the attribute lets Json.NET still build the object when it reads a reply.
        /// </summary>
        [JsonConstructor]
        private AssignManagerResponse() { }

        public AssignManagerResponse(ResultCodeEnum code, string message, UserAndLogin employee = null )
            : base(code, message)
        {
            if (employee != null)
                Employee = employee;
        }


        [DataMember]
        public UserAndLogin Employee { get; set; }
    }
}
