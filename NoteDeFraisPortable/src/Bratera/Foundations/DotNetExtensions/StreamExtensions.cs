using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// True for a missing stream or one without content.
        /// </summary>
        public static bool IsNullOrEmpty(this Stream stream)
        {
            return stream == null || stream.Length == 0;
        }

        /// <summary>
        /// A multipart form holding each form field as a text part and the stream as a file part
        /// named "file" with the given file name.
        /// </summary>
        public static MultipartFormDataContent ToFormDataContent(this Stream stream, string fileName, Dictionary<string, string> form)
        {
            var content = new MultipartFormDataContent();
            if (form != null)
            {
                foreach (KeyValuePair<string, string> field in form)
                    content.Add(new StringContent(field.Value ?? string.Empty), field.Key);
            }
            if (stream != null)
                content.Add(new StreamContent(stream), "file", fileName);
            return content;
        }
    }
}
