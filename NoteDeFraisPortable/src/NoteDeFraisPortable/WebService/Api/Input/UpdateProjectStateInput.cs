namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;


	/// <summary>
	/// Represents the project state edit request Input.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateProjectStateInput
	{
		public UpdateProjectStateInput() { }

		/// <summary>
		/// Lets server code build the request directly; the list is stored as given, not copied.
		/// </summary>
		public UpdateProjectStateInput(List<Guid> projectsIds, bool projectState)
		{
			this.ProjectsIds = projectsIds;
			this.ProjectState = projectState;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the list of project's unique identifiers.
		/// </summary>
		[DataMember(IsRequired = true)]
		[Description("List of projects' unique identifiers to update.")]
		public List<Guid> ProjectsIds { get; set; }

		/// <summary>
		/// Gets or sets the new project's state.
		/// </summary>
		[DataMember(IsRequired = true)]
		[Description("New state: true for active and false for disable.")]
		public bool ProjectState { get; set; }
		#endregion Properties
	}
}
