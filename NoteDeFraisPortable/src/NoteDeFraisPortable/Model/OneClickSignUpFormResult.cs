using System.Runtime.Serialization;
using Bratera.Service;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The answer to a completed social sign-up: the path the new user is sent on.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class OneClickSignUpFormResult : BaseResponse
    {
        [DataMember]
        public string UniversalPathIdentifier { get; set; }
    }
}
