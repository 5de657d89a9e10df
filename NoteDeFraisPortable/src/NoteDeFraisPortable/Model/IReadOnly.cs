/*
 * Settable IsReadOnly flag; IWithReadOnly exposes the same name get-only.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IReadOnly
    {

        bool IsReadOnly { get; set; }
        
    }
}
