using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The e-mail that confirms an address given at sign-up, in the user's language.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ConfirmationEmailInput
    {
        [DataMember]
        public string Mail { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public string UserOriginId { get; set; }
    }
}
