using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A currency the user can pick: its display name and its code (Symbol, e.g. "EUR").
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Currency : ABindable
    {
        public Currency(string name, string symbol)
        {
            Name = name;
            Symbol = symbol;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Symbol { get; set; }
    }
}
