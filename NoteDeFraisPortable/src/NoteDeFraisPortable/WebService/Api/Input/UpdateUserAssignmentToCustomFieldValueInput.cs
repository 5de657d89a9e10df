namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System;
	using System.ComponentModel;
	using System.Net.Http;
	using System.Runtime.Serialization;
	using NoteDeFraisPortable.Helpers;

	/// <summary>
	/// Represents the UserAssignmentToCustomFieldValue edit request Input.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateUserAssignmentToCustomFieldValueInput : AssignUserToCustomFieldValueInput
	{
		public UpdateUserAssignmentToCustomFieldValueInput()
		{ }

		public UpdateUserAssignmentToCustomFieldValueInput(string externalId, string cfVExternalId, DateTime? startDate, DateTime? endDate, string userMail, string userPayId, bool hasBillable,
			string zipCode, string city, string address, bool isActive, string mileageConfiguration, string extraData)
		{
			// The externalId argument becomes Id, the assignment identifier, while cfVExternalId
			// becomes ExternalId, so the two must not be swapped.
			this.Id = externalId;
			this.ExternalId = cfVExternalId;
			// The round-trip format writes the dates as ISO 8601, independent of the current culture.
			this.StartDateStr = startDate?.ToString("o");
			this.EndDateStr = endDate?.ToString("o");
			this.UserMail = userMail;
			this.UserPayId = userPayId;
			this.HasBillable = hasBillable;
			this.ZipCode = zipCode;
			this.City = city;
			this.Address = address;
			this.IsActive = isActive;
			this.MileageConfigurationsStr = mileageConfiguration;
			this.ExtraData = extraData;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the custom field value assignment identifier.
		/// </summary>
		[DataMember(IsRequired = true)]
		[Description("Identifier of the custom field value assignment.")]
		public string Id
		{
			// This Id is required on top of the base input, and it identifies which existing
			// assignment to update.
			get; set;
		}
		#endregion Properties
	}
}
