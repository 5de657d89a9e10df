/*
 * Data-contract payload carrying a token, a conversation id and a public API token. The
 * constructor fills all three, and each is a serialized member with a public setter.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class MicrosoftTeamsLogoutRequest
	{
		public MicrosoftTeamsLogoutRequest(string token, string conversationId, string publicAPIToken)
		{
			this.Token = token;
			this.ConversationId = conversationId;
			this.PublicAPIToken = publicAPIToken;
		}

		[DataMember]
		public string Token { get; set; }

		[DataMember]
		public string ConversationId { get; set; }

		[DataMember]
		public string PublicAPIToken { get; set; }
	}
}
