using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model.DB
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserEvent : UserForEvent
	{
		public UserEvent()
		{
		}

		/// <summary>
		/// Stamps a new event ID and the event time. Caller_Id defaults to the user itself, as the
		/// Caller_Id summary describes, until a caller is given.
		/// </summary>
		public UserEvent(Guid user_Id, DateTime? utcNowOverride = null)
		{
			Id = Guid.NewGuid();

			User_Id = user_Id;

			// Passing utcNowOverride makes the timestamp deterministic. Otherwise the current UTC
			// time is used.
			EventDate = utcNowOverride ?? DateTime.UtcNow;

			Caller_Id = user_Id;
		}

		/// <summary>
		/// Chains to the base constructor, so Id and EventDate are set first and User_Id becomes
		/// userDetails.Id. The explicit caller_Id then replaces the self-caller default.
		/// </summary>
		public UserEvent(UserForEvent userDetails, UserEventType userEventType, UserEventSource userEventSource, Guid caller_Id, string sourceUri, DateTime? utcNowOverride = null)
			: this(userDetails.Id, utcNowOverride)
		{
			UserEventType = userEventType;
			UserEventSource = userEventSource;
			Caller_Id = caller_Id;

			// Snapshot of the user's state when the event happens. Later changes to userDetails do
			// not affect this event.
			UserState = userDetails.UserState;
			Mail = userDetails.Mail;
			MailAlias = userDetails.MailAlias;
			PayId = userDetails.PayId;
			PayId2 = userDetails.PayId2;
			PayId3 = userDetails.PayId3;
			PayId4 = userDetails.PayId4;
			PayId5 = userDetails.PayId5;
			PayId6 = userDetails.PayId6;
			Company_Id = userDetails.Company_Id;
			Manager_Id = userDetails.Manager_Id;
			Login_Id = userDetails.Login_Id;
			UserType = userDetails.UserType;
			UserRole = userDetails.UserRole;
			SyncVersion = userDetails.SyncVersion;
			LocalCurrency = userDetails.LocalCurrency;
			LocalCountry = userDetails.LocalCountry;
			MileageConfigurationsStr = userDetails.MileageConfigurationsStr;
			ConfigSyncVersion = userDetails.ConfigSyncVersion;
			Reviewer_Id = userDetails.Reviewer_Id;
			ConfigurationSettingsStr = userDetails.ConfigurationSettingsStr;
			UseGps = userDetails.UseGps;
			Vendor = userDetails.Vendor;
			ExternalLoginProviderStr = userDetails.ExternalLoginProviderStr;
			CanCreateCategories = userDetails.CanCreateCategories;
			PasswordHash = userDetails.PasswordHash;
			SourceUri = sourceUri;
		}

		/// <summary>
		///     The ID of the user that this event refers to
		/// </summary>
		[DataMember]
		public Guid User_Id
		{
			get;
			set;
		}

		/// <summary>
		///     Event date in UTC
		/// </summary>
		[DataMember]
		public DateTime EventDate
		{
			get;
			set;
		}

		/// <summary>
		///		The way this user was created.
		/// </summary>
		[DataMember]
		public UserEventType UserEventType
		{
			get;
			set;
		}

		/// <summary>
		/// What initiated user's creation
		/// </summary>
		[DataMember]
		public UserEventSource UserEventSource
		{
			get;
			set;
		}

		/// <summary>
		/// The ID of the user which initiated the creation of this user (if not applicable, use the ID of the user itself once created)
		/// </summary>
		[DataMember]
		public Guid Caller_Id
		{
			get;
			set;
		}

		/// <summary>
		/// The full URI of the user resource that triggered this create event
		/// </summary>
		[DataMember]
		public string SourceUri
		{
			get;
			set;
		}
	}
}
