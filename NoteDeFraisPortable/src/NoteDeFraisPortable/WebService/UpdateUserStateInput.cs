/*
 * Request that names a user by id and the operation to apply to them. The Description attributes
 * give text for each member, and the parameterless constructor serves Json.NET.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Newtonsoft.Json;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService
{
	[DataContract(Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateUserStateInput
	{
		#region Properties

		[DataMember]
		[Description("Unique identifier of the user.")]
		public Guid UserId { get; set; }

		[DataMember]
		[Description("Operation that will be applied to the user.")]
		public UserOperationType Operation { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Stores both values as given, without validation.
		/// </summary>
		public UpdateUserStateInput(Guid userId, UserOperationType operation)
        {
            UserId = userId;
            Operation = operation;
        }

        [JsonConstructor]
        public UpdateUserStateInput()
        {
        }

        #endregion
	}
}
