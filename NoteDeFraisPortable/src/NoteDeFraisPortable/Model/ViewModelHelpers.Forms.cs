using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;

namespace NoteDeFraisPortable.Model
{
    public static partial class ViewModelHelpers
    {
        /// <summary>
        /// With a workflow by vehicles, a vehicle not approved yet keeps its expenses from being sent.
        /// </summary>
        public static bool HasInvalidVehicles(IEnumerable<ExtendedVehicle> vehicles, IViewModel model)
        {
            return model.HasWorkflowByVehicles() && vehicles != null && vehicles.Any(vehicle => vehicle.State != VehicleState.Approved);
        }

        /// <summary>
        /// The icon of the receipt's image checks (error when one is an error or a suspected fake, warning otherwise) and
        /// whether to show it: only when there are checks and the receipt is not a PDF.
        /// </summary>
        public static Tuple<NotificationType?, bool> GetImageFeaturesInfoNotificationTypeAndVisibility(this Invoice invoice)
        {
            var imageFeaturesInfo = invoice?.GetImageFeaturesInfo();
            if (imageFeaturesInfo.IsNullOrEmpty() || "pdf".Equals(invoice.FileType, StringComparison.OrdinalIgnoreCase))
                return new Tuple<NotificationType?, bool>(null, false);

            var isError = imageFeaturesInfo.Any(info => info.NotificationType == NotificationType.Error || info.NotificationType == NotificationType.FakeInvoice);
            return new Tuple<NotificationType?, bool>(isError ? NotificationType.Error : NotificationType.Warning, true);
        }
    }
}
