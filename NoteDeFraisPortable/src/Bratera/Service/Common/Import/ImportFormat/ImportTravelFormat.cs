/*
 * Import format for travel-agency data: the constructor fixes the kind to Travel, records the
 * agency and derives the code path from it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import.ImportFormat
{
    [DataContract(Namespace = Constants.GarvoDexDataNamespace)]
    public class ImportTravelFormat : BaseImportFormat
    {
        public ImportTravelFormat() { }

        public ImportTravelFormat(
            Guid companyId,
            TravelAgency travelAgency,
            string name,
            UserType userType,
            Dictionary<string, string> description = null,
            Dictionary<string, string> importSettings = null)
            : base(name, companyId, userType, ImportFormatType.Travel, description, importSettings)
        {
            TravelAgency = travelAgency;
            // TravelAgency was assigned just above, so this gives the agency's enum name, and not
            // the empty string of a null nullable.
            CodePath = TravelAgency.ToString();
        }
    }
}
