// Stand-in for PCLCrypto (not served here): keys and key providers, over System.Security.Cryptography.
using System.Security.Cryptography;

namespace PCLCrypto
{
    public interface ICryptographicKey
    {
        /// <summary>
        /// In bits.
        /// </summary>
        int KeySize { get; }
    }

    public interface IAsymmetricKeyAlgorithmProvider
    {
        ICryptographicKey ImportParameters(RSAParameters parameters);
    }

    internal abstract class CryptographicKey : ICryptographicKey
    {
        public abstract int KeySize { get; }

        internal abstract byte[] Encrypt(byte[] data, byte[] iv);
    }

    internal sealed class RsaPkcs1Key : CryptographicKey
    {
        private readonly RSA rsa;

        internal RsaPkcs1Key(RSA rsa)
        {
            this.rsa = rsa;
        }

        public override int KeySize => rsa.KeySize;

        internal override byte[] Encrypt(byte[] data, byte[] iv)
        {
            return rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
        }
    }

    internal sealed class AesCbcPkcs7Key : CryptographicKey
    {
        private readonly byte[] keyMaterial;

        internal AesCbcPkcs7Key(byte[] keyMaterial)
        {
            this.keyMaterial = (byte[])keyMaterial.Clone();
        }

        public override int KeySize => keyMaterial.Length * 8;

        internal override byte[] Encrypt(byte[] data, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = keyMaterial;
                return aes.EncryptCbc(data, iv ?? new byte[aes.BlockSize / 8], PaddingMode.PKCS7);
            }
        }
    }

    public sealed class AsymmetricKeyAlgorithmProvider : IAsymmetricKeyAlgorithmProvider
    {
        internal AsymmetricKeyAlgorithmProvider()
        {
        }

        public ICryptographicKey ImportParameters(RSAParameters parameters)
        {
            RSA rsa = RSA.Create();
            // Only the modulus and exponent are copied, so private key parts passed in are
            // dropped. PCLCrypto would import them too.
            rsa.ImportParameters(new System.Security.Cryptography.RSAParameters
            {
                Modulus = parameters.Modulus,
                Exponent = parameters.Exponent
            });
            return new RsaPkcs1Key(rsa);
        }
    }

    public sealed class SymmetricKeyAlgorithmProvider
    {
        internal SymmetricKeyAlgorithmProvider()
        {
        }

        public ICryptographicKey CreateSymmetricKey(byte[] keyMaterial)
        {
            return new AesCbcPkcs7Key(keyMaterial);
        }
    }
}
