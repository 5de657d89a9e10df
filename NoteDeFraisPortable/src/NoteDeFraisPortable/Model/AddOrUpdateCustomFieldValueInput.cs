using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Used to update tag definition for a custom field value
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateCustomFieldValueInput : CustomFieldValue, IWithTagsAssignments
    {
        /// <summary>
        /// Tags to assign to the custom field value
        /// </summary>
        [DataMember]
        public AssignTagsInput AssignTagsInput { get; set; }

        public AddOrUpdateCustomFieldValueInput() : base()
        {
        }

        /// <summary>
        /// This overload does not chain to the parameterless constructor; the members are copied
        /// straight from the given value.
        /// </summary>
        public AddOrUpdateCustomFieldValueInput(CustomFieldValue customFieldValue, AssignTagsInput assignTagsInput = null)
        {
            this.MemberwiseUpdateUsing(customFieldValue);
            // A null assignTagsInput means no tag changes are sent with this value.
            this.AssignTagsInput = assignTagsInput;
        }
    }
}
