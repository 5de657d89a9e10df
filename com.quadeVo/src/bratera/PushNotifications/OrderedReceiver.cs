/*
 * A broadcast receiver that, when its context is an Activity and a current view model exists,
 * awaits a model sync and passes the activity's RunOnUiThread for UI work.
 */
using System;
using Android.App;
using Android.Content;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera.PushNotifications
{
    public class OrderedReceiver : BroadcastReceiver
    {
       

        public override async void OnReceive(Context context, Intent intent)
        {
               
            var activity = context as Activity;
            if (activity != null && ViewModel.Current != null)
            {
                await ViewModel.Current.Sync(activity.RunOnUiThread, activity);
            }
        }
    }
}
