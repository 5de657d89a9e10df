/*
 * Serializable exception for an action a user token does not permit, with the usual constructor
 * set.
 */
namespace NoteDeFraisPortable.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class UserTokenNotAllowedException : Exception
    {
        /// <summary>
        /// Without arguments it carries a fixed English refusal message.
        /// </summary>
        public UserTokenNotAllowedException() : base("You are not allowed to perform this action.")
        {
        }


        public UserTokenNotAllowedException(string message) : base(message)
        {
        }

        public UserTokenNotAllowedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data.
        /// </summary>
        protected UserTokenNotAllowedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
