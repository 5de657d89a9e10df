/*
 * Encrypts a stream with a hybrid scheme. A random 256-bit AES key encrypts the data in CBC mode
 * with PKCS7 padding, and an embedded RSA public key, built by GetRSAPubKey on each call, encrypts
 * that AES key. The result holds a 4-byte plaintext length, then the RSA-encrypted AES key, then
 * the AES ciphertext.
 */
using System;
using System.IO;
using PCLCrypto;

namespace Bratera.Common.Archiving
{
    /// <summary>
    /// Mobile use for encrypting photo for offline mode
    /// </summary>
    public static class MobileCryptography
    {


        public static MemoryStream EncryptStreams(MemoryStream inputStream)
        {
            var outputStream = new MemoryStream();

            //generate AES key
            var AESkey = PCLCrypto.WinRTCrypto.CryptographicBuffer.GenerateRandom(32);

            //encrypt AES key with RSA to add to header
            var rsa = PCLCrypto.WinRTCrypto.AsymmetricKeyAlgorithmProvider.OpenAlgorithm(AsymmetricAlgorithm.RsaPkcs1);
            var pubkey = GetRSAPubKey(rsa);

            // With PKCS#1 padding, the encrypted key is as long as the RSA modulus, so a reader
            // can split the header at a fixed offset.
            var encryptedAESKey = PCLCrypto.WinRTCrypto.CryptographicEngine.Encrypt(pubkey, AESkey);

            //encrypt stream with AES
            var aes = PCLCrypto.WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithmName.Aes, SymmetricAlgorithmMode.Cbc, SymmetricAlgorithmPadding.PKCS7);
            var aesKey = aes.CreateSymmetricKey(AESkey);
            var inputArray = inputStream.ToArray();
            // KeySize is in bits, so 256 / 16 gives a 16-byte IV, one AES block.
            var encryptedArray = PCLCrypto.WinRTCrypto.CryptographicEngine.Encrypt(aesKey, inputArray, new byte[aesKey.KeySize / 16]);

            //assemble result
            var inputLengthBytes = BitConverter.GetBytes(inputArray.Length);

            // The stored length is the plaintext length before padding, written as 4 bytes in the
            // platform's byte order. For example, a 1000-byte photo is stored with length 1000 but
            // gives 1008 bytes of ciphertext.
            outputStream.Write(inputLengthBytes, 0, inputLengthBytes.Length);
            outputStream.Write(encryptedAESKey, 0, encryptedAESKey.Length);
            outputStream.Write(encryptedArray, 0, encryptedArray.Length);

            // The position is left at the end of the written data, so a reader must seek back to 0
            // first.
            return outputStream;
        }

        /// <summary>
        /// Only the public modulus and exponent are imported, so this key can encrypt the AES key
        /// but cannot decrypt it.
        /// </summary>
        private static PCLCrypto.ICryptographicKey GetRSAPubKey(PCLCrypto.IAsymmetricKeyAlgorithmProvider rsa)
        {
            var rsaParams = new PCLCrypto.RSAParameters()
            {
                Modulus = Convert.FromBase64String("tb0d69u2NOwrR/J5QBdDSn5r32Ta8F3Uoy7UFW1EHGGVIAAhqhMJVZaRRfbVLvh33XIED3M3rZIDgAeS8lrIvaRjZi9XD4XY14mpT28LA7CPyjAm3wfeDOCKvA+fWgzFmAC4v55yZQxTfkvmFTFr1AgnxUG/1H26N8oOzAk+y+FGxaxYr64P/VCeN0xCTTxME0CWqs4e5V09CgIclvfJqeVw3+7uwTQ7tiVxp0iCrmV1ZpcMe3RmWj/H8ABTvlgkW/3o/0jthVMF28fuqvi3HDpKCrgyxqev16Rml39v6VG9yvpm23kbQo/JauQVKkaiPuBuIMhwzqwnwPK0smwoSw=="),
                Exponent = Convert.FromBase64String("AQAB")
            };
            var result = rsa.ImportParameters(rsaParams);
            return result;
        }
    }
}
