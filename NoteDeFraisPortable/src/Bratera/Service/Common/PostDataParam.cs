/*
 * Describes one named value to post, and the constructor used decides its kind. A File part
 * carries bytes, a content type and a file name, while a Field part carries a string. The setters
 * are private, so values are fixed once the object is built.
 */
using System;
using System.IO;

namespace Bratera.Service.Common
{
    public class PostDataParam
    {

        public PostDataParam(string name, byte[] value, string contentType, string fileName)
        {
            Name = name;
            FileName = fileName;
            ValueAsBytes = value;
            Type = PostDataParamType.File;
            ContentType = contentType;
        }

        /// <summary>
        /// FileName, ValueAsBytes and ContentType stay null for a field part.
        /// </summary>
        public PostDataParam(string name, string value)
        {
            Name = name;
            ValueAsString = value;
            Type = PostDataParamType.Field;
        }
        public String Name { get; private set; }

        public String FileName { get; private set; }

        public String ValueAsString { get; private set; }

        public Byte[] ValueAsBytes { get; private set; }

        public string ContentType { get; private set; }
        public PostDataParamType Type { get; private set; }
    }
}
