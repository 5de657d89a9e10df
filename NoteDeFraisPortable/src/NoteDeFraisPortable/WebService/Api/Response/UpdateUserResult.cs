using System.ComponentModel;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Result of a user update.
    /// </summary>
    public class UpdateUserResult : BaseResult
    {
        /// <summary>
        /// Json explicit constructor.
        /// </summary>
        [JsonConstructor]
        public UpdateUserResult()
        { }

        /// <summary>
        /// Updated user.
        /// </summary>
        [Description("The updated user.")]
        public UserResponse UserResponse { get; set; }
    }
}
