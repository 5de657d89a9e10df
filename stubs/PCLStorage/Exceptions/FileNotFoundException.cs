// Stand-in for PCLStorage (not served here): thrown when a file asked for is not in its folder.
namespace PCLStorage.Exceptions
{
    public class FileNotFoundException : System.IO.FileNotFoundException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }
}
