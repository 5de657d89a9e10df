using System.Collections.Generic;

namespace Bratera.Service.Common.Model
{
    /// <summary>
    /// Helper methods for the <see cref="AccessControlConfigurations"/> class.
    /// </summary>
    public static class AccessControlConfigurationsHelpers
    {
        /// <summary>
        /// Converts a <see cref="UserRoleEnum"/> into a <see cref="AccessControlConfigurations"/> instance.
        /// </summary>
        /// <param name="userRole">The user role to be mapped.</param>
        /// <returns>A <see cref="AccessControlConfigurations"/> instance that corresponds to the customized configurations.</returns>
        public static AccessControlConfigurations FromUserRole(UserRoleEnum? userRole)
        {
            // Null and All both mean unrestricted access, so no configuration is produced.
            if (userRole == null || userRole == UserRoleEnum.All)
            {
                return null;
            }

            // One right is applied to every page: ReadOnly if that flag is set, otherwise
            // ReadWrite.
            var accessControlRight = userRole.Value.HasFlag(UserRoleEnum.ReadOnly)
                ? AccessControlRight.ReadOnly
                : AccessControlRight.ReadWrite;

            var adminPanelPages = new List<AdminPanelPage>();

            foreach (var tmpRole in AccessControlConfigurationsConstants.AllUserRoles)
            {
                // HasFlag is true for flags that are zero or that overlap other flags, so the
                // result depends on the values in AllUserRoles.
                if (userRole.Value.HasFlag(tmpRole) &&
                    AccessControlConfigurationsConstants.UserRoleToAdminPanel.TryGetValue(tmpRole, out AdminPanelPage adminPanelPage))
                {
                    adminPanelPages.Add(adminPanelPage);
                }
            }

            return AccessControlConfigurations.FromAdminPanelPages(adminPanelPages, accessControlRight);
        }
    }
}
