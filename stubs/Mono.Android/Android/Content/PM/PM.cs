// Stand-in for Mono.Android (not on this host): Android.Content.PM, the package manager's answers
// and the manifest's enums.
namespace Android.Content.PM
{
    /// <summary>
    /// Manifest enums and fixed package manager answers.
    /// </summary>
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
        SensorPortrait = 7,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [System.Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public partial class PackageManager : Java.Lang.Object
    {
        public const string FeatureCameraFlash = "android.hardware.camera.flash";

        /// <summary>This host has no camera, flash or other device feature.</summary>
        public bool HasSystemFeature(string name)
        {
            return false;
        }

        /// <summary>
        /// Any name gets info here; Android throws NameNotFoundException for an unknown package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { PackageName = packageName, VersionName = Android.App.ActivityHost.VersionName };
        }
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }
    }

    [System.Flags]
    public enum PackageInfoFlags
    {
    }
}
