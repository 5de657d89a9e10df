using System.Threading.Tasks;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits for the task and rethrows its exception, if any.
        /// </summary>
        public static void RunSync(this Task task)
        {
            task.GetAwaiter().GetResult();
        }
    }
}
