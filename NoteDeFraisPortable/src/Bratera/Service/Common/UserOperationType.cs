using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Numbering starts at 2, so Activate is 3 and Deactivate is 4. The value 0 is not a member,
    /// which means a default-initialised field matches no operation.
    /// </summary>
    public enum UserOperationType
    {
        /// <summary>
        /// The provided user will be validated for the specified project
        /// </summary>
        [EnumMember]
        Validate = 2,
        /// <summary>
        /// The provided user will be activated for the specified project
        /// </summary>
        [EnumMember]
        Activate,
        /// <summary>
        /// The provided user will be deactivated for the specified project
        /// </summary>
        [EnumMember]
        Deactivate
    }
}
