using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;

namespace Bratera.Service.Common.Model
{
    /// <summary>
    /// Extension methods for the <see cref="AccessControlConfigurations"/> class.
    /// </summary>
    public static class AccessControlConfigurationsExtensions
    {
        /// <summary>
        /// A new instance of <see cref="AccessControlConfigurations"/> that matches the default configurations.
        /// </summary>
        public static readonly AccessControlConfigurations DefaultConfigurations = AccessControlConfigurations.ForDefaultConfigurations();

        /// <summary>
        /// Checks whether or not a given set of access control configurations has the same content as another one.
        /// The order of the elements of the Dictionary will not be taken into account. The equality between the values of the
        /// Dictionaries will be based on the <see cref="object.Equals(object)"/> method.
        /// </summary>
        /// <param name="source">The source configurations.</param>
        /// <param name="target">The target configurations that will be checked against the source one.</param>
        /// <param name="shouldCheckExactEqualityWithDefaults">Check exact equality with defaults or not.</param>
        /// <returns>True whether or not the two access control configurations are the same.</returns>
        public static bool SameAccessControlAs(this AccessControlConfigurations source,
                                               AccessControlConfigurations target,
                                               bool shouldCheckExactEqualityWithDefaults = true)
        {
            // Both sides are read through null-conditional access, so a null configuration object
            // is handled the same way as one with no dictionary.
            var sourceConfigurations = source?.AccessRightsPerAdminPanelPage;
            var targetConfigurations = target?.AccessRightsPerAdminPanelPage;

            // An empty or null side counts as "default access", so it matches the other side when
            // that side is also empty or equals the default configuration.
            if (sourceConfigurations.IsNullOrEmpty() &&
                IsNullOrEqualDefaultAccessControl(targetConfigurations, shouldCheckExactEqualityWithDefaults))
            {
                return true;
            }
            else if (targetConfigurations.IsNullOrEmpty() &&
                     IsNullOrEqualDefaultAccessControl(sourceConfigurations, shouldCheckExactEqualityWithDefaults))
            {
                return true;
            }
            else if (sourceConfigurations.IsNullOrEmpty() || targetConfigurations.IsNullOrEmpty())
            {
                return false;
            }

            // Equal counts plus every source key found in the target with the same right means the
            // two dictionaries hold the same pairs, whatever their order.
            return sourceConfigurations.Count == targetConfigurations.Count &&
                   sourceConfigurations.All(kvp => targetConfigurations.TryGetValue(kvp.Key, out AccessControlRight value) &&
                                                   kvp.Value == value);
        }

        /// <summary>
        /// Checks whether or not a given set of access control configurations is becoming read-only
        /// compared to another one.
        /// </summary>
        /// <param name="source">The source configurations.</param>
        /// <param name="target">The target configurations that will be checked against the source one.</param>
        /// <returns>True whether or not the source configurations is the read-only one.</returns>
        public static bool IsBecomingReadOnlyComparedTo(this AccessControlConfigurations source,
                                                        AccessControlConfigurations target)
        {
            // A null source has no rights at all, so it is never treated as becoming read-only.
            if (source == null)
            {
                return false;
            }

            // A null target counts as not read-only, so any read-only source is then reported as
            // becoming read-only.
            return source.IsReadOnlyAccessControl && (target == null || !target.IsReadOnlyAccessControl);
        }

        /// <summary>
        /// Checks whether or not the given admin panel page has a full access for the given configurations.
        /// </summary>
        /// <param name="accessControlConfigurations">The access control configurations.</param>
        /// <param name="adminPanelPage">The admin panel page.</param>
        /// <returns>True whether or not the page has a full access.</returns>
        public static bool HasFullAccessControl(this AccessControlConfigurations accessControlConfigurations,
                                                AdminPanelPage adminPanelPage)
        {
            var accessRightsPerAdminPanelPage = accessControlConfigurations?.AccessRightsPerAdminPanelPage;

            // With no configured rights, only the default pages get full access; any other page
            // falls through and returns false.
            if ((accessControlConfigurations == null ||
                 accessRightsPerAdminPanelPage.IsNullOrEmpty()) &&
                AccessControlConfigurationsConstants.DefaultAdminPanelPages.Contains(adminPanelPage))
            {
                return true;
            }

            return !accessRightsPerAdminPanelPage.IsNullOrEmpty() &&
                   accessRightsPerAdminPanelPage.TryGetValue(adminPanelPage, out var value) &&
                   value == AccessControlRight.ReadWrite;
        }

