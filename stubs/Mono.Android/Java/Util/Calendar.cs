// Stand-in for Mono.Android (not on this host): java.util's calendar and time zone, on DateTime.
namespace Java.Util
{
    public partial class Calendar : Java.Lang.Object
    {
        Calendar(TimeZone zone)
        {
            Time = System.TimeZoneInfo.ConvertTime(System.DateTimeOffset.UtcNow, zone.Info);
        }

        internal System.DateTimeOffset Time { get; set; }

        public static Calendar GetInstance(TimeZone zone)
        {
            return new Calendar(zone);
        }

        /// <summary>Sets the date (month counts from 0), keeping the time of day.</summary>
        public void Set(int year, int month, int date)
        {
            Time = new System.DateTimeOffset(year, month + 1, date, Time.Hour, Time.Minute, Time.Second, Time.Offset);
        }

        public long TimeInMillis
        {
            get { return Time.ToUnixTimeMilliseconds(); }
        }
    }

    public partial class TimeZone : Java.Lang.Object
    {
        TimeZone(System.TimeZoneInfo info)
        {
            Info = info;
        }

        internal System.TimeZoneInfo Info { get; private set; }

        public static TimeZone Default
        {
            get { return new TimeZone(System.TimeZoneInfo.Local); }
        }
    }
}
