/*
 * Maps admin panel pages to access rights. The constructor is private, so instances come from the
 * static builders or from JSON, and the Add methods return the instance for chaining.
 * IsReadOnlyAccessControl is computed from the map, not stored, and is written to JSON with it.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model
{
    [DataContract(Namespace = Constants.GarvoDexDataNamespace)]
    public class AccessControlConfigurations
    {
        /// <summary>
        /// Stays null in an empty configuration and is exposed only through the read-only property.
        /// </summary>
        private Dictionary<AdminPanelPage, AccessControlRight> _accessRightsPerAdminPanelPage;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IReadOnlyDictionary<AdminPanelPage, AccessControlRight> AccessRightsPerAdminPanelPage
        {
            get
            {
                return _accessRightsPerAdminPanelPage;
            }
            // Json.NET can use this private setter because of the JsonProperty attribute; a null
            // value keeps the map null.
            private set
            {
                _accessRightsPerAdminPanelPage = value != null ? value.ToDictionary() : null;
            }
        }

        /// <summary>
        /// Written to JSON as a result only; its value always comes from
        /// GetIsReadOnlyAccessControl.
        /// </summary>
        [JsonProperty]
        public bool IsReadOnlyAccessControl => GetIsReadOnlyAccessControl();

        #region Builders

        /// <summary>
        /// Leaves the map null; GetEmptyConfigurations relies on this.
        /// </summary>
        [JsonConstructor]
        private AccessControlConfigurations()
        {
        }

        public static AccessControlConfigurations GetEmptyConfigurations()
            => new AccessControlConfigurations();

        public static AccessControlConfigurations ForDefaultConfigurations()
            => FromAdminPanelPages(AccessControlConfigurationsConstants.DefaultAdminPanelPages, AccessControlRight.ReadWrite);

        /// <summary>
        /// Grants ReadWrite on every page except Missions and Invoices.
        /// </summary>
        public static AccessControlConfigurations ForResellerPartner()
            => FromAdminPanelPages(
                AccessControlConfigurationsConstants.AllAdminPanelPages.Except(AccessControlConfigurationsConstants.ResellerDelegatedAccessRestrictedPages),
                AccessControlRight.ReadWrite);

        public static AccessControlConfigurations FromAdminPanelPages(IEnumerable<AdminPanelPage> adminPanelPages, AccessControlRight accessControl)
            => new AccessControlConfigurations().InitWith(adminPanelPages, accessControl);

        private AccessControlConfigurations InitWith(IEnumerable<AdminPanelPage> adminPanelPages, AccessControlRight accessControl)
        {
            // Every builder that goes through here needs at least one page, so empty sets fail
            // fast rather than giving an empty map.
            if (adminPanelPages.IsNullOrEmpty())
                throw new System.InvalidOperationException($"You can't initiate {nameof(AccessControlConfigurations)} with null or empty {nameof(adminPanelPages)}");

            // Replaces any earlier map. A page listed twice makes ToDictionary throw.
            _accessRightsPerAdminPanelPage = adminPanelPages.ToDictionary(key => key, _ => accessControl);
            return this;
        }
        #endregion

        public AccessControlConfigurations AddOrUpdateAccessControl(AdminPanelPage adminPanelPage, AccessControlRight accessControl)
        {
            // Creates the map on first use, so this works on an empty configuration.
            if (_accessRightsPerAdminPanelPage.IsNullOrEmpty())
                _accessRightsPerAdminPanelPage = new Dictionary<AdminPanelPage, AccessControlRight>();
            _accessRightsPerAdminPanelPage.AddOrUpdate(adminPanelPage, accessControl);
            return this;
        }

        /// <summary>
        /// Gives each listed page the same right, in order. A null sequence throws when the foreach
        /// starts.
        /// </summary>
        public AccessControlConfigurations AddOrUpdateAccessControl(IEnumerable<AdminPanelPage> adminPanelPages, AccessControlRight accessControl)
        {
            foreach (var adminPanelPage in adminPanelPages)
            {
                AddOrUpdateAccessControl(adminPanelPage, accessControl);
            }
            return this;
        }

        /// <summary>
        /// Pages with None are ignored. The result is false when there is no map or every right is
        /// None, and true only when all other rights are ReadOnly. Example: Users ReadOnly with
        /// Rules None gives true, while Users ReadOnly with Rules ReadWrite gives false.
        /// </summary>
        private bool GetIsReadOnlyAccessControl()
        {
            var accessControls = _accessRightsPerAdminPanelPage?.Values.Where(value => value != AccessControlRight.None);
            if (accessControls.IsNullOrEmpty())
                return false;
            return accessControls.All(access => access == AccessControlRight.ReadOnly);
        }
    }
}
