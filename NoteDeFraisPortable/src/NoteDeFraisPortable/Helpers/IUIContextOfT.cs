/*
 * Declares generic screen state: cells ordered by position, custom-field cells, a views object,
 * the project and billable cells, and callbacks for resizing and for setting the billable check
 * box.
 */
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    /// N must convert to TFieldViewCell, so ProjectCell and ChkBillableCell fit in CellsToOrder.
    /// </summary>
    public interface IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
        where N : TFieldViewCell
        where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
        where TFieldViewCell : IWithPosition
        where TUIViews : IUIViews
    {
        List<TFieldViewCell> CellsToOrder { get; set; }

        List<TCustomFieldViewCell> CustomFieldsCells { get; set; }

        TUIViews IOSUIViews { get; set; }

        N ProjectCell { get; set; }
        N ChkBillableCell { get; set; }
        int LastTag { get; set; }
        bool IsProjectPageVisited { get; set; }

        Action AdjustTableViewSize { get; set; }

        bool IsProjectVisible { get; set; }

        Action<Func<bool?>, N> SetBillableInvoice { get; set; }
        Action<bool, N> SetReadOnlyBillableCheckBox { get; set; }
    }
}
