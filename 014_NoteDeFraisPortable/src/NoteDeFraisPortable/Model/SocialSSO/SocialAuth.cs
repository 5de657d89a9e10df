using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.SocialSSO
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SocialAuth
    {
    }
}
