// Stand-in for PCLCrypto (not served here): the public part of an RSA key.
namespace PCLCrypto
{
    public class RSAParameters
    {
        public byte[] Modulus { get; set; }

        public byte[] Exponent { get; set; }
    }
}
