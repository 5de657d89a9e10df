namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Category creation request of the public API; UpdateCategoryInput adds the identifier of the
    /// category to update.
    /// </summary>
    public class AddCategoryInput
    {
    }
}
