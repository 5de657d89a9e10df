/*
 * Extends an Invoice with its Category and derives mileage and per-diem flags from that category.
 * The flags are computed on every read, are kept out of the SQLite table, and are always written
 * to JSON, even when false.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.Service;
using Bratera.Service.Common;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class InvoiceWithCategory : Invoice, IWithIsMileage, IWithIsPerdiem
    {
        public InvoiceWithCategory()
        { }

        public InvoiceWithCategory(Invoice invoice, Category category)
        {
            // Runs MemberwiseUpdateUsing against the given invoice before Category is set.
            this.MemberwiseUpdateUsing(invoice);
            Category = category;
        }

        [DataMember]
        public Category Category { get; set; }

        /// <summary>
        /// True only when the category reports mileage and the inherited CategoryExtraDataStr is
        /// not null. A null Category gives false.
        /// </summary>
        [Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsMileage => Category?.IsMileage() == true && CategoryExtraDataStr != null;

        bool IWithIsMileage.IsMileage() => IsMileage;

        [Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsPerDiem => Category.IsPerDiem();

        bool IWithIsPerdiem.IsPerdiem() => IsPerDiem;
    }

    /// <summary>
    /// PrimitiveCategories reads and writes straight through to Category. The constructor creates a
    /// Category so that this property has a target, and it relies on Category staying non-null.
    /// </summary>
    public class InvoiceWithPrimitiveCategory : InvoiceWithCategory
    {
        public string PrimitiveCategories
        {
            get { return Category.PrimitiveCategories; }
            set { Category.PrimitiveCategories = value; }
        }

        public InvoiceWithPrimitiveCategory()
        {
            Category = new Category();
        }
    }

}
