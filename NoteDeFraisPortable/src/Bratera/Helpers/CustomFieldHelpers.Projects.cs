/*
 * Manages the custom-field dropdowns (spinners) on the invoice and mileage entry form, and the
 * project choice that depends on them. RefreshCustomFieldValues and the selection handler it
 * attaches are the central path. Picking an item records it in the NewItemContext dictionaries,
 * recomputes context.SelectedProject, refreshes the category spinner and suitable fields, and
 * re-shows dependent fields. The project is resolved from a value's own project id, or from its
 * children's external ids. Mission-order values can also copy departure and destination trip steps
 * into the mileage helper. The remaining helpers choose labels, layouts and stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Mobile;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Localization;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Mobile;
using NoteDeFraisPortable.Mobile.Utils;
using Bratera.Service.Common;

namespace Bratera.Helpers
{
    public static partial class CustomFieldHelpers
    {
        /// <summary>
        /// First asks the current view model to rebuild this field's value list, handing it the
        /// project-change callback so a new value can switch the project. The field stays on the
        /// form only when its saved picker values are non-empty or it is always mandatory. In that
        /// case a spinner is reused or created, given a selection, inserted, wired and registered.
        /// Otherwise the field is removed and its value reset.
        /// </summary>
        private static void RefreshCustomFieldValues(IWithCustomFields elementWithCustomFields,
            NoteDeFraisPortable.Model.CustomFieldValue selectedCustomFieldValue, 
            NewItemContext<IView, IUIContext> context,
            CustomField customField, 
            MileageMobileHelpers mileage,
            Action<IWithCustomFields, Dictionary<Guid, NoteDeFraisPortable.Model.CustomFieldValue>, bool> showOrHideRuleNotification,
            IViewModel model, 
            Action<Action> dispatcher = null)
        {
            List<NoteDeFraisPortable.Model.CustomFieldValue> customFieldValues = null;
            NoteDeFraisPortable.Model.CustomFieldValue previouslySelectedValue;
            Action<bool, bool, NewItemContext<IView, IUIContext>, IWithCustomFields, MileageMobileHelpers, ViewModel,
                Action<Action>> changeProjectIfNeeded = null;
            // Built before the view-model call because that call receives it and may invoke it
            // while refreshing the values.
            changeProjectIfNeeded = GetShowOrHideProjectAction(
                elementWithCustomFields, 
                context,
                mileage,
                showOrHideRuleNotification);

            context.UIContext.CurrentViewModel.RefreshCustomFieldValues(elementWithCustomFields, customField, context,
                out customFieldValues, selectedCustomFieldValue, out previouslySelectedValue, 
                changeProjectIfNeeded, showOrHideRuleNotification, mileage, dispatcher);
            // The field id must already be a key of context.SavedPickerViewValues, since it is
            // read through the indexer here and again when the handler is attached.
            if (!context.SavedPickerViewValues[customField.Id].IsNullOrEmpty() || context.UIContext.CurrentViewModel.IsCustomFieldAlwaysMandatory(customField))
            {
                // An existing view registered for this field is converted back to a spinner. Only
                // when there is none is a new spinner built from the saved values. It is read-only
                // only when the element exists and is read-only.
                context.SelectedCustomFieldValuesObjects.TryGetValue(customField.Id, out IView spinner);
                ISpinner<NoteDeFraisPortable.Model.CustomFieldValue> spinnerCustomField = spinner?.ParseToISpinner<NoteDeFraisPortable.Model.CustomFieldValue>()
                    ?? context.UIContext.GetNewISpinner(context.SavedPickerViewValues[customField.Id], elementWithCustomFields?.IsReadOnly == true);

                // Only a read-only element yields an id here, so an editable form never takes this
                // branch.
                var savedCustomFieldValue = GetSavedCustomFieldValueIdIfExisting(elementWithCustomFields, customField.Id);
                if (savedCustomFieldValue.HasValue && savedCustomFieldValue.Value != Guid.Empty)
                {
                    // The spinner data is narrowed to the single stored value. That value becomes
                    // both the visible selection and the recorded selection; when nothing matches,
                    // FirstOrDefault gives null.
                    var newCFV = context.UIContext.CurrentViewModel.CustomFieldsValues?.Where(cfv => cfv.Id.Equals(savedCustomFieldValue.Value)).ToList();
                    spinnerCustomField.RefreshData(newCFV);
                    spinnerCustomField.SelectedItem = newCFV.FirstOrDefault();
                    context.SelectedSpinnerCustomFieldValuesDic[customField.Id] = newCFV.FirstOrDefault();
                }

                // For editable elements the previous selection overrides whatever the spinner
                // holds. A read-only element keeps the stored value selected above.
                if (previouslySelectedValue != null && elementWithCustomFields != null && !elementWithCustomFields.IsReadOnly)
                {
                    spinnerCustomField.SelectedItem = previouslySelectedValue;
                }

                InsertCustomField(customField, spinnerCustomField, context);
                // The handler indexes the same saved-values list by position, so that list must be
                // the one the spinner displays.
                AddSpinnerCustomFieldEventHandler(elementWithCustomFields, customField, spinnerCustomField, context.SavedPickerViewValues[customField.Id], context, mileage, showOrHideRuleNotification, model);

                // Registering the view lets the next refresh of this field reuse it instead of
                // building another spinner.
                context.SelectedCustomFieldValuesObjects[customField.Id] = (IView)spinnerCustomField;
            }
            else
            {
                RemoveCustomFieldByIdAndResetHisValue(customField, context);
            }
        }

        /// <summary>
        /// Returns a Guid only when the element exists, is read-only, and stores a non-empty string
        /// for this field id that parses as a Guid. For example, a stored "abc" or a missing key
        /// gives null.
        /// </summary>
        public static Guid? GetSavedCustomFieldValueIdIfExisting(IWithCustomFields elementWithCustomFields, Guid CFId)
        {
            // A null element yields a null dictionary, so it reaches the null return below.
            var dictionaryCFs = elementWithCustomFields?.GetCustomFields();
            if (elementWithCustomFields != null && elementWithCustomFields.IsReadOnly && dictionaryCFs != null && dictionaryCFs.TryGetValue(CFId, out var tempCFV) && !tempCFV.IsNullOrEmpty() && Guid.TryParse(tempCFV, out var tempCFVGuid))
            {
                return tempCFVGuid;
            }
            else
                return null;
        }

        /// <summary>
        /// Show or hide children custom fields on CustomFieldValue selected
        /// </summary>
        /// <param name="context">Form context</param>
        /// <param name="mileage">Mileage object</param>
        private static void ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected(
            NewItemContext<IView, IUIContext> context,
            MileageMobileHelpers mileage,
            IWithCustomFields elementWithCustomFields,
            Action<IWithCustomFields, Dictionary<Guid, NoteDeFraisPortable.Model.CustomFieldValue>, bool> showOrHideRuleNotification,
            IViewModel model, Action<Action> dispatcher = null)
        {
            // The first pass settles whether each suitable field is shown. The second pass then
            // walks every currently selected value and inserts that value's child fields, so
            // children are handled after the first pass has finished.
            List<CustomField> customFields = context.SuitableCustomFields.ToList();
            for (int i = 0; i < customFields.Count; i++)
            {
                InsertOrRemoveCustomField(elementWithCustomFields, context, customFields[i], mileage,
                    showOrHideRuleNotification, model, dispatcher);
            }

            List<NoteDeFraisPortable.Model.CustomFieldValue> currentCustomFieldValuesList = context.GetSelectedCustomFieldValues();
            for (int i = 0; i < currentCustomFieldValuesList.Count; i++)
            {
                InsertChildrenCustomFields(customFields, currentCustomFieldValuesList[i], context, mileage, elementWithCustomFields,
                    showOrHideRuleNotification, model, dispatcher);
            }
        }

        /// <summary>
        /// Fill Mileage view with MissionOrderDetails departure or/and destination
        /// </summary>
        /// <param name="selectedValue"></param>
        /// <param name="mileage"></param>
        public static void UpdateMileageDepartureAndDestinationFromMissionOrder(CustomField customField, NoteDeFraisPortable.Model.CustomFieldValue selectedValue, MileageMobileHelpers mileage)
        {
            // Both the sync setting and the field type are checked before any trip step is
            // touched. Any other field leaves the mileage helper unchanged.
            if (ShouldSetFKTripStepsFromMissionOrder(customField))
            {
                SetFKTripStepsFromMissionOrderCustomField(selectedValue, mileage);
            }
        }

        public static bool ShouldSetFKTripStepsFromMissionOrder(CustomField customField)
        {
            FieldStateEnum departureFieldState = ViewModel.Current.GetDepartureFieldState();

            // True only when mileage steps sync with mission orders, the departure field is not
            // hidden, and the field is of MissionOrder type. A null field gives false.
            return ViewModel.Current.HasSyncMileageStepsWithODM()
                && departureFieldState != FieldStateEnum.Hidden
                && customField != null && customField.FieldType == FieldTypeEnum.MissionOrder;
        }

        public static void SetFKTripStepsFromMissionOrderCustomField(NoteDeFraisPortable.Model.CustomFieldValue missionOrderCustomFieldValue, MileageMobileHelpers mileage)
        {
            // Choosing the localized "no value" item, compared case-insensitively, clears the trip
            // steps by passing null and then redraws them.
            if (missionOrderCustomFieldValue != null && string.Equals(missionOrderCustomFieldValue.Value, ViewModel.Current.Localization.GetLocalizedString("invoice.form.noCustomFieldValue"), StringComparison.OrdinalIgnoreCase))
            {
                mileage.SetTripStepsFromMissionOrderDetails(null);
                mileage.TripStepsMobileHelper.RefreshStepTrip();
            }
            else if (missionOrderCustomFieldValue != null && !missionOrderCustomFieldValue.ExtraData.IsNullOrEmpty())
            {
                try
                {
                    MissionOrderDetails missionOrderDetails = null;

                    // ExtraData holds the mission order as JSON. Steps are replaced only when both
                    // Departure and DepartureGoogleMaps are present. A malformed payload throws
                    // before any step is set, and the catch swallows it, so the steps stay as they
                    // were.
                    missionOrderDetails = JsonConvert.DeserializeObject<MissionOrderDetails>(missionOrderCustomFieldValue.ExtraData);
                    if (missionOrderDetails != null && missionOrderDetails.Departure != null && missionOrderDetails.DepartureGoogleMaps != null)
                    {
                        mileage.SetTripStepsFromMissionOrderDetails(missionOrderDetails);
                        mileage.TripStepsMobileHelper.RefreshStepTrip();
                    }
                }
                catch (Exception)
                {
                    // UpdateDepartureAndDestination : Nothing to do
                }
            }
        }

        private static void InsertChildrenCustomFields(List<CustomField> customFields,
            NoteDeFraisPortable.Model.CustomFieldValue currentCustomFieldValue, 
            NewItemContext<IView, IUIContext> context,
            MileageMobileHelpers mileage,
            IWithCustomFields elementWithCustomFields,
            Action<IWithCustomFields, Dictionary<Guid, NoteDeFraisPortable.Model.CustomFieldValue>, bool>
            showOrHideRuleNotification,
            IViewModel model,
            Action<Action> dispatcher = null)
        {
            // Children are looked up against a project. When the value carries Project_Id, the
            // project is the view-model project with that id, or null if none matches. Otherwise
            // the form's currently selected project is used.
            List<CustomField> children =
                context.UIContext.CurrentViewModel.GetCustomFieldsByCustomFieldParentId(currentCustomFieldValue,
                    customFields, currentCustomFieldValue?.Project_Id != null ?
                        context.UIContext.CurrentViewModel.Projects?.FirstOrDefault(
                            p => p.Id == currentCustomFieldValue.Project_Id) : context.SelectedProject);
            // A value with no child fields inserts nothing.
            if (!children.IsNullOrEmpty())
            {
                for (int i = 0; i < children.Count; i++)
                {
                    InsertOrRemoveCustomField(elementWithCustomFields, context, children[i], mileage,
                        showOrHideRuleNotification, model, dispatcher);
                }
            }
        }

        /// <summary>
        /// Add an EventHandler to the spinner
        /// </summary>
        /// <param name="customField"></param>
        /// <param name="spinnerCustomField"></param>
        /// <param name="customFieldValues"></param>
        /// <param name="context"></param>
        private static void AddSpinnerCustomFieldEventHandler(
            IWithCustomFields elementWithCustomFields, 
            CustomField customField, 
            ISpinner<NoteDeFraisPortable.Model.CustomFieldValue> spinnerCustomField, 
            List<NoteDeFraisPortable.Model.CustomFieldValue> customFieldValues,
            NewItemContext<IView, IUIContext> context,
            MileageMobileHelpers mileage,
            Action<IWithCustomFields, Dictionary<Guid, NoteDeFraisPortable.Model.CustomFieldValue>, bool> showOrHideRuleNotification,
            IViewModel model)
        {
            // Runs when an item is picked or touched. Positions outside the list, such as -1 for
            // no selection, are ignored.
            Action<int, Action<Action>> action = (position, dispatcher) =>
            {
                if (position >= 0
                    && position < customFieldValues.Count)
                {
                    context.FieldChanged?.Invoke(customField.Id, null);
                    // The prior selection is kept in LastSelectedSpinnerCustomFieldValuesDic only
                    // if one existed. On a first pick that dictionary is left untouched.
                    if (context.SelectedSpinnerCustomFieldValuesDic.TryGetValue(customField.Id, out var value))
                        context.LastSelectedSpinnerCustomFieldValuesDic.AddOrUpdate(customField.Id, value);
                    context.SelectedSpinnerCustomFieldValuesDic[customField.Id] = customFieldValues[position];
                    // The project is stored in the context before the category, suitable-field and
                    // dropdown refreshes that follow, all of which receive this same context.
                    context.SelectedProject = GetSelectedProject(model, context.SelectedProject, context.SelectedCategory, context.SelectedDates, customFieldValues[position]);
                    
                    // Mileage categories skip the category spinner refresh.
                    if (!context.SelectedCategory.IsMileage())
                    {
                        RefreshCategorySpinner(elementWithCustomFields, context);
                    }
                    
                    context.SuitableCustomFields = ViewModel.Current.GetSuitableCustomFields(context.SelectedCategory, context.CustomFieldsUseType);

                    RefreshAllCustomFieldsDropDown(elementWithCustomFields, customFieldValues[position], context, mileage, showOrHideRuleNotification, model, dispatcher);

                    if (position >= 0
                        && position < customFieldValues.Count)
                    {
                        // Values coming from a mission order are applied last, after every
                        // dropdown has been rebuilt.
                        SetCustomFieldValuesOnODMSelected(elementWithCustomFields, customFieldValues[position], context, mileage);
                    }
                }
            };

            // The listener receives the same list the handler indexes, so a reported position maps
            // to the matching value.
            spinnerCustomField.OnItemSelectedOrTouchedListener(
                customFieldValues,
                action, customField.DisplayLabel);
        }

        /// <summary>
        /// Pick the suitable project for the spinner item selected
        /// </summary>
        /// <param name="model">ViewModel</param>
        /// <param name="selectedProject">Current Selected Project</param>
        /// <param name="selectedCategory">Current Selected Category</param>
        /// <param name="selectedDates">Current Selected Dates</param>
        /// <param name="customFieldValue">The custom field value of the spinner selected item</param>
        /// <returns>The choosen Project</returns> 
        public static Project GetSelectedProject(IViewModel model, Project selectedProject, Category selectedCategory,
            DateTime?[] selectedDates, NoteDeFraisPortable.Model.CustomFieldValue customFieldValue)
        {
            // Precedence is a non-empty Project_Id first, then children external ids, then the
            // current project unchanged. If the id is set but absent from the projects sorted for
            // this category and dates, the result is null rather than the current project.
            if (HasValidProjectId(customFieldValue)) 
            {
                return GetProjectById(model, selectedCategory, selectedDates, customFieldValue.Project_Id.Value);
            }
            else if (HasProjectsChildrenExternalIds(customFieldValue)) 
            {
                return GetProjectFromExternalIds(model, selectedCategory, selectedDates, customFieldValue.ProjectsChildrenExternalIds);
            }

            return selectedProject;
        }

        private static bool HasValidProjectId(NoteDeFraisPortable.Model.CustomFieldValue customFieldValue) 
        {
            // Guid.Empty counts as no project, so such a value falls through to the external-id
            // check.
            return customFieldValue.Project_Id.HasValue && customFieldValue.Project_Id.Value != Guid.Empty;
        }

        private static Project GetProjectById(IViewModel model, Category selectedCategory, DateTime?[] selectedDates, Guid projectId)
        {
            List<Project> sortedProjects = GetSortedProjects(model, selectedCategory, selectedDates);

            return sortedProjects?.FirstOrDefault(p => p.Id == projectId);
        }

        private static bool HasProjectsChildrenExternalIds(NoteDeFraisPortable.Model.CustomFieldValue customFieldValue)
        {
            return !customFieldValue.ProjectsChildrenExternalIds.IsNullOrEmpty();
        }

        private static Project GetProjectFromExternalIds(IViewModel model, Category selectedCategory, DateTime?[] selectedDates, IEnumerable<string> externalIds)
        {
            List<Project> sortedProjects = GetSortedProjects(model, selectedCategory, selectedDates);
            // An external id matches only on exact, case-sensitive string equality with a
            // project's ExternalId.
            List<Project> projectsChildren = sortedProjects?.Where(p => externalIds.Any(e => e.Equals(p.ExternalId)))?.ToList();

            // One match is returned directly. With several matches, the default project wins only
            // if it is among them. For example, ids ["A","B"] matching two projects while the
            // default is a third project gives null, as does no match at all.
            if (projectsChildren.Count == 1)
            {
                return projectsChildren.First();
            }
            else if (projectsChildren.Count > 1)
            {
                return TryToGetDefaultProjectFromSortedlist(model, selectedCategory, selectedDates, projectsChildren);
            }

            return null;
        }

        private static Project TryToGetDefaultProjectFromSortedlist(IViewModel model, Category selectedCategory, DateTime?[] selectedDates, List<Project> projectsChildren)
        {
            // The default project is chosen with the same mileage and per-diem flags and dates
            // used for sorting, so it is comparable with the candidate list.
            Project defaultProject = model.GetDefaultProject(selectedCategory.IsMileage(), selectedCategory.IsPerDiem(), invoiceDates: selectedDates);

            if (projectsChildren.Contains(defaultProject))
            {
                return defaultProject;
            }

            return null;
        }

        private static List<Project> GetSortedProjects(IViewModel model, Category selectedCategory, DateTime?[] selectedDates)
        {
            return model.GetSortedProjects(selectedCategory.IsMileage(), selectedCategory.IsPerDiem(), invoiceDates: selectedDates);
        }

        // This function is necessary because we can not override an other Customfield position 
        // when Customfield has backend position in highinvoice/highmileage but not in invoice/mileage
        private static int GetCustomFieldPositionFromBackend(CustomField customField, bool isMileage)
        {
            // A mileage field reads its HighMileage position; every other field reads its
            // HighInvoice position.
            return customField.GetPosition(isMileage ? FormTypeEnum.HighMileage : FormTypeEnum.HighInvoice);
        }

        /// <summary>
        /// Starts from the static project chosen in the forms layer. With no project in the
        /// context, and either no element or one that allows auto-setting against the sorted list,
        /// the first sorted project is taken (null if the list is empty). Otherwise, when no
        /// forms-layer project exists and a value project id is given, the first project sorted for
        /// that id is used.
        /// </summary>
        private static Project GetAutoSelectedProject<T, TUIContext>(NewItemContext<T, TUIContext> context, IWithCustomFields elementWithCustomFields, IViewModel model, Guid? customFieldValueProjectId)
        {
            Project selectedProject = ViewModel.SelectedProjectFromXamlForms;
            var sortedProjects = model.GetSortedProjects(context.SelectedCategory.IsMileage(), context.SelectedCategory.IsPerDiem(), null, 2, context.CustomFieldContext, context.SelectedDates);

            if (context.SelectedProject == null &&
                (elementWithCustomFields == null ||
                 elementWithCustomFields.CanAutoSetPickerValue(context.IsNewItem, sortedProjects))) // auto select the first item in the spinner
            {
                selectedProject = sortedProjects.FirstOrDefault();
            }
            else if (ViewModel.SelectedProjectFromXamlForms == null && customFieldValueProjectId.HasValue)
            {
                selectedProject = model.GetSortedProjects(context.SelectedCategory.IsMileage(), context.SelectedCategory.IsPerDiem(), customFieldValueProjectId.Value, customFieldContext: context.CustomFieldContext, invoiceDates: context.SelectedDates).FirstOrDefault();
            }

            return selectedProject;
        }

        /// <summary>
        /// Each value with external ids gets a fresh ProjectsChildrenIds list, one entry per
        /// external id, in the same order. An id missing from the dictionary adds Guid.Empty,
        /// because TryGetValue leaves the out value at its default. Values without external ids
        /// keep their existing list.
        /// </summary>
        public static void SetChildrenProjectsIds(Dictionary<string, Guid> projectsDictionnary, List<NoteDeFraisPortable.Model.CustomFieldValue> customFieldValues)
        {
            foreach (NoteDeFraisPortable.Model.CustomFieldValue customFieldValue in customFieldValues)
            {
                if (!customFieldValue.ProjectsChildrenExternalIds.IsNullOrEmpty())
                {
                    customFieldValue.ProjectsChildrenIds = new List<Guid>();
                    foreach (string externalId in customFieldValue.ProjectsChildrenExternalIds)
                    {
                        projectsDictionnary.TryGetValue(externalId, out Guid projectId);
                        customFieldValue.ProjectsChildrenIds.Add(projectId);
                    }
                }
            }
        }

        /// <summary>
        /// Return true if the CustomField of type OCR is in the CustomFieldsValues dictionnary.
        /// </summary>
        /// <param name="ocrCustomFieldExternalId">OCR External ID of CustomField.</param>
        /// <param name="customFieldsValues">Dictionary of CustomFieldFormatted.</param>
        /// <param name="customFields">CustomFields.</param>
        /// <returns>True if OCR CustomField Value is null, Otherwise false</returns>
        public static bool IsOcrCfTextValueNull(string ocrCustomFieldExternalId, Dictionary<Guid, string> customFieldsValues, List<CustomField> customFields)
        {
            // A null or empty dictionary counts as a null OCR value.
            if (customFieldsValues.IsNullOrEmpty())
            {
                return true;
            }
            else
            {
                // The OCR field must match the external id and also have an entry in the
                // dictionary. If no such field exists the method returns false, even though the
                // dictionary has values.
                CustomField socialReasonCF = customFields?.FirstOrDefault(c => c.CustomFieldType == CustomFieldType.OCRField && 
                                                                               c.ExternalId == ocrCustomFieldExternalId && 
                                                                               customFieldsValues.ContainsKey(c.Id));
                return socialReasonCF != null && customFieldsValues.TryGetValue(socialReasonCF.Id, out var value) && value.IsNullOrEmpty();
            }
        }

        /// <summary>
        /// Returns the custom field values from the selectedItem (invoice or mileage)
        /// </summary>
        /// <param name="selectedItem">
        /// An invoice or mileage
        /// </param>
        /// <returns>The list of custom field values</returns>
        public static List<NoteDeFraisPortable.Model.CustomFieldValue> GetCustomFieldValuesFromSelectedItem(IWithCustomFields selectedItem, IViewModel viewModel)
        {
            // One value is produced per stored field, in dictionary enumeration order. A stored id
            // that matches no active field passes a null field to GetCustomFieldValueById. A null
            // dictionary returns an empty list.
            Dictionary<Guid, string> customFields = null;
            List<NoteDeFraisPortable.Model.CustomFieldValue> modifiedCustomFieldValues = new List<NoteDeFraisPortable.Model.CustomFieldValue>();
            customFields = selectedItem.GetCustomFields();
            
            if (customFields != null)
            {
                foreach (var customFieldId in customFields)
                {
                    CustomField customField = viewModel.CustomFields?.FirstOrDefault(cf => cf.Id == customFieldId.Key && cf.IsActive);
                    modifiedCustomFieldValues.Add(viewModel.GetCustomFieldValueById(customField, customFieldId.Value, selectedItem));
                }
            }

            var modifiedCustomFieldValuesCopy = modifiedCustomFieldValues;
            return modifiedCustomFieldValuesCopy;
        }

        public static IViewGroup GetInsertionLayout(NewItemContext<IView, IUIContext> context, bool isMileage, int customFieldPosition) // When the position is 250 it means it a high custom field
        {
            // Only invoice fields at position 250 or above go to the "more details" layout. For
            // example, an invoice field at 250 goes there and one at 249 goes to the main layout.
            // Mileage fields always use the main layout.
            return !isMileage && customFieldPosition >= 250 ? context.UIContext.MoreDetailsLayout : context.UIContext.MainLayout;
        }
      
        public static bool IsSocialReasonCustomField(CustomField customField)
        {
            // A null field gives false through the null-conditional comparisons.
            return customField?.CustomFieldType == CustomFieldType.OCRField && customField?.ExternalId == "SocialReason";
        }

        public static string GetLabelToDisplay(CustomField customField, NewItemContext<IView, IUIContext> context)
        {
            // The social-reason OCR field uses a localized label. Every other field uses its
            // DisplayLabel, so a non-null field is required on that path.
            if (IsSocialReasonCustomField(customField))
            {
                return context.UIContext.CurrentViewModel.Localization.GetLocalizedString("invoice.form.socialreason");
            }

            return customField.DisplayLabel;
        }
    }
}
