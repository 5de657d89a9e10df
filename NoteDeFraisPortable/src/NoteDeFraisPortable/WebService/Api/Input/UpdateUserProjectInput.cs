namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using NoteDeFraisPortable.Helpers;
	using NoteDeFraisPortable.WebService.Api.Interfaces;

	/// <summary>
	/// Represents the UserProject update request Input.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateUserProjectInput : IAddOrUpdateUserProjectInput
	{
		public UpdateUserProjectInput()
		{ }

		public UpdateUserProjectInput(string externalId, string projectExternalId, DateTime? startDate, DateTime? endDate, string userMail, string userPayId,
			bool hasBillable, string zipCode, string city, string address, bool isActive, string mileageConfiguration, string extraData)
		{
			this.ExternalId = externalId;
			this.ProjectExternalId = projectExternalId;
			// The StartDate and EndDate setters are empty, so the dates given to this constructor
			// are stored in StartDateStr and EndDateStr in ISO 8601 form.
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
		/// Gets or sets user project external Id.
		/// </summary>
        [DataMember(IsRequired = true)]
        [Description("External identifier of the user project.")]
        public string ExternalId
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the project external Id.
		/// </summary>
        [DataMember(IsRequired = true)]
        [Description("External identifier of the project.")]
        public string ProjectExternalId
		{
			get; set;
		}

		[DataMember(IsRequired = true)]
		[Description("If the project has billable expenses or not.")]
		public bool HasBillable
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the project start date of the project.
		/// </summary>
		[DataMember(Name = "StartDate", IsRequired = false)]
		public string StartDateStr
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the myDateFrom as DateTime.
		/// </summary>
		[Description("Start date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
		public DateTime? StartDate
		{
			get
			{
				// A missing or unparsable start date yields null instead of an error.
				if (DateTime.TryParse(this.StartDateStr, out var resultDate))
					return resultDate;
				else
					return null;
			}
			// The setter is empty on purpose: only StartDateStr holds the data and is serialized
			// as "StartDate".
			set { }
		}

		/// <summary>
		/// Gets or sets the end date of project.
		/// </summary>
		[DataMember(Name = "EndDate", IsRequired = false)]
		public string EndDateStr
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the myDateTo as DateTime.
		/// </summary>
		[Description("End date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
		public DateTime? EndDate
		{
			get
			{
				if (DateTime.TryParse(this.EndDateStr, out var resultDate))
					return resultDate;
				else
					return null;
			}
			// The setter is empty on purpose: only EndDateStr holds the data and is serialized as
			// "EndDate".
			set { }
		}

		[DataMember(IsRequired = false)]
		[Description("If the project is active or not.")]
		public bool IsActive
		{
			get; set;
		}

		/// <summary>
		/// This is kept as a raw string under the wire name "MileageConfigurations"; its format is
		/// not checked here.
		/// </summary>
		[DataMember(Name = "MileageConfigurations", IsRequired = false)]
		[Description("Mileage Configurations of the project.")]
		public string MileageConfigurationsStr
		{
			get; set;
		}

		[DataMember(IsRequired = false)]
		[Description("Address of the project.")]
		public string Address
		{
			get; set;
		}

		[DataMember(IsRequired = false)]
		[Description("Zip code of the project.")]
		public string ZipCode
		{
			get; set;
		}

		[DataMember(IsRequired = false)]
		[Description("City of the project.")]
		public string City
		{
			get; set;
		}

		[DataMember(IsRequired = true)]
		[Description("Mail of the user assigned to the project.")]
		public string UserMail
		{
			get; set;
		}

		[DataMember(IsRequired = false)]
		[Description("Serail of the user assigned to the project.")]
		public string UserPayId
		{
			get; set;
		}

		[DataMember(IsRequired = false)]
		[Description("Extrat data for the project.")]
		public string ExtraData
		{
			get; set;
		}
		#endregion Properties
	}
}
