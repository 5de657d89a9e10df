/*
 * Describes optional category limits: a start and end time of day, locations, merchant names, and
 * an allowed-guests setting. Every value is nullable and omitted from data-contract output when
 * null. Json.NET is directed to the empty constructor, so JSON input fills the values through
 * their setters. Only StartTime, EndTime and MerchantsNames carry export and import column
 * attributes, each keyed to its own resource strings; Locations and AllowedGuests appear only in
 * the data contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Integrations.Imports;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SpecialFieldsForCategory
    {
        /// <summary>
        /// JsonConstructor makes Json.NET use this empty constructor even though another public
        /// constructor exists; the properties are then set one by one.
        /// </summary>
        [JsonConstructor]
        public SpecialFieldsForCategory()
        {
        }

        /// <summary>
        /// Copies the arguments as given. The locations list is stored by reference, and null
        /// arguments simply leave that value absent.
        /// </summary>
        public SpecialFieldsForCategory(TimeSpan? startTime, TimeSpan? endTime, List<ExtendedLocation> locations,
                                        string merchantsNames, AllowedGuestsEnum? allowedGuests)
        {
            StartTime = startTime;
            EndTime = endTime;
            Locations = locations;
            MerchantsNames = merchantsNames;
            AllowedGuests = allowedGuests;
        }

        /// <summary>
        /// Declared as an import column of Time type, matching the nullable TimeSpan. It pairs with
        /// EndTime, but no ordering between the two is checked here.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Category.SpecialFields.StartTime", 1, false, PlatformTypes.Backend | PlatformTypes.Web, null)]
        [ColumnSettings(ImportColumnType.Time, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.Category.SpecialFields.StartTime", null, null, DescriptionKey = "GenExport.Category.SpecialFields.StartTime.Description")]
        public TimeSpan? StartTime { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Category.SpecialFields.EndTime", 2, false, PlatformTypes.Backend | PlatformTypes.Web, null)]
        [ColumnSettings(ImportColumnType.Time, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.Category.SpecialFields.EndTime", null, null, DescriptionKey = "GenExport.Category.SpecialFields.EndTime.Description")]
        public TimeSpan? EndTime { get; set; }

        /// <summary>
        /// Has no export or column attributes, so only the data contract carries it.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<ExtendedLocation> Locations { get; set; }

        /// <summary>
        /// A single string rather than a list, and it is imported as a String column.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Category.SpecialFields.MerchantsNames", 3, false, PlatformTypes.Backend | PlatformTypes.Web, null)]
        [ColumnSettings(ImportColumnType.String, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.Category.SpecialFields.MerchantsNames", null, null, DescriptionKey = "GenExport.Category.SpecialFields.MerchantsNames.Description")]
        public string MerchantsNames { get; set; }

        /// <summary>
        /// Like Locations, this value has no export or column attribute.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public AllowedGuestsEnum? AllowedGuests { get; set; }
    }
}
