using System.Runtime.Serialization;
using Bratera.Foundations.Globalization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A country the user can pick: its display name and two-letter code.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Country : ABindable
    {
        public Country(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public Country(CountryFromJson country) : this(country?.Name, country?.Code)
        {
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Code { get; set; }
    }
}
