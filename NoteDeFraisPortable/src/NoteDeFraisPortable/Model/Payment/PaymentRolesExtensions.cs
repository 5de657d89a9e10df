/*
 * Reads PaymentRoles flags. HasRole tests whether a role is held, and
 * GetRecentlyRevokedOrGrantedRoles builds on it to name the roles marked for notification.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.Payment
{
    public static class PaymentRolesExtensions
    {
        /// <summary>
        /// Uses Enum.HasFlag, so a combined value is true only when all of its flags are set, and a
        /// zero value is always true.
        /// </summary>
        public static bool HasRole(this PaymentRoles paymentRoles, PaymentRolesEnum roleToCheck)
        {
            return paymentRoles.Roles.HasFlag(roleToCheck);
        }

        /// <summary>
        /// Checks three roles in a fixed order, adding a name only when the role is flagged in
        /// RolesToNotify and its presence in Roles equals isGranted. For example, RolesToNotify of
        /// CanInitiatePayments|CanViewAccount with Roles of CanViewAccount and isGranted false
        /// gives ["CanInitiatePayments"].
        /// </summary>
        public static List<string> GetRecentlyRevokedOrGrantedRoles(this PaymentRoles paymentRoles, bool isGranted)
        {
            List<string> rolesToNotify = new List<string>();

            if (paymentRoles.RolesToNotify.HasFlag(PaymentRolesEnum.CanInitiatePayments)
                && paymentRoles.HasRole(PaymentRolesEnum.CanInitiatePayments) == isGranted)
            {
                rolesToNotify.Add("CanInitiatePayments");
            }

            if (paymentRoles.RolesToNotify.HasFlag(PaymentRolesEnum.CanManageMemberships)
                && paymentRoles.HasRole(PaymentRolesEnum.CanManageMemberships) == isGranted)
            {
                rolesToNotify.Add("CanManageMemberships");
            }

            if (paymentRoles.RolesToNotify.HasFlag(PaymentRolesEnum.CanViewAccount)
                && paymentRoles.HasRole(PaymentRolesEnum.CanViewAccount) == isGranted)
            {
                rolesToNotify.Add("CanViewAccount");
            }

            return rolesToNotify;
        }
    }
}
