/*
 * Integration custom-field settings extended with the field's name and type, both serialized in
 * the data contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
  public class ExtendedIntegrationCustomFieldSettings : IntegrationCustomFieldSettings
  {
    [DataMember]
    public string FieldName { get; set; }

    [DataMember]
    public CustomFieldType CustomFieldType { get; set; }

    public ExtendedIntegrationCustomFieldSettings() : base()
    {
    }
  }
}
