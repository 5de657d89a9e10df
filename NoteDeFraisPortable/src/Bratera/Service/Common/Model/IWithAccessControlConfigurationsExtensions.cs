/*
 * Reads and writes an object's access control configurations, kept as a JSON string in
 * AccessControlConfigurationsStr. Each read deserializes that string, so changes to the returned
 * object reach the stored string only once it is passed back to SetAccessControlConfigurations.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;

namespace Bratera.Service.Common.Model
{
    public static class IWithAccessControlConfigurationsExtensions
    {
        public static AccessControlConfigurations GetAccessControlConfigurations(this IWithAccessControlConfigurations withAccessControlConfigurations) =>
            SerializationHelpers.FromSerializedString<AccessControlConfigurations>(withAccessControlConfigurations.AccessControlConfigurationsStr,
                                                                                 SerializationType.Json);

        public static void SetAccessControlConfigurations(this IWithAccessControlConfigurations withAccessControlConfigurations,
                                                          AccessControlConfigurations userAccessControlConfiguration)
        {
            // A null configuration and one with no page rights are both stored as a null string,
            // so the two cases cannot be told apart afterwards.
            if (userAccessControlConfiguration == null ||
                userAccessControlConfiguration.AccessRightsPerAdminPanelPage.IsNullOrEmpty())
            {
                withAccessControlConfigurations.AccessControlConfigurationsStr = null;
                return;
            }

            withAccessControlConfigurations.AccessControlConfigurationsStr =
                SerializationHelpers.ToSerializedString(userAccessControlConfiguration, SerializationType.Json, false);
        }
    }
}
