using SQLite.Net.Attributes;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    public partial class Category
    {
        private string _iconName;

        /// <summary>
        /// The icon of the category, named after the first of its primitive categories in
        /// CategoriesHelper's priority list (null when none has an icon).
        /// </summary>
        [Ignore]
        public string IconName => CategoriesHelper.GetCategoryIconName(null, PrimitiveCategories, ref _iconName);
    }
}
