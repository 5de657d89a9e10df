/*
 * Request carrying a single Countries string, built either empty or from that string.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LegalStorageInput
    {
        [DataMember]
        public string Countries { get; set; }

        public LegalStorageInput() { }

        public LegalStorageInput(string countries)
        {
            Countries = countries;
        }
    }
}
