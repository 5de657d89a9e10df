/*
 * Pairs a creation date with an optional short invoice number.
 */
using System;

namespace Bratera.Service.Common.Model.Export
{
    public class YearAndIdShort
    {
        public DateTime DateCreation { get; set; }

        public int? InvoiceIdShort { get; set; }
    }
}
