/*
 * Reads named resources as bytes, as a MemoryStream or as text; one string overload takes an
 * explicit Encoding, and the other leaves that choice to the implementation.
 */
using System.IO;
using System.Text;

namespace Bratera.Service.Common
{
    public interface IResourceProvider
    {
        byte[] GetResourceBytesByName(string resourceName);

        MemoryStream GetResourceStreamByName(string resourceName);

        string GetResourceStringByName(string resourceName);

        string GetResourceStringByName(string resourceName, Encoding encoding);
    }
}
