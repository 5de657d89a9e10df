using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Bundles an assignment with the user and the custom field value it links.
    /// </summary>
    public class CustomFieldValueAssignmentResponse
    {
        /// <summary>
        ///     Details of the assignment of the user to the custom field value.
        /// </summary>
        [DataMember] [Description("Details of the assignment of the user to the custom field value.")]
        public CustomFieldValueAssignment CustomFieldValueAssignment { get; set; }

        /// <summary>
        ///     Details of the assigned user.
        /// </summary>
        [DataMember] [Description("Details of the assigned user.")]
        public UserResponse User { get; set; }

        /// <summary>
        ///     Details of the custom field value.
        /// </summary>
        [DataMember] [Description("Details of the custom field value.")]
        public CustomFieldValueResponse CustomFieldValue { get; set; }

        /// <summary>
        ///     Response to request for getting an assigned user
        /// </summary>
        [JsonConstructor]
        public CustomFieldValueAssignmentResponse()
        {
        }

        /// <summary>
        ///     Response to request for getting an assigned user
        /// </summary>
        public CustomFieldValueAssignmentResponse(CustomFieldValueAssignment customFieldValueAssignment, UserResponse user,
            CustomFieldValueResponse customFieldValue)
        {
            // References are stored as given, nulls included. Nothing checks that User and
            // CustomFieldValue match the assignment's User_Id and CustomFieldValueId.
            CustomFieldValueAssignment = customFieldValueAssignment;
            User = user;
            CustomFieldValue = customFieldValue;
        }
    }
}