        /// <summary>
        /// Checks whether an admin panel page has read only access.
        /// </summary>
        /// <param name="accessControlConfigurations">The access controls configurations.</param>
        /// <param name="adminPanelPage">The admin panel page to be checked.</param>
        /// <returns>True/ False whether the admin panel page permission refers to read only access.</returns>
        public static bool HasReadOnlyAccess(this AccessControlConfigurations accessControlConfigurations,
                                             AdminPanelPage adminPanelPage)
        {
            var accessRightsPerAdminPanelPage = accessControlConfigurations?.AccessRightsPerAdminPanelPage;

            // Unlike the full and read checks, an empty configuration never grants read-only
            // access, because defaults are not read-only.
            if (accessControlConfigurations == null || accessRightsPerAdminPanelPage.IsNullOrEmpty())
            {
                return false;
            }

            return accessRightsPerAdminPanelPage.TryGetValue(adminPanelPage, out var value) &&
                   value == AccessControlRight.ReadOnly;
        }

        /// <summary>
        /// Checks whether if all admin panel pages have read or read write access
        /// </summary>
        /// <param name="accessControlConfigurations">The access controls.</param>
        /// <param name="adminPanelPages">The list of admin panel pages to querry for read rights.</param>
        /// <returns>True whether all admin panel pages have read/read and write access.</returns>
        public static bool HasReadAccessControl(this AccessControlConfigurations accessControlConfigurations,
                                                params AdminPanelPage[] adminPanelPages) =>
            !adminPanelPages.IsNullOrEmpty() &&
              adminPanelPages.All(adminPanelPage => HasReadAccessControl(accessControlConfigurations, adminPanelPage));

        /// <summary>
        /// Checks whether if we have read access to the given admin panel page.
        /// </summary>
        /// <param name="accessControlConfigurations">The access controls configurations.</param>
        /// <param name="adminPanelPage">The admin panel page to be checked.</param>
        /// <returns>True whether if we have read access to the admin panel page.</returns>
        public static bool HasReadAccessControl(this AccessControlConfigurations accessControlConfigurations,
                                                AdminPanelPage adminPanelPage)
        {
            var accessRightsPerAdminPanelPage = accessControlConfigurations?.AccessRightsPerAdminPanelPage;

            // Same default fallback as HasFullAccessControl: an empty configuration grants read
            // access only to the default pages.
            if ((accessControlConfigurations == null ||
                 accessRightsPerAdminPanelPage.IsNullOrEmpty()) &&
                AccessControlConfigurationsConstants.DefaultAdminPanelPages.Contains(adminPanelPage))
            {
                return true;
            }

            // ReadOnly and ReadWrite both count as readable; NotAccessible and missing pages do
            // not.
            return !accessRightsPerAdminPanelPage.IsNullOrEmpty() &&
                  accessRightsPerAdminPanelPage.TryGetValue(adminPanelPage, out AccessControlRight accessControlRight) &&
                  (accessControlRight == AccessControlRight.ReadWrite || accessControlRight == AccessControlRight.ReadOnly);
        }

        /// <summary>
        /// Checks whether every configured page either has full access, or is not accessible and not among the specified pages.
        /// </summary>
        /// <param name="accessControlConfigurations">The access controls configurations.</param>
        /// <param name="adminPanelPages">The admin panel pages to be verified.</param>
        /// <returns>True whether every configured page matches the rule above.</returns>
        public static bool HasFullAccessOnlyForSpecifiedPages(this AccessControlConfigurations accessControlConfigurations,
                                                              params AdminPanelPage[] adminPanelPages)
        {
            var accessRightsPerAdminPanelPage = accessControlConfigurations?.AccessRightsPerAdminPanelPage;

            // An empty configuration returns false. A specified page that is present must be
            // ReadWrite, while a specified page that is absent from the dictionary is not checked.
            // For example, with {A: ReadWrite, B: NotAccessible} and pages [A], the result is
            // true; with pages [A, B] it is false.
            return !accessRightsPerAdminPanelPage.IsNullOrEmpty() &&
                   accessRightsPerAdminPanelPage.All(kvp => (!adminPanelPages.Contains(kvp.Key) &&
                                                             kvp.Value == AccessControlRight.NotAccessible) ||
                                                            kvp.Value == AccessControlRight.ReadWrite);
        }

