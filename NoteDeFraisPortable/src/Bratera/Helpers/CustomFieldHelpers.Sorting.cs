/*
 * Orders custom fields so that fields with fewer and shallower ancestors come first, and refreshes
 * the custom-field cells of an item form when a value is selected.
 * SortCustomFieldsCellsGivenParents scores each field through the recursive
 * GetCustomFieldsListSortedByOldestAncestorsAge. That walk finds parents from the field's own
 * parent id and from the ParentsIds of its values in the view model. The scores are kept in a memo
 * that all fields share. RefreshAllCustomFieldsDropDown reloads each dropdown cell's value and
 * then calls ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected, which first removes and adds
 * cells for the whole context and then adds cells for the children of each selected value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using NoteDeFraisPortable.Exceptions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;

namespace Bratera.Helpers
{
    public static partial class CustomFieldHelpers
    {
        /// <summary>
        /// Scores every field and returns them in ascending score order, so fields with no parents
        /// come first. Example: X has no parents and scores 0, Y whose parent is X scores 1, and Z
        /// whose parent is Y scores 2, giving X, Y, Z. A field caught in a parent cycle is
        /// reported, keeps score 0 and sets badCustomFieldConfigurationDetected.
        /// </summary>
        public static List<CustomField> SortCustomFieldsCellsGivenParents(List<CustomField> customFields, IViewModel model, out bool badCustomFieldConfigurationDetected)
		{
			badCustomFieldConfigurationDetected = false;
			var customFieldToNumberOfParentDic = new Dictionary<CustomField, int>();
			// Memo of scores by field id. It is filled both by the recursive walk for parents and
			// by this loop, so a field already scored as another field's parent is answered from
			// here without a new walk.
			var customFieldsIdToNumberOfParentsDic = new Dictionary<Guid, int>();
            foreach (var customField in customFields)
            {
				// Visited ids and edges start fresh for each top-level field, while the memo
				// persists across all of them.
				var visitedCustomFieldsOrProjects = new HashSet<Guid>{ customField.Id };
				var visitedEdges = new HashSet<(Guid, Guid)>();
				int customFieldNumberOfParents = 0;
				try
				{
					customFieldNumberOfParents = GetCustomFieldsListSortedByOldestAncestorsAge(customField, customFields, model, ref customFieldsIdToNumberOfParentsDic, ref visitedCustomFieldsOrProjects, ref visitedEdges);
				}
				catch (InfiniteLoopException e)
				{
					// The score stays 0 here, so a field in a cycle sorts among the fields that
					// have no parents.
					badCustomFieldConfigurationDetected = true;
					NoteDeFraisPortable.Model.ViewModel.AppCenterReportException(e, e.ExtraData);
                }
				// Stores the top-level score so later fields that name this one as a parent reuse
				// it.
				customFieldsIdToNumberOfParentsDic.AddOrUpdate(customField.Id, customFieldNumberOfParents);
				// A duplicate is only reported. The dictionary holds one entry per key, so the
				// returned list contains such a field once, with its latest score.
				if (customFieldToNumberOfParentDic.ContainsKey(customField))
                {
					NoteDeFraisPortable.Model.ViewModel.Current?.Device?.AppCenterReportException(new Exception("CustomFields list contains duplicate customfield in SortCustomFieldsCellsGivenParents method"),
                        new Dictionary<string, string>()
                        {
                            { nameof(CustomField) + nameof(CustomField.Id) + ":", customField?.Id.ToString() ?? "null" }
                        });
                }
                customFieldToNumberOfParentDic.AddOrUpdate(customField, customFieldNumberOfParents);
            }
			var orderedCustomFieldsCellsList =
                customFieldToNumberOfParentDic.OrderBy(e => e.Value).Select(e => e.Key).ToList();
			return orderedCustomFieldsCellsList;
        }

		/// <summary>
		/// Returns the sum over distinct parent fields of (parent score + 1), plus 1 for each
		/// distinct parent project. A null field scores 0, and a memoized score is returned as is.
		/// visitedEdges is shared down the whole recursion, which is how cycles are caught. In
		/// A→B→A the walk adds edge (A,B) and recurses into B, then adds (B,A) and recurses into A
		/// again, because A's score is not stored yet. It then finds (A,B) already taken and
		/// throws.
		/// </summary>
		public static int GetCustomFieldsListSortedByOldestAncestorsAge(CustomField customField, List<CustomField> customFields, IViewModel model, ref Dictionary<Guid, int> numberOfParentPerCustomField, ref HashSet<Guid> visitedCustomFieldsOrProjects, ref HashSet<(Guid, Guid)> visitedEdges)
		{
			if (customField == null) return 0;
			if (numberOfParentPerCustomField.TryGetValue(customField.Id, out var nbParent))
				return nbParent;

			var maxAgeOfAncestors = 0;
			CustomField currentCustomFieldParent = null;
			// par logique les premiers set sont le voisinage direct du customFieldToSort donc on regarde sa valeur et on parcourt récursivement le voisinage et tout jusqu'à point fixe
			var res = model.CustomFieldsValues?.Where(cfv => cfv?.CustomField_Id == customField?.Id);
			// ParentsIds of this field's values hold parent ids as strings; empty lists are
			// skipped.
			var parentIdsList = res?.Select(cfv => cfv.ParentsIds).Where(pIds => !pIds.IsNullOrEmpty());
			var flattenedParentIds = new HashSet<Guid>();
			// Ids that fail to parse map to Guid.Empty and are dropped by the next filter.
			var flattenedParentIdsList = parentIdsList?.SelectMany(pIds => pIds?.ConvertAll(pId => Guid.TryParse(pId, out var g) ? g : Guid.Empty))
				.Where(g => g != Guid.Empty);
			if (!flattenedParentIdsList.IsNullOrEmpty())
			{
				flattenedParentIds = new HashSet<Guid>(flattenedParentIdsList);
			}
			// The field's direct parent id is merged into the same set as the ids taken from its
			// values.
			if (customField.CustomFieldParent_Id != null)
			{
				if (flattenedParentIds.IsNullOrEmpty())
					flattenedParentIds = new HashSet<Guid> {customField.CustomFieldParent_Id ?? Guid.Empty};
				else 
					flattenedParentIds.Add(customField.CustomFieldParent_Id ?? Guid.Empty);
			}


			var currentProjectParents = new HashSet<Project>();
			var currentCustomFieldParents = new HashSet<CustomField>();
			var currentCustomFieldValuesParents = new HashSet<CustomFieldValue>();
			// Each parent id is looked up as a project, as a field in the given list and as a
			// value, so one id may match in more than one place.
			var parentsProjects = model.Projects?.Where(p => flattenedParentIds.Contains(p.Id));
			var parentsCustomFields = customFields?.Where(cf => flattenedParentIds.Contains(cf.Id));
			var parentsCustomFieldsValues = model.CustomFieldsValues?.Where(cfv => flattenedParentIds.Contains(cfv.Id));
			if (!parentsProjects.IsNullOrEmpty())
			{
				currentProjectParents = new HashSet<Project>(parentsProjects);
			}
			if (!parentsCustomFields.IsNullOrEmpty())
			{
				currentCustomFieldParents = new HashSet<CustomField>(parentsCustomFields);
			}
			if (!parentsCustomFieldsValues.IsNullOrEmpty())
			{
				currentCustomFieldValuesParents = new HashSet<CustomFieldValue>(parentsCustomFieldsValues);
			}

			// A parent value stands for its field: values are grouped by CustomField_Id, and the
			// group keys become the field ids walked below.
			var currentCustomFieldValuesIdsParents = currentCustomFieldValuesParents?.Where(cfv => cfv != null)
				.GroupBy(cfv => cfv?.CustomField_Id);

			var visitedChildAtLeastOnce = new HashSet<Guid>();
			if (!currentCustomFieldValuesIdsParents.IsNullOrEmpty())
			{
				visitedChildAtLeastOnce = new HashSet<Guid>(currentCustomFieldValuesIdsParents
				.Select(cf => cf?.Key ?? Guid.Empty));
			}

			// Direct custom-field parents are added to the fields of any parent values found, so
			// they are walked even when no parent values were found.
			if (!currentCustomFieldParents.IsNullOrEmpty())
			{
				visitedChildAtLeastOnce = new HashSet<Guid>(visitedChildAtLeastOnce?.Concat(currentCustomFieldParents
					?.Select(cf => cf.Id)));
			}

			// Parent projects are not walked; each counts as 1.
			var nbNoParentsCustomFields = new HashSet<Guid>();
			if (!currentProjectParents.IsNullOrEmpty())
			{
				nbNoParentsCustomFields = new HashSet<Guid>(currentProjectParents?.Select(p => p.Id));
			}

			foreach (var parentId in visitedChildAtLeastOnce)
			{
				var edge = (customField.Id, parentId);
				if (visitedEdges.Add(edge))
				{
					// A parent id with no field in customFields yields null, which scores 0 in the
					// recursion, so that parent still adds 1.
					currentCustomFieldParent = customFields.FirstOrDefault(cf => cf.Id.Equals(parentId));
					var parentVisitedCustomFieldsOrProjects = new HashSet<Guid> { parentId };
					var parentDepth = GetCustomFieldsListSortedByOldestAncestorsAge(currentCustomFieldParent, customFields, model, ref numberOfParentPerCustomField, ref parentVisitedCustomFieldsOrProjects, ref visitedEdges);
					// Memoizes the parent's score so later walks reach it with a single lookup.
					numberOfParentPerCustomField.AddOrUpdate(parentId, parentDepth);
					// A parent adds its own depth plus one only the first time it is reached from
					// this field, and its depth is computed independently of this field's walk.
					// Example: parents A (depth 0) and B (depth 2) give 1 + 3 = 4.
					if (visitedCustomFieldsOrProjects.Add(parentId)) // set as visited
						maxAgeOfAncestors = maxAgeOfAncestors + (parentDepth+1);
				}
                else
                {
					// Meeting an edge again means the walk has come back to a field whose score is
					// still being computed. The exception unwinds through every recursion level to
					// the catch in SortCustomFieldsCellsGivenParents.
					ThrowInfiniteLoopException("High :InfiniteLoopException in " + nameof(GetCustomFieldsListSortedByOldestAncestorsAge)
						+ " method", currentCustomFieldParent?.Id.ToString(), nameof(GetCustomFieldsListSortedByOldestAncestorsAge), "problem not in the CFV but in the CF parent ID", "problem not in the CFV but in the CF parent ID");
                }
			}

			foreach (var parentId in nbNoParentsCustomFields) // no parents thus those are the least important custom fields
			{
				// Example: a field whose values point to two projects and to one field with no
				// parents scores 1 + 1 + 1 = 3.
				if (visitedCustomFieldsOrProjects.Add(parentId))
					maxAgeOfAncestors++;
			}

			return maxAgeOfAncestors;
		}

		/// <summary>
		/// For each dropdown cell, asks the model to refresh the field's values for the element and
		/// the selected value, then shows the resolved value's FullName, which is null when none is
		/// resolved. The children refresh runs once after all cells. Nothing runs for a null or
		/// empty list.
		/// </summary>
		public static void RefreshAllCustomFieldsDropDown<N, F, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(
			IWithCustomFields elementWithCustomFields,
			CustomFieldValue selectedCustomFieldValue,
			MileageMobileHelpers mileage,
			Action<bool, bool, NewItemContext<F, TUIContext>, IWithCustomFields, MileageMobileHelpers, NoteDeFraisPortable.Model.ViewModel, Action<Action>> showOrHideProject,
			Action<IWithCustomFields, System.Collections.Generic.Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification,
			NewItemContext<F, TUIContext> context,
			List<TCustomFieldViewCell> customFieldCellsDropDown,
			IViewModel model, Action<Action> dispatcher = null, int? tripStepsCount = null)
			where N : TFieldViewCell
			where TFieldViewCell : IWithPosition
			where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
			where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
			where TUIViews : IUIViews
		{
			if (!customFieldCellsDropDown.IsNullOrEmpty())
			{
				foreach (var customFieldViewCell in customFieldCellsDropDown)
				{
					List<CustomFieldValue> res = null;
					model.RefreshCustomFieldValues(
						elementWithCustomFields,
						customFieldViewCell.CustomField,
						context,
						out res,
						selectedCustomFieldValue,
						out CustomFieldValue customFieldValue,
						showOrHideProject,
						showOrHideRuleNotification,
						mileage,
						dispatcher);
					var customFieldValueFullName = customFieldValue?.FullName;
					customFieldViewCell.SetValue(customFieldValueFullName);
				}
				ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected<N, F, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context, model, elementWithCustomFields, tripStepsCount);
			}
		}

		/// <summary>
		/// Returns a lazy filter over the cells. For a null or empty list it returns null rather
		/// than an empty sequence, so callers test the result with IsNullOrEmpty.
		/// </summary>
		public static IEnumerable<TCustomFieldViewCell> FindCustomFieldCellWithCustomFieldId<TCustomFieldViewCell>(
			List<TCustomFieldViewCell> customFieldsCells, Guid customFieldId) where TCustomFieldViewCell : IWithCustomField
		{
			if (!customFieldsCells.IsNullOrEmpty())
			{
				return customFieldsCells.Where(c => c.CustomField.Id == customFieldId);
			}

			return null;
		}

		public static void InsertChildrenCustomFields<N, F, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(
			CustomFieldValue currentCustomFieldValue,
			NewItemContext<F, TUIContext> context,
			IViewModel model,
			IWithCustomFields elementWithCustomFields,
			int? tripStepsCount = null)
			where N : TFieldViewCell
			where TFieldViewCell : IWithPosition
			where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
			where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
			where TUIViews : IUIViews
		{
			// Child fields are searched among the fields suitable for the selected category,
			// within the value's own project if it has one, otherwise within the context's
			// selected project.
			var childrensCf = model.GetCustomFieldsByCustomFieldParentId(
				currentCustomFieldValue,
				model.GetSuitableCustomFields(context.SelectedCategory),
				currentCustomFieldValue?.Project_Id != null ? model.GetProject(currentCustomFieldValue.Project_Id.Value) : context.SelectedProject);
			var cfValuesDic = elementWithCustomFields?.GetCustomFields();

			if (!childrensCf.IsNullOrEmpty())
			{
				foreach (var childCf in childrensCf)
				{
					// A spinner child qualifies only if it has at least one selectable value under
					// the current category, selections, project and dates; other children always
					// qualify.
					var requiresASpinner = childCf.RequiresASpinner();
					var customFieldValues = new List<CustomFieldValue>();
					if (requiresASpinner)
					{
						customFieldValues = model.GetCustomFieldsValues(childCf,
							cfValuesDic,
							context.SelectedCategory?.IsMileage(),
							context.SelectedCategory?.IsPerDiem(),
							selectedCustomFieldValuesIds: NoteDeFraisPortable.Model.ViewModel.GetSelectedCustomFieldValuesIds(context.SelectedSpinnerCustomFieldValuesDic),
							projectId: context.SelectedProject?.Id,
							selectedDates: context.SelectedDates);
					}

					if (!requiresASpinner || !customFieldValues.IsNullOrEmpty())
					{
						var customFieldCells = FindCustomFieldCellWithCustomFieldId(context.UIContext?.CustomFieldsCells, childCf.Id);
						if (!customFieldCells.IsNullOrEmpty())
						{
							// The cells inserted are those ShouldAddCustomFieldCell picks over the
							// whole context, not only childCf's cell. The child checks decide only
							// whether this pass runs, and it runs once for each qualifying child
							// that has a cell.
							InsertCustomCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context.UIContext, 
								ShouldAddCustomFieldCell<F, TCustomFieldViewCell, TUIContext>(
									context,
									model,
									elementWithCustomFields
								), tripStepsCount);
						}
					}
				}
			}

			// The layout height is refreshed even when no child qualified.
			context.RefreshLayoutHeight?.Invoke();
		}
		
		/// <summary>
		/// Rafraichit l'affichage des customfields en fonction de la selection d'un des CustomFieldValues
		/// </summary>
		public static void ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected<N, F, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(
			NewItemContext<F, TUIContext> context,
			IViewModel model,
			IWithCustomFields elementWithCustomFields,
			int? tripStepsCount)
			where N : TFieldViewCell
			where TFieldViewCell : IWithPosition
			where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
			where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
			where TUIViews : IUIViews
		{
			// The general remove-and-add pass runs before the children of each selected value are
			// handled.
			InsertOrRemoveCustomFieldCellsIfNeeded<N, F, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context, model, elementWithCustomFields, tripStepsCount);

			foreach (var selectedCustomFieldValue in context.GetSelectedCustomFieldValues())
			{
				InsertChildrenCustomFields<N, F, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(selectedCustomFieldValue, context, model, elementWithCustomFields, tripStepsCount);
			}
		}

		private static void InsertOrRemoveCustomFieldCellsIfNeeded<N, F, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(
			NewItemContext<F, TUIContext> context, IViewModel model, IWithCustomFields elementWithCustomFields, int? tripStepsCount = null)
			where N : TFieldViewCell
			where TFieldViewCell : IWithPosition
			where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
			where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
			where TUIViews : IUIViews
		{
			// Removal runs before insertion, both with the same tripStepsCount. The layout height
			// is refreshed after both passes.
			RemoveCustomCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context.UIContext,
				ShouldRemoveCustomFieldCell<F, TCustomFieldViewCell, TUIContext>(
					context,
					model,
					elementWithCustomFields), tripStepsCount);
			InsertCustomCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context.UIContext, 
				ShouldAddCustomFieldCell<F, TCustomFieldViewCell, TUIContext>(
					context,
					model,
					elementWithCustomFields), tripStepsCount);
			context.RefreshLayoutHeight?.Invoke();
		}
	}
}
