/*
 * Android application object that counts started activities to tell when the app moves between
 * foreground and background, and reports each move as an event. Returning to the foreground opens
 * the local authentication screen when a pin code is set and the authentication delay has
 * finished; going to the background starts that delay. It also installs a handler for unhandled
 * exceptions that reports the error, restarts at the splash screen and ends the process. The
 * static current activity is set from outside through SetCurrentActivity and is read by both the
 * handler and the foreground check.
 */
using System;
using Android.App;
using Android.Content;
using Xamarin.Essentials;
using Android.Runtime;
using Java.IO;
using com.quadeVo;

namespace com.quadevo.bratera
{
    [Application]
    public class BrateraApplication : Android.App.Application, Android.App.Application.IActivityLifecycleCallbacks
    {
        static Activity currentActivity;

        /// <summary>
        /// Number of activities started but not yet stopped; zero means no activity is visible, so
        /// the app is in the background.
        /// </summary>
        int activityReferences = 0;

        public Activity LastActivity { get; private set; }

        public BrateraApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterActivityLifecycleCallbacks(this);
            // Removed again in Dispose so the handler does not outlive this object.
            AndroidEnvironment.UnhandledExceptionRaiser += MyApp_UnhandledExceptionHandler;
            Platform.Init(this);
        }

        public static Activity GetCurrentActivity()
        {
            return currentActivity;
        }

        public static void SetCurrentActivity(Activity activity)
        {
            currentActivity = activity;
        }

        void MyApp_UnhandledExceptionHandler(object sender, RaiseThrowableEventArgs e)
        {
            try
            {
                if (e?.Exception != null && NoteDeFraisPortable.Model.ViewModel.Current != null)
                {
                    var customParameters = new System.Collections.Generic.Dictionary<string, string> {
                        { "Crash Handled : ", e.Exception.Message }
                    };
                    NoteDeFraisPortable.Model.ViewModel.AppCenterReportException(e.Exception, customParameters, false);
                }

                // If no current activity was set, ApplicationContext is tried; the as cast yields
                // null when that context is not an Activity, and RestartApp then does nothing.
                if (currentActivity != null)
                {
                    RestartApp(currentActivity);
                }
                else
                {
                    RestartApp(ApplicationContext as Activity);
                }

                // Runs after the restart attempt, so the process ends with code 2 whether or not a
                // restart was started.
                Java.Lang.Runtime.GetRuntime().Exit(2);
            }
            catch (IOException ex)
            {
                NoteDeFraisPortable.Model.ViewModel.Current?.Device?.AppCenterReportException(ex, null);
            }
        }

        public static void RestartApp(Android.App.Activity activity)
        {
            if (activity != null)
            {
                var intent = new Intent(activity, typeof(SplashActivity));
                // NewTask with ClearTask empties the existing task, so the splash screen becomes
                // its only activity.
                intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.ClearTop | ActivityFlags.NewTask);
                activity.StartActivity(intent);
                activity.Finish();
            }
        }

        public bool IsApplicationInTheBackground()
        {
            var myProcess = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(myProcess);
            // Any importance other than Foreground, such as Visible, counts as background.
            bool isInBackground = myProcess.Importance != Importance.Foreground;

            return isInBackground;
        }

        protected override void Dispose(bool disposing)
        {
            AndroidEnvironment.UnhandledExceptionRaiser -= MyApp_UnhandledExceptionHandler;
            base.Dispose(disposing);
        }

        public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState) { }

        public void OnActivityDestroyed(Activity activity) { }

        public void OnActivityPaused(Activity activity)
        {
            // Recorded on pause so IsEnteringForeground can tell when the app is leaving the
            // splash screen.
            LastActivity = activity;
        }

        public void OnActivityStarted(Activity activity)
        {
            // Incremented before the check, so the first activity started from zero gives a count
            // of 1.
            activityReferences++;

            bool isEnteringForeground = IsEnteringForeground();
            if (NoteDeFraisPortable.Model.ViewModel.Current != null && isEnteringForeground == true)
            {
                NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("App.State.Foreground");

                if (Bratera.Helpers.SettingsHelpers.HasPinCode(NoteDeFraisPortable.Model.ViewModel.Current.CompanySettings)
                    && NoteDeFraisPortable.Model.ViewModel.Current.IsLocalAuthentificationDelayFinished(false))
                {
                    Intent intent = new Intent(this, typeof(LocalAuthentificationActivity));
                    intent.AddFlags(ActivityFlags.NewTask);
                    this.StartActivity(intent);
                }
            }
        }

        private bool IsEnteringBackground()
        {
            bool kCount = activityReferences == 0;
            return kCount;
        }

        private bool IsEnteringForeground()
        {
            // Example: the app was in the background (count 0) and one activity starts, giving 1;
            // if the current activity is not the splash screen, this is a return to the
            // foreground. Leaving the splash screen also counts, whatever the count.
            bool appSwitch = activityReferences == 1 && currentActivity != null && currentActivity.GetType() != typeof(SplashActivity);

            bool lastActivitySwitch = LastActivity != null && LastActivity.GetType() == typeof(SplashActivity);

            bool isEnteringForeground = appSwitch || lastActivitySwitch;
            return isEnteringForeground;
        }

        public void OnActivityStopped(Activity activity)
        {
            // Decremented before the check, so stopping the last visible activity brings the count
            // to 0.
            activityReferences--;

            bool isEnteringBackground = IsEnteringBackground();
            if (NoteDeFraisPortable.Model.ViewModel.Current != null && isEnteringBackground == true)
            {
                NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("App.State.Background");

                // The delay is not started when the activity being stopped is the authentication
                // screen itself.
                if (Bratera.Helpers.SettingsHelpers.HasPinCode(NoteDeFraisPortable.Model.ViewModel.Current.CompanySettings)
                    && NoteDeFraisPortable.Model.ViewModel.Current.IsLocalAuthentificationDelayFinished(true)
                    && activity != null && activity.GetType() != typeof(LocalAuthentificationActivity))
                {
                    NoteDeFraisPortable.Model.ViewModel.Current.StartLocalAuthentificationDelay();
                }
            }

            LastActivity = activity;
        }

        public void OnActivityResumed(Activity activity) { }

        public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState) { }
    }
}
