using System.Net.Http;
using System.Threading.Tasks;

namespace XamlForms
{
    /// <summary>
    /// Extensions of the pages on strings.
    /// </summary>
    public static class StringExtensions
    {
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Downloads the file at this URL and returns its bytes.
        /// </summary>
        public static Task<byte[]> GetFileAsync(this string url)
        {
            return httpClient.GetByteArrayAsync(url);
        }
    }
}
