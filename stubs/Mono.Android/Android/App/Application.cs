// Stand-in for Mono.Android (not on this host): Android.App.Application, the app's process-wide
// object, made and started by the stand-in host (ActivityHost.CreateApplication).
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.App
{
    public partial class Application : Android.Content.ContextWrapper
    {
        readonly List<IActivityLifecycleCallbacks> lifecycleCallbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
        }

        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>The running application, set by the host when it makes it.</summary>
        public static Android.Content.Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lifecycleCallbacks.Add(callback);
        }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            // Callbacks are called in order of registration, over a copy of the list, so a
            // callback that registers another during a dispatch does not break the loop.
            foreach (var callback in lifecycleCallbacks.ToArray())
                call(callback);
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityDestroyed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityStarted(Activity activity);

            void OnActivityStopped(Activity activity);
        }
    }
}
