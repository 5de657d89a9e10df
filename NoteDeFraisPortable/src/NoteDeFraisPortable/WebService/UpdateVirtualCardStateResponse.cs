/*
 * Response that returns an extended virtual card after its state changes, next to the BaseResponse
 * code and message. Json.NET uses the parameterless constructor.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
	[DataContract(Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateVirtualCardStateResponse : BaseResponse
	{
		#region Properties

		[DataMember]
		public ExtendedVirtualCard VirtualCard { get; set; }

        #endregion

		#region Constructors

		[JsonConstructor]
        public UpdateVirtualCardStateResponse() : base()
        {
        }

        /// <summary>
        /// The card is optional and stays null when omitted.
        /// </summary>
        public UpdateVirtualCardStateResponse(ResultCodeEnum code, string message, ExtendedVirtualCard virtualCard = null) : base(code, message)
        {
			VirtualCard = virtualCard;
        }

        #endregion
    }
}
