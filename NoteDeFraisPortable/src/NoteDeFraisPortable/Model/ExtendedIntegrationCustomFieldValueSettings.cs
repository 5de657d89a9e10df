/*
 * Integration custom-field value settings extended with a name and a value, both serialized in the
 * data contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ExtendedIntegrationCustomFieldValueSettings : IntegrationCustomFieldValueSettings
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public string Value { get; set; }

    public ExtendedIntegrationCustomFieldValueSettings() : base()
    {
    }
  }
}
