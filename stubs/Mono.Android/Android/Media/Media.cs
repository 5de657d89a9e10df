// Stand-in for Mono.Android (not on this host): Android.Media's EXIF reader and writer; the image file
// is left as it is.
namespace Android.Media
{
    public partial class ExifInterface : Java.Lang.Object
    {
        public const string TagMake = "Make";
        public const string TagDatetime = "DateTime";

        public ExifInterface(string filename)
        {
            if (!System.IO.File.Exists(filename))
                throw new Java.IO.FileNotFoundException(filename);
        }

        public void SetAttribute(string tag, string value)
        {
        }

        public void SaveAttributes()
        {
        }
    }
}
