/*
 * Category ids kept together in one string, CategoriesIdsStr.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IWithCategories
    {
        string CategoriesIdsStr { get; set; }

    }
}
