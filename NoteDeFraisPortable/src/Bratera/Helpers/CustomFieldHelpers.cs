/*
 * Maps between custom-field use-type flags, entity types and drop-down use types, chooses a
 * project for an item being edited, and shows or hides the project row on the item's form. The
 * conversion methods are pure functions over enum values. The project path runs in a fixed order:
 * ShowOrHideProject or ShowOrHideProjectForXamlFormsiOS first asks
 * GetProjectIsVisbileAndCFVProjectId whether the selected custom field values hide the project or
 * force one, then hands the UI update to the caller's dispatch delegate, where RefreshProjectiOS
 * calls SetSelectedProject. Along the way it changes the shared NewItemContext, its UIContext
 * flags and the mileage helper. ThrowInfiniteLoopException packages diagnostic ids into an
 * InfiniteLoopException.
 */
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Exceptions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Localization;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Mobile.Utils;
using Bratera.Foundations.DotNetExtensions;
using Xamarin.Forms;
using DropDownUseType = NoteDeFraisPortable.Model.DropDownUseType;
using Bratera.Service.Common;

namespace Bratera.Helpers
{
    public static partial class CustomFieldHelpers
    {
        /// <summary>
        /// Static, so a single set is shared across the whole process and by every part of this
        /// partial class; it stays null until something assigns it.
        /// </summary>
        private static HashSet<int> allTagsWithCFOrder;

        /// <summary>
        /// Builds an empty element of the model type that carries custom fields for the given use
        /// type, and falls back to Invoice for anything not matched.
        /// </summary>
        public static NoteDeFraisPortable.Model.IWithCustomFields GetElementWithCustomFieldForUseType(CustomFieldUseTypeEnum customFieldUseType)
        {
            switch (customFieldUseType)
            {
                case CustomFieldUseTypeEnum.VirtualCard:
                    return new VirtualCard();
                // This label is the combined value with both contact flags set, so it matches only
                // that exact value; a value holding just InternalContact or just ExternalContact
                // falls to default and yields an Invoice.
                case CustomFieldUseTypeEnum.InternalContact | CustomFieldUseTypeEnum.ExternalContact:
                    return new Contact();
                default:
                    return new Invoice();
            }
        }

