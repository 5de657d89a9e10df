/*
 * Pairs a Category with a child count so both travel together in one data contract. The only
 * constructor takes both values.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryWithChildCount
    {
        /// <summary>
        /// The parent category
        /// </summary>
        [DataMember]
        public Category ParentCategory { get; set; }

        [DataMember]
        public int ChildCount { get; set; }

        public CategoryWithChildCount(Category parentCategory, int childCount)
        {
            this.ParentCategory = parentCategory;
            this.ChildCount = childCount;
        }
    }
}
