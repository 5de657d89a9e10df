/*
 * String Id; a class that also implements IWithId must implement one of the two explicitly.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IWithIdStr
    {
        string Id { get; set; }

    }
}
