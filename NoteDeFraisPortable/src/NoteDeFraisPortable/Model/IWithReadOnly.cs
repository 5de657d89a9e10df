/*
 * Get-only IsReadOnly flag; IReadOnly declares the settable version.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IWithReadOnly
    {
        bool IsReadOnly { get;  }
        
    }
}
