/*
 * Shows the notification messages screen. After the base activity has checked the shared
 * ViewModel, it starts Forms, reads the serialised message list from the launching intent and
 * loads the resulting page as this activity's own Forms application.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.Model;


namespace com.quadevo.bratera {
    [Activity( ScreenOrientation = ScreenOrientation.SensorPortrait, Theme = "@style/AppTheme.Bratera", LaunchMode = LaunchMode.SingleTop)]
    public class NotificationMessagesActivity : AndroidFormsApplicationActivity
    {
        private Xamarin.Forms.Page notificationMessagesPage;
      
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The base class has already started an app restart when the ViewModel is missing, so
            // building the page is skipped.
            if (shouldRestartApplication)
                return;

            // Initialised only after the restart check, so an activity that is restarting never
            // sets up Forms.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            var strgnotificationMessages = string.Empty;       

            // Messages arrive as one serialised list; an empty or missing extra passes null to the
            // page.
            if (Intent.HasExtra("notificationmessages"))
                strgnotificationMessages = Intent.GetStringExtra("notificationmessages");

            var objNotificationMessages = !string.IsNullOrEmpty(strgnotificationMessages) ? NoteDeFraisPortable.Helpers.SerializationHelpers.FromSerializedString<List<NotificationMessage>>(strgnotificationMessages) : null;
          
            notificationMessagesPage = XamlForms.App.GetNotificationMessagesPage(objNotificationMessages);
            LoadPage(notificationMessagesPage);
  

        }

    }
}
