/*
 * Adds a Guid identity and auto-export tracking fields to the export format, and builds a
 * persistable instance by copying an existing format and then overriding selected properties.
 */
using System;
using Bratera.Service.Common;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.DB;

namespace NoteDeFraisPortable.Model
{	
	/// <summary>
	/// Client side base export format class
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class BaseExportFormat : AExportFormat, IWithId, IPersistentObject
	{
		public BaseExportFormat()	{}

		public BaseExportFormat(AExportFormat aExportFormat, Guid id,
								bool? autoExport=null,
								DateTime? lastAutoExportDate=null,
								string autoExportStr=null,
								string draftExportConfigSettingsStr = null,
								string exportConfigSettingsStr = null,
								MissionState? minimimMissionState = null)
		{
			// Runs first, so the assignments below replace whatever it set; AutoExport,
			// LastAutoExportDate, AutoExportStr and the draft string take the parameters as
			// passed, so null defaults clear them.
			this.MemberwiseUpdateUsing(aExportFormat);
			Id = id;
			AutoExport = autoExport;
			LastAutoExportDate = lastAutoExportDate;
			AutoExportStr = autoExportStr;
			// The source's config string wins unless it is blank or whitespace, e.g. " " falls
			// back to the parameter.
			ExportConfigSettingsStr =  !string.IsNullOrWhiteSpace(aExportFormat.ExportConfigSettingsStr) ? aExportFormat.ExportConfigSettingsStr : exportConfigSettingsStr;
			DraftExportConfigSettingsStr = draftExportConfigSettingsStr;
			UseType = aExportFormat.UseType;
			// A non-null parameter overrides the source's state.
			MinimumMissionState = minimimMissionState ?? aExportFormat.MinimumMissionState;
		}
		#region IPersistentObject
		/// <summary>
		/// Id
		/// </summary>
		[DataMember]
		public Guid Id { get; set; }
		[DataMember]
		public DateTime? LastAutoExportDate { get; set; }
		[DataMember]
		public String AutoExportStr { get; set; }
		
		[DataMember]
		public Guid? Template_Id {get; set;}
		#endregion		
	}
}