        /// <summary>
        /// Maps an <see cref="AccessControlConfigurations"/> instance into a <see cref="UserRoleEnum"/>.
        /// If the configuration is null, the output user role will be an empty instance.
        /// </summary>
        /// <param name="accessControlConfigurations">The input access control configuration.</param>
        /// <returns>The mapped <see cref="UserRoleEnum"/> instance.</returns>
        public static UserRoleEnum ToUserRole(this AccessControlConfigurations accessControlConfigurations)
        {
            var accessRightsPerAdminPanelPage = accessControlConfigurations?.AccessRightsPerAdminPanelPage;

            // Null, empty and default-equal configurations all map to All, which FromUserRole maps
            // back to null.
            if (accessControlConfigurations == null ||
                accessRightsPerAdminPanelPage.IsNullOrEmpty() ||
                accessControlConfigurations.SameAccessControlAs(DefaultConfigurations))
            {
                return UserRoleEnum.All;
            }

            // NotAccessible entries are dropped first, so they add no role flag and do not affect
            // the read-only test below.
            var notEmptyAccessesPerAdminPanelPages = accessRightsPerAdminPanelPage
                .Where(kvp => kvp.Value != AccessControlRight.NotAccessible)
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            var userRole = UserRoleEnum.All;

            foreach (var adminPanelPage in notEmptyAccessesPerAdminPanelPages.Keys)
            {
                // Pages with no role mapping are skipped and add nothing to the flags.
                if (!AccessControlConfigurationsConstants.AdminPanelPageToUserRole.TryGetValue(adminPanelPage, out UserRoleEnum tmpUserRole))
                {
                    continue;
                }

                userRole |= tmpUserRole;
            }

            // If every remaining page is ReadOnly, the ReadOnly flag is added. When no page
            // remains, All() on the empty set is true, so ReadOnly is added as well.
            if (notEmptyAccessesPerAdminPanelPages.Values.All(values => values == AccessControlRight.ReadOnly))
            {
                userRole |= UserRoleEnum.ReadOnly;
            }

            return userRole;
        }

        /// <summary>
        /// Returns the given <paramref name="accessControlConfigurations"/> if it's not empty.
        /// Else returns the default config.
        /// </summary>
        /// <param name="accessControlConfigurations">The input access control configurations.</param>
        /// <returns>The given or the default <see cref="AccessControlConfigurations"/> object.</returns>
        public static AccessControlConfigurations GetOrDefaults(this AccessControlConfigurations accessControlConfigurations) =>
            accessControlConfigurations == null || accessControlConfigurations.AccessRightsPerAdminPanelPage.IsNullOrEmpty()
                ? AccessControlConfigurations.ForDefaultConfigurations()
                : accessControlConfigurations;

        #region Private methods

        /// <summary>
        /// Returns true for null or empty input. Otherwise every default page must be present with
        /// its default right. Extra pages are allowed only when shouldCheckEquality is false,
        /// because only then are the counts not compared.
        /// </summary>
        private static bool IsNullOrEqualDefaultAccessControl(IReadOnlyDictionary<AdminPanelPage, AccessControlRight> accessControlDict,
                                                               bool shouldCheckEquality)
        {
            if (accessControlDict.IsNullOrEmpty())
            {
                return true;
            }

            var accessRightsPerAdminPanelPage = DefaultConfigurations.AccessRightsPerAdminPanelPage;

            if (shouldCheckEquality &&
                accessRightsPerAdminPanelPage.Count != accessControlDict.Count)
            {
                return false;
            }

            return accessRightsPerAdminPanelPage.All(kvp => accessControlDict.TryGetValue(kvp.Key, out AccessControlRight value) &&
                                                            Equals(kvp.Value, value));
        }

        #endregion
    }
}
