/*
 * Describes a mission to be created from a list of invoice ids, with an optional mission order id
 * and description. SetMissionName builds the name from a prefix or the user's full name plus a
 * date range formatted in the user's culture, then passes it through Truncate(50).
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NoteDeFraisPortable.Model
{
    public class MissionToPrepare
    {
        public MissionToPrepare() { }

        public MissionToPrepare(string missionName, List<Guid> invoicesIds, Guid? missionOrderId = null, string missionDescription = null)
        {
            MissionName = missionName;
            InvoicesIds = invoicesIds;
            MissionOrderId = missionOrderId;
            MissionDescription = missionDescription;
        }

        public string MissionName { get; set; }
        public string MissionDescription { get; set; }
        public List<Guid> InvoicesIds { get; set; }
        public Guid? MissionOrderId { get; set; }

        /// <summary>
        /// A null user.Language falls back to "FR", and a null user throws. DateTime.Compare looks
        /// at full ticks, so the range is added whenever the two instants differ. Example: min and
        /// max on the same day but at different times give "Name - d-d", with the same date twice.
        /// Equal instants give "Name - d".
        /// </summary>
        public void SetMissionName(DateTime minDate, DateTime maxDate, UserAndLogin user, string prefix = null)
        {
            CultureInfo langUs = BaseLocalizedResourceManager.GetCultureInfo(user.Language ?? "FR");
            MissionName = (prefix ?? user.FullName) + " - " + minDate.ToString("dd/MM/yyyy", langUs);

            if (DateTime.Compare(maxDate, minDate) != 0)
            {
                MissionName += "-" + maxDate.ToString("dd/MM/yyyy", langUs);
            }

            // Truncate is applied to the whole assembled string, dates included.
            MissionName = MissionName.Truncate(50);
        }
    }
}
