/*
 * Holds three read-only string-to-string maps for the legal notice, privacy policy and general
 * terms of use, set only through the constructor.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
	// ReSharper disable once CheckNamespace
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class LegalDocuments
	{
		/// <summary>
		/// The dictionaries are stored by reference as passed, with no null check, so changes made
		/// through another reference to them show through these properties.
		/// </summary>
		public LegalDocuments(IReadOnlyDictionary<string, string> legalNotice, IReadOnlyDictionary<string, string> privacyPolicy, IReadOnlyDictionary<string, string> generalTermsOfUse)
		{
			LegalNotice = legalNotice;
			PrivacyPolicy = privacyPolicy;
			GeneralTermsOfUse = generalTermsOfUse;
		}
		
		[DataMember]
		public IReadOnlyDictionary<string, string> LegalNotice { get; }
		
		[DataMember]
		public IReadOnlyDictionary<string, string> PrivacyPolicy { get; }
		
		[DataMember]
		public IReadOnlyDictionary<string, string> GeneralTermsOfUse { get; }
	}
}
