/*
 * Part of ViewModel that filters custom field values, projects and user projects, and keeps upload
 * and download queues as JSON in device settings. The filters are predicate builders: each
 * candidate must be active, available to the whole company, match the mileage or per-diem use
 * type, pass a pay-id or tag check, and fall inside its start and end dates. The image upload
 * queue is read from settings once and then cached, and callers change that cached dictionary and
 * pass it to SetImageUploadQueue to save it. The attached file queue sits behind a reader-writer
 * lock and is handed out as a copy. The download queue is re-read from settings on every call, and
 * new images collect in memory until UpdateDownLoadImageQueue merges them in.
 * LockAndDownloadPendingPictures lets only one download pass run at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Helpers;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Xamarin.Forms;
using Newtonsoft.Json;
using static NoteDeFraisPortable.Helpers.DropDownValuesHelpers;
using static NoteDeFraisPortable.Helpers.SerializationHelpers;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        public List<CustomField> GetCustomFieldsByCustomFieldParentId(CustomFieldValue selectedCustomFieldValue, List<CustomField> customFields, Project selectedProject)
        {
            // Keeps fields whose parent id is the selected value's Id or the selected project's
            // Id. If customFields is null the result is null; if both selections are null the
            // result is an empty list.
            return customFields?.Where((c) => ((selectedCustomFieldValue != null && c.CustomFieldParent_Id == selectedCustomFieldValue.Id) || (selectedProject != null && c.CustomFieldParent_Id == selectedProject.Id))).ToList();
        }

        public CustomFieldValue GetEmptyCustomFieldValue(Guid customFieldId)
        {
            // Guid.Empty marks this as the "no value" placeholder, and
            // CanAutoSelectCustomFieldValueFromSpinner drops entries with that id before it tests
            // the list.
            return new CustomFieldValue()
            {
                Id = Guid.Empty,
                CustomField_Id = customFieldId,
                Value = Localization.GetLocalizedString("invoice.form.noCustomFieldValue")
            };
        }

        public static List<Guid> GetSelectedCustomFieldValuesIds(Dictionary<Guid, CustomFieldValue> selectedCustomFieldValues)
        {
            // A null dictionary gives a null list, so the loop is skipped and an empty list is
            // returned, never null.
            List<CustomFieldValue> selectedCustomFieldValuesList = selectedCustomFieldValues?.Values?.ToList();
            List<Guid> customFieldValueIds = new List<Guid>();

            if (!selectedCustomFieldValuesList.IsNullOrEmpty())
            {
                for (int i = 0; i < selectedCustomFieldValuesList.Count; i++)
                {
                    // Null values in the dictionary are skipped, so the result can hold fewer ids
                    // than the dictionary has entries.
                    if (selectedCustomFieldValuesList[i] != null)
                        customFieldValueIds.Add(selectedCustomFieldValuesList[i].Id);
                }
            }

            return customFieldValueIds;
        }

        public static List<Guid> InitSelectedCustomFieldValuesIdsIfNeeded(Dictionary<Guid, string> invoiceCustomFields, Dictionary<Guid, CustomFieldValue> selectedCustomFieldValues)
        {
            var selectedCustomFieldValuesIds = GetSelectedCustomFieldValuesIds(selectedCustomFieldValues);
            // The invoice's saved values are used only when nothing is selected yet; any existing
            // selection wins.
            if (invoiceCustomFields != null && selectedCustomFieldValuesIds != null && selectedCustomFieldValuesIds.Count == 0)
            {
                foreach (var customField in invoiceCustomFields)
                {
	                // Saved values that do not parse as a Guid are skipped, so {A: a guid string,
	                // B: free text} yields one id.
	                if (Guid.TryParse(customField.Value, out var customFieldValue))
                        selectedCustomFieldValuesIds.Add(customFieldValue);
                }
            }

            return selectedCustomFieldValuesIds;
        }

        public Tuple<bool,bool> GetIsVisibleAndShouldResetProject(Dictionary<Guid, CustomFieldValue> selectedCustomFieldValues, Guid? selectedProjectId,
            Category selectedCategory, Country selectedCountry, Invoice invoice, DateTime?[] selectedDates, bool isMileage)
        {
          List<CustomFieldValue> selectedCustomFieldsValue = selectedCustomFieldValues?.Values.ToList();
          // Item1 is this visibility flag, taken from ShouldDisplayProject with the selected
          // values, category, country and dates.
          bool isVisible = ShouldDisplayProject(invoice,
              selectedCategory,
              selectedCountry,
              selectedCustomFieldsValue,
              selectedDates);
          // The project is reset when it is hidden, or when any selected custom field value
          // carries the selected project's id in Project_Id; null values in the dictionary are
          // passed over by the null-conditional access.
          bool shouldResetProject =
              !isVisible ||
              (selectedProjectId != null && selectedCustomFieldValues != null &&
               selectedCustomFieldValues.Values?.FirstOrDefault((cfv) => selectedProjectId == cfv?.Project_Id) !=
               null);
          return new Tuple<bool, bool>(isVisible, shouldResetProject);
        }

        public CustomField GetOCRCustomFieldByExternalId(string externalId)
        {
            // Returns null both when no fields are loaded and when no OCR field has that
            // ExternalId; otherwise the first match wins.
            if (CustomFields.IsNullOrEmpty())
            {
                return null;
            }
            return CustomFields.FirstOrDefault((customField) => customField.CustomFieldType == CustomFieldType.OCRField && customField.ExternalId == externalId);
        }

        public bool HasEligibleProjectsInSelectedDate(Invoice invoice, Category selectedCategory, Country selectedCountry, DateTime selectedDate)
        {
            // When invoice is null the date test is skipped and only HasMandatoryProjects decides.
            return (invoice != null && HasEligibleProjects(invoice, selectedCategory.IsMileage(), selectedCategory.IsPerDiem(), selectedDate)) ||
                   HasMandatoryProjects(selectedCategory, selectedCountry, invoice);
        }

        private static List<EntityTypeEnum> GetSupportedCustomFieldTypes(bool isMileage)
		{
            return isMileage
                ? Constants.SupportedMileageCustomFieldsTypes
                : Constants.SupportedInvoiceCustomFieldsTypes;
        }

        private static Func<UserProject,bool> IsEligibleUserProject(Guid? projectId, ElementType elementType, params DateTime?[] invoiceDates)
        {
            // The project whose id is projectId is accepted even if it fails the type, active or
            // date checks; the others go through the overload below with isVirtualCardContext left
            // false.
            return (p) => (p.Id == projectId) || IsEligibleUserProject(elementType, invoiceDates: invoiceDates)(p);
        }

        private static Func<UserProject, bool> IsEligibleUserProject(ElementType elementType, bool isVirtualCardContext = false, params DateTime?[] invoiceDates)
        {
            // Every non-null date must pass: the end date is missing or not before the date, and
            // the start date is missing or not after it. Null dates always pass and an empty array
            // passes too, but a null array rejects everything.
            return (p) => p.ElementType == elementType && p.IsActive && invoiceDates!=null && invoiceDates.All((invoiceDate) => invoiceDate == null
		        || ((!p.EndDate.HasValue || p.EndDate.Value.Date >= (isVirtualCardContext ? DateTime.UtcNow : invoiceDate.Value.Date))
                && (p.StartDate.HasValue ? p.StartDate.Value.Date <= invoiceDate.Value.Date : true)));
        }

        private static Func<CustomFieldValue, bool> IsEligibleCustomFieldValue(Guid customFieldId, bool? isMileage,
            bool? isPerdiem, Func<CustomFieldValue,bool> payIdCondition, Guid? projectId = null, List<Guid> selectedCustomFieldValuesIds = null, CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates)
        {
            // A value qualifies only if it belongs to customFieldId, passes the shared drop-down
            // checks, and DoesCustomFieldValueHaveParentsIds accepts it for the project and the
            // selected values.
            return (c) => { return c.CustomField_Id == customFieldId &&
                               IsEligibleDropDownValue(c, isMileage, isPerdiem, payIdCondition, customFieldContext,invoiceDates) &&
                               DoesCustomFieldValueHaveParentsIds(c, projectId, selectedCustomFieldValuesIds);
            };
        }

        private static bool IsEligibleDropDownValue<T>(T dropDownValue, bool? isMileage, bool? isPerdiem, Func<T,bool> payId2Condition,
            CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates)
            where T : NoteDeFraisPortable.Model.DB.IDropDownValue
        {
            // Besides the null, active and company-wide checks, the use type must fit the mileage,
            // per-diem and context flags, and the caller's extra condition (pay id or tags) must
            // pass.
            Func<T, bool> activeCondition = (p) =>
                p != null && p.IsActive && p.ForAllCompany && GetDropDownValueUseType(p.ProjectUseType,isMileage,isPerdiem,customFieldContext) && payId2Condition(dropDownValue);
            // The date window is checked only when dates are given; a null array means no date
            // filtering.
            return  invoiceDates!=null? 
                activeCondition(dropDownValue) && NoteDeFraisPortable.Helpers.DropDownValuesHelpers.IsEligibleIntervalDate(dropDownValue.StartDate,dropDownValue.EndDate,invoiceDates,customFieldContext == CustomFieldContext.VirtualCard):
                activeCondition(dropDownValue);
        }

        private Func<Project,bool> IsEligibleProject(bool? isMileage, bool? isPerdiem, List<Tag> groupsExceptUserGroupsBasedOnSimpleTag, 
            Dictionary<PayIdType, string> userPayIds, Dictionary<Guid, HashSet<Guid>> tagAssignementsPerElementId, bool takeActiveProjects = false, 
            Guid? projectId = null, CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates)
        {
            // A project passes the tag check when TagsHelpers.IsMatched accepts the user's pay ids
            // against the tags assigned to that project.
            Func<Project, bool> projectTagsCondition = (p)=> TagsHelpers.IsMatched(userPayIds, GetObjectTags(tagAssignementsPerElementId ,p.Id), groupsExceptUserGroupsBasedOnSimpleTag);
            // With takeActiveProjects and a projectId, an inactive project is still kept if it is
            // that project and passes the company-wide, use type, tag and date checks. This keeps
            // the current choice visible after it was deactivated. Without them, inactive projects
            // are always rejected.
            return takeActiveProjects && projectId != null ? (Func<Project, bool>) ((p) => p.IsActive
                    ? IsEligibleDropDownValue(p, isMileage, isPerdiem, projectTagsCondition,customFieldContext,invoiceDates)
                    : p.Id == projectId && p.ForAllCompany && GetDropDownValueUseType(p.ProjectUseType,isMileage,isPerdiem,customFieldContext) && projectTagsCondition(p)
                      && (invoiceDates == null || NoteDeFraisPortable.Helpers.DropDownValuesHelpers.IsEligibleIntervalDate(p.StartDate,p.EndDate,invoiceDates,customFieldContext == CustomFieldContext.VirtualCard))) :
                (p) => IsEligibleDropDownValue(p, isMileage, isPerdiem, projectTagsCondition,customFieldContext,invoiceDates);
        }

        // must have a value in the list
        // can not have a value in the combo
        public bool CanAutoSelectCustomFieldValueFromSpinner<TF,TO>(IWithCustomFields elementWithCustomFields, 
            CustomField customField, NewItemContext<TF,TO> context, List<CustomFieldValue> customFieldValues)
        {
            // currentSelectedValue stays null when this field has no last spinner choice.
            context.LastSelectedSpinnerCustomFieldValuesDic.TryGetValue(customField.Id, out CustomFieldValue currentSelectedValue);
            // Placeholder entries with Guid.Empty are removed, so a list holding only the "no
            // value" item counts as empty.
            var customFieldIds = !customFieldValues.IsNullOrEmpty()
                ? customFieldValues.Where((cfv) => cfv.Id != Guid.Empty)
                : new List<CustomFieldValue>();
            bool? isContainingSelectedValue = customFieldIds?.Contains(currentSelectedValue);
            // Auto-select is allowed when nothing was chosen before or the earlier choice is no
            // longer among the candidates.
            bool selectedValueIsNotInList  = currentSelectedValue == null || (isContainingSelectedValue != null && !(bool) isContainingSelectedValue);
            // The element must also allow auto-setting for this new or existing item, and the
            // field must be mandatory; a null element returns false.
            return (elementWithCustomFields?.CanAutoSetPickerValue(context.IsNewItem,customFieldIds) ?? false) && selectedValueIsNotInList && (customField.IsMandatory || customField.AlwaysMandatory);
        }

        /// <summary>
        /// This is the only entry point to get the upload queue. Everything else should use other functions if you want the queue.
        /// </summary>
        public Dictionary<Guid, ImageUploadRequest> GetImageUploadQueue()
        {
            // The first check skips the lock once the queue is loaded; the second one stops two
            // threads from both building it.
            if (UploadQueue == null)
            {
                lock (objectToLock)
                {
                    if (UploadQueue == null)
                    {
                        // An empty or missing setting gives an empty list.
                        string queueJson = Device.GetSetting(ImageUploadQueueSettingKey);
                        List<ImageUploadRequest> queueAsList = SerializationHelpers.FromSerializedString<List<ImageUploadRequest>>(queueJson) ?? new List<ImageUploadRequest>();
                        Dictionary<Guid, ImageUploadRequest> resultQueue = new Dictionary<Guid, ImageUploadRequest>();
                        // The dictionary is keyed by InvoiceId, so if two saved requests share an
                        // invoice, the later one replaces the earlier.
                        foreach (var request in queueAsList)
                            resultQueue[request.InvoiceId] = request;
                        
                        // Add draft invoices that are not yet in the queue.
                        var invoicesNotInQueue = ExtendedInvoices.Where((i) => i.State == InvoiceState.Draft && i.SyncState != SyncState.NotSynchronized && !resultQueue.ContainsKey(i.Id));
                        // Drafts whose sync state is anything but NotSynchronized get a request
                        // with no GPS data and no background upload.
                        foreach (var notInQueue in invoicesNotInQueue)
                            resultQueue[notInQueue.Id] = new ImageUploadRequest()
                            {
                                GpsData = null,
                                InBackgroundUpload = false,
                                InvoiceId = notInQueue.Id,
                                InvoiceSyncState = notInQueue.SyncState
                            };

                        UploadQueue = resultQueue; //Only set at the end to make sure the queue will not return null if it is busy downloading invoices
                    }
                }
            }
            // The cached dictionary itself is returned, not a copy, so a change made by a caller
            // is seen by every later call.
            return UploadQueue;
        }

        public Dictionary<Guid, HashSet<AttachedFileUploadRequest>> GetAttachedFilesUploadQueue()
        {
            string queueJson = null;
            try
            {
                // On a 100 ms timeout ReaderWriterLock throws ApplicationException. That happens
                // before the inner try, so the finally never releases a lock that was not taken.
                attachedFileWriterLock.AcquireReaderLock(100);
                try
                {
                    if (AttachedFilesUploadQueue == null)
                    {
                        lock (objectToLock)
                        {
                            if (AttachedFilesUploadQueue == null)
                            {
                                queueJson = Device.GetSetting(AttachedFileUploadQueueSettingKey);
                                AttachedFilesUploadQueue = SerializationHelpers.FromSerializedString<Dictionary<Guid,HashSet<AttachedFileUploadRequest>>>(queueJson) ?? new Dictionary<Guid,HashSet<AttachedFileUploadRequest>>();
                            }
                        }
                    }
                }
                finally
                {
                    // The reader lock is freed before the catch runs, so the reset below can take
                    // the writer lock in SetAttachedFileUploadQueue.
                    attachedFileWriterLock.ReleaseReaderLock();
                }
            }
            catch (Exception e)
            {
                // Any failure is reported with the raw JSON when it was read. A reader lock
                // timeout leaves the queue untouched; other failures, such as unreadable saved
                // JSON, reset the queue to empty and save it, so the pending attached files are dropped.
                AppCenterReportException(e,
                    new Dictionary<string, string>(){{"AttachedFilesUploadQueue_Json",queueJson!=null?queueJson.ToString():"Null"}}, false);
                // A lock timeout returns a copy of whatever is cached, or an empty dictionary if
                // nothing is loaded yet.
                if (e is ApplicationException)
                    return AttachedFilesUploadQueue?.ToDictionary((p) => p.Key, (p) => p.Value) ?? new Dictionary<Guid, HashSet<AttachedFileUploadRequest>>();
                AttachedFilesUploadQueue = new Dictionary<Guid, HashSet<AttachedFileUploadRequest>>();
                SetAttachedFileUploadQueue(AttachedFilesUploadQueue);
            }
            // ToDictionary makes a new dictionary that holds the same HashSet objects. Adding or
            // removing keys in the result leaves the cache as it is, but changing a set changes
            // the cached set too.
            return AttachedFilesUploadQueue.ToDictionary((p) => p.Key, (p) => p.Value);
        }

        public bool IsInvoiceStreamPendingForUpload(Guid invoiceId)
        {
            // The first call here loads the upload queue from settings.
            var queue = GetImageUploadQueue();
            return queue!=null && queue.ContainsKey(invoiceId);
        }

        /// <summary>
        /// This is the only entry point to set the upload queue.
        /// </summary>
        public void SetImageUploadQueue(Dictionary<Guid, ImageUploadRequest> queue)
        {
            // Only the values are saved; GetImageUploadQueue rebuilds the keys from each request's
            // InvoiceId.
            Device.SetSetting(ImageUploadQueueSettingKey, ToSerializedString(queue.Values.ToList()));
            //UploadQueue is not modified here because it is already updated by the call to GetImageUploadQueue
        }
        public void SetAttachedFileUploadQueue(Dictionary<Guid, HashSet<AttachedFileUploadRequest>> queue)
        {
            string queueAsString = null;
            try
            {
                // If the writer lock is not free within 100 ms, the catch reports the timeout with
                // "Null" JSON, and neither the cache nor the setting changes.
                attachedFileWriterLock.AcquireWriterLock(100);
                try
                {
                    // The cache takes the caller's dictionary before it is serialized, so if
                    // serializing or saving fails the cache already holds the new queue while the
                    // setting keeps the old one.
                    AttachedFilesUploadQueue = queue;
                    queueAsString = ToSerializedString(queue);
                    Device.SetSetting(AttachedFileUploadQueueSettingKey, queueAsString);
                }
                finally
                {
                    attachedFileWriterLock.ReleaseWriterLock();
                }
            }
            catch (Exception e)
            {
                AppCenterReportException(e,
                    new Dictionary<string, string>(){{"AttachedFilesUploadQueue_Json",queueAsString!=null?queueAsString:"Null"}}, false);
            }
        }
	    
	    public void SetImageForInvoiceMultiPage(Dictionary<Guid, HashSet<Guid>> invoiceImages)
	    {
		    // The whole invoice-to-images map is stored under one fixed key and rewritten on every
		    // save.
		    Device.SetSetting("InvoiceMultiPages", ToSerializedString(invoiceImages));
	    }

	    public Dictionary<Guid, HashSet<Guid>> GetImageForInvoiceMultiPageSettings()
	    {
		    var imageForInvoiceSettings = Device.GetSetting("InvoiceMultiPages");
		    // A blank setting gives an empty map; anything else is parsed as a dictionary of image
		    // id sets.
		    return !string.IsNullOrWhiteSpace(imageForInvoiceSettings)
			    ? FromSerializedString<Dictionary<Guid, HashSet<Guid>>>(imageForInvoiceSettings)
			    : new Dictionary<Guid, HashSet<Guid>>();
	    }

	    public void AssingImageToInvoice(Guid imageId, Invoice invoice)
	    {
		    // This reads, changes and writes back the whole saved map, so the new image is saved
		    // at once.
		    var invoicePages = GetImageForInvoiceMultiPageSettings();

		    // A saved null set for the invoice is replaced with a new set holding only this image.
		    if (invoicePages.TryGetValue(invoice.Id, out var invoiceImageIds) && invoiceImageIds != null)
		    {
			    // HashSet ignores an image id that is already there.
			    invoiceImageIds.Add(imageId);
		    }
		    else
		    {
			    invoicePages[invoice.Id] = new HashSet<Guid>{imageId};
		    }
		    
		    SetImageForInvoiceMultiPage(invoicePages);
	    }

		/// <summary>
		/// This is the only entry point to get the download queue (the request that are not done yet and are not the currently loading request)
		/// </summary>
		public Dictionary<Guid, ImageDownloadRequest> GetImageDownloadQueue()
        {
            // Nothing is cached here, so each call reads and parses the setting again.
            var queueJson = Device.GetSetting(ImageDownloadQueueSettingKey);

            Dictionary<Guid, ImageDownloadRequest> queueAsDic;
            try
            {
                // A blank or null setting gives an empty dictionary.
                queueAsDic = FromSerializedString<Dictionary<Guid, ImageDownloadRequest>>(queueJson) ?? new Dictionary<Guid, ImageDownloadRequest>();
            }
            catch (JsonSerializationException)
            {
                // saved data may be in the older list format
                var queueAsList = FromSerializedString<List<ImageDownloadRequest>>(queueJson);
                // A saved list is re-keyed by InvoiceId. ToDictionary throws if two requests share
                // an invoice, and the next SetImageDownloadQueue saves the dictionary form.
                queueAsDic = !queueAsList.IsNullOrEmpty()
                ? queueAsList.ToDictionary((p) => p.InvoiceId, (p) => p)
                : new Dictionary<Guid, ImageDownloadRequest>();
            }
            return queueAsDic;
        }

		/// <summary>
		/// This is the only entry point to set the download queue
		/// </summary>
		public void SetImageDownloadQueue(Dictionary<Guid, ImageDownloadRequest> queue)
        {
            // The queue is saved as a dictionary, the form GetImageDownloadQueue tries first.
            Device.SetSetting(ImageDownloadQueueSettingKey, ToSerializedString(queue));
        }

		void UpdateDownLoadImageQueue()
        {
            //Recover the new images to download, then update the queue and reset the new images
            var imagesToDownLoad = GetNewImagesToAddInDownLoadQueue();
            // The saved queue is read fresh, so entries already there stay unless a pending entry
            // has the same invoice key.
            var imageDownloadQueue = GetImageDownloadQueue();
            foreach (var requestPair in imagesToDownLoad)
            {
                imageDownloadQueue.AddOrUpdate(requestPair.Key, requestPair.Value);
            }
            // The queue is saved before the pending set is cleared, so nothing pending is lost if
            // saving throws.
            SetImageDownloadQueue(imageDownloadQueue);
            SetNewImagesToAddInDownLoadQueue(new Dictionary<Guid, ImageDownloadRequest>());
        }

        public Dictionary<Guid, ImageDownloadRequest> GetNewImagesToAddInDownLoadQueue()
        {
            // This is the in-memory set of new requests that UpdateDownLoadImageQueue has not
            // merged into the saved queue yet.
            return imageDownloadQueue;
        }

        public void SetNewImagesToAddInDownLoadQueue(Dictionary<Guid, ImageDownloadRequest> queue)
        {
            imageDownloadQueue = queue;
        }

        private async void LockAndDownloadPendingPictures()
        {
            // If the semaphore is not free within 100 ms the call just returns, so a second
            // trigger during a running pass is dropped, not queued.
            if (!await imageDownloadSemaphoreSlim.WaitAsync(100))
            {
                Logger.Trace("############ PICTURES::UNABLE TO TAKE LEASE!");
                return;
            }
            try
            {
                Logger.Trace("############ PICTURE::STARTING");
                await DownloadPendingPicturesUnderLock();
                Logger.Trace("############ PICTURE::ENDING");
            }
            finally
            {
                // The semaphore is released only while its count is zero, so a release done
                // elsewhere is not repeated and the count does not go above what it was.
                if (imageDownloadSemaphoreSlim?.CurrentCount == 0)
                {
                    imageDownloadSemaphoreSlim.Release();
                }
                else
                {
                    Logger.Trace("ImageDownloadSemaphoreSlim already released");
                }
            }
        }
    }
}
