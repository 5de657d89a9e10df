using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Export format enriched with the owning entity's identity, for listing formats across users,
    /// teams and companies.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportFormatWithEntityDetails : BaseExportFormat
    {
        /// <summary>
        /// Needed by the data contract serializer and object initializers.
        /// </summary>
        public ExportFormatWithEntityDetails()  {  }

        /// <summary>
        /// An export format is to be use for : user, team (guest) or company
        /// </summary>
        [DataMember]
        public Guid EntityId { get; set; }
        /// <summary>
        /// The user name or company name or team name (guest)
        /// <para> this string is just to display the export name for the user with (fisrtname ) </para>
        /// </summary>
        [DataMember]
        public String EntityName { get; set; }
        /// <summary>
        /// The user mail or company mail or team mail (guest)
        /// </summary>
        [DataMember]
        public String EntityMail { get; set; }
        /// <summary>
        /// <para>Indicate If the export format is for a user, a team (guest) or a company </para>
        /// </summary>
        [DataMember]
        public ExportEntityType EntityType { get; set; }
        /// <summary>
        /// This date is to indicate what was the date after the last change on the export format 
        /// </summary>
        [DataMember]
        public DateTime? ExportCreationDate { get; set; }
    }
}
