using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.DB;

namespace NoteDeFraisPortable.Model
{
	/// <summary>
	/// Classe de base des formats d'export.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class AExportFormat
	{
		#region properties
		
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public String Extension { get; set; }

		[DataMember]
		public String Description { get; set; }

		[DataMember(IsRequired = false)]
		public bool SkipImages { get; set; }

		[DataMember(IsRequired = false)]
		public MissionState? MinimumMissionState { get; set; }

		[DataMember]
		public String CodePath { get; set; }

		[DataMember]
		public UserType UserType { get; set; }

		[DataMember]
		public bool MissionExport { get; set; }
		
		[DataMember]
		public bool InvoicesExport { get; set; }
		
		[DataMember]
		public bool? IsProvisionExport { get; set; }

		[DataMember]
		public bool? AutoExport { get; set; }

		[DataMember]
		public string DraftExportConfigSettingsStr { get; set; }

		[DataMember]
		public string ExportConfigSettingsStr { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = true)]
		public bool? IsActive { get; set; }
		
		[DataMember]
		public ExportUseType? UseType { get; set; }
		
		#endregion

		#region methods

		/// <summary>
		/// Permet d'affecter l'objet ExportConfig à la base qui sera sérialisé en string
		/// Cela évite d'avoir à sérialiser l'objet côté client lors de l'affectation à la base 
		/// </summary>
		public void SetExportConfigSettings(ExportConfig exportParamConfig)
		{
			// On ne peut pas utiliser l'export manager côté serveur car il a des references sur de la classe PDF qui réfère PdfSharp qui n'est pas mono
			// ce qui va faire à chaque fois un plantage inexplicable du type ne peut pas trouver pdfsharp
			// Du coup on utilise la serialisation simple
		    ExportConfigSettingsStr = exportParamConfig != null ? exportParamConfig.ToSerializedString(SerializationType.Json, false) : null;
		}

		/// <summary>
		/// Permet de récuprer les paramètres d'export à partir du string sauvé en base
		/// </summary>
		/// <returns></returns>
		public ExportConfig GetExportConfigSettings()
		{
			// An empty or blank string gives a default config rather than null, unlike the draft
			// getter, which returns null.
			if (string.IsNullOrWhiteSpace(ExportConfigSettingsStr)) return new ExportConfig(); // On créé un objet par défaut si la valeur est vide
			
			// Cette méthode peut être appelé côté serveur on ne peut pas utiliser ExportManager qui utilise des classe PDF non compatible en mono
			return ExportConfigSettingsStr.FromSerializedString<ExportConfig>(SerializationType.Json);
		}

		/// <summary>
		/// Permet d'affecter l'objet ExportConfig à la base qui sera sérialisé en string
		/// Cela évite d'avoir à sérialiser l'objet côté client lors de l'affectation à la base 
		/// </summary>
		public void SetDraftExportConfigSettings(ExportConfig exportConfig)
		{
			// A null config clears the stored draft string.
			DraftExportConfigSettingsStr = exportConfig?.ToSerializedString(SerializationType.Json, false);
		}
		
		public ExportConfig GetDraftExportConfigSettings()
		{
			// Blank means there is no draft, so null is returned.
			if (string.IsNullOrWhiteSpace(DraftExportConfigSettingsStr)) return null;
			
			return DraftExportConfigSettingsStr.FromSerializedString<ExportConfig>(SerializationType.Json);
		}

		#endregion

		#region Equals / Hash

		/// <summary>
		/// Name, Extension, Description, IsProvisionExport and IsActive are not compared, so
		/// formats that differ only in these are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as AExportFormat;

			if (other==null)
				return false;

			return other.CodePath == CodePath &&
				   other.SkipImages == SkipImages &&
				   other.AutoExport == AutoExport &&
				   other.MinimumMissionState == MinimumMissionState &&
				   other.UserType == UserType &&
				   other.MissionExport == MissionExport &&
				   other.DraftExportConfigSettingsStr == DraftExportConfigSettingsStr &&
				   other.ExportConfigSettingsStr == ExportConfigSettingsStr &&
				   other.InvoicesExport == InvoicesExport &&
				   other.UseType == UseType;
		}

		public override int GetHashCode()
		{
			// Hashes only CodePath, which Equals also compares, so equal objects get equal hashes.
			// This throws when CodePath is null.
			return CodePath.GetHashCode();
		}
		
		#endregion
	}
}
