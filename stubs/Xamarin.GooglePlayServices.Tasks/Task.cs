// Stand-in for Xamarin.GooglePlayServices.Tasks (not served off an Android SDK): Google Play
// services' task, here always already finished with its result, and the await support for it.
using System.Runtime.CompilerServices;

namespace Android.Gms.Tasks
{
    public partial class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result)
        {
            Result = result;
        }

        public Java.Lang.Object Result { get; private set; }

        public static Task FromResult(Java.Lang.Object result)
        {
            return new Task(result);
        }
    }
}

namespace Android.Gms.Extensions
{
    public static partial class TasksExtensions
    {
        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task)
        {
            return System.Threading.Tasks.Task.FromResult(task.Result).GetAwaiter();
        }
    }
}
