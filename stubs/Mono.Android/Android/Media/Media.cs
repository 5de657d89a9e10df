// Stand-in for Mono.Android (not on this host): Android.Media's EXIF reader and writer; the tags the
// app sets are kept with the object, the image file is left as it is.
using System.Collections.Generic;

namespace Android.Media
{
    public partial class ExifInterface : Java.Lang.Object
    {
        public const string TagMake = "Make";
        public const string TagDatetime = "DateTime";

        readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

        public ExifInterface(string filename)
        {
            if (!System.IO.File.Exists(filename))
                throw new Java.IO.FileNotFoundException(filename);
        }

        public void SetAttribute(string tag, string value)
        {
            attributes[tag] = value;
        }

        public void SaveAttributes()
        {
        }
    }
}
