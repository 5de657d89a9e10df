/*
 * Attribute for fields or properties that records an editability source, a field state and an
 * optional custom label; as a data contract, the same values can also be serialized. The
 * three-argument constructor chains to the one-argument one, then sets state and label.
 */
using System;
using System.Runtime.Serialization;
namespace NoteDeFraisPortable.Model.FieldSettings
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Property)]
	public class FieldConfigurations: Attribute
	{
	
		/// <summary>
		/// Leaves both enum properties at their zero value and the label null.
		/// </summary>
		public FieldConfigurations()
		{
		}

		public FieldConfigurations(FieldEditability fieldEditabilitySource)
		{
			FieldEditabilitySource = fieldEditabilitySource;
		}

		public FieldConfigurations(FieldStateEnum fieldStateType, FieldEditability fieldEditabilitySource,string customLabel=null):this(fieldEditabilitySource)
		{
			FieldStateType = fieldStateType;
			CustomLabel = customLabel;
		}
	
		[DataMember]
		public string CustomLabel { get; set; }
		[DataMember]
		public FieldStateEnum FieldStateType { get; set; }
		[DataMember]
		public FieldEditability FieldEditabilitySource { get; set; }
	}

}
