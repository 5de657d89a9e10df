// Stand-in for Mono.Android (not on this host): Android.OS's file descriptors, on this host's files.
namespace Android.OS
{
    public partial class ParcelFileDescriptor : Java.Lang.Object
    {
        ParcelFileDescriptor(Java.IO.File file)
        {
            File = file;
            FileDescriptor = new Java.IO.FileDescriptor(file.Path);
        }

        internal Java.IO.File File { get; private set; }

        public Java.IO.FileDescriptor FileDescriptor { get; private set; }

        /// <summary>
        /// No file is opened here: the mode is ignored and the descriptor holds only the path.
        /// </summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            if (!file.Exists())
                throw new Java.IO.FileNotFoundException(file.Path);
            return new ParcelFileDescriptor(file);
        }

        public void Close()
        {
        }
    }

    public enum ParcelFileMode
    {
        ReadOnly = 0x10000000,
    }
}
