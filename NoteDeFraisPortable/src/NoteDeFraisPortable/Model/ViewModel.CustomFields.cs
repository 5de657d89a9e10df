using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using Bratera.Helpers;
using Bratera.Service.Common;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.DB;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The values offered by the custom fields of the forms, and which fields a form shows.
    /// </summary>
    public partial class ViewModel
    {
        /// <summary>
        /// The values the field offers: active values of the company (or visible to the user through their
        /// tags) that suit the kind of expense, the dates and the values chosen in the parent fields, plus the
        /// value already saved on the element even when it is no longer active. Mission-order fields offer
        /// the user's mission orders. Sorted by value.
        /// </summary>
        public List<CustomFieldValue> GetCustomFieldsValues(CustomField customField, Dictionary<Guid, string> invoiceCustomFields, bool? isMileage, bool? isPerdiem,
            CustomFieldContext? customFieldContext = null, Guid? projectId = null, List<Guid> customFieldValuesIds = null, params DateTime?[] selectedDates)
        {
            if (customField == null)
                return new List<CustomFieldValue>();

            Guid savedId = Guid.Empty;
            bool hasSavedValue = invoiceCustomFields != null && invoiceCustomFields.TryGetValue(customField.Id, out var savedIdStr) && Guid.TryParse(savedIdStr, out savedId);

            if (customField.FieldType == FieldTypeEnum.MissionOrder)
                return GetMissionOrderFromCustomFieldValue(customField, hasSavedValue, savedId, selectedDates) ?? new List<CustomFieldValue>();

            var tagAssignementsPerElementIdToTags = GetTagAssignementsPerElementIdToTags();
            var groups = GetGroupsExceptUserGroupsBasedOnSimpleTags(User.Id, GetObjectTags(User.Id));
            var payIdDict = GetUserPayIdsDict();
            Func<CustomFieldValue, bool> payIdCondition = value => TagsHelpers.IsMatched(payIdDict, GetObjectTags(tagAssignementsPerElementIdToTags, value.Id), groups);
            var isEligible = IsEligibleCustomFieldValue(customField.Id, isMileage, isPerdiem, payIdCondition, projectId, customFieldValuesIds, customFieldContext, selectedDates);

            return (CustomFieldsValues ?? new List<CustomFieldValue>())
                .Where(value => value.CustomField_Id == customField.Id && (isEligible(value) || (hasSavedValue && value.Id == savedId)))
                .OrderBy(value => value.Value)
                .ToList();
        }

        /// <summary>
        /// A value with parents is offered only when one of its parents (a value of the parent field, or the
        /// project) is selected; a value without parents always is.
        /// </summary>
        private static bool DoesCustomFieldValueHaveParentsIds(CustomFieldValue customFieldValue, Guid? projectId, List<Guid> selectedCustomFieldValuesIds)
        {
            var parentsIds = customFieldValue.ParentsIds;
            if (parentsIds == null || parentsIds.Count == 0)
                return true;
            return parentsIds.Any(parentIdStr => Guid.TryParse(parentIdStr, out var parentId)
                && ((projectId.HasValue && parentId == projectId.Value) || (selectedCustomFieldValuesIds != null && selectedCustomFieldValuesIds.Contains(parentId))));
        }

        /// <summary>
        /// The value of the field with this id, or null when the id is not one of the field's values.
        /// </summary>
        public CustomFieldValue GetCustomFieldValueById(CustomField customField, string customFieldValueIdStr, IWithCustomFields elementWithCustomFields)
        {
            if (customField == null || !Guid.TryParse(customFieldValueIdStr, out var customFieldValueId))
                return null;

            if (customField.FieldType == FieldTypeEnum.MissionOrder)
                return GetMissionOrderFromCustomFieldValue(customField, true, customFieldValueId, new DateTime?[] { null })?.FirstOrDefault(value => value.Id == customFieldValueId);

            return CustomFieldsValues?.FirstOrDefault(value => value.Id == customFieldValueId && value.CustomField_Id == customField.Id);
        }

        /// <summary>
        /// The field's default value (its id is the field's DefaultValue), or null.
        /// </summary>
        public CustomFieldValue GetDefaultCustomFieldValue(string defaultCustomFieldValueIdStr, Guid customFieldId)
        {
            if (!Guid.TryParse(defaultCustomFieldValueIdStr, out var defaultId))
                return null;
            return CustomFieldsValues?.FirstOrDefault(value => value.Id == defaultId && value.CustomField_Id == customFieldId);
        }

        public CustomField GetParentCustomFieldByCustomFieldParentId(CustomField customFieldChild, Category category, IWithCustomFields elementWithCustomFields)
        {
            if (customFieldChild?.CustomFieldParent_Id == null)
                return null;
            return GetSuitableCustomFields(category)?.FirstOrDefault(cf => cf.Id == customFieldChild.CustomFieldParent_Id.Value)
                ?? CustomFields?.FirstOrDefault(cf => cf.Id == customFieldChild.CustomFieldParent_Id.Value);
        }

        /// <summary>
        /// The field's position in the mobile form; a field without one takes the next free position after defaultPosition.
        /// </summary>
        public int GetCustomFieldPosition(bool isInvoiceContext, bool isIphoneContext, CustomField customField, ref int? defaultPosition)
        {
            var position = customField.GetPosition(isInvoiceContext ? FormTypeEnum.MobileInvoice : FormTypeEnum.MobileMileage);
            if (position > 0)
                return position;

            defaultPosition = (defaultPosition ?? 0) + 1;
            return defaultPosition.Value;
        }

        /// <summary>
        /// A field bound to categories or projects is left out of a form whose category or project is not one of them.
        /// </summary>
        public bool ShouldRemoveCustomFieldByCategoryAndProject<T, O>(CustomField customField, NewItemContext<T, O> context, IWithCustomFields elementWithCustomFields)
        {
            if (customField == null)
                return true;

            var categoriesIds = customField.GetCategoriesId();
            if (categoriesIds != null && categoriesIds.Count > 0 && (context?.SelectedCategory == null || !categoriesIds.Contains(context.SelectedCategory.Id)))
                return true;

            var projectsIds = string.IsNullOrWhiteSpace(customField.Projects_Id) ? null : customField.Projects_Id.FromSerializedString<List<Guid>>();
            if (projectsIds != null && projectsIds.Count > 0 && (context?.SelectedProject == null || !projectsIds.Contains(context.SelectedProject.Id)))
                return true;

            return false;
        }

        /// <summary>
        /// Besides category and project, a child field is left out while its parent field has no value chosen.
        /// </summary>
        public bool ShouldRemoveCustomField<T, O>(CustomField customField, NewItemContext<T, O> context, IWithCustomFields elementWithCustomFields)
        {
            if (ShouldRemoveCustomFieldByCategoryAndProject(customField, context, elementWithCustomFields))
                return true;

            if (customField.CustomFieldParent_Id.HasValue && context?.SelectedSpinnerCustomFieldValuesDic != null)
            {
                context.SelectedSpinnerCustomFieldValuesDic.TryGetValue(customField.CustomFieldParent_Id.Value, out var parentValue);
                if (parentValue == null || parentValue.Id == Guid.Empty)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A value was chosen: the form learns whether the project shows (and is reset) and whether a rule applies.
        /// </summary>
        public Task OnCustomFieldValueSelected<F, O>(CustomFieldValue selectedCustomFieldValue, IWithCustomFields elementWithCustomFields,
            Action<bool, bool, NewItemContext<F, O>, IWithCustomFields, MileageMobileHelpers, ViewModel, Action<Action>> showOrHideProject,
            Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showHideRuleNotification,
            NewItemContext<F, O> context, MileageMobileHelpers mileage, Action<Action> dispatcher = null)
        {
            return Task.Run(() =>
            {
                var visibleAndReset = GetIsVisibleAndShouldResetProject(context.SelectedSpinnerCustomFieldValuesDic, context.SelectedProject?.Id,
                    context.SelectedCategory, context.SelectedCountry, elementWithCustomFields as Invoice, context.SelectedDates, context.SelectedCategory?.IsMileage() ?? false);

                Action notify = () =>
                {
                    showOrHideProject?.Invoke(visibleAndReset.Item1, visibleAndReset.Item2, context, elementWithCustomFields, mileage, this, dispatcher);
                    showHideRuleNotification?.Invoke(elementWithCustomFields, context.SelectedSpinnerCustomFieldValuesDic, selectedCustomFieldValue != null);
                };

                if (dispatcher != null)
                    dispatcher(notify);
                else
                    notify();
            });
        }
    }
}
