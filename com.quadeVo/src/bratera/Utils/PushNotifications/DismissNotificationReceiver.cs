/*
 * Builds a broadcast PendingIntent for each notification and, when it fires, cancels the
 * notification whose id travels in the intent extra.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.quadeVo;

namespace com.quadevo.bratera.Utils.PushNotifications
{
    [BroadcastReceiver(Exported = false)]
    public class DismissNotificationReceiver : BroadcastReceiver
    {
        /// <summary>
        /// The notificationId is used as the request code, so each notification gets its own
        /// PendingIntent whose extra holds that notificationId.
        /// </summary>
        public static PendingIntent GetDismissNotificationIntent(int notificationId, Context context)
        {
            var dismissNotificationIntent = new Intent(context, typeof(DismissNotificationReceiver));
            dismissNotificationIntent.PutExtra("notificationId", notificationId);
            // UpdateCurrent refreshes the extras of an existing PendingIntent that has the same
            // request code and intent.
            return PendingIntent.GetBroadcast(context, notificationId, dismissNotificationIntent, Android.App.PendingIntentFlags.UpdateCurrent.ToImmutable());
        }

        public override void OnReceive(Context context, Intent intent)
        {
            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // A missing extra yields -1, which is passed to Cancel unchanged.
            notificationManager.Cancel(intent.GetIntExtra("notificationId", -1));
        }
    }
}
