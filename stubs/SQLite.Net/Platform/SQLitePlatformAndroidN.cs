// Stand-in for SQLite.Net (PCL) (not served here): the Android platform object; it only hands out
// the low-level API, which runs on SQLitePCLRaw, so it needs nothing from Android.
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroidN : ISQLitePlatform
    {
        public ISQLiteApi SQLiteApi { get; } = new SQLiteApi();
    }
}
