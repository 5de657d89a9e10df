/*
 * Keeps a form's ordered cell list in step with which custom-field cells apply, and moves values
 * between stored custom fields and those cells. Inserting or removing a cell changes
 * uiContext.CellsToOrder, then reloads the table, sets its height from the new cell count, and
 * resets the scroll content size, in that order, because the height and scroll size depend on the
 * updated list. Custom-field cells are placed by DefaultPosition and other cells by Position,
 * through GetInsertionPosition. The fill methods write stored string values into cells and into
 * the context's selection dictionaries. SaveCustomFieldSelectedValueOnClick writes checkbox and
 * date cells back as invariant strings that the fill path can parse again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

// ReSharper disable UnusedTypeParameter

namespace Bratera.Helpers
{
    public static partial class CustomFieldHelpers
    {
        #region Insert

        /// <summary>
        /// Inserts each custom-field cell that matches condition, one at a time through InsertCell.
        /// Cells already in CellsToOrder are skipped there. A null context or cell collection gives
        /// a null query, and nothing happens.
        /// </summary>
        public static void InsertCustomCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(TUIContext uiContext, Func<TCustomFieldViewCell, bool> condition, int? tripStepsCount = null)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            // The null-conditional chain makes this null when uiContext or its CustomFieldsCells
            // is null, so the IsNullOrEmpty check guards the loop.
            var customFieldsCellsToInsert = uiContext?.CustomFieldsCells?.Where(condition);

            if (!customFieldsCellsToInsert.IsNullOrEmpty())
            {
                foreach (var customFieldCell in customFieldsCellsToInsert?.ToList())
                {
                    InsertCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(customFieldCell, uiContext, tripStepsCount);
                }
            }
        }

        /// <summary>
        /// Removes every matching custom-field cell from CellsToOrder. The table is refreshed only
        /// once, after all removals, and not once per cell as on the insert path.
        /// </summary>
        public static void RemoveCustomCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(TUIContext uiContext, Func<TCustomFieldViewCell, bool> condition, int? tripStepsCount = null)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            var customFieldsCellsToRemove = uiContext?.CustomFieldsCells?.Where(condition);

            if (!customFieldsCellsToRemove.IsNullOrEmpty())
            {
                foreach (var customFieldCell in customFieldsCellsToRemove?.ToList())
                {
                    uiContext?.CellsToOrder?.Remove(customFieldCell);
                }

                // The reload, height update and scroll reset run only if something matched, and in
                // this order, because the height is computed from the already shortened
                // CellsToOrder.Count.
                if (uiContext != null)
                {
                    var tableView = uiContext.IOSUIViews;
                    tableView.ReloadDataForTableView();

                    SetTableViewHeightForFKAndInvoice<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(uiContext, tripStepsCount);
                    tableView = uiContext.IOSUIViews;
                    // A null LastTag falls back to 0. Removal passes 0f as the second argument,
                    // while InsertCell passes 30f.
                    tableView.SetScrollViewContentSize(uiContext?.LastTag ?? 0, 0f);
                }
            }
        }

        /// <summary>
        /// Picks the height formula: with a trip step count the mileage formula is used, which
        /// sizes cells differently, otherwise every cell gets the plain row height.
        /// </summary>
        private static void SetTableViewHeightForFKAndInvoice<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(
            TUIContext uiContext,
            int? tripStepsCount) where N : TFieldViewCell
            where TCustomFieldViewCell : IWithCustomField, TFieldViewCell
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            if (tripStepsCount.HasValue)
                SetMileageTableViewHeight(uiContext.CellsToOrder.Count, tripStepsCount.Value, uiContext.IOSUIViews);
            else
                SetTableViewHeight(uiContext.CellsToOrder.Count, uiContext.IOSUIViews);
        }

        /// <summary>
        /// Adds one cell at its ordered slot, unless the context is null or the cell is already
        /// present, so repeated calls do not create duplicates.
        /// </summary>
        public static void InsertCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(TFieldViewCell cellToInsert, TUIContext uiContext, int? tripStepsCount = null)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            if (uiContext != null && !uiContext.CellsToOrder.Contains(cellToInsert))
            {
                // Computes the slot against the list before the insert, so the result may equal
                // Count, which List.Insert accepts as the end slot.
                var insertPosition = GetInsertionPosition<TFieldViewCell, TCustomFieldViewCell>(uiContext.CellsToOrder, cellToInsert);
                uiContext.CellsToOrder.Insert(insertPosition, cellToInsert);

                //We need to insert the child custom fields if needed
                var childrencells = uiContext.CellsToOrder.Where(cell => cell is TCustomFieldViewCell).Cast<TCustomFieldViewCell>().ToList();

                if (!childrencells.IsNullOrEmpty())
                {
                    foreach (var child in childrencells)
                    {
                        // Example: list [A,B,C] where child A belongs after C.
                        // GetInsertionPosition returns 3, the shift makes it 2, and the move gives
                        // [B,C,A].
                        var oldIndex = uiContext.CellsToOrder.IndexOf(child);
                        var newIndex = GetInsertionPosition<TFieldViewCell, TCustomFieldViewCell>(uiContext.CellsToOrder, child);
                        // The target is computed on the full list, so a forward move is shifted to match the shortened list.
                        MoveCellIfNeeded(uiContext.CellsToOrder, oldIndex, newIndex > oldIndex ? newIndex - 1 : newIndex);
                    }
                }

                // The table is reloaded after the order is final, then the height is set from the
                // new count, then the scroll size is set from LastTag.
                uiContext.IOSUIViews.ReloadDataForTableView();

                SetTableViewHeightForFKAndInvoice<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(uiContext, tripStepsCount);

                uiContext.IOSUIViews.SetScrollViewContentSize(uiContext.LastTag, 30f);
            }
        }

        /// <summary>
        /// Moves one element by removing it and inserting it again at newPosition. newPosition is
        /// an index in the list after the removal.
        /// </summary>
        public static void MoveCellIfNeeded<TFieldViewCell>(List<TFieldViewCell> cells, int oldPostion, int newPosition) where TFieldViewCell : IWithPosition
        {
            // Both indices must point at existing rows: after the removal the list is one shorter,
            // so Count is no valid end slot. Out-of-range or equal indices leave the list untouched.
            if (oldPostion >= 0 && newPosition >= 0 && oldPostion < cells.Count && newPosition < cells.Count && oldPostion != newPosition)
            {
                var cell = cells[oldPostion];
                cells.RemoveAt(oldPostion);
                cells.Insert(newPosition, cell);
            }

        }

        /// <summary>
        /// Returns the index just after the closest preceding cell. Custom-field cells compare by
        /// DefaultPosition and other cells by Position. Example: positions [1,3,5] and a new cell
        /// with Position 4 give the cell with 3 at index 1, so the result is 2. With no smaller
        /// position, or an empty list, the result is 0.
        /// </summary>
        public static int GetInsertionPosition<TFieldViewCell, TCustomFieldViewCell>(List<TFieldViewCell> cellsToOrder, TFieldViewCell cellToInsert)
            where TFieldViewCell : IWithPosition
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
        {
            TFieldViewCell lastCell = default(TFieldViewCell);

            // The type test decides which ordering key applies to both the new cell and the
            // candidates. Null entries are skipped.
            if (cellToInsert is TCustomFieldViewCell)
                lastCell = cellsToOrder.Where(cell => cell != null && cell.DefaultPosition < cellToInsert.DefaultPosition)
                    .OrderBy(cell => cell.DefaultPosition)
                    .LastOrDefault();
            else
                lastCell = cellsToOrder.Where(cell => cell != null && cell.Position < cellToInsert.Position)
                    .OrderBy(cell => cell.Position)
                    .LastOrDefault();

            // Because of the +1, the result can equal cellsToOrder.Count, the end slot for an
            // insert; a move into the list without the moved row takes one less.
            return lastCell != null ? cellsToOrder.IndexOf(lastCell) + 1 : 0;
        }

        /// <summary>
        /// Removes one cell if present, then refreshes the table the same way RemoveCustomCells
        /// does. A cell that is absent leaves the table untouched.
        /// </summary>
        public static void RemoveCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(TFieldViewCell cellToRemove, TUIContext uiContext, int? tripStepsCount = null)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            if (uiContext.CellsToOrder.Contains(cellToRemove))
            {
                uiContext.CellsToOrder.Remove(cellToRemove);

                if (uiContext != null)
                {
                    uiContext.IOSUIViews.ReloadDataForTableView();

                    SetTableViewHeightForFKAndInvoice<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(uiContext, tripStepsCount);

                    uiContext.IOSUIViews.SetScrollViewContentSize(uiContext.LastTag, 0f);
                }
            }
        }

        /// <summary>
        /// Where never returns null, so on the empty branch the null comparison yields false. The
        /// result is therefore true only when an active field for useType exists.
        /// </summary>
        public static bool HasActiveCustomFieldForUseType(IViewModel model, CustomFieldUseTypeEnum useType)
        {
            var customFields = model.CustomFields.Where(c => c.IsForUseType(useType) && c.IsActive).AsEnumerable();
            return customFields.IsNullOrEmpty() ? customFields == null : customFields.Any();
        }
        #endregion
        #region Fill

        #region Conditions

        /// <summary>
        /// Wraps the model's removal test as a predicate. A null cell passes a null custom field on
        /// to ShouldRemoveCustomField.
        /// </summary>
        private static Func<TCustomFieldViewCell, bool> ShouldRemoveCustomFieldCell<F, TCustomFieldViewCell, TUIContext>(NewItemContext<F, TUIContext> context, IViewModel model, IWithCustomFields elementWithCustomFields)
            where TCustomFieldViewCell : IWithCustomField
        {
            return (customFieldViewCell) => model.ShouldRemoveCustomField<F, TUIContext>(customFieldViewCell?.CustomField, context, elementWithCustomFields);
        }

        /// <summary>
        /// The exact negation of ShouldRemoveCustomFieldCell, so with the same context the two
        /// predicates split the cells into those to insert and those to remove.
        /// </summary>
        private static Func<TCustomFieldViewCell, bool> ShouldAddCustomFieldCell<F, TCustomFieldViewCell, TUIContext>(NewItemContext<F, TUIContext> context, IViewModel model, IWithCustomFields elementWithCustomFields)
            where TCustomFieldViewCell : IWithCustomField
        {
            return (customFieldViewCell) => !model.ShouldRemoveCustomField<F, TUIContext>(customFieldViewCell?.CustomField, context, elementWithCustomFields);
        }

        #endregion

        /// <summary>
        /// Copies the element's stored custom-field values into the matching cells. Nothing happens
        /// when the element has no values or no field suits the selected category and use type.
        /// </summary>
        public static void FillCustomFields<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(IWithCustomFields elementWithCustomFields, List<TFieldViewCell> cellsToOrder, NewItemContext<string, TUIContext> context, IViewModel model, CustomFieldUseTypeEnum? useType = null)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            var customFieldsDic = elementWithCustomFields?.GetCustomFields();

            if (!customFieldsDic.IsNullOrEmpty())
            {
                // All stored values are merged into the context first, including values whose cell
                // is not found below.
                context.SelectedCustomFieldValuesObjects.Merge(customFieldsDic);

                var customFields = model.GetSuitableCustomFields(context.SelectedCategory, useType);

                if (!customFields.IsNullOrEmpty())
                {
                    // Sorting on a bool puts false first, so fields without a parent, and keys
                    // that match no suitable field, come before child fields. A parent spinner
                    // value, which calls InsertChildrenCustomFields, is therefore handled before
                    // its children's values.
                    customFieldsDic = customFieldsDic.OrderBy(v => customFields.FirstOrDefault(c => c.Id == v.Key) != null && customFields.FirstOrDefault(c => c.Id == v.Key).CustomFieldParent_Id.HasValue)
                                                     .ToDictionary(p => p.Key, p => p.Value);

                    foreach (var customFieldPair in customFieldsDic)
                    {
                        // A value with no matching cell gives null, and CreateAndFillCustomField
                        // then does nothing for it.
                        var customFieldViewCell = context.UIContext.CustomFieldsCells.FirstOrDefault(c => c.CustomField?.Id == customFieldPair.Key);

                        CreateAndFillCustomField<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(elementWithCustomFields, context, model, customFieldPair, customFieldViewCell);
                    }
                }
            }
        }

        /// <summary>
        /// Shows one stored value in its cell according to the field kind, then records the raw
        /// string in SelectedCustomFieldValuesObjects. A null cell skips both steps.
        /// </summary>
        private static void CreateAndFillCustomField<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(IWithCustomFields elementWithCustomFields, NewItemContext<string, TUIContext> context, IViewModel model, KeyValuePair<Guid, string> customFieldPair, TFieldViewCell customFieldViewCell)
            where N : TFieldViewCell
            where TCustomFieldViewCell : IWithCustomField, TFieldViewCell
            where TFieldViewCell : IWithPosition where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            if (customFieldViewCell != null)
            {
                var customFieldCell = (IWithCustomField)customFieldViewCell;

                if (customFieldCell.CustomField.RequiresACheckBox())
                {
                    var res = false;

                    // Only a string that parses as true selects "Yes". False, null or unparseable
                    // text all select "No".
                    if (bool.TryParse(customFieldPair.Value, out res) && res)
                        customFieldViewCell.SetSelectedSegment("Yes");
                    else
                        customFieldViewCell.SetSelectedSegment("No");
                }
                else if (customFieldCell.CustomField.RequiresASpinner())
                {
                    // The stored string is resolved against the active field with this id. If no
                    // value object comes back, the cell and the spinner dictionary stay unchanged.
                    var customField = model.CustomFields.FirstOrDefault(c => c.Id == customFieldPair.Key && c.IsActive);
                    var customFieldValue = model.GetCustomFieldValueById(customField, customFieldPair.Value, elementWithCustomFields);

                    if (customFieldValue != null)
                    {
                        customFieldViewCell.SetValue(customFieldValue.FullName);

                        context.SelectedSpinnerCustomFieldValuesDic[customFieldPair.Key] = customFieldValue;

                        //Child custom fields should also be inserted
                        InsertChildrenCustomFields<N, string, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(customFieldValue, context, model, elementWithCustomFields);
                    }
                }
                else if (customFieldCell.CustomField.RequiresADate())
                {
                    // Dates are parsed with the invariant culture, which matches the "s" format
                    // written on save. On a parse failure the cell keeps its text, but the raw
                    // string is still recorded below.
                    if (DateTime.TryParse(customFieldPair.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dateTime))
                        customFieldViewCell.SetValue(dateTime.ToLocalizedShortDateString());
                }
                else
                    customFieldViewCell.SetValue(customFieldPair.Value);

                // This runs for every field kind, so the context holds the raw string even when a
                // spinner or date value could not be shown.
                context.SelectedCustomFieldValuesObjects[customFieldPair.Key] = customFieldPair.Value;
            }
        }

        /// <summary>
        /// Pre-fills invoice and mileage custom-field cells from the custom fields carried by the
        /// selected value. This happens only when the model's synchronisation flag is set and both
        /// the value's fields and those cells exist.
        /// </summary>
        private static void SetCustomFieldValuesOnODMSelected<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(IWithCustomFields elementWithCustomFields, CustomFieldValue customFieldValue, NewItemContext<string, TUIContext> context, IViewModel model)
            where N : TFieldViewCell where TCustomFieldViewCell : IWithCustomField, TFieldViewCell where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            // The cell query is lazy: the IsNullOrEmpty check and the loop each enumerate
            // CustomFieldsCells again.
            var invoiceMileageCustomFieldsCell = context.UIContext.CustomFieldsCells.Where(c => c?.CustomField != null && c.CustomField.IsInvoiceOrMileageUseType());

            var customFieldDic = customFieldValue.GetCustomFields();

            if (model.HasSynchroniseODMAndInvoiceSharedCFs() && !customFieldDic.IsNullOrEmpty() && !invoiceMileageCustomFieldsCell.IsNullOrEmpty())
            {
                foreach (var customFieldViewCell in invoiceMileageCustomFieldsCell)
                {
                    //Si il y a un dépot on propose la valeur par défaut si elle est remplie
                    if (customFieldDic.TryGetValue(customFieldViewCell.CustomField.Id, out var defaultFieldValue) && !string.IsNullOrEmpty(defaultFieldValue))
                    {
                        // Goes through the same fill path as stored values, so spinner defaults
                        // also insert their child fields and update the selection dictionaries.
                        CreateAndFillCustomField<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(elementWithCustomFields, context, model, new KeyValuePair<Guid, string>(customFieldViewCell.CustomField.Id, defaultFieldValue), customFieldViewCell);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one entry per cell in CellsToOrder order. Cells that are not custom-field cells
        /// give null entries, so the list length equals the cell count. A null context gives null.
        /// </summary>
        public static List<CustomField> GetCustomFieldFromCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(TUIContext uiContext)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            return uiContext?.CellsToOrder?.Select(c => (c as IWithCustomField)?.CustomField)?.ToList();
        }

        #endregion

        #region SaveOnClick

        /// <summary>
        /// Saves only checkbox and date fields into the dictionary. Other field kinds are left
        /// untouched here.
        /// </summary>
        public static void SaveCustomFieldSelectedValueOnClick<T>(T customFieldViewCell, Dictionary<Guid, string> selectCustomFieldValue, IViewModel model = null) where T : IWithCustomField, IWithPosition
        {
            if (customFieldViewCell?.CustomField != null)
            {
                if (customFieldViewCell.CustomField.RequiresACheckBox())
                {
                    // bool.ToString gives "True" or "False", which bool.TryParse in
                    // CreateAndFillCustomField reads back.
                    selectCustomFieldValue[customFieldViewCell.CustomField.Id] = customFieldViewCell.IsChoiceYesSelected().ToString();
                }
                else if (customFieldViewCell.CustomField.RequiresADate())
                {
                    var date = customFieldViewCell.GetValue()?.TryFromLocalizedShortDateString(model);

                    // An unreadable date still writes the key, but with null. A valid date is
                    // stored in the sortable yyyy-MM-ddTHH:mm:ss pattern.
                    selectCustomFieldValue[customFieldViewCell.CustomField.Id] = date.HasValue ? date.Value.ToString("s", System.Globalization.CultureInfo.InvariantCulture) : null;
                }
            }
        }
        #endregion
        /// <summary>
        /// Exits without changes when there is no table view. Example: 5 cells and 2 steps give
        /// 55*(5-1) + 145*2 = 220 + 290 = 510.
        /// </summary>
        public static void SetMileageTableViewHeight<TUIViews>(int? cellsCount, int? stepsCount, TUIViews tableView) where TUIViews : IUIViews
        {
            if (tableView.getTableView() == null) return;

            tableView.setTableViewFrame(55f * (cellsCount.Value - 1) + 145f * stepsCount.Value);// 55f = cell height without icon; 145f is cell height with icon
        }

        /// <summary>
        /// Every row counts 55, so for example 4 cells give a frame of 220. Without a table view
        /// nothing is set.
        /// </summary>
        public static void SetTableViewHeight<TUIViews>(int? cellsCount, TUIViews tableView) where TUIViews : IUIViews
        {
            if (tableView.getTableView() == null) return;

            tableView.setTableViewFrame(55f * cellsCount.Value);// 55f = cell height 
        }
    }
}
