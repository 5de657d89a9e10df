/*
 * Authentication link kinds with explicit values; Generic is zero and the default.
 */
namespace Bratera.Service.Payment.Swan.Models
{
    public enum SwanAuthLinkType
    {
        Generic = 0,
        CardInvitation = 1,
        RoleInvitation = 2,
        IdVerification = 3
    }
}
