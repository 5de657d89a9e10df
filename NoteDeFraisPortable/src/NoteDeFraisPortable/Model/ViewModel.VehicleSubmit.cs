/*
 * Submits a vehicle for approval. It first decides whether a required registration certificate is
 * present, counting either the files held in memory or those fetched from the server for the
 * vehicle. It then calls either the plain submit or the create-or-update-and-submit service while
 * a progress indicator is shown. On success it uploads any attachments still held in memory,
 * syncs, and shows a confirmation that runs the caller's follow-up action. On failure it shows the
 * response's message and re-enables the menu item.
 */
using Bratera.Common.Taxes;
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NoteDeFraisPortable.Exceptions;
using NoteDeFraisPortable.Extensions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.WebService;
using Bratera.Foundations.ExchangeRates;
using Bratera.Service;
using SQLite.Net;
using System.Text.Json;
using Newtonsoft.Json;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Bratera.Device;
using Microsoft.AppCenter.Crashes;
using NoteDeFraisPortable.WebService.Vehicles;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region Vehicle Methods

        public async Task SubmitVehicleAndAttachedFilesInMemory(Vehicle vehicle, Action<Action> dispatch, AddVehicleMobileHelpers helper,
            bool isNewItem, object activity, Action actionAfterSubmit, bool saveAndSubmit = false, Action<bool> enableOrDisableMenuItem = null)
        {
            bool hasAttachedFile;
            // With saveAndSubmit the check uses the in-memory attachment count. Otherwise it
            // fetches the files stored under the vehicle id and the ExtendedVehicle type name.
            if (saveAndSubmit)
            {
                hasAttachedFile = (!Bratera.Helpers.SettingsHelpers.IsVehicleRegistrationCertificateMandatory(CompanySettings) ||
                                   (VehicleAttachedFilesCount != null && VehicleAttachedFilesCount > 0));
            }
            else
            {
                var attachedFiles =
                    await this.GetAttachedFiles(vehicle.Id, typeof(ExtendedVehicle).FullName);
                hasAttachedFile = !Bratera.Helpers.SettingsHelpers.IsVehicleRegistrationCertificateMandatory(CompanySettings) ||
                                  (attachedFiles != null && attachedFiles.AttachedFilesCount > 0);
            }

            // This overwrites the first result. For an existing vehicle that passed, the server
            // files are fetched again and a null result counts as attached. In every other case,
            // including a new item, only the in-memory count decides.
            if (this.UserCanSubmitVehicle(vehicle) && hasAttachedFile && !isNewItem)
            {
                var attachedFiles =
                    await this.GetAttachedFiles(vehicle.Id, typeof(ExtendedVehicle).FullName);
                hasAttachedFile = !Bratera.Helpers.SettingsHelpers.IsVehicleRegistrationCertificateMandatory(CompanySettings) ||
                                  attachedFiles == null || attachedFiles.AttachedFilesCount > 0;
            }
            else
            {
                hasAttachedFile = !Bratera.Helpers.SettingsHelpers.IsVehicleRegistrationCertificateMandatory(CompanySettings) ||
                                  (VehicleAttachedFilesCount != null && VehicleAttachedFilesCount > 0);
            }

            // A rejected vehicle passes this gate even with no certificate attached, as long as
            // the user may submit it.
            if (this.UserCanSubmitVehicle(vehicle) && (hasAttachedFile || vehicle.State == VehicleState.Rejected))
            {
                // The using block disposes the indicator once both the success path and the
                // failure path have finished.
                using (ProgressIndicator progressIndicator = Device.GetProgressIndicator(Localization.GetLocalizedString("global.progress.send"), activity))
                {
                    UpdateVehicleStateResponse response = null;
                    // A rejected vehicle always goes through SubmitVehicle, even when
                    // saveAndSubmit is set.
                    if (saveAndSubmit && vehicle.State != VehicleState.Rejected)
                    {
                        response = await this.CreateOrUpdateAndSubmitVehicle(vehicle);
                    }
                    else
                    {
                        response = await this.SubmitVehicle(vehicle);
                    }

                    // A null response is handled as a failure.
                    if ((response != null && response.IsSuccess()))
                    {
                        if (HasAttachedFilesInMemory<Vehicle>())
                        {
                            // In-memory files are sent against vehicle.Id only after the submit
                            // has succeeded.
                            await helper.SendAttachedFilesInMemory<Vehicle>(dispatch, vehicle.Id,
                                false, activity);
                        }

                        await this.Sync(dispatch, activity);

                        Device.ShowMessage(Localization.GetLocalizedString("vehicle.message.submit.title"),
                            Localization.GetLocalizedString("vehicle.message.submit"), activity, actionAfterSubmit);
                    }
                    else
                    {
                        // If UserMessage is a key in LocalizationStrings, its translation is
                        // shown; otherwise the raw text is shown. A null response gives a null
                        // message.
                        var errorMessage = response?.UserMessage != null && Localization.LocalizationStrings.ContainsKey(response.UserMessage)
                            ? Localization.GetLocalizedString(response?.UserMessage)
                            : response?.UserMessage;
                        // After a save-and-submit failure the follow-up action is not passed, so
                        // it does not run.
                        Device.ShowMessage(Localization.GetLocalizedString("vehicle.message.submit.title"),
                            errorMessage, activity, !saveAndSubmit ? actionAfterSubmit : null);
                        if (enableOrDisableMenuItem != null)
                            enableOrDisableMenuItem(true);
                    }
                }
            }
            else
            {
                // Reached when the user may not submit the vehicle, or when a required certificate
                // is missing and the vehicle is not rejected.
                Device.ShowMessage(Localization.GetLocalizedString("vehicle.message.submit.title"),
                    Localization.GetLocalizedString("vehicle.attachedFile.empty"), activity);
            }
        }

        #endregion

    }
}
