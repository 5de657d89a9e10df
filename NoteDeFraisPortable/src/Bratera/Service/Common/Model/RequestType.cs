/*
 * Lists kinds of account request with fixed values: None 0, ResetPassword 1, EmailValidation 2.
 */
namespace Bratera.Service.Common.Model
{
    public enum RequestType
    {
        [System.Runtime.Serialization.EnumMember]
        None = 0,
        [System.Runtime.Serialization.EnumMember]
        ResetPassword = 1,
        [System.Runtime.Serialization.EnumMember]
        EmailValidation = 2
    }
}
