/*
 * Carries the details of a document signature and its signing certificate as a data contract. The
 * certificate subject and issuer are not kept as objects: the full constructor and the Set methods
 * serialize them to JSON into CertificateSubjectStr and CertificateIssuerStr, and the Get methods
 * deserialize those strings again, so only the string forms travel in the contract. The
 * parameterless constructor leaves every property at its default for deserialization or later
 * assignment.
 */
using System;
using System.Runtime.Serialization;

using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Archiving
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SignatureInfo
	{
		public SignatureInfo() { }

		/// <summary>
		/// Subject fields are wrapped in a CertificateSubjectInfo and issuer fields in a
		/// CertificateIssuerInfo, each stored as JSON text. The software names default to null, and
		/// LocalCountry and IsSigned are not set here, so they stay null.
		/// </summary>
		public SignatureInfo(string signerName, DateTime signatureDate, string signatureLocation, string signatureReason, string certificateSerialNumber, string subjectCommonName, string subjectCountry, string subjectState, string subjectLocality, string subjectOrganization, string subjectEmail, 
			string issuerCommonName, string issuerCountry, string issuerOrganization, string issuerOrganizationalUnit, DateTime? validityStartDate, DateTime? validityEndDate, string softwareVersionName = null, string digitalizationSoftwareName = null)
		{
			SignerName = signerName;
			SignatureDate = signatureDate;
			SignatureLocation = signatureLocation;
			SignatureReason = signatureReason;

			CertificateSerialNumber = certificateSerialNumber;
			SetCertificateSubject(new CertificateSubjectInfo(subjectCommonName, subjectCountry, subjectState, subjectLocality, subjectOrganization, subjectEmail));
			SetCertificateIssuer(new CertificateIssuerInfo(issuerCommonName, issuerCountry, issuerOrganization, issuerOrganizationalUnit));
			CertificateValidityStartDate = validityStartDate;
			CertificateValidityEndDate = validityEndDate;

			SoftwareVersionName = softwareVersionName;
			DigitalizationSoftwareName = digitalizationSoftwareName;
		}

		[DataMember]
		public string SignerName { get; set; }

		/// <summary>
		/// Not nullable, unlike the certificate validity dates, so every instance carries a
		/// signature date, DateTime.MinValue if never set.
		/// </summary>
		[DataMember]
		public DateTime SignatureDate { get; set; }

		[DataMember]
		public string SignatureLocation { get; set; }

		[DataMember]
		public string SignatureReason { get; set; }

		[DataMember]
		public string CertificateSerialNumber { get; set; }

		[DataMember]
		public DateTime? CertificateValidityStartDate { get; set; }

		[DataMember]
		public DateTime? CertificateValidityEndDate { get; set; }

		/// <summary>
		/// Holds JSON of a CertificateSubjectInfo; assign it through SetCertificateSubject so it
		/// stays in the form GetCertificateSubject reads back.
		/// </summary>
		[DataMember]
		public string CertificateSubjectStr { get; set; }

		[DataMember]
		public string CertificateIssuerStr { get; set; }

		/// <summary>
		/// With EmitDefaultValue false and IsRequired false, a null value is left out when writing,
		/// and a payload lacking the member still reads with the property left null.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = false)]
		public string SoftwareVersionName { get; set; }

		[DataMember(EmitDefaultValue = false, IsRequired = false)]
		public string DigitalizationSoftwareName { get; set; }

		[DataMember(EmitDefaultValue = false, IsRequired = false)]
		public string LocalCountry { get; set; }

		/// <summary>
		/// Nullable so an unknown signing state stays distinct from false.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = false)]
		public bool? IsSigned { get; set; }

		/// <summary>
		/// Deserializes on every call and returns a new object, so changes to it are kept only if
		/// passed back through SetCertificateSubject.
		/// </summary>
		public CertificateSubjectInfo GetCertificateSubject()
		{
			return SerializationHelpers.FromSerializedString<CertificateSubjectInfo>(CertificateSubjectStr, SerializationType.Json);
		}

		public void SetCertificateSubject(CertificateSubjectInfo certificateSubject)
		{
			CertificateSubjectStr = SerializationHelpers.ToSerializedString(certificateSubject, SerializationType.Json, false);
		}

		public CertificateIssuerInfo GetCertificateIssuer()
		{
			return SerializationHelpers.FromSerializedString<CertificateIssuerInfo>(CertificateIssuerStr, SerializationType.Json);
		}

		public void SetCertificateIssuer(CertificateIssuerInfo certificateIssuer)
		{
			CertificateIssuerStr = SerializationHelpers.ToSerializedString(certificateIssuer, SerializationType.Json, false);
		}
	}
}
