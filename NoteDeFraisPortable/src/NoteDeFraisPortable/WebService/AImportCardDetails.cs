/*
 * Describes an import card format by name, card type, file extension and user type, as a
 * serializable data contract.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

// ReSharper disable CheckNamespace
namespace NoteDeFraisPortable.WebService
// ReSharper restore CheckNamespace
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class AImportCardDetails
	{
		/// <summary>
		/// Leaves UserType at the enum's default value rather than All, unlike the other
		/// constructor.
		/// </summary>
		public AImportCardDetails(){}

		public AImportCardDetails(string name, ImportCardType importCardType, string extension, UserType? userType = null)
		{
			Name = name;
			ImportCardType = importCardType;
			Extension = extension;
			// A null userType becomes UserType.All.
			UserType = userType ?? UserType.All;
		}
		
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public ImportCardType ImportCardType { get; set; }

		[DataMember]
		public string Extension { get; set; }

		[DataMember]
		public UserType UserType { get; set; }
	}
}
