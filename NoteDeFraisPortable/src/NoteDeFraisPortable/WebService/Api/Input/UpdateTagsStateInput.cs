namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// This class has no DataContract attribute, so its DataMember required flags are not applied
	/// the way they are on the contract types.
	/// </summary>
	public class UpdateTagsStateInput
	{
        /// <summary>
        /// Gets or sets the tags names.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("List of tags' names to update.")]
		public List<string> TagsNames
		{
			// Every named tag receives the same State value.
			get; set;
		}

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Specifies the tags'new state: true for enabled and false for disabled.")]
        public bool State
		{
			get; set;
		}
	}
}
