// Stand-in for Mono.Android (not on this host): Android.OS, the device's build and version, handlers
// and the storage folders, as a plain recent Android on this host.
using System;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        JellyBean = 16,
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }

    public static partial class Build
    {
        public static string Model
        {
            get { return "stand-in"; }
        }

        public static string Tags
        {
            get { return "release-keys"; }
        }

        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.Tiramisu; }
            }

            public static string Release
            {
                get { return "13"; }
            }
        }

        public static partial class VERSION_CODES
        {
            public const int O = 26;
        }
    }

    public partial interface IBinder
    {
    }
}

namespace Android.OS
{
    public partial class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();

        public static Looper MainLooper
        {
            get { return main; }
        }
    }

    /// <summary>Posts work to a looper; this host runs posted work on the thread pool.</summary>
    public partial class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
        }

        public bool Post(Action r)
        {
            // Posted actions may run at once and alongside each other, unlike Android, where a
            // handler runs them one after another on its looper's thread.
            System.Threading.Tasks.Task.Run(r);
            return true;
        }
    }

    public static partial class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(System.IO.Path.Combine(Android.App.ActivityHost.DataDirectory, "sdcard")); }
        }
    }

    public static partial class Trace
    {
    }

    /// <summary>This host has no vibrator.</summary>
    public partial class Vibrator : Java.Lang.Object
    {
        public bool HasVibrator
        {
            get { return false; }
        }

        public void Vibrate(long milliseconds)
        {
        }
    }

    /// <summary>The free space of the host's drive holding the path.</summary>
    public partial class StatFs : Java.Lang.Object
    {
        readonly System.IO.DriveInfo drive;

        public StatFs(string path)
        {
            // A missing path is created here, whereas Android's StatFs creates nothing and throws
            // IllegalArgumentException for a path it cannot read.
            System.IO.Directory.CreateDirectory(path);
            drive = new System.IO.DriveInfo(System.IO.Path.GetFullPath(path));
        }

        public long BlockSizeLong
        {
            get { return 4096; }
        }

        public long AvailableBlocksLong
        {
            get { return drive.AvailableFreeSpace / BlockSizeLong; }
        }

        public int BlockSize
        {
            get { return (int)BlockSizeLong; }
        }

        public int AvailableBlocks
        {
            get { return (int)System.Math.Min(int.MaxValue, AvailableBlocksLong); }
        }
    }
}

namespace Android.OS.Storage
{
    public partial class StorageManager : Java.Lang.Object
    {
    }
}
