/*
 * Receives Firebase data messages and handles them in one of two ways: Intercom pushes go to the
 * shared Intercom client, and other payloads become a local notification that opens
 * SplashActivity. On the generic path, known keys are read from the data map. Item and budget ids
 * are copied onto the intent only when they parse as GUIDs, and the action values are gathered
 * into a map for CreateNotification. A bare broadcast is sent before the notification is created.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Runtime;
using com.quadeVo;
using Firebase;
using Firebase.Messaging;


namespace com.quadevo.bratera.PushNotifications
{
    /// <summary>
    /// Exported = false keeps other apps from starting the service, and the intent filter is how
    /// Firebase delivers message events to it.
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MessagingService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {

            // Intercom handling applies only when the static client exists and recognizes the
            // data. Every other message with data falls to the generic path.
            if (message != null
                && message.Data != null
                   && FirebaseNotificationService.IntercomPushClientInstance != null
                    && FirebaseNotificationService.IntercomPushClientInstance.IsIntercomPush(message.Data)
               )
            {
                FirebaseNotificationService.IntercomPushClientInstance.HandlePush(this.Application, message.Data);
                return;
            }
            else if (message?.Data != null)
            {
                string message_alert;
                string invoiceId;
                string missionId;
                string virtualCardId;
                string employeeBudgetId;
                string paymentTransactionId;
                string delegationOwnerId;
                string missionOrderId;
                string brateraCardAcceptUrl;
                string category;
                string title;

                string dismissAction;
                string scanNow;
                string requestFirstBudget;
                string acceptInvitation;
                string viewBudgets;
                string resumeCard;
                string reactivateCard;
                string activateCard;
                string viewExpenses;

                // TryGetValue leaves each variable null when its key is absent, so every later
                // check has to handle null.
                message.Data.TryGetValue("alert", out message_alert);
                message.Data.TryGetValue("invoiceId", out invoiceId);
                message.Data.TryGetValue("missionId", out missionId);
                message.Data.TryGetValue("virtualCardId", out virtualCardId);
                message.Data.TryGetValue("EmployeeBudgetId", out employeeBudgetId);
                message.Data.TryGetValue("PaymentTransactionId", out paymentTransactionId);
                message.Data.TryGetValue("delegationOwnerId", out delegationOwnerId);
                message.Data.TryGetValue("MissionOrderId", out missionOrderId);
                message.Data.TryGetValue("BrateraCardAcceptInvitationUrl", out brateraCardAcceptUrl);
                message.Data.TryGetValue("category", out category);
                message.Data.TryGetValue("title", out title);

                message.Data.TryGetValue("Transaction.Dismiss", out dismissAction);
                message.Data.TryGetValue("Transaction.ScanNow", out scanNow);
                message.Data.TryGetValue("BrateraCard.RequestFirstBudget", out requestFirstBudget);
                message.Data.TryGetValue("BrateraCard.AcceptInvitation", out acceptInvitation);
                message.Data.TryGetValue("BrateraCard.ViewBudgets", out viewBudgets);
                message.Data.TryGetValue("BrateraCard.ResumeCard",out resumeCard);
                message.Data.TryGetValue("BrateraCard.ReactivateCard", out reactivateCard);
                message.Data.TryGetValue("BrateraCard.ActivateCard", out activateCard);
                message.Data.TryGetValue("BrateraCard.ViewExpenses", out viewExpenses);

                // Every action key is present in this map even when the payload lacked it. Such
                // entries carry null values, so consumers must test the values rather than the
                // keys.
                var actions = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Transaction.Dismiss", dismissAction},
                    {"Transaction.ScanNow", scanNow},
                    {"BrateraCard.RequestFirstBudget", requestFirstBudget},
                    {"BrateraCard.AcceptInvitation", acceptInvitation},
                    {"BrateraCard.ViewBudgets", viewBudgets},
                    {"BrateraCard.ResumeCard", resumeCard },
                    {"BrateraCard.ReactivateCard", reactivateCard },
                    {"BrateraCard.ActivateCard", activateCard },
                    {"BrateraCard.ViewExpenses",viewExpenses }
                };
                var intent = new Intent(this, typeof(SplashActivity));

                Guid localguid;
                // Guid.TryParse returns false for null or malformed text, so missing ids are
                // skipped. The else-if chain forwards only the first valid id among invoice,
                // mission, mission order and payment transaction. For example, a payload with a
                // valid invoiceId and a valid missionId puts only invoiceId on the intent.
                if (Guid.TryParse(invoiceId, out localguid))
                {
                    intent.PutExtra("invoiceId", invoiceId);
                }
                else if (Guid.TryParse(missionId, out localguid))
                {
                    intent.PutExtra("missionId", missionId);
                }
                else if (Guid.TryParse(missionOrderId, out localguid))
                {
                    intent.PutExtra("MissionOrderId", missionOrderId);
                }
                else if (Guid.TryParse(paymentTransactionId, out localguid))
                {
                    intent.PutExtra("PaymentTransactionId", paymentTransactionId);
                }
                // Budget and delegation ids are tested independently of the chain above and can be
                // added alongside whichever item id was chosen.
                if (Guid.TryParse(employeeBudgetId, out localguid))
                {
                    intent.PutExtra("EmployeeBudgetId", employeeBudgetId);
                }
                if (Guid.TryParse(delegationOwnerId, out localguid))
                {
                    intent.PutExtra("delegationOwnerId", delegationOwnerId);
                }
                // The invitation URL is forwarded as plain text, with only an emptiness check.
                if (!string.IsNullOrEmpty(brateraCardAcceptUrl))
                {
                    intent.PutExtra("BrateraCardAcceptInvitationUrl", brateraCardAcceptUrl);
                }

                // With no "alert", the first payload value is used as the text. An empty payload
                // leaves the text null.
                if (string.IsNullOrEmpty(message_alert))
                {
                    message_alert = message.Data.Values.FirstOrDefault();
                }

                // The broadcast carries no extras. It only signals that a push arrived.
                SendBroadcast(new Intent("com.quadevo.quadevo.PushNotifications.RemoteNotificationService.Broadcast"));


                // Create a new notification
                intent.PutExtra("KeyIsFromNotificationEvent", true);
                // The notification-event flag is put on the intent just before it is handed over,
                // after all id extras.
                this.CreateNotification(message_alert, intent, title, category, actions);
            }

        }


    }
}
