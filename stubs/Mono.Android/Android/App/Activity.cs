// Stand-in for Mono.Android (not on this host): Android.App.Activity, one screen of the app. Its
// lifecycle (OnCreate, OnStart, OnResume, ...) is driven by the stand-in host (ActivityHost), which
// also follows StartActivity and Finish; its views live in a plain in-memory view tree.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Activity : ContextThemeWrapper
    {
        Window window;
        ActionBar actionBar;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual Intent Intent { get; set; }

        public Activity Parent
        {
            get { return null; }
        }

        public Application Application
        {
            get { return ActivityHost.Application; }
        }

        public virtual Window Window
        {
            get { return window ?? (window = new Window(this)); }
        }

        public virtual ActionBar ActionBar
        {
            get { return actionBar ?? (actionBar = new ActionBar()); }
        }

        public virtual IWindowManager WindowManager
        {
            get { return new WindowManagerStandIn(); }
        }

        public virtual LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public virtual MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        public virtual View CurrentFocus
        {
            get { return Window.CurrentFocus; }
        }

        public virtual ScreenOrientation RequestedOrientation { get; set; }

        public virtual string Title { get; set; }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; private set; }

        internal bool IsResumed { get; private set; }

        internal bool IsStarted { get; private set; }

        // The window is on screen from the first resume until the screen is destroyed.
        bool windowAttached;

        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        // The lifecycle as the host runs it.
        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        internal void PerformRestart()
        {
            OnRestart();
        }

        internal void PerformStart()
        {
            IsStarted = true;
            OnStart();
        }

        internal void PerformNewIntent(Intent intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }

        internal void PerformResume()
        {
            OnResume();
            OnPostResume();
            IsResumed = true;
            if (!windowAttached)
            {
                windowAttached = true;
                OnAttachedToWindow();
            }
        }

        internal void PerformPause()
        {
            IsResumed = false;
            OnPause();
        }

        internal void PerformStop()
        {
            IsStarted = false;
            OnStop();
        }

        internal void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
            if (windowAttached)
            {
                windowAttached = false;
                OnDetachedFromWindow();
            }
        }

        internal void PerformActivityResult(int requestCode, Result result, Intent data)
        {
            OnActivityResult(requestCode, result, data);
        }

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnStart()
        {
            Application?.Dispatch(c => c.OnActivityStarted(this));
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnResume()
        {
            Application?.Dispatch(c => c.OnActivityResumed(this));
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
            Application?.Dispatch(c => c.OnActivityPaused(this));
        }

        protected virtual void OnStop()
        {
            Application?.Dispatch(c => c.OnActivityStopped(this));
        }

        protected virtual void OnDestroy()
        {
            Application?.Dispatch(c => c.OnActivityDestroyed(this));
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
            Application?.Dispatch(c => c.OnActivitySaveInstanceState(this, outState));
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        /// <summary>The screen's window has been put on the display (after its first resume).</summary>
        public virtual void OnAttachedToWindow()
        {
        }

        /// <summary>The screen's window has been taken off the display (after its destruction).</summary>
        public virtual void OnDetachedFromWindow()
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>
        /// Does nothing here, while Android marks the menu to be rebuilt so that
        /// OnCreateOptionsMenu and OnPrepareOptionsMenu run again.
        /// </summary>
        public virtual void InvalidateOptionsMenu()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        [Obsolete]
        protected virtual Dialog OnCreateDialog(int id)
        {
            return null;
        }

        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public virtual View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return FindViewById(id) as T;
        }

        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            // Always returns true and never throws, unlike Android, which returns whether the
            // feature is supported and throws once content has been set.
            return true;
        }

        public void RunOnUiThread(Action action)
        {
            // Runs the action at once on the calling thread, whereas Android runs it at once only
            // on the UI thread and otherwise posts it there.
            action();
        }

        public override void StartActivity(Intent intent)
        {
            ActivityHost.Start(intent, this, -1);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityHost.Start(intent, this, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityHost.Finish(this);
        }

        /// <summary>
        /// Does nothing in this stub, whereas Android finishes the screen this one started with
        /// that request code.
        /// </summary>
        public virtual void FinishActivity(int requestCode)
        {
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            ActivityHost.RequestPermissions(this, permissions, requestCode);
        }

        internal void DeliverPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
