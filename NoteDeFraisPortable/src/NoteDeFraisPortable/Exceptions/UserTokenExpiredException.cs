/*
 * Serializable exception raised for an expired user token, offering the usual exception
 * constructors plus one built from user and company identifiers.
 */
namespace NoteDeFraisPortable.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class UserTokenExpiredException : Exception
    {
        /// <summary>
        /// Both Guids are interpolated into the message in their default hyphenated format.
        /// </summary>
        public UserTokenExpiredException(Guid userId, Guid companyId) : base($"Input user token has expired, user ({userId}) from company({companyId}) has to login again")
        {
        }

        public UserTokenExpiredException()
        {
        }

        public UserTokenExpiredException(string message) : base(message)
        {
        }

        public UserTokenExpiredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data.
        /// </summary>
        protected UserTokenExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
