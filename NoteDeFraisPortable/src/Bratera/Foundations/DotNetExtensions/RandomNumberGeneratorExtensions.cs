using System.Security.Cryptography;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class RandomNumberGeneratorExtensions
    {
        /// <summary>
        /// A non-negative number drawn from the cryptographic random generator, so that request
        /// URLs carrying it differ from call to call.
        /// </summary>
        public static int RandomEncryptedNumberGenerator()
        {
            return RandomNumberGenerator.GetInt32(int.MaxValue);
        }
    }
}
