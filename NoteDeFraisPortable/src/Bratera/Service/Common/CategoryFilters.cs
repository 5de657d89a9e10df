/*
 * Carries optional criteria for looking up categories, passed through data-contract serialization.
 * The constructor only copies each argument into the matching property, and every property is
 * marked not required, so a serialized message may omit any of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Filters used to retrieve one or multiple categories
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryFilters
    {
        /// <summary>
        /// Every filter is optional and defaults to null, which means that criterion is not
        /// applied.
        /// </summary>
        public CategoryFilters(Guid? id = null, string categoryNameSubString = null, string costAccount = null,
            string vatAccount = null, bool? isActive = null,
            CategoryUseType? categoryUseType = null, List<Guid> tagsIds = null, string primitiveCategories = null,
            List<Guid> ids = null, Guid? parentCategoryId = null)
        {
            // The lists are stored by reference, not copied, so a caller that changes TagsIds or
            // Ids after construction also changes this filter.
            Id = id;
            CategoryNameSubString = categoryNameSubString;
            CostAccount = costAccount;
            VatAccount = vatAccount;
            IsActive = isActive;
            CategoryUseType = categoryUseType;
            TagsIds = tagsIds;
            PrimitiveCategories = primitiveCategories;
            Ids = ids;
            ParentCategoryId = parentCategoryId;
        }

        [DataMember(IsRequired = false)]
        public Guid? Id { get; set; }

        /// <summary>
        /// Sits beside the single Id; both may be set together, and nothing in this class checks
        /// them against each other.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<Guid> Ids { get; set; }

        [DataMember(IsRequired = false)]
        public string CategoryNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string CostAccount { get; set; }

        [DataMember(IsRequired = false)]
        public string VatAccount { get; set; }

        [DataMember(IsRequired = false)]
        public bool? IsActive { get; set; }

        [DataMember(IsRequired = false)]
        public CategoryUseType? CategoryUseType { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> TagsIds { get; set; }

        /// <summary>
        /// Held as one plain string, unlike the Guid lists; this class neither splits nor checks
        /// it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string PrimitiveCategories { get; set; }

        /// <summary>
        /// Restricts the results to the children of the given category.
        /// </summary>
        [DataMember(IsRequired = false)] public Guid? ParentCategoryId { get; set; }
    }
}
