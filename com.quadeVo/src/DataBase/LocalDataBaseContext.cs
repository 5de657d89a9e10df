/*
 * Defines the app's SQLite database as one file in the user's documents folder, opened through the
 * Android platform layer, where existence checks and creation do nothing and deletion removes the
 * file.
 */
using System.IO;
using NoteDeFraisPortable;
using NoteDeFraisPortable.DB;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;

namespace com.quadeVo.DataBase
{
    public class LocalDataBaseContext : AbstractDbContext
    {
        public static string DataBasePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "notesDeFrais.db3");

        private static ISQLitePlatform sqlitePlatform = new SQLitePlatformAndroidN();

        public LocalDataBaseContext() : base(sqlitePlatform, DataBasePath, true)
        {}


        #region Methods

        public override bool DatabaseExists() =>
            true;

        public override void CreateDataBase()
        {}

        public override void DeleteDataBase()
        {
            // Close runs first so the file is not deleted while this context still has it open.
            Close();
            File.Delete(DataBasePath);
        }
        #endregion
    }
}
