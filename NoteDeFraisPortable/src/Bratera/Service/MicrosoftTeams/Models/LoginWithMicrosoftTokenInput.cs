/*
 * Request body holding a Microsoft token for a login call.
 */
namespace Bratera.Service.MicrosoftTeams.Models
{
	public class LoginWithMicrosoftTokenInput
	{
		public LoginWithMicrosoftTokenInput(string microsoftToken)
		{
			this.MicrosoftToken = microsoftToken;
		}

		public string MicrosoftToken { get; set; }
	}
}
