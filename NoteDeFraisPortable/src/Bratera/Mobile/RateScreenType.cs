/*
 * Serializable enum of rating screens; None is zero, so an unset field holds None.
 */
using System.Runtime.Serialization;

namespace Bratera.Mobile
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum RateScreenType
    {
        None,
        FirstScreen,
        AcceptRateScreen,
        DeclineRateScreen,
    }
}
