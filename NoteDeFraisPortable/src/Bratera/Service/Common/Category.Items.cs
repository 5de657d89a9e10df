using System.Collections.Generic;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace Bratera.Service.Common
{
    public partial class Category
    {
        /// <summary>
        /// The categories this one is listed under (a category is a child of each of them).
        /// </summary>
        [Ignore]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<Category> BrateraItems { get; set; }
    }
}
