using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    public partial class CompanyThemeAndSsoSettings
    {
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public SsoSignOnForwardingInformation SsoSignOnForwardingInformation { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<SsoTenantApplicationId> TenantApplicationIds { get; set; }

        /// <summary>
        /// The company has no theme of its own: the app's default one applies.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsDefaultTheme { get; set; }
    }
}
