/*
 * Holds the number of elements in an export.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    public class GenericExportDetails
    {
        [DataMember]
        public int ElementCount { get; set; }

        /// <summary>
        /// Tells Json.NET to build instances through this parameterless constructor and then set
        /// ElementCount.
        /// </summary>
        [JsonConstructor]
        public GenericExportDetails()
        {
        }

        public GenericExportDetails(int elementCount)
        {
            ElementCount = elementCount;
        }
    }
}
