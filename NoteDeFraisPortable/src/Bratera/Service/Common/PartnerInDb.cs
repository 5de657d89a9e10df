/*
 * Subclass of Partner adding no members, under the same data contract namespace.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerInDb : Partner
    {
    }
}
