// Stand-in for Mono.Android (not on this host): Android.Database.ICursor, a query's rows.
namespace Android.Database
{
    public partial interface ICursor
    {
        bool MoveToFirst();

        int GetColumnIndex(string columnName);

        int GetColumnIndexOrThrow(string columnName);

        string GetString(int columnIndex);

        void Close();
    }
}
