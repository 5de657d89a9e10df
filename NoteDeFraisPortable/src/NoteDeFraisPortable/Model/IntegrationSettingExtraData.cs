/*
 * Holds an external field's name and optional code, and turns the code into a query parameter name
 * by looking it up in Constants.ExternalCustomFieldCodeToQueryParamName.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.Localization;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.DotNetExtensions;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IntegrationSettingExtraData
	{
		/// <summary>
		/// The code is optional and stays null when only a name is given.
		/// </summary>
		public IntegrationSettingExtraData(string externalName, string externalCode = null)
		{
			ExternalName = externalName;
			ExternalCode = externalCode;
		}

		[DataMember] public string ExternalName { get; set; }
		[DataMember] public string ExternalCode { get; set; }

		/// <summary>
		/// Returns an empty string when the code has no query-parameter mapping.
		/// </summary>
		public string VanityUrlQueryParamName()
		{
			// The null check keeps a missing code out of the lookup, so both a null code and an
			// unmapped code give the empty string.
			if (ExternalCode != null && Constants.ExternalCustomFieldCodeToQueryParamName.TryGetValue(ExternalCode, out var queryParamName))
			{
				return queryParamName;
			}
			else
			{
				return string.Empty;
			}
		}
	}

}
