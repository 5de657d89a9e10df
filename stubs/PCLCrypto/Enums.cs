// Stand-in for PCLCrypto (not served here): the algorithm choices the callers use.
namespace PCLCrypto
{
    public enum AsymmetricAlgorithm
    {
        RsaPkcs1
    }

    public enum SymmetricAlgorithmName
    {
        Aes
    }

    public enum SymmetricAlgorithmMode
    {
        Cbc
    }

    public enum SymmetricAlgorithmPadding
    {
        PKCS7
    }
}
