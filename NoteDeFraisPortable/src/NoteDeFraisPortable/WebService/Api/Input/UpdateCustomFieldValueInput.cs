namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents the custom field value edit request Input.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateCustomFieldValueInput : CustomFieldValueInput
	{
		#region Properties

		/// <summary>
		/// Gets or sets a list of tags'names that will be unassigned from the custom field values.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("List of tags'names that will be unassigned from the custom field values.")]
		public List<string> TagsToUnassign { get; set; }
		#endregion Properties
	}
}
