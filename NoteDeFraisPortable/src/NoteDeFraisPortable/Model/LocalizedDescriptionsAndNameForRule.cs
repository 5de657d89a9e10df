/*
 * Holds one language's name and description for a rule. Json.NET builds it through the empty
 * constructor and fills the members through their setters. Null members are left out of the
 * data-contract output.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class LocalizedDescriptionsAndNameForRule
    {
        [JsonConstructor]
        public LocalizedDescriptionsAndNameForRule()
        { }

        public LocalizedDescriptionsAndNameForRule(string language, string description, string name)
        {
            this.Language = language;
            this.Description = description;
            this.Name = name;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Language { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
