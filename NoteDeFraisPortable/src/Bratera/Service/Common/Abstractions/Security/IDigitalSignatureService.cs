/*
 * Signs byte arrays and checks a byte array against a signature.
 */
namespace Bratera.Service.Common.Abstractions.Security
{
    public interface IDigitalSignatureService
    {
        byte[] Sign(byte[] data);
        bool Validate(byte[] data, byte[] signature);
    }
}
