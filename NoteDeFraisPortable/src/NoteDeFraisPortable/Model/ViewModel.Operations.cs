using System;
using NoteDeFraisPortable.Model.DB;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Xamarin.Forms;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Service.Client;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.Model.Payment;
using Invoice = NoteDeFraisPortable.Model.Invoice;
using NoteDeFraisPortable.Helpers;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

using Xamarin;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using System.Threading;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Device;
using Bratera.Device;
using InvoiceState = NoteDeFraisPortable.Model.InvoiceState;
using Mission = NoteDeFraisPortable.Model.Mission;
using Newtonsoft.Json;
using Bratera.Foundations.DotNetExtensions;

#if __ANDROID__
using Android.App;
using Android.Content;
using Plugin.CurrentActivity;
#endif
using NoteDeFraisPortable.Device;
using Sentry.Protocol;
using MileageHelpers = Bratera.Helpers.MileageHelpers;
using Bratera.Service.Common.Model;
using Xamarin.Essentials;
using IDevice = Bratera.Device.IDevice;
using UserFunction = NoteDeFraisPortable.Model.UserFunction;
using PhoneNumbers;
using Bratera.Foundations.ImageToolKit;
using Newtonsoft.Json.Serialization;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Bratera.Foundations.Serialization;
using SQLite.Net.Attributes;
using Bratera.Helpers;
using Acr.UserDialogs;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using MissionType = NoteDeFraisPortable.Model.MissionType;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region Fields related to TableVirtualCard

        public async Task<Dictionary<AttachedFileUploadRequest, long>> GetInvoiceAttachedFilesSizeByName(Guid invoiceId)
        {
            Dictionary<string, long> files = await localDb.GetInvoiceAttachedFilesSizeByName(invoiceId);

            if (files.IsNullOrEmpty()) return null;
            Dictionary<AttachedFileUploadRequest, long> attachedFiles = new Dictionary<AttachedFileUploadRequest, long>();
            Dictionary<Guid, HashSet<AttachedFileUploadRequest>> queue = GetAttachedFilesUploadQueue();
            if (!queue.ContainsKey(invoiceId)) return null;
            foreach (var item in queue[invoiceId])
            {
                attachedFiles[item] = files.ContainsKey(item.FileName) ? files[item.FileName] : 0;
            }

            return attachedFiles;
        }

        public async Task<string> GetAttachedPath(string fileName)
        {
            return await localDb.GetFilePathFromLocalStorage("BrateraDownloads", fileName);
        }

        public Invoice PrepareCreditObject(Invoice sourceInvoice)
        {
            Invoice creditedInvoice = sourceInvoice.ShallowCopy();
            creditedInvoice.Id = Guid.NewGuid();
            creditedInvoice.CreditSource_Id = sourceInvoice.Id; //defines that this invoice is a credited one
            creditedInvoice.Vehicle_Id = sourceInvoice.Vehicle_Id;

            ExtendedMission missionToAssign;
            //Valeurs cumulées. Conserver le signe négatif
            if (creditedInvoice.Value.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, creditedInvoice.Value.Value, creditedInvoice.Currency), out creditValue);
                creditedInvoice.Value = creditValue;
            }
            if (creditedInvoice.ValueInCurrency.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, creditedInvoice.ValueInCurrency.Value, creditedInvoice.Currency), out creditValue);
                creditedInvoice.ValueInCurrency = creditValue;
            }
            if (creditedInvoice.ValueInLocalCurrency.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, creditedInvoice.ValueInLocalCurrency.Value, creditedInvoice.Currency), out creditValue);
                creditedInvoice.ValueInLocalCurrency = creditValue;
            }
            if (creditedInvoice.ValueToReimburse.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, creditedInvoice.ValueToReimburse.Value, creditedInvoice.Currency), out creditValue);
                creditedInvoice.ValueToReimburse = creditValue;
            }
            if (creditedInvoice.ValueToReimburseComputed.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, creditedInvoice.ValueToReimburseComputed.Value, creditedInvoice.Currency), out creditValue);
                creditedInvoice.ValueToReimburseComputed = creditValue;
            }

            creditedInvoice.State = InvoiceState.Validated;

            missionToAssign = ExtendedMissions.FirstOrDefault(m => m.MissionType == MissionType.Default);
            creditedInvoice.Mission_Id = missionToAssign.Id;

            if (sourceInvoice.ExtendedInvoice != null)
                creditedInvoice.SetExtendedInvoice(sourceInvoice.ExtendedInvoice.ShallowCopy());

            if (creditedInvoice.ExtendedInvoice != null)
            {
                creditedInvoice.ExtendedInvoice.Id = creditedInvoice.Id;
                creditedInvoice.ExtendedInvoice.Mission = missionToAssign;
                creditedInvoice.ExtendedInvoice.State = creditedInvoice.State;
                creditedInvoice.ExtendedInvoice.ValueToReimburseComputed = creditedInvoice.ValueToReimburseComputed;
                creditedInvoice.ExtendedInvoice.ValueToReimburse = creditedInvoice.ValueToReimburse;
                creditedInvoice.ExtendedInvoice.ValueInLocalCurrency = creditedInvoice.ValueInLocalCurrency;
                creditedInvoice.ExtendedInvoice.ValueInCurrency = creditedInvoice.ValueInCurrency;
                creditedInvoice.ExtendedInvoice.Value = creditedInvoice.Value;
            }

            return creditedInvoice;
        }

        public Invoice GetCreditInvoice(Invoice sourceInvoice)
        {
            Invoice creditedInvoice = PrepareCreditObject(sourceInvoice);

            VAT creditedInvoiceVAT = creditedInvoice.GetVAT();

            if (creditedInvoiceVAT != null)
            {
                if (creditedInvoiceVAT.VatFreeAmount.HasValue)
                {
                    decimal creditValue;
                    TryParseDecimal(
                        GetCreditValueIfNeeded(true, creditedInvoiceVAT.VatFreeAmount.Value, creditedInvoice.Currency),
                        out creditValue);
                    creditedInvoiceVAT.VatFreeAmount = creditValue;
                }

                if (creditedInvoiceVAT.Tips.HasValue)
                {
                    decimal creditValue;
                    TryParseDecimal(
                        GetCreditValueIfNeeded(true, creditedInvoiceVAT.Tips.Value, creditedInvoice.Currency),
                        out creditValue);
                    creditedInvoiceVAT.Tips = creditValue;
                }

                if (!creditedInvoiceVAT.Values.IsNullOrEmpty())
                {
                    decimal value;
                    for (int i = 0; i < creditedInvoiceVAT.Values.Length; i++)
                    {
                        TryParseDecimal(GetCreditValueIfNeeded(true, creditedInvoiceVAT.Values[i], creditedInvoice.Currency), out value);
                        creditedInvoiceVAT.Values[i] = value;
                    }
                }

                creditedInvoice.SetVAT(creditedInvoiceVAT);

                if (creditedInvoice.ExtendedInvoice != null)
                    creditedInvoice.ExtendedInvoice.SetVAT(creditedInvoiceVAT);
            }

            return creditedInvoice;
        }

        public Invoice GetCreditMileage(Invoice sourceMileage)
        {
            var creditedMileage = PrepareCreditObject(sourceMileage);

            var mileageData = creditedMileage.GetMileageExpenses();

            if (mileageData.AutoComputedDistance.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, mileageData.AutoComputedDistance.Value, creditedMileage.Currency), out creditValue);
                mileageData.AutoComputedDistance = creditValue;
            }

            decimal distance;
            TryParseDecimal(GetCreditValueIfNeeded(true, mileageData.Distance, creditedMileage.Currency), out distance);
            mileageData.Distance = distance;

            if (mileageData.MilesDistance.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, mileageData.MilesDistance.Value, creditedMileage.Currency), out creditValue);
                mileageData.MilesDistance = creditValue;
            }

            if (mileageData.WorkHomeDistance.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, mileageData.WorkHomeDistance.Value, creditedMileage.Currency), out creditValue);
                mileageData.WorkHomeDistance = creditValue;
            }

            if (mileageData.MilesWorkHomeDistance.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, mileageData.MilesWorkHomeDistance.Value, creditedMileage.Currency), out creditValue);
                mileageData.MilesWorkHomeDistance = creditValue;
            }

            if (mileageData.MileageTableRateValue.HasValue)
            {
                decimal creditValue;
                TryParseDecimal(GetCreditValueIfNeeded(true, mileageData.Rate.Value, creditedMileage.Currency), out creditValue);
                mileageData.Rate = creditValue;
            }

            creditedMileage.SetCategoryExtraData(mileageData);

            if (creditedMileage.ExtendedInvoice != null)
                creditedMileage.ExtendedInvoice.SetCategoryExtraData(mileageData);

            return creditedMileage;
        }

        public decimal GetRateToDisplay(bool isMile, decimal? rate)
        {
            if (!rate.HasValue)
            {
                return 0m;
            }

            return isMile ? MileageHelpers.ConvertRateFromKmToMile(rate.Value) : rate.Value;
        }

            public static bool ShouldUseGSTAsVATLocalization(string selectedInvoiceCountry)
        {
            if (selectedInvoiceCountry.IsNullOrEmpty())
            {
                return false;
            }

            var userCountry = Current.User.GetLocalCountry();
            var isUserCountryOCE = userCountry.Equals("AU") || userCountry.Equals("SG");
            var isSelectedInvoiceCountryOCE = selectedInvoiceCountry.Equals("AU") || selectedInvoiceCountry.Equals("SG");

            return isUserCountryOCE && isSelectedInvoiceCountryOCE;
        }

        public async Task SetBrateraCardIfNeeded()
        {
            var brateraCard = await GetBrateraCard(shouldRefreshCard: false);
            BrateraCard = brateraCard?.ResultItem;
        }

        #endregion

        public void TrackPaymentOperationsEvents(string eventName, Guid? virtualCardId, string operationType)
        {
            var modalityStr = IsVirtualCardManagerViewContext ? "Manager" : "Employee";

            var context = !virtualCardId.HasValue ? "Add" : "Update";

            var virtualCardIdStr = virtualCardId.HasValue ? virtualCardId.ToString() : "Null";
            var userId = User?.Id != null ? User.Id.ToString() : "Null";
            var companyIdStr = User?.Company_Id != null ? User.Company_Id.ToString() : "Null";

            Device.AppCenterTrackEvent(eventName, new Dictionary<string, string>
                {
                    {"Id", virtualCardIdStr },
                    {"userId", userId},
                    {"companyId", companyIdStr },
                    {"operationType", operationType},
                    {"userRole", modalityStr},
                    {"context", context},
                });
        }

        public async Task ViewTranslatedInvoice(Invoice invoice, object context = null)
        {
            if(invoice != null && Current.IsOnline()){
                using (UserDialogs.Instance.Loading(Current.Localization.GetLocalizedString("global.progress.loading"), null, null, true))
                {
                    string translatedInvoiceFileName = string.Join(".", (invoice.Id.ToString() + User.Language), "pdf");

                    var isTranslatedInvoiceExist = await localDb.CheckDownloadedFileExists(translatedInvoiceFileName);
                    if (!isTranslatedInvoiceExist)
                    {
                        var translateInvoiceResult = await Current.TranslateInvoice(invoice.Id);

                        if (translateInvoiceResult.IsSuccess)
                        {
                            var downloadTranslationResult = await Current.DownloadTranslatedInvoicePDFFromServerNonBackground(invoice.Id);
                            if (!downloadTranslationResult.IsSuccess)
                            {
                                Current.Device.ShowMessage(Current.Localization.GetLocalizedString("error"), Current.Localization.GetLocalizedString("exception.client.serviceError"), context);
                                return;
                            }
                        }
                        else
                        {
                            Current.Device.ShowMessage(Current.Localization.GetLocalizedString("error"), Current.Localization.GetLocalizedString("invoiceTranslation.exception.errorMessage"), context);
                            return;

                        }
                    }

                    try
                    {
                        Current.Device.OpenFileWithChooser(false, translatedInvoiceFileName, context);
                    }
                    catch (SystemException e)
                    {                    
                        Current.Device.ShowMessage(Current.Localization.GetLocalizedString("error"), Current.Localization.GetLocalizedString("pdf.reader.noApp"), context);

                    }
                }
            }
			else
			{
				Current.Device.ShowMessage(Current.Localization.GetLocalizedString("error"), Current.Localization.GetLocalizedString("exception.client.unknownError"));
			}

		}

		public async Task<GoogleMapsDataResponse> RetrieveDataFromGoogleMaps(string addressToComplete, string sourceLocation, VehicleType vehicleType, bool isForPerdiem)
		{

            return await Service.GetGoogleMapsData(
                User.UserToken,
                addressToComplete,
                sourceLocation,
                autoCompleteListLength: 10,
                vehicleType,
                isForPerdiem);
		}

        public async Task<Bratera.Service.Common.TraceRouteDataResponse> GetRouteFromGoogleMaps(List<BasicTripStep> tripsteps, VehicleType vehicleType, CancellationToken cancellationToken = default(CancellationToken))
        {
            var hasPredefinedDistances = Bratera.Helpers.SettingsHelpers.HasPredefinedDistances(User.CompanyConfigurationSettings);
            return await Service.GetRouteFromGoogleMaps(User.UserToken, vehicleType, tripsteps, hasPredefinedDistances, cancellationToken);
        }

		public async Task<Bratera.Service.BaseResponse> TryUpdateInvoiceBillable(Invoice invoice, System.Guid userId,bool? isBillable, Action<Action> dispatch, object activityForToast = null)
		{
			invoice.IsBillable = isBillable;
 
            var invoiceToSaveEx = Invoice.GetInvoiceAsExactType(invoice);
            var result = await Service.TryUpdateInvoiceByValidator(User.UserToken, userId, invoiceToSaveEx);

            return result;
        }

		public async Task<Bratera.Service.BaseResponse> TryUpdateInvoiceValueToRiemburse(Invoice invoice, Guid userId, decimal? valueToReimburse, Action<Action> dispatch,
            bool rejectRuleException = false, object activityForToast = null)
        {
            invoice.ValueToReimburse = valueToReimburse;

			var invoiceToSaveEx = Invoice.GetInvoiceAsExactType(invoice);
            var result = await Service.TryUpdateInvoiceByValidator(User.UserToken, userId, invoiceToSaveEx, rejectRuleException);

            return result;
        }

        public async Task<BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>>> DuplicateInvoices(List<InvoiceToDuplicateInput> invoiceToDuplicateInput, object uiContext = null)
        {
            if (invoiceToDuplicateInput == null)
                return null;

            try
            {
                BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>> resultTask = await Service.DuplicateInvoices(
                    User.UserToken,
                    invoiceToDuplicateInput);


                    if (resultTask != null)
                    {


					if (resultTask.IsSuccess && resultTask.ResultItem != null && resultTask.ResultItem.ModifiedElements.Count > 0)
					{
						if (resultTask.ResultItem.ModifiedElements.Count == 1)
						{
							Device.QueueToast(Localization.GetLocalizedString("invoice.duplicate.successNotification"), "", ToastState.Success, uiContext);
						}
						else
						{
							Device.QueueToast(resultTask.UserMessage, "", ToastState.Success, uiContext);
						}
                        


                        return resultTask;
                    }

                    if (resultTask.IsPartialSuccess)
                    {
                        Device.QueueToast(resultTask.UserMessage, "", ToastState.Info, uiContext);
                        return resultTask;
                    }

                    Device.QueueToast(resultTask.UserMessage, "", ToastState.Error, uiContext);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                ReportBrateraExceptionAsErrorIfNeeded(ex);
                Device.QueueToast(Localization.GetLocalizedString("exception.client.unknownError"), "", ToastState.Error, uiContext);
            }

            return null;
        }

		async Task<Dictionary<Guid, string>> GetDuplicatedInvoices(Invoice invoice)
		{
			if (invoice != null)
			{
				var response = await Service.GetDuplicatedInvoices(User.UserToken, invoice);
				if (response != null && response.IsSuccess)
				{
					return response.DuplicatedInvoices;
				}
			}

			return null;
		}
		#region Export
		public async Task<GetExportMissionFormatsResponse> GetExportMissionFormats()
        {
            return await Service.GetExportMissionFormats(User.UserToken);
        }

        public async Task<ExportMissionResponse> ExportMission(Guid idMission, Guid idFormat, Action<Action> dispatch, object uiContext = null, bool? includeReceipts = null)
        {
            //store not synchronized data
            //synchronize
            await Sync(dispatch, uiContext);

            var exportResponse = await Service.ExportMission(
                User.UserToken,
                idMission,
                idFormat,
                includeReceipts: includeReceipts,
                userFunction: UserFunction.Employee
            );

            return exportResponse;
        }
        #endregion

        #region Mission
        public async Task ValidateOrSubmitOrClose(ExtendedMission mission, Action<Action> dispatch, object activity = null,
            Action actionAfterValidateOrSubmit = null)
        {
            //store not synchronized data
            //synchronize
            await Sync(dispatch, activity, forceSync: true);

            var operationType = mission.UserCanAutoClose(User, CanManagerExportToAccountant()) ? "close" :
                (mission.UserCanAutoValidate(this, User) ? "validate" : "submit");

            var missionType = string.Empty;
            if(mission.MissionType == MissionType.MissionOrder)
            {
                missionType = "missionOrder";
            }
            else
            {
                missionType = "mission";
            }

            var title = Localization.GetLocalizedString($"{missionType}.{operationType}.title");

            //Emploi can Submit;
            if (User.CanSubmit)
            {
                if ((operationType == "close" && mission.CanClose) ||
                    (operationType != "close" && mission.CanSubmit))
                {
                    AppcenterTrackMissionEvent(mission);
                    await OperationProcess(mission, operationType, dispatch, activity, actionAfterValidateOrSubmit);

                }
                else
                {

                    if (operationType != "close" && !(mission.MissionType == MissionType.MissionOrder))
                    {
                        Device.ShowMessage(title, Localization.GetLocalizedString(
                            "mission.submitDisabled.reason",
                            Localization.GetLocalizedString($"additem.appbar.{operationType}Mission"), Localization.GetLocalizedString(mission.GetExtendedMission(this).SubmitDisabledReason)), activity, actionAfterValidateOrSubmit);
                    }
                    else
                    {
                        string disableReasonKey = string.Empty;
                        if (mission.MissionType == MissionType.MissionOrder)
                        {
                            disableReasonKey = "missionOrder.closeDisabled.reason";
                        }
                        else
                        {
                            disableReasonKey = mission.GetExtendedMission(this).CloseDisabledReason;
                        }
                       
                        Device.ShowMessage(title, Localization.GetLocalizedString(disableReasonKey,mission.StateStr), activity, actionAfterValidateOrSubmit);

                    }
                }
            }
            else
            {
                Device.ShowMessage(title, Localization.GetLocalizedString($"{missionType}.{operationType}.impossible"), activity);
            }
        }

        async Task OperationProcess(Mission mission, string operationTypeStr, Action<Action> dispatch, object activity = null, Action actionAfterValidateOrSubmit = null)
        {
            var operationType = operationTypeStr == "close" ? OperationType.Close : (operationTypeStr == "validate" ? OperationType.Validate : OperationType.Submit);

            var missionType = string.Empty;
            if (mission.MissionType == MissionType.MissionOrder)
            {
                missionType = "missionOrder";
            }
            else
            {
                missionType = "mission";
            }

            UpdateMissionStateResponse response;
            using (Device.GetProgressIndicator(Localization.GetLocalizedString($"mission.{operationTypeStr}.loading"), activity))
            {
                response = await UpdateMissionState(mission, operationType, dispatch, activity);

                if (response != null && response.IsSuccess())
                {
                    //store not synchronized data
                    //synchronize
                    await Sync(dispatch, activity, forceSync: true);
                }
            }

            var title = Localization.GetLocalizedString($"{missionType}.{operationTypeStr}.title");
            if (response != null)
            {
                if (response.IsSuccess())
                {
                    Device.ShowMessage(title, Localization.GetLocalizedString($"{missionType}.{operationTypeStr}.success"), activity, actionAfterValidateOrSubmit);
                }
                else
                {
                    if (response.Mission != null && !response.Mission.InvoicesWithProblems.IsNullOrEmpty() && response.Mission.InvoicesWithProblems.Any(i => DoesInvoiceContainsIssue(InvoiceIssueTypeEnum.OutOfRangeVehicleAssignment, i.InvoiceProblemList)))
                    {
                        Device.ShowMessage(title, Localization.GetLocalizedString("mission.issues.vehicleAssignationDateOutOfRange"), activity, actionAfterValidateOrSubmit);
                    }
                    else
                    {
                        Device.ShowMessage(title, response.UserMessage, activity, actionAfterValidateOrSubmit);
                    }
                }
            }
            else
            {
                Device.ShowMessage(title, Localization.GetLocalizedString($"{missionType}.{operationTypeStr}.impossible"), activity);
            }
        }

        private bool DoesInvoiceContainsIssue(InvoiceIssueTypeEnum issueType, List<InvoiceIssueTypeEnum> invoiceProblemList)
        {
            return !invoiceProblemList.IsNullOrEmpty() && (invoiceProblemList.IndexOf(issueType) != -1);
        }

        public async Task<UpdateMissionStateResponse> UpdateMissionState(Mission mission, OperationType operationType,
            Action<Action> dispatch, object activity = null)
        {
            //store not synchronized data
            //synchronize
            await Sync(dispatch, activity, forceSync: true);

            var missionInput = new UpdateMissionStateInput
            {
                MissionId = mission.Id,
                Operation = operationType
            };

            var updateResponse = await Service.UpdateMissionStatus(User.UserToken, missionInput);
            
            //store not synchronized data
            //synchronize
            await Sync(dispatch, activity);
            return updateResponse;
        }

        public async Task<InvoicesToPrepare> PrepareMission(List<ExtendedInvoice> invoicesList, Action<Action> dispatch, object activity)
        {
            using (Device.GetProgressIndicator(Localization.GetLocalizedString("global.progress.loading"), activity))
            {
                //store not synchronized data
                //synchronize
                await Sync(dispatch, activity, forceSync: true);

                var invoicesIds = invoicesList.Select(invoice => invoice.Id).ToList();
                var invoicesToPrepareResponse = await Service.PrepareMissionsToSubmitMobile(User.UserToken, invoicesIds);
                

                if (invoicesToPrepareResponse != null && invoicesToPrepareResponse.IsSuccess())
                {
                    //store not synchronized data
                    //synchronize
                    await Sync(dispatch, activity);

                    return invoicesToPrepareResponse.InvoicesToPrepare;
                }
                else
                {
                    return null;
                }
            }
            
        }

        public async Task<UpdateMissionStateResponse> SubmitAll(List<MissionToPrepare> missionToPrepare , Action<Action> dispatch, object activity)
        {
            using (Device.GetProgressIndicator(Localization.GetLocalizedString("global.progress.loading"), activity))
            {
                //store not synchronized data
                //synchronize
                await Sync(dispatch, activity, forceSync: true);

                var invoicesToPrepareResponse = await Service.SubmitAll(User.UserToken, missionToPrepare);


                //store not synchronized data
                //synchronize
                await Sync(dispatch, activity);

                return invoicesToPrepareResponse;
            }

        }
        #endregion


        #region Troubleshooting

        #region Login and Signup

        public async Task<ValidationResult> TrySendForgotPasswordRequest(string userMail)
        {
            if (string.IsNullOrEmpty(userMail))
            {
                return new ValidationResult(ValidationResultState.Failure, Localization.GetLocalizedString("signup.alert.mail"));
            }

            ResetUserPasswordResponse resetUserPassword =
                await Service.ResetUserPasswordUsingPost(new BaseMailInput(userMail, GetLocContextToUse().UserLanguage));

            if (resetUserPassword != null && resetUserPassword.ResultCode == Bratera.Service.ResultCodeEnum.OK)
            {
                return new ValidationResult(ValidationResultState.Success, string.Empty);
            }

            if (resetUserPassword != null && resetUserPassword.ResultCode == Bratera.Service.ResultCodeEnum.LOGIN_TEMP)
            {
                return new ValidationResult(ValidationResultState.IsTemporaryLogin, string.Empty);
            }


            return new ValidationResult(ValidationResultState.Failure,
                resetUserPassword != null ? resetUserPassword.UserMessage : string.Empty);
        }

        public async Task<GetAttachedFilesMetadataResponse> GetAttachedFiles(Guid objectId, string objectType, bool filterOnAttachedFilesWithSourceMobile = false)
        {
            if (IsInvoiceAttachedFile(objectId, objectType))
            {
                return await Service.GetInvoiceAttachedFiles(User.UserToken, objectId, getWormVersion: false, isCallerMobile: true, filterOnAttachedFilesWithSourceMobile);
            }

            else if (objectType.Equals("NoteDeFraisPortable.Model.ExtendedVehicle", StringComparison.OrdinalIgnoreCase))
            {
                return await Service.GetVehicleAttachedFiles(User.UserToken, objectId, isCallerMobile: true, filterOnAttachedFilesWithSourceMobile);
            }
            else if (objectType.Equals("NoteDeFraisPortable.Model.Mission", StringComparison.OrdinalIgnoreCase))
            {
                return await Service.GetAttachedFiles(User.UserToken, objectId, ElementType.ExpenseReport, isCallerMobile: true);
            }
            else
            {
                return await Service.GetAttachedFiles(User.UserToken, objectId, ElementType.Expense, isCallerMobile: true);
            }
        }


        #endregion Login and Signup

        #endregion Troubleshooting
    }
}
