using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// VAT of an expense as returned by the public API.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VATResponse
    {
    }
}
