/*
 * A custom data entry: id, label, value, and English and French labels, all as nullable strings.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput;

public interface ICustomDataField
{
	[DataMember]
	string? Id { get; set; }
	[DataMember]
	string? Label { get; set; }
	[DataMember]
	string? Value { get; set; }
	[DataMember]
	string? ENLabel { get; set; }
	[DataMember]
	string? FRLabel { get; set; }
}
