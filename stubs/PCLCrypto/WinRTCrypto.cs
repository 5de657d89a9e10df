// Stand-in for PCLCrypto (not served here): the WinRT-style entry points the callers use.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    public static class WinRTCrypto
    {
        public static CryptographicBuffer CryptographicBuffer { get; } = new CryptographicBuffer();

        public static AsymmetricKeyAlgorithmProviderFactory AsymmetricKeyAlgorithmProvider { get; } = new AsymmetricKeyAlgorithmProviderFactory();

        public static SymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new SymmetricKeyAlgorithmProviderFactory();

        public static CryptographicEngine CryptographicEngine { get; } = new CryptographicEngine();
    }

    public sealed class CryptographicBuffer
    {
        internal CryptographicBuffer()
        {
        }

        public byte[] GenerateRandom(int length)
        {
            return RandomNumberGenerator.GetBytes(length);
        }
    }

    public sealed class AsymmetricKeyAlgorithmProviderFactory
    {
        internal AsymmetricKeyAlgorithmProviderFactory()
        {
        }

        public IAsymmetricKeyAlgorithmProvider OpenAlgorithm(AsymmetricAlgorithm algorithm)
        {
            // The algorithm argument is ignored: every provider made here does RSA with PKCS#1
            // v1.5 padding.
            return new AsymmetricKeyAlgorithmProvider();
        }
    }

    public sealed class SymmetricKeyAlgorithmProviderFactory
    {
        internal SymmetricKeyAlgorithmProviderFactory()
        {
        }

        public SymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithmName name, SymmetricAlgorithmMode mode, SymmetricAlgorithmPadding padding)
        {
            // The name, mode and padding are ignored: every key made here is AES-CBC with PKCS#7
            // padding.
            return new SymmetricKeyAlgorithmProvider();
        }
    }

    public sealed class CryptographicEngine
    {
        internal CryptographicEngine()
        {
        }

        /// <summary>
        /// RSA keys ignore iv; AES-CBC takes a zero iv when none is given.
        /// </summary>
        public byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null)
        {
            if (!(key is CryptographicKey cryptographicKey))
            {
                throw new ArgumentException("The key was not made by PCLCrypto.", nameof(key));
            }
            return cryptographicKey.Encrypt(data, iv);
        }
    }
}
