/*
 * Combines start and end dates, a read-only flag and a serialized custom-field string with a
 * project lookup. It also has a check on whether a picker value may be set automatically for new
 * or existing items.
 */
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
    public interface IWithCustomFields : IWithStartAndEndDates, IWithCustomFieldsBase, IWithReadOnly
    {
        Guid? GetProjectId();
        Boolean CanAutoSetPickerValue(Boolean isNewItem, IEnumerable<IWithId> items);
    }

    public interface IWithCustomFieldsBase
    {
        string CustomFieldsStr { get; set; }
    }
}
