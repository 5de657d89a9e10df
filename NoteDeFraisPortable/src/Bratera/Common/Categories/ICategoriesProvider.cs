using System.Collections.Generic;

namespace Bratera.Common.Categories
{
    /// <summary>
    /// Gives the primitive category names known to the service.
    /// </summary>
    public interface ICategoriesProvider
    {
        IReadOnlyList<string> GetAllCategories();
    }
}
