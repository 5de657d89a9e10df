using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public partial class CustomFieldValue
    {
        /// <summary>
        /// The categories the value allows (JSON list of ids), as a project's; empty for no restriction.
        /// </summary>
        [Column(nameof(CategoriesIdsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CategoriesIdsStr { get; set; }
    }
}
