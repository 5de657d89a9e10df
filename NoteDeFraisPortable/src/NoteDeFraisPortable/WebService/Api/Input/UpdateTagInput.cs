namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using NoteDeFraisPortable.Model;
	using NoteDeFraisPortable.WebService.Api.Interfaces;

	/// <summary>
	/// Represents the Tag edit request Input.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateTagInput : ITagInput
	{
		#region Properties
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Name of the tag.")]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets if the tag is active or not.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Specifies if the tag is active or not.")]
		public bool? IsActive { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Description of the tag.")]
		public string Description { get; set; }
		/// <summary>
		/// Gets or sets the use type of the tag.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Enum flag attribute which is the use type of the tag : ")]
		public TagUseTypeEnum? UseType { get; set; }

		/// <summary>
		/// Gets or sets who uses the tag.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Enum attribute which is the user-types who can add the tags : ")]
		public TagUserTypeEnums? UsedBy { get; set; }

		/// <summary>
		/// Gets or sets who sees what.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Enum attribute which is the user-types who can see the tags : ")]
		public TagVisibleToEnums? VisibleTo { get; set; }

		#endregion Properties
	}
}
