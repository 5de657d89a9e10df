using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public partial class Invoice
    {
        /// <summary>
        /// The custom field values chosen in the form, kept while the receipt is edited (not stored).
        /// </summary>
        [Ignore]
        public Dictionary<Guid, CustomFieldValue> CustomFieldsValuesDic { get; set; }
    }
}
