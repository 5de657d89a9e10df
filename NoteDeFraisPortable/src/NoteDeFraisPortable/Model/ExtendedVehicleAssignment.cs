using System.Globalization;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Data contract namespace must match the peer's, otherwise deserialization silently yields
    /// empty objects.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExtendedVehicleAssignment : VehicleAssignment
    {
        /// <summary>
        /// Serialized under the short name "L" so the localization context travels with the
        /// assignment; renaming it breaks existing payloads.
        /// </summary>
        [DataMember(Name = "L")]
        private LocContext locContext;

        /// <summary>
        /// A null vehicleAssignment is allowed and leaves every inherited field at its default;
        /// only User and the localization context are set then.
        /// </summary>
        public ExtendedVehicleAssignment(VehicleAssignment vehicleAssignment, UserAndLogin user, LocContext locContext = null)
        {
            if (vehicleAssignment != null)
                this.MemberwiseUpdateUsing(vehicleAssignment);
            User = user;
            this.locContext = locContext;
        }

        [DataMember]
        public UserAndLogin User { get; set; }

        public string StartEndDateStr
        {
            get
            {
                // Prefers the culture of the stored localization context and falls back to the
                // current user's culture, then to the current thread culture without a view model.
                var culture = BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? ViewModel.Current?.User.GetCulture() ?? CultureInfo.CurrentCulture;
                
                if (EndDate.HasValue && StartDate.HasValue) //je ne concatène pas dans les labels parce que je ne suis pas sûr de comment on traduirait, selon culture, "Début" et "Fin" dans ce label.
                {
                    // Labels are looked up separately and joined with spaces, so "from" and "to"
                    // are not built into one translated string. Without a current view model,
                    // English fallbacks are used.
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.from") : "From: ", StartDate?.ToLocalizedShortDateString(culture), ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.to") : " to: ", EndDate?.ToLocalizedShortDateString(culture));
                }
                else if (StartDate.HasValue)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1}", ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.from") : "From: ", StartDate?.ToLocalizedShortDateString(culture));
                }
                else if (EndDate.HasValue)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1}", ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.to") : "To: ", EndDate?.ToLocalizedShortDateString(culture));
                }
                else
                {
                    // Returns null, not an empty string, when neither date is set.
                    return null;
                }
            }
        }
    }
}
