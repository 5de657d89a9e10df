/*
 * Reads and writes a string identifier; the setter takes an external id.
 */
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model
{
    public interface IWithUniqueIdentifier
    {
        string GetUniqueIdentifier();

        void SetUniqueIdentifier(string externalId);
    }
}
