/*
 * Holds a company's Amex billing identifier. The empty constructor serves serializers, and the
 * other sets the identifier in one step.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AmexCompanyConfig
    {
        [DataMember]
        public string BillingId { get; set; }

        public AmexCompanyConfig()
        {
        }

        public AmexCompanyConfig(string billingId)
        {
            BillingId = billingId;
        }
    }
}
