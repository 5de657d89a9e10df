/*
 * Data-contract record of a trip step that holds only its full address text; the one-argument
 * constructor sets it.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BasicTripStep
    {
        public BasicTripStep()
        { }

        public BasicTripStep(string fullAdress)
        {
            FullAddress = fullAdress;
        }

        [DataMember]
        public string FullAddress
        {
            get;
            set;
        }
    }
}
