// Stand-in for Mono.Android (not on this host): Java.IO.File and the Java streams the app uses,
// handing on to System.IO on this host's file system.
using System.IO;

namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        readonly string path;

        public File(string pathname)
        {
            path = pathname;
        }

        public File(string parent, string child)
        {
            path = System.IO.Path.Combine(parent ?? "", child);
        }

        public File(File pathname, string child)
            : this(pathname?.Path, child)
        {
        }

        public string Path
        {
            get { return path; }
        }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(path); }
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(path); }
        }

        public string CanonicalPath
        {
            // Symbolic links are not resolved here, unlike Java's getCanonicalPath.
            get { return AbsolutePath; }
        }

        public long TotalSpace
        {
            get { return Exists() ? new DriveInfo(System.IO.Path.GetPathRoot(AbsolutePath)).TotalSize : 0; }
        }

        public long Length()
        {
            return System.IO.File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            System.IO.File.Create(path).Dispose();
            return true;
        }

        public bool Exists()
        {
            return System.IO.File.Exists(path) || Directory.Exists(path);
        }

        public bool Mkdirs()
        {
            if (Directory.Exists(path))
                return false;
            // When a file already sits at this path, CreateDirectory throws IOException here,
            // whereas Java's mkdirs returns false.
            Directory.CreateDirectory(path);
            return true;
        }

        public bool Delete()
        {
            // Deleting a directory that still holds entries throws IOException here, whereas
            // Java's delete returns false.
            if (System.IO.File.Exists(path))
                System.IO.File.Delete(path);
            else if (Directory.Exists(path))
                Directory.Delete(path);
            else
                return false;
            return true;
        }

        public override string ToString()
        {
            return path;
        }
    }
}

namespace Java.IO
{
    public sealed partial class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path)
        {
            Path = path;
        }

        internal string Path { get; private set; }
    }

    public abstract partial class InputStream : Java.Lang.Object
    {
        protected Stream Stream { get; set; }

        public virtual int Read(byte[] b)
        {
            int read = Stream.Read(b, 0, b.Length);
            // For an empty b this returns -1 here, whereas Java returns 0 when asked to read no
            // bytes.
            return read == 0 ? -1 : read;
        }

        public virtual void Close()
        {
            Stream.Dispose();
        }
    }

    public abstract partial class OutputStream : Java.Lang.Object
    {
        protected Stream Stream { get; set; }

        public virtual void Write(byte[] b, int off, int len)
        {
            Stream.Write(b, off, len);
        }

        public virtual void Flush()
        {
            Stream.Flush();
        }

        public virtual void Close()
        {
            Stream.Dispose();
        }
    }

    public partial class FileInputStream : InputStream
    {
        public FileInputStream(FileDescriptor fdObj)
        {
            Stream = System.IO.File.OpenRead(fdObj.Path);
        }
    }

    public partial class FileOutputStream : OutputStream
    {
        public FileOutputStream(File file)
            : this(file.Path)
        {
        }

        public FileOutputStream(string name)
        {
            Stream = System.IO.File.Create(name);
        }
    }
}

namespace Java.IO
{
    public partial class BufferedOutputStream : OutputStream
    {
        public BufferedOutputStream(Stream @out)
        {
            // Writes go straight to the given stream, with no buffer added, unlike Java's
            // BufferedOutputStream.
            Stream = @out;
        }

        public System.Threading.Tasks.Task WriteAsync(byte[] buffer, int offset, int length)
        {
            return Stream.WriteAsync(buffer, offset, length);
        }
    }
}
