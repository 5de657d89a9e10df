/*
 * Connects the shared singleton-context storage base to this app by handing it a factory that
 * builds a LocalDataBaseContext.
 */
using Bratera.Service.Common.Storage;
using NoteDeFraisPortable;
using SQLite.Net;

namespace com.quadeVo.DataBase
{
    public class LocalDataBase : LocalDataBaseWithSingletonContext
    {
        public LocalDataBase(IFileManager fileManager) : base(fileManager, () => new LocalDataBaseContext())
        {
        }
    }
}