        /// <summary>
        /// Converts an entity type to its use-type flag, returning null for Undefined or when no
        /// named flag matches the computed bit.
        /// </summary>
        public static CustomFieldUseTypeEnum? EntityTypeToCustomFieldUseType(EntityTypeEnum entityType)
        {
            CustomFieldUseTypeEnum? result;
            switch (entityType)
            {
                case EntityTypeEnum.Undefined:
                    return null;
                case EntityTypeEnum.InvoiceAndFK:
                    // The combined entity maps to both flags at once, unlike the single-bit rule
                    // below.
                    return CustomFieldUseTypeEnum.Invoice | CustomFieldUseTypeEnum.Fk;
                case EntityTypeEnum.MealDetails:
                    return CustomFieldUseTypeEnum.Invoice;
                default:
                    // Addition binds tighter than the shift, so this is 1 << (entityType + 1);
                    // entity value 2 gives 1 << 3 = 8, which is returned only if 8 is a named
                    // member of the enum. Enum.IsDefined matches named members only, so an unnamed
                    // bit yields null.
                    result = (!Enum.IsDefined(typeof(CustomFieldUseTypeEnum), 1 << (int)entityType + 1) ? null : (CustomFieldUseTypeEnum)(1 << (int)entityType + 1));
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts a use-type value back to an entity type: single-bit values go through the
        /// exponent rule, and mixed values go through the flag checks.
        /// </summary>
        public static EntityTypeEnum CustomFieldUseTypeToEntityType(CustomFieldUseTypeEnum customFieldUseType)
        {
            int exponent;
            // int.TryParse succeeds only when the text of the base-2 logarithm is a whole number.
            // A mixed value such as 6 gives 2.58..., fails to parse, and falls through to the
            // HasFlag checks below.
            if (int.TryParse(Math.Log((double)customFieldUseType, 2.0).ToString(), out exponent))
            {
                // Exponents 2 to 11 invert the shift in EntityTypeToCustomFieldUseType: value 8
                // gives exponent 3 and entity 2, and entity 2 maps back to 1 << 3 = 8.
                if (exponent > 1 && exponent < 12)
                {
                    return (EntityTypeEnum)(exponent - 1);
                }
                // Single bits outside that exponent range are named explicitly here; any other bit
                // gives Undefined.
                switch (customFieldUseType)
                {
                    case CustomFieldUseTypeEnum.VirtualCard:
                        return EntityTypeEnum.VirtualCard;
                    case CustomFieldUseTypeEnum.PersonalVehicle:
                    case CustomFieldUseTypeEnum.ProfessionalVehicle:
                        return EntityTypeEnum.Vehicule;
                    case CustomFieldUseTypeEnum.InternalContact:
                    case CustomFieldUseTypeEnum.ExternalContact:
                        return EntityTypeEnum.Contact;
                }
                return EntityTypeEnum.Undefined;
            }
            // The combined Invoice and Fk check must come before the single-flag checks, or a
            // value with both would be reported as InvoiceOnly. The checks run in order, so the
            // first match wins; for example, Invoice together with VirtualCard gives InvoiceOnly.
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.Fk | CustomFieldUseTypeEnum.Invoice))
            {
                return EntityTypeEnum.InvoiceAndFK;
            }
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.Invoice))
            {
                return EntityTypeEnum.InvoiceOnly;
            }
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.Fk))
            {
                return EntityTypeEnum.FkOnly;
            }
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.VirtualCard))
            {
                return EntityTypeEnum.VirtualCard;
            }
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.PersonalVehicle) || customFieldUseType.HasFlag(CustomFieldUseTypeEnum.ProfessionalVehicle))
            {
                return EntityTypeEnum.Vehicule;
            }
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.InternalContact) || customFieldUseType.HasFlag(CustomFieldUseTypeEnum.ExternalContact))
            {
                return EntityTypeEnum.Contact;
            }
            return EntityTypeEnum.Undefined;
        }

        /// <summary>
        /// True only when both Fk and Invoice are set; a null argument gives false.
        /// </summary>
        public static bool IsCustomFieldUseTypeInvoiceAndFk(CustomFieldUseTypeEnum? customFieldUseType)
        {
            return customFieldUseType != null && customFieldUseType.Value.HasFlag(CustomFieldUseTypeEnum.Fk | CustomFieldUseTypeEnum.Invoice);
        }

        public static bool IsCustomFieldValueTypeInvoiceAndFk(DropDownUseType? dropDownUseType)
        {
            // True when the Invoice flag is set, or when both MileageOnly and InvoiceOnly are set
            // together; null gives false.
            return (dropDownUseType != null) && (dropDownUseType.Value.HasFlag(DropDownUseType.Invoice) || dropDownUseType.Value.HasFlag(DropDownUseType.MileageOnly | DropDownUseType.InvoiceOnly));
        }

        /// <summary>
        /// Extension method that maps one exact use-type value to its drop-down counterpart.
        /// Combined flag values, unlisted members and null all return null.
        /// </summary>
        public static DropDownUseType? SetCustomFieldValueUseTypesFromCustomField(this CustomFieldUseTypeEnum? customFieldUseType)
        {
            if (customFieldUseType != null)
            {
                switch (customFieldUseType.Value)
                {
                    case CustomFieldUseTypeEnum.Invoice:
                        return DropDownUseType.InvoiceOnly;
                    case CustomFieldUseTypeEnum.Fk:
                        return DropDownUseType.MileageOnly;
                    case CustomFieldUseTypeEnum.Perdiem:
                        return DropDownUseType.Perdiem;
                    case CustomFieldUseTypeEnum.Subscription:
                        return DropDownUseType.Subscription;
                    case CustomFieldUseTypeEnum.Purchase:
                        return DropDownUseType.Purchase;
                    case CustomFieldUseTypeEnum.MissionOrder:
                        return DropDownUseType.MissionOrder;
                    case CustomFieldUseTypeEnum.VirtualCard:
                        return DropDownUseType.VirtualCard;
                    case CustomFieldUseTypeEnum.InternalContact:
                        return DropDownUseType.InternalContact;
                    case CustomFieldUseTypeEnum.ExternalContact:
                        return DropDownUseType.ExternalContact;
                    case CustomFieldUseTypeEnum.PersonalVehicle:
                        return DropDownUseType.PersonalVehicle;
                    case CustomFieldUseTypeEnum.ProfessionalVehicle:
                        return DropDownUseType.ProfessionalVehicle;
                }
            }
            return null;
        }

        /// <summary>
        /// Considers only the Invoice and Fk flags, testing the combined case first. Any other use
        /// type, VirtualCard included, gives Undefined here, unlike CustomFieldUseTypeToEntityType.
        /// </summary>
        public static EntityTypeEnum GetEntityTypeFromCustomFieldUseType(CustomFieldUseTypeEnum customFieldUseType)
        {
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.Fk | CustomFieldUseTypeEnum.Invoice))
            {
                return EntityTypeEnum.InvoiceAndFK;
            }
            if (customFieldUseType.HasFlag(CustomFieldUseTypeEnum.Invoice))
            {
                return EntityTypeEnum.InvoiceOnly;
            }
            return customFieldUseType.HasFlag(CustomFieldUseTypeEnum.Fk) ? EntityTypeEnum.FkOnly : EntityTypeEnum.Undefined;
        }

        /// <summary>
        /// Returns at once for anything that is not an invoice. The visibility check runs on the
        /// calling thread before any hop. Task.Run then calls dispatch on the thread pool, so the
        /// awaited task finishes when dispatch returns, and whether the refresh has run by then
        /// depends on dispatch.
        /// </summary>
        public static async Task ShowOrHideProject<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(bool isVisible, bool shouldResetProject, NewItemContext<string, TUIContext> context, IWithCustomFields elementWithCustomFields, IViewModel model, Action<Action> dispatch, MileageMobileHelpers mileage = null, int? tripStepsCount = null, Action refreshCustomFieldValues = null) 
                where N : TFieldViewCell where TCustomFieldViewCell : TFieldViewCell, IWithCustomField where TFieldViewCell : IWithPosition where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews> where TUIViews : IUIViews
        {
            if (!elementWithCustomFields.GetIsInvoice())
            {
                return;
            }
            // isVisible is passed by ref and can only be turned off here; the lambdas below
            // capture the updated value.
            var customFieldValueProjectId = GetProjectIsVisbileAndCFVProjectId<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(ref isVisible, context, elementWithCustomFields, model);
            await Task.Run(() =>
            {
                dispatch(() =>
                {
                    RefreshProjectiOS<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(isVisible, shouldResetProject, context, elementWithCustomFields, model, mileage, tripStepsCount, customFieldValueProjectId, refreshCustomFieldValues);
                });
            });
        }

        public static async Task ShowOrHideProjectForXamlFormsiOS<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(bool isVisible, bool shouldResetProject, NewItemContext<string, TUIContext> context, IWithCustomFields elementWithCustomFields, IViewModel model, Action<Action> dispatch, MileageMobileHelpers mileage = null, int? tripStepsCount = null)
                where N : TFieldViewCell where TCustomFieldViewCell : TFieldViewCell, IWithCustomField where TFieldViewCell : IWithPosition where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews> where TUIViews : IUIViews
        {
            // The Xamarin.Forms path applies only to mission-order and virtual-card contexts; all
            // other contexts return without changes.
            var isContextMissionOrderOrVCard = context.CustomFieldContext == CustomFieldContext.MissionOrder || context.CustomFieldContext == CustomFieldContext.VirtualCard;
            if (!isContextMissionOrderOrVCard)
            {
                return;
            }
            var customFieldValueProjectId = GetProjectIsVisbileAndCFVProjectId<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(ref isVisible, context, elementWithCustomFields, model);
            await Task.Run(() =>
            {
                dispatch(() =>
                {
                    // The callback re-evaluates child custom fields so the refresh can run it
                    // after the project changes.
                    RefreshProjectForXamlForms<string, TUIContext>(isVisible, context, elementWithCustomFields, shouldResetProject, model, () => ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected<N, string, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context, model, elementWithCustomFields, tripStepsCount), customFieldValueProjectId);
                });
            });
        }

        /// <summary>
        /// Runs on the dispatched thread and updates the context, the project cell, mileage and
        /// billable state so they match the visibility decision.
        /// </summary>
        private static void RefreshProjectiOS<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(bool isVisible, bool shouldResetProject, NewItemContext<string, TUIContext> context, IWithCustomFields elementWithCustomFields, IViewModel model, MileageMobileHelpers mileage = null, int? tripStepsCount = null, Tuple<bool?, Guid?> customFieldValueProjectId = null, Action refreshCustomFieldValues = null) 
                where N : TFieldViewCell where TCustomFieldViewCell : TFieldViewCell, IWithCustomField where TFieldViewCell : IWithPosition where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews> where TUIViews : IUIViews
        {
            if (isVisible)
            {
                // The cell is inserted before the project is chosen and its text set, so the cell
                // exists when SetValue runs.
                InsertCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>((TFieldViewCell)context.UIContext.ProjectCell, context.UIContext, tripStepsCount);
                if (shouldResetProject)
                {
                    // Resetting lets the model choose the default or auto-selected project. The
                    // else branch reconciles the element's stored project id with the project
                    // forced by custom field values.
                    model.SetDefaultProjectORAutoSelectProjectIfNeeded(elementWithCustomFields, mileage, context);
                }
                else
                {
                    var id = elementWithCustomFields?.GetProjectId();
                    var autoSelectedProject = GetAutoSelectedProject(context, elementWithCustomFields, model, customFieldValueProjectId?.Item2);
                    context.SelectedProject = SetSelectedProject(elementWithCustomFields, model, id, autoSelectedProject, context.SelectedProject, context.GetSelectedCustomFieldValues(), context.SelectedCategory, null, null, context.SelectedDates.FirstOrDefault());
                }
                var projectCell = context.UIContext.ProjectCell;
                // The localized "none" text is shown when no project could be chosen.
                var value = context.SelectedProject != null ? context.SelectedProject?.FullName : model.Localization.GetLocalizedString("invoice.form.noneProject");
                projectCell?.SetValue(value);
                // Changing the project can change which child custom fields apply, so they are
                // re-shown or hidden after the selection.
                ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected<N, string, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context, model, elementWithCustomFields, tripStepsCount);
            }
            else
            {
                RemoveCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>((TFieldViewCell)context.UIContext.ProjectCell, context.UIContext, tripStepsCount);
                var dateTime = context.SelectedDates.FirstOrDefault();
                // Copies the first selected date, or null when there is none, to filter projects
                // by date.
                DateTime? date = dateTime != null ? new DateTime?(dateTime.GetValueOrDefault()) : null;
                // A hidden row can still carry a project: when custom field values force a project
                // id, the first sorted project matching that id, the category's mileage and
                // per-diem flags, the context and the date is kept. Otherwise the selection is
                // cleared.
                context.SelectedProject = customFieldValueProjectId?.Item2 == null ? null : model.GetSortedProjects(new bool?(context.SelectedCategory.IsMileage()), new bool?(context.SelectedCategory.IsPerDiem()), new Guid?(customFieldValueProjectId.Item2.Value), null, context.CustomFieldContext, date)?.FirstOrDefault();
                context.UIContext.ProjectCell?.SetValue(model.Localization.GetLocalizedString("invoice.form.noneProject"));
            }
            if (mileage != null)
            {
                mileage.SelectedProject = context.SelectedProject;
                mileage.SetProjectToMileage(shouldResetProject, isVisible, context.SelectedProject);
                // The rule check is stored on the model as a task and is not awaited here.
                model.CheckMileageRulesTask = mileage.CheckMileageRules(context.SelectedSpinnerCustomFieldValuesDic);
            }
            // Billable defaults are re-applied only after the user has visited the project page
            // and a project is selected. Either callback may be absent.
            if (isVisible && context.UIContext.IsProjectPageVisited && context.SelectedProject != null)
            {
                context.UIContext.SetBillableInvoice?.Invoke(() => model.IsBillableInvoiceOnProjectChanges(context.SelectedProject.IsBillableDefaultValue), context.UIContext.ChkBillableCell);
                context.UIContext.SetReadOnlyBillableCheckBox?.Invoke(context.SelectedProject.HasBillable, context.UIContext.ChkBillableCell);
            }
            // Clearing the flag means billable settings are re-applied only after the next visit
            // to the project page.
            context.UIContext.IsProjectPageVisited = false;
            context.UIContext.IsProjectVisible = isVisible;
            refreshCustomFieldValues?.Invoke();
            // Resizing comes last, after the cell has been inserted or removed and the values
            // refreshed.
            context.UIContext.AdjustTableViewSize?.Invoke();
        }

        /// <summary>
        /// Keeps the custom fields that are not removed for this element and passes their
        /// definitions with the current selections to the model. The model returns the tuple whose
        /// second item is the project id forced by the selected values, if any. The visibility it
        /// implies is then ANDed into isVisible, so it can hide the project but never show it.
        /// </summary>
        private static Tuple<bool?, Guid?> GetProjectIsVisbileAndCFVProjectId<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(ref bool isVisible, NewItemContext<string, TUIContext> context, IWithCustomFields elementWithCustomFields, IViewModel model) 
            where N : TFieldViewCell where TCustomFieldViewCell : IWithCustomField, TFieldViewCell where TFieldViewCell : IWithPosition where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews> where TUIViews : IUIViews
        {
            Tuple<bool?, Guid?> result = null;
            // If the cell list is null, the null-conditional chain passes null instead of a list.
            model.GetCustomFields(context.UIContext.CustomFieldsCells?.Where(cf => !model.ShouldRemoveCustomField(cf?.CustomField, context, elementWithCustomFields))?.Select(cf => cf?.CustomField)?.ToList(), context.SelectedCustomFieldValuesObjects, context.SelectedSpinnerCustomFieldValuesDic, elementWithCustomFields, out result);
            var cfValueVisibility = ViewModel.GetInvoiceOrMileageProjectVisibilityFromCustomFieldValue(result, model);
            isVisible = isVisible && cfValueVisibility;
            return result;
        }

        /// <summary>
        /// Picks a candidate project and keeps it only if the custom-field filter still allows it.
        /// Otherwise it returns the model's default project for the element's mileage and per-diem
        /// kind.
        /// </summary>
        public static Project SetSelectedProject(IWithCustomFields elementWithCustomFields, IViewModel model, Guid? invoiceProjectId, Project selectedProject, Project contextProject, List<CustomFieldValue> selectedCustomFieldValues, Category selectedCategory, CustomFieldContext? customFieldContext = null, CustomFieldUseTypeEnum? customFieldUseType = null,params DateTime?[] selectedDates)
        {
            // The direct cast requires the element to implement IWithReadOnly or be null; any
            // other type throws InvalidCastException.
            var project = model.GetSelectedProject(selectedProject, invoiceProjectId, contextProject, elementWithCustomFields?.GetIsMileage(), elementWithCustomFields?.GetIsPerdiem(), ((IWithReadOnly)elementWithCustomFields)?.IsReadOnly, customFieldContext, selectedDates);
            if (project != null)
            {
                // The filter uses the category, the selected custom field values, the candidate's
                // id, the context, the use type and the dates; an empty or null result rejects the
                // candidate.
                var customFieldFilteredProjects = model.GetFilteredProjects(selectedCategory, selectedCustomFieldValues, project.Id, customFieldContext, customFieldUseType, selectedDates);
                if (!customFieldFilteredProjects.IsNullOrEmpty())
                {
                    return project;
                }
            }
            // Also reached when no candidate was found, so a null candidate falls back to the
            // default project as well.
            return model.GetDefaultProject(elementWithCustomFields?.GetIsMileage(), elementWithCustomFields?.GetIsPerdiem(), null, customFieldContext, selectedDates);
        }

        /// <summary>
        /// Never returns normally: it always throws, with a dictionary holding the failing custom
        /// field and method.
        /// </summary>
        public static void ThrowInfiniteLoopException(string message, string customFieldid, string faillingMethod, string customFieldValueid = null, string parentCustomFieldValueid = null)
        {
            Dictionary<string, string> exceptionInfo = new Dictionary<string, string>()
            {
                { "InfiniteLoopException: ", "Searching for parents of given CustomField, probable causes: Bad CustomField or CustomFieldValues's Configuration" },
                { "CustomFieldID: ", customFieldid },
                { "FaillingMethod: ", faillingMethod }
            };

            // The optional ids are added only when supplied, so null ids leave no entries.
            if (customFieldValueid != null) exceptionInfo.AddOrUpdate("CustomFieldValueID", customFieldValueid);
            if (parentCustomFieldValueid != null) exceptionInfo.AddOrUpdate("ParentCustomFieldValueID", parentCustomFieldValueid);

            throw new InfiniteLoopException(message, exceptionInfo);
        }
    }
}
