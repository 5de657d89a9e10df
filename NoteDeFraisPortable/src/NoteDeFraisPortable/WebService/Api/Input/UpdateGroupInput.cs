namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using NoteDeFraisPortable.Helpers;
	using NoteDeFraisPortable.WebService.Api.Interfaces;

	/// <summary>
	/// Represents the Group edit request input.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateGroupInput : IGroupInput
	{
		#region Properties

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Name of the group.")]
		public string Name
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets if the group is active or not.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Specifies if the group is active or not.")]
		public bool? IsActive
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Description of the group.")]
		public string Description
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the analytic axis type&value if the group based on analytic axis, null otherwise.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Analytic axis type and its value used when the group is based on analytic axis. It should be null when the group is based on tags.")]
		public string PayIdsStr { get; set; }

		/// <summary>
		/// Gets or sets the list of tags'names if the group is based on tags, null otherwise.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("List of tags'names used when the group is based on tags. It should be null when the group is based on analytic axis.")]
		public List<string> TagsNames { get; set; }
		#endregion Properties
	}
}
