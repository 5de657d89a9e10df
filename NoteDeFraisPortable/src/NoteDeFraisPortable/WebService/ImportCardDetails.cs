/*
 * Gives an import card description a Guid identity so it can be stored as a persistent object.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

// ReSharper disable CheckNamespace
namespace NoteDeFraisPortable.WebService
// ReSharper restore CheckNamespace
{
	
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class ImportCardDetails : AImportCardDetails, IWithId, IPersistentObject
	{
		public ImportCardDetails(){}

		/// <summary>
		/// Chains to the base parameterless constructor and sets every property itself, so userType
		/// is required and never falls back to All as in the base constructor.
		/// </summary>
		public ImportCardDetails(string name, ImportCardType importCardType, string extension, UserType userType, Guid id)
		{
			Name = name;
			ImportCardType = importCardType;
			Extension = extension;
			Id = id;
			UserType = userType;
		}		
		
		#region IPersistentObject
		
		[DataMember]
		public Guid Id { get; set; }
		
		#endregion
	}
}
