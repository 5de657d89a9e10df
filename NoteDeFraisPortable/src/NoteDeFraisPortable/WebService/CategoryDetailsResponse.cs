/*
 * Returns one category with its tags and its subcategories, along with the base code and optional
 * message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryDetailsResponse : BaseResponse
    {
        [DataMember]
        public CategoryInDbWithTags ParentCategory { get; set; }

        [DataMember]
        public List<CategoryInDbWithTags> SubCategories { get; set; }

        [JsonConstructor]
        public CategoryDetailsResponse() { }

        /// <summary>
        /// A call with exactly a code and a message binds to this overload, because the longer one
        /// would need default values. Either way the category and subcategories stay null.
        /// </summary>
        public CategoryDetailsResponse(ResultCodeEnum code, string message = null) 
            : base(code, message)
        { }

        public CategoryDetailsResponse(ResultCodeEnum code,
            string message = null,
            CategoryInDbWithTags parentCategory = null,
            List<CategoryInDbWithTags> subCategories = null)
            : base(code, message)
        {
            ParentCategory = parentCategory;
            SubCategories = subCategories;
        }
    }
}
