using Android.App;
using Android.Content;
using Firebase.Messaging;
using WindowsAzure.Messaging;
using System.Net.Http;
using System.Net.Http.Headers;
using System;
using Binding.Intercom.Android.Push;
using Android.Gms.Extensions;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera.PushNotifications
{
    /// <summary>
    /// Classe du service gérant la réception des notifications Firebase
    /// </summary>
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseNotificationService : FirebaseMessagingService
    {
        /// <summary>
        /// Chaîne de caractère du Broadcast envoyé lorsque le message est reçu par le téléphone
        /// </summary>
        public const string Broadcast = "com.quadevo.quadevo.PushNotifications.RemoteNotificationService.Broadcast";
        
        /// <summary>
        /// Instance du Hub
        /// </summary>
        public static NotificationHub Hub { get; set; }

        // One shared client serves both the token callback and direct calls to
        // RegisterForRemoteNotifications.
        public static IntercomPushClient IntercomPushClientInstance = new IntercomPushClient();

        /// <summary>
        /// Evenement lancé lorsqu'on reçoit le Token depuis Firebase
        /// </summary>
        /// <param name="token">Token Firebase</param>
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            // Firebase raises this on first start and whenever the token changes, so both
            // registrations are redone with the new token each time.
            RegisterForRemoteNotifications(ApplicationContext, token);
        }

        /// <summary>
        /// Méthode pour lancer l'enregistrement
        /// du token dans le Hub Azure
        /// </summary>
        /// <param name="context"></param>
        /// <param name="token">Firebase Token</param>
        public static void RegisterForRemoteNotifications(Context context, string token)
        {
            // Needs an activity to be current when the token arrives, because the Application is
            // taken from it rather than from the given context.
            IntercomPushClientInstance.SendTokenToIntercom(BrateraApplication.GetCurrentActivity().Application, token);

            RegisterForBrateraNotificationHub(token, context);
        }

        /// <summary>
        /// Méthode pour lancer l'enregistrement du token
        /// dans le Hub du projets
        /// </summary>
        /// <param name="token">Firebase Token</param>
        /// <param name="context"></param>
        static void RegisterForBrateraNotificationHub(string token, Context context)
        {
            // With no user tags or no token nothing is registered, and Hub keeps its previous
            // value, which may still be null.
            if (ViewModel.Current.GetUserTags() != null && !string.IsNullOrEmpty(token))
            {
                try
                {
                    // A new hub client is built on every registration and replaces the static Hub
                    // that unregistering relies on.
                    Hub = new NotificationHub("bratera", "Endpoint=sb://bratera.servicebus.windows.net/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key>", context);
                    Hub.Register(token, ViewModel.Current.GetUserTags());
                }

                catch(Exception e)
                {
					// Failures are reported as an event and swallowed, so a token refresh never
					// throws back into the Firebase service.
					ViewModel.AppCenterReportExceptionAsEvent(e);
				}
            }
        }

        public static async System.Threading.Tasks.Task UnregisterFromRemoteNotifications()
        {
            try
            {
                var token = (await FirebaseMessaging.Instance.GetToken())?.ToString();
                // Unregistering silently does nothing when no hub was ever created, no token is
                // available, there is no current view model or no network.
                if(Hub != null && !token.IsNullOrEmpty()
                    && ViewModel.Current != null && ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
                   Hub.UnregisterAll(token);
            }
			catch (Exception e)
			{
				// Errors, including a failed token fetch, are reported and not rethrown.
				ViewModel.AppCenterReportExceptionAsEvent(e);
			}
        }
    }
}
