using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// User's Project Information
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserProjectResponse
    {
        /// <summary>
        /// Json explicit constructor.
        /// </summary>
        [JsonConstructor]
        public UserProjectResponse()
        {
            // This ctor is intentionally empty.
        }

        /// <exclude/>
        public UserProjectResponse(UserProject userProject, UserResponse user, ProjectResponse project)
        {
            // All three references are stored without checks, so any of them may be null, and each
            // is shared with the caller rather than copied.
            UserProject = userProject;
            User = user;
            // Nothing makes the project here match UserProject.Project_Id, or the user match
            // UserProject.User_Id; the caller must keep them consistent.
            Project = project;
        }

        /// <summary>
        /// User's project information. 
        /// </summary>
        [DataMember, Description("Details of the user project.")]
        public UserProject UserProject { get; set; }

        /// <summary>
        /// User's information
        /// </summary>
        [DataMember, Description("Details of the user assigned to the project.")]
        public UserResponse User { get; set; }

        /// <summary>
        /// Project Information
        /// </summary>
        [DataMember, Description("Details of the project.")]
        public ProjectResponse Project { get; set; }
    }

    /// <summary>
    /// User Project Object
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserProject : IUserProjectPublicAPI
    {
        /// <summary>
        /// Unique identifier of the user.
        /// </summary>
        [DataMember, Description("Unique identifier of the user.")]
        public System.Guid User_Id { get; set; }

        /// <summary>
        /// External identifier of the project.
        /// </summary>
        [DataMember, Description("External identifier of the project.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Unique identifier of the project.
        /// </summary>
        [DataMember, Description("Unique identifier of the project.")]
        public System.Guid Project_Id { get; set; }

        /// <summary>
        /// Type of the element.
        /// </summary>
        [DataMember, Description("Type of the element.")]
        public ElementType ElementType { get; set; }

        /// <summary>
        /// Additional informations about the project.
        /// </summary>
        [DataMember, Description("Additional informations about the project.")]
        public string ExtraData { get; set; }

        /// <summary>
        /// Specifies if the project is billable to client.
        /// </summary>
        [DataMember, Description("Specifies if the project is billable to client.")]
        public bool HasBillable { get; set; }

        /// <summary>
        /// Start date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember, JsonProperty, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)),
         Description("Start date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public System.DateTime? StartDate { get; set; }

        /// <summary>
        /// End date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember, JsonProperty, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)),
         Description("End date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public System.DateTime? EndDate { get; set; }

        /// <summary>
        /// Show if the project is Active.
        /// </summary>
        [DataMember, Description("Show if the project is Active.")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Mileage configuration of the project.
        /// </summary>
        [DataMember, Description("Mileage configuration of the project.")]
        public string MileageConfigurationsStr { get; set; }

        /// <summary>
        /// Address of the project.
        /// </summary>
        [DataMember, Description("Address of the project.")]
        public string Address { get; set; }

        /// <summary>
        /// Zip code of the project.
        /// </summary>
        [DataMember, Description("Zip code of the project.")]
        public string ZipCode { get; set; }

        /// <summary>
        /// City of the project.
        /// </summary>
        [DataMember, Description("City of the project.")]
        public string City { get; set; }
    }
}
