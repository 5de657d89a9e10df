/*
 * Response returned after creating a company. It adds the new company's id, a login result and
 * whether the company is attached to a partner to the base result code and message.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Newtonsoft.Json;

namespace Bratera.Service.Api
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class CreateCompanyResponse : BaseResponse
	{
		[DataMember]
		public Guid? CompanyId
		{
			get;
			set;
		}
		[DataMember]
		public LoginResult LoginResult
		{
			get;
			set;
		}

		[DataMember]
		public bool AttachCompanyToPartner
		{
			get;
			set;
		}

		public CreateCompanyResponse() : base() { }

		/// <summary>
		/// Omitted optional arguments leave the partner flag false and pass null details to the
		/// base.
		/// </summary>
		public CreateCompanyResponse(ResultCodeEnum code, string message, Guid? companyId, LoginResult loginResult, bool attachCompanyToPartner = false, string details = null) : base(code, message, details)
		{
			this.CompanyId = companyId;
			this.LoginResult = loginResult;
			this.AttachCompanyToPartner = attachCompanyToPartner;
		}
	}
}
