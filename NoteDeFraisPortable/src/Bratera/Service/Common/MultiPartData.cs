/*
 * Builds a multipart/form-data request body from a list of parameters, writing each as a
 * boundary-delimited part: file parts carry raw bytes, other parts carry text. Callers fill
 * Params, then call GetPostData, which returns the body bytes and the boundary that the
 * Content-Type header must name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace Bratera.Service.Common
{
    public class MultiPartData
    {
        /// <summary>
        /// List of key/values to post
        /// </summary>
        public List<PostDataParam> Params { get; private set; }

        public MultiPartData()
        {
            Params = new List<PostDataParam>();
        }

        /// <summary>
        /// Get the bytes of Params that needs to be POSTed
        /// </summary>
        public byte[] GetPostData(out string multipartBoundary)
        {
            using (var postDataStream = new MemoryStream())
            using (var writer = new StreamWriter(postDataStream))
            {
                // The boundary comes from the current UTC tick count, so separate calls usually
                // produce different boundaries.
                multipartBoundary = "Upload------------" + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                foreach (var item in Params)
                {
                    writer.WriteLine("--" + multipartBoundary);
                    if (item.Type == PostDataParamType.File)
                    {
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", item.Name, item.FileName));
                        writer.WriteLine("Content-Type: " + item.ContentType);
                        writer.WriteLine();
                        // Flushes the buffered headers into the stream before the raw bytes are
                        // written to it directly; without this the file bytes would land ahead of
                        // their headers.
                        writer.Flush();
                        postDataStream.Write(item.ValueAsBytes, 0, item.ValueAsBytes.Length);
                        writer.WriteLine();
                    }
                    else
                    {
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "Content-Disposition: form-data; name=\"{0}\"", item.Name));
                        writer.WriteLine();
                        writer.WriteLine(item.ValueAsString);
                    }
                }
                // The closing boundary carries a trailing "--" to mark the end of the body.
                writer.WriteLine("--" + multipartBoundary + "--");
                // Pushes the buffered closing text into the stream so that ToArray includes it.
                writer.Flush();

                return postDataStream.ToArray();
            }
        }
    }
}
