using System.IO;

namespace com.quadeVo
{
    /// <summary>
    /// Tells whether the device is rooted: a su binary in one of the usual system folders.
    /// </summary>
    public static class RootChecker
    {
        private static readonly string[] suPaths =
        {
            "/system/bin/su",
            "/system/xbin/su",
            "/sbin/su",
            "/system/sd/xbin/su",
            "/system/bin/failsafe/su",
            "/data/local/su",
            "/data/local/bin/su",
            "/data/local/xbin/su",
            "/su/bin/su"
        };

        public static bool IsDeviceRooted()
        {
            foreach (string path in suPaths)
            {
                if (File.Exists(path))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
