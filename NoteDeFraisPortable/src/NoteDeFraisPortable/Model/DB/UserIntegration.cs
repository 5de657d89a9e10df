/*
 * Holds one user's link to an integration company setting, with its tokens and its progress
 * through the integration steps.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
	public class UserIntegration : IWithToken, IWithId, IPersistentObject
	{
		public UserIntegration() { }
		public UserIntegration(Guid userId, Guid integrationCompanySetting_Id)
		{
			// Each new link gets a fresh Id and starts at step 0 with status Uncompleted; the
			// token constructor chains here, so it starts the same way.
			Id = Guid.NewGuid();
			User_Id = userId;
			IntegrationCompanySetting_Id = integrationCompanySetting_Id;
            IntegrationStep = 0;
            IntegrationStatus = IntegrationStatus.Uncompleted;
        }
        public UserIntegration(Guid userId, Guid integrationCompanySetting_Id, string accessToken, string requestToken, DateTime? tokenCreationDate, DateTime? tokenExpirationDate) : this(userId, integrationCompanySetting_Id)
		{
			AccessToken = accessToken;
			RequestToken = requestToken;
			TokenCreationDate = tokenCreationDate;
			TokenExpirationDate = tokenExpirationDate;
		}

		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public Guid User_Id { get; set; }

		[DataMember]
		public Guid IntegrationCompanySetting_Id { get; set; }

		[DataMember]
		public string AccessToken { get; set; }

		/// <summary>
		/// Unlike the other token fields, this one carries NotPersistedAttribute instead of
		/// DataMember.
		/// </summary>
		[NotPersistedAttribute]
		public string AccessTokenSecret { get; set; }

		[DataMember]
		public string RequestToken { get; set; }

		[DataMember]
		public DateTime? TokenCreationDate { get; set; }

		[DataMember]
		public DateTime? TokenExpirationDate { get; set; }

		[DataMember]
		public string SpecificSettingsStr { get; set; }

		[DataMember]
		public DateTime? ActivationDate { get; set; }

		[DataMember]
		public int IntegrationStep { get; set; }

        [DataMember]
        public IntegrationStatus IntegrationStatus { get; set; }

        public bool IsValid()
        {
            // Only checks that both tokens are non-empty; the creation and expiration dates are
            // not consulted, so an expired token still counts as valid.
            return (!string.IsNullOrEmpty(AccessToken) && !string.IsNullOrEmpty(RequestToken));
        }
    }
}
