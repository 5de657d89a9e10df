/*
 * Base data contract for Alvonor settings, holding only the certificate thumbprint that
 * AlvonorCompanyConfig inherits and GetDefault fills.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AlvonorConfigurationData
    {
        [DataMember]
        public string CertificateThumbprint { get; set; }
    }
}
