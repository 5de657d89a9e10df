/*
 * Request to change licences: a LicencesOperation value, the number of licences it concerns and
 * the id of the payment method to use. Json.NET builds it through the marked empty constructor,
 * and the other constructor sets all three fields at once.
 */
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ManageLicencesInput
    {
        [JsonConstructor]
        public ManageLicencesInput()
        {
        }

        public ManageLicencesInput(LicencesOperation licencesOperation, int licencesCount, string paymentMethodId)
        {
            LicencesOperation = licencesOperation;
            LicencesCount = licencesCount;
            PaymentMethodId = paymentMethodId;
        }

        [DataMember]
        public LicencesOperation LicencesOperation { get; set; }
        [DataMember]
        public int LicencesCount { get; set; }
        [DataMember]
        public string PaymentMethodId { get; set; }
    }
}
