// Stand-in for Mono.Android (not on this host): what a Java exception offers the app beyond its message.
namespace Java.Lang
{
    public partial class Throwable
    {
        public void PrintStackTrace()
        {
            System.Console.Error.WriteLine(this);
        }
    }
}
