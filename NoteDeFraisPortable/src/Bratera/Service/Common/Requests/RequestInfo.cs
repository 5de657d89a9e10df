using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common.Requests
{
	/// <summary>
	/// Per-request caller details passed to services; carries both token kinds, so code reading it
	/// must decide which one applies.
	/// </summary>
	public class RequestInfo
    {
		public RequestSource RequestSource { get; set; }

		/// <summary>
		///   Token given by the front on each authentication.
		/// </summary>
		public string UserToken { get; set; }
		/// <summary>
		///  PartnerUserToken sent by partner
		/// </summary>
		public string PartnerUserToken { get; set; }
		/// <summary>
		/// The User's Full name to use when sending mails.
		/// </summary>
		public string UserFullName { get; set; }
		/// <summary>
		/// The User's default mail address.
		/// </summary>
		public string UserMail { get; set; }

	}

}
