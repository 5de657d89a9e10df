/*
 * Collects Android UI helpers as extension methods. They cover a lazily loaded shared font,
 * theming and localization passes over view trees, and mapping of button-type enums and icon names
 * to menu items, swipe items and drawables. They also cover dialogs and local notifications. Most
 * tree-wide helpers walk descendants through FindVisualChildren, a lazy depth-first walk, so they
 * reach nested views and not only direct children. The menu and swipe builders ask
 * ViewModel.Current which button types apply and turn each one into a platform item, so
 * ViewModel.Current must be set before they run. CreateNotification fills an intent with extras,
 * picks buttons and tap behavior by category in SetNotificationActions, then posts the
 * notification and updates payment receipt state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.ViewPager.Widget;
using com.quadevo.bratera;
using com.quadevo.bratera.CustomWidget;
using com.quadevo.bratera.CustomWidget.SwipeMenuListView;
using com.quadevo.bratera.PushNotifications;
using com.quadevo.bratera.Utils.PushNotifications;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Helpers;
using Bratera.Mobile;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils.Device;
using NoteDeFraisPortable.WebService;
using ThemableViews;
using XamlForms;
using Bratera.Service.Common;
using NoteDeFraisPortable;

namespace com.quadeVo
{
	public static class ViewExtensions
	{
		/// <summary>
		/// Process-wide cache of the asset typeface. It is null until the first GetFont call and is
		/// then reused by every caller, including SetFontAndApplyTheme.
		/// </summary>
		private static Typeface font = null;

		/// <summary>
		/// Single shared generator for notification ids and pending-intent request codes. Every
		/// call site draws values from 0 to 99.
		/// </summary>
		private static Random random = new Random();

		/// <summary>
		/// One span, built on first use by GetFontSpan and then attached by GetFormattedText to
		/// every string it formats.
		/// </summary>
		private static TypefaceSpan typefaceSpan = null;

		/// <summary>
		/// Loads the typeface from the app's assets only on the first call. Later calls ignore the
		/// context passed in and return the cached instance.
		/// </summary>
		public static Typeface GetFont(this Context context)
		{
			if (font is null)
			{
				font = Typeface.CreateFromAsset(context.Assets, "Font_SofiaPro_Regular.ttf");
			}

			return font;
		}

		/// <summary>
		/// Creates the span once and returns that same object on every call, so all formatted
		/// strings share one span instance.
		/// </summary>
		public static TypefaceSpan GetFontSpan()
		{
			if (typefaceSpan is null)
			{
				typefaceSpan = new TypefaceSpan("Font_SofiaPro_Regular.ttf");
			}

			return typefaceSpan;
		}

		/// <summary>
		/// Wraps the text so the font span covers it from index 0 to its full length.
		/// InclusiveInclusive makes text inserted at either edge take the span too. An empty string
		/// gets a zero-length span.
		/// </summary>
		public static SpannableString GetFormattedText(this string text)
		{
			SpannableString spannableText = new SpannableString(text);
			spannableText.SetSpan(GetFontSpan(), 0, spannableText.Length(), SpanTypes.InclusiveInclusive);

			return spannableText;
		}

		/// <summary>
		/// Converts density-independent pixels to physical pixels using the display metrics and
		/// truncates the float toward zero. For example, 10 dp at density 2.75 gives 27.5, which is
		/// returned as 27.
		/// </summary>
		public static int Dp2Px(this Context context, int dp)
		{
			return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, context.Resources.DisplayMetrics);
		}

		/// <summary>
		/// Colors a state label from a style whose colors are strings in a form Color.ParseColor
		/// accepts. A string it cannot parse makes ParseColor throw.
		/// </summary>
		public static void SetStateColor(this TextView textView, StateStyle stateStyle)
		{
			// A white fill would vanish against a white list. In that case the background becomes
			// transparent with a 3-pixel grey border, and any other color fills the background
			// directly.
			if (Color.ParseColor(stateStyle.BackgroundColor) == Color.White)
			{
				var drawable = new GradientDrawable();
				drawable.SetColor((int)Color.Transparent);
				drawable.SetStroke(3, Color.ParseColor("#C0C6D6"));

				Xamarin.Forms.Platform.Android.ViewExtensions.SetBackground(textView, drawable);
			}
			else
			{
				textView.SetBackgroundColor(Color.ParseColor(stateStyle.BackgroundColor));
			}

			// The text color is set in both branches, after the background.
			textView.SetTextColor(Color.ParseColor(stateStyle.TextColor));
		}

		/// <summary>
		/// Maps each listed vehicle type to its drawable id. Any other value returns 0, which is
		/// not a drawable, so callers must treat it as "no image".
		/// </summary>
		public static int GetResourceFromVehiculeType(this VehicleType vehiculeType)
		{
			switch(vehiculeType)
			{
				case VehicleType.Car:
					return Resource.Drawable.car;
				case VehicleType.Moped:
					return Resource.Drawable.moped;
				case VehicleType.Motorbike:
					return Resource.Drawable.motorbike;
				case VehicleType.Scooter:
					return Resource.Drawable.scooter;
				case VehicleType.Bike:
					return Resource.Drawable.bike;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Shows a two-choice dialog for an exported mission: open the file link in a browser, or
		/// download the file and attach it to an email. Both choices call makeResponseNull before
		/// dismissing, so the caller can clear the response it holds whichever button is pressed.
		/// </summary>
		public static void OpenExportDialog(this ExportMissionResponse exportMissionResponse, Activity context, Mission mission, Action makeResponseNull)
		{
			Dialog choiceDialog = new Dialog(context);
			// On Android a window feature has to be requested before SetContentView, which is why
			// this call comes first.
			choiceDialog.Window?.RequestFeature(WindowFeatures.ContextMenu);
			choiceDialog.SetTitle(ViewModel.Current.Localization.GetLocalizedString("mission.form.openingChoice"));
			choiceDialog.SetContentView(Resource.Layout.layout_file_action_menu);

			var urlButton = choiceDialog.FindViewById<LinearLayout>(Resource.Id.urlButton);
			var emailButton = choiceDialog.FindViewById<LinearLayout>(Resource.Id.sendBottomButton);

			// The layout's labels hold localization keys. These calls replace them with localized
			// text before the dialog appears.
			LocalizeTextViews(urlButton);
			LocalizeTextViews(emailButton);

			urlButton.Click += (a, b) =>
			{
				// The URL choice reads the static FormatSelectorPage.ResponseUrl rather than
				// exportMissionResponse. When that is null or its URL is empty, no browser opens,
				// but the callback and the dismissal still run.
				if (FormatSelectorPage.ResponseUrl is not null && !string.IsNullOrEmpty(FormatSelectorPage.ResponseUrl.ResultFileUrl))
					ViewModel.NavigationService.NavigateToBrowser(new System.Uri(FormatSelectorPage.ResponseUrl.ResultFileUrl), false);
				makeResponseNull.Invoke();
				choiceDialog?.Dismiss();
			};

			emailButton.Click += (a, b) =>
			{
				// DownloadAndOpenEmail is async void and is not awaited, so the dialog closes
				// right away while the download continues. A null response skips the download but
				// still clears and dismisses.
				exportMissionResponse?.DownloadAndOpenEmail(context, mission);
				makeResponseNull.Invoke();
				choiceDialog?.Dismiss();
			};
			// ShowSafe skips the show when the activity is null or finishing.
			choiceDialog.ShowSafe(context);
		}

		/// <summary>
		/// Takes the file name from the URL's last path segment and drops any query string, so
		/// ".../exports/report.pdf?sig=abc" gives "report.pdf". It downloads to that name, builds a
		/// temporary URI for the saved file, then hands the URL and the URI to the device's
		/// SendEmail with the user's mail and a mission-based subject. Being async void, it returns
		/// to the caller at the first await and cannot be awaited.
		/// </summary>
		public static async void DownloadAndOpenEmail(this ExportMissionResponse reponse, Activity context, Mission mission)
		{
			var fileName = reponse.ResultFileUrl.Split('/').Last().Split('?').First();

			// The download must finish first, because the URI builder reads the saved file back
			// under the same name through GetExportedFile.
			await ViewModel.Current.DownloadAndSaveFile(reponse.ResultFileUrl, fileName);
			var uri = await AndroidDevice.GetTempUriFromFileName(fileName, "BrateraExport", context, () => ViewModel.Current.GetExportedFile(fileName), true);
			ViewModel.Current.Device.SendEmail(null, ViewModel.Current.User.Mail, ViewModel.Current.GetExportEmailSubject(mission), reponse.ResultFileUrl, uri, context);
		}

		/// <summary>
		/// Builds one swipe action per mission button type. Delete uses the app's delete color
		/// resource, and the other four types use the company theme's primary color string, so a
		/// theme color ParseColor cannot read throws here. Unlisted types return null.
		/// </summary>
		public static SwipeMenuItem ToMissionSwipeMenuItem(this MissionButtonType buttonType, Context context)
		{
			switch(buttonType)
			{
				case MissionButtonType.Delete:
					return new SwipeMenuItem(context, ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete"), Resource.Drawable.delete,
						new ColorDrawable(new Color(AndroidX.Core.Content.ContextCompat.GetColor(context, Resource.Color.delete))), "#FFFFFF");
				case MissionButtonType.Close:
					return new SwipeMenuItem(context, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.closeMission"), Resource.Drawable.next,
						new ColorDrawable(Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor)), "#FFFFFF");
				case MissionButtonType.Export:
					return new SwipeMenuItem(context, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.exportMission"), Resource.Drawable.export,
						new ColorDrawable(Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor)), "#FFFFFF");
				case MissionButtonType.Submit:
					return new SwipeMenuItem(context, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.submitMission"), Resource.Drawable.submited,
						new ColorDrawable(Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor)), "#FFFFFF");
				case MissionButtonType.Validate:
					return new SwipeMenuItem(context, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.validateMission"), Resource.Drawable.submited,
						new ColorDrawable(Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor)), "#FFFFFF");
				default:
					return null;
			}
		}

		/// <summary>
		/// Sets the image view's state and returns nothing. The view is shown only when there is at
		/// least one notification and the file type is not "pdf" (case ignored). If any entry is a
		/// fake-invoice notice, the risk placeholder is set; otherwise the view keeps the image it
		/// already has. In every other case the view is hidden.
		/// </summary>
		public static void GetViewStateFromImageFeaturesInfo(this List<NotificationMessage> imageFeaturesInfo, ImageView imageview, string fileType)
		{
			if (!imageFeaturesInfo.IsNullOrEmpty() && !"pdf".Equals(fileType, StringComparison.OrdinalIgnoreCase))
			{
				if (imageFeaturesInfo.Any(i => i.NotificationType == NotificationType.FakeInvoice))
				{
					imageview.SetImageResource(Resource.Drawable.placeholder_risk_prevented);
				}
				imageview.Visibility = ViewStates.Visible;
			}
			else
			{
				imageview.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Adds one action-bar item with IfRoom placement and returns it. An unlisted type adds
		/// nothing and returns null. Submit and Validate share one item id, so a selection handler
		/// sees them as the same action; only their titles differ.
		/// </summary>
		public static IMenuItem ToMissionMenuItem(this MissionButtonType buttonType, IMenu menu, int order = 0)
		{
			IMenuItem menuItem = null;
			switch(buttonType)
			{
				case MissionButtonType.Delete:
					menuItem = menu.Add(0, Constants.itemIdDelete, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete"));
					menuItem.SetShowAsAction(ShowAsAction.IfRoom);
					menuItem.SetIcon(Resource.Drawable.delete);
					break;
				case MissionButtonType.Close:
					menuItem = menu.Add(0, Constants.itemIdClose, order, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.closeMission"));
					menuItem.SetShowAsAction(ShowAsAction.IfRoom);
					menuItem.SetIcon(Resource.Drawable.next);
					break;
				case MissionButtonType.Export:
					menuItem = menu.Add(0, Constants.itemIdExport, order, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.exportMission"));
					menuItem.SetShowAsAction(ShowAsAction.IfRoom);
					menuItem.SetIcon(Resource.Drawable.export);
					break;
				case MissionButtonType.Submit:
					menuItem = menu.Add(0, Constants.itemIdValidateOrSubmit, order, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.submitMission"));
					menuItem.SetShowAsAction(ShowAsAction.IfRoom);
					menuItem.SetIcon(Resource.Drawable.submited);
					break;
				case MissionButtonType.Validate:
					menuItem = menu.Add(0, Constants.itemIdValidateOrSubmit, order, ViewModel.Current.Localization.GetLocalizedString("additem.appbar.validateMission"));
					menuItem.SetShowAsAction(ShowAsAction.IfRoom);
					menuItem.SetIcon(Resource.Drawable.submited);
					break;
			}
			return menuItem;
		}

		/// <summary>
		/// Builds invoice menu items. Duplicate, dissociate and credit entries depend on the
		/// invoice state, not on the button type, and use Never placement so they stay in the
		/// overflow menu. An invoice that is in the payment receipt flow gets neither duplicate nor
		/// dissociate.
		/// </summary>
		public static List<IMenuItem> ToInvoiceMenuItem(this InvoiceButtonType buttonType, IMenu menu, Invoice invoice, int order = 0)
		{
			List<IMenuItem> menuItems = new List<IMenuItem>();
			// Computed once and reused by both checks below; the receipt state returned through
			// out is discarded here.
			bool isInvoiceInPaymentOcr = invoice is not null && invoice.Id.IsInvoiceInPaymentOcr(out _);

			if (invoice is not null && !invoice.GetIsCredit() && !isInvoiceInPaymentOcr)
			{
				IMenuItem duplicateMenuItem = menu.Add(0, Constants.itemIdDuplicate, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.duplicate"));
				duplicateMenuItem.SetShowAsAction(ShowAsAction.Never);
				menuItems.Add(duplicateMenuItem);
			}

			if (invoice is not null && invoice.IsEmailReconciledIconVisible && !isInvoiceInPaymentOcr)
			{
				IMenuItem dissociateMenuItem = menu.Add(0, Constants.itemIdDissociate, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.dissociate"));
				dissociateMenuItem.SetShowAsAction(ShowAsAction.Never);
				menuItems.Add(dissociateMenuItem);
			}

			// The credit entry depends only on ShouldShowCredit, which receives null when there is
			// no invoice. It is given order + 1 so it sorts after the items added at order.
			if (ViewModel.Current.ShouldShowCredit(invoice?.ExtendedInvoice))
			{
				IMenuItem flagAsCreditMenuItem = menu.Add(0, Constants.itemIdCredit, order + 1, ViewModel.Current.Localization.GetLocalizedString("invoice.form.isCredit"));
				flagAsCreditMenuItem.SetShowAsAction(ShowAsAction.Never);
				menuItems.Add(flagAsCreditMenuItem);
			}

			switch(buttonType)
			{
				case InvoiceButtonType.Delete:
					IMenuItem deleteMenuItem = menu.Add(0, Constants.itemIdDelete, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete"));
					deleteMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
					deleteMenuItem.SetIcon(Resource.Drawable.delete);
					menuItems.Add(deleteMenuItem);
					break;
				case InvoiceButtonType.Save:
					IMenuItem saveMenuItem = menu.Add(0, Constants.itemIdAdd, order, ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.save.button"));
					saveMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
					saveMenuItem.SetIcon(Resource.Drawable.save);
					menuItems.Add(saveMenuItem);

					// Save also offers delete, but only when the view model can already find an
					// invoice with this id. An invoice that is not yet stored gets the save item
					// alone.
					if (invoice is not null && ViewModel.Current.GetInvoice(invoice.Id) is not null)
					{
						IMenuItem _deleteMenuItem = menu.Add(0, Constants.itemIdDelete, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete"));
						_deleteMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
						_deleteMenuItem.SetIcon(Resource.Drawable.delete);
						menuItems.Add(_deleteMenuItem);
					}
					break;
				default:
					break;
			}

			return menuItems;
		}

		/// <summary>
		/// Maps a vehicle button type to zero or one items in a list. Send adds its item only when
		/// a vehicle workflow exists; otherwise the list stays empty. The workflow flag is queried
		/// on every call, even for types that do not use it.
		/// </summary>
		public static List<IMenuItem> ToVehicleMenuItem(this VehicleButtonType buttonType, IMenu menu, int order = 0)
		{
			List<IMenuItem> menuItems = new List<IMenuItem>();
			bool hasWorkflow = ViewModel.Current.HasWorkflowByVehicles();

			switch(buttonType)
			{
				case VehicleButtonType.Add:
					IMenuItem addMenuItem = menu.Add(0, Constants.itemIdActive, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.add"));
					addMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
					addMenuItem.SetIcon(Resource.Drawable.add);
					menuItems.Add(addMenuItem);
					break;
				case VehicleButtonType.Desactivate:
					IMenuItem desactivateMenuItem = menu.Add(0, Constants.itemIdDisable, order, ViewModel.Current.Localization.GetLocalizedString("appBar.vehicle.disable"));
					desactivateMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
					desactivateMenuItem.SetIcon(Resource.Drawable.cancel);
					menuItems.Add(desactivateMenuItem);
					break;
				case VehicleButtonType.Save:
					IMenuItem saveMenuItem = menu.Add(0, Constants.itemIdAdd, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.addVehicle"));
					saveMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
					saveMenuItem.SetIcon(Resource.Drawable.save);
					menuItems.Add(saveMenuItem);
					break;
				case VehicleButtonType.Send:
					if (hasWorkflow)
					{
						IMenuItem sendMenuItem = menu.Add(0, Constants.itemIdValidateOrSubmit, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.sendToValidation"));
						sendMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
						sendMenuItem.SetIcon(Resource.Drawable.submited);
						menuItems.Add(sendMenuItem);
					}
					break;
				default:
					break;
			}

			return menuItems;
		}

		/// <summary>
		/// Registers the ordered receiver for the push broadcast action with priority 1000, so it
		/// runs ahead of lower-priority receivers of the same ordered broadcast. Each call needs a
		/// matching UnRegisterFromRemoteNotice with the same activity and receiver.
		/// </summary>
		public static void RegisterToRemoteNotice(this Activity activity, OrderedReceiver receiver)
		{
			IntentFilter intentFilter = new IntentFilter("com.quadevo.quadevo.PushNotifications.RemoteNotificationService.Broadcast");

			intentFilter.Priority = 1000;
			activity.RegisterReceiver(receiver, intentFilter);
		}

		/// <summary>
		/// Used only on the payment path. The category extra is removed from the shared intent
		/// before it is wrapped, so a tap on the body opens it without a category. The request code
		/// is a new random value from 0 to 99, not the notification id, and OneShot lets the
		/// pending intent fire once.
		/// </summary>
		private static Notification.Builder SetTransactionNotificationBodyAction(Context context, Notification.Builder notifBuilder, Intent intent)
		{
			intent.RemoveExtra("category");
			PendingIntent contentIntent = PendingIntent.GetActivity(context, random.Next(0, 100), intent, PendingIntentFlags.OneShot.ToImmutable());
			return notifBuilder.SetContentIntent(contentIntent);
		}

		/// <summary>
		/// Picks buttons and tap behavior from the category. "payment_notification" is an exact
		/// match, while the card and budget families are matched by prefix, in the order written.
		/// The out flag tells PublishNotification whether to log the payment event. Any category
		/// that matches none of the branches only opens the default intent.
		/// </summary>
		private static Notification.Builder SetNotificationActions(Context context, Intent intent, Notification.Builder notifBuilder, int notificationId, string notificationCategory, Dictionary<string, string> localizedActionButtons, out bool isPaymentNotification)
		{
			// The intent is copied, so extras that later branches add to or remove from the
			// original do not reach this default. The notification id is used as the request code,
			// and ToImmutable adds the immutable flag where it is supported.
			PendingIntent defaultPendingIntent = PendingIntent.GetActivity(context, notificationId, new Intent(intent), PendingIntentFlags.OneShot.ToImmutable());
			isPaymentNotification = notificationCategory == "payment_notification";

			if (isPaymentNotification)
			{
				notifBuilder = GetPaymentNotificationBuilder(notifBuilder, context, intent, defaultPendingIntent, notificationId, localizedActionButtons);
			}
			else if (notificationCategory.StartsWith("BrateraCardRequestFirstBudgetNotificationCategory") ||
				 notificationCategory.StartsWith("BrateraCardAcceptInvitationNotificationCategory"))
			{
				notifBuilder = GetBrateraCardNotificationBuilder(notifBuilder, context, intent, localizedActionButtons);
			}
			else if (notificationCategory.StartsWith("BudgetNotificationCategory"))
			{
				notifBuilder = GetViewBudgetsNotificationBuilder(notifBuilder, context, intent, localizedActionButtons);
			}
			else if (notificationCategory.StartsWith("BrateraCardNotificationCategory"))
			{
				AddDefaultIntentToActionsIfNeeded(notifBuilder, defaultPendingIntent, localizedActionButtons);
				notifBuilder = notifBuilder.SetContentIntent(defaultPendingIntent);
			}
			else
			{
				notifBuilder = notifBuilder.SetContentIntent(defaultPendingIntent);
			}

			return notifBuilder;
		}

		/// <summary>
		/// Gives every button whose label is non-empty the same pending intent, so each such button
		/// acts like a tap on the body. A null or empty dictionary adds no buttons.
		/// </summary>
		private static void AddDefaultIntentToActionsIfNeeded(Notification.Builder builder, PendingIntent intent, Dictionary<string, string> localizedActionButtons)
		{
			if (localizedActionButtons.IsNullOrEmpty())
				return;

			// Foreach localized action button specified for the Notification, add it to the builder
			foreach(var actionButton in localizedActionButtons.Where(a => !string.IsNullOrEmpty(a.Value)))
			{
				Notification.Action buttonAction = new Notification.Action(Resource.Drawable.badge, actionButton.Value, intent);
				builder.AddAction(buttonAction);
			}
		}

		/// <summary>
		/// Adds the dismiss and scan buttons only when both labels are present and non-empty; if
		/// either is missing, neither button is added. Dismiss goes through a receiver keyed by the
		/// notification id, and scan reuses the default intent. The body tap is then set by
		/// SetTransactionNotificationBodyAction.
		/// </summary>
		private static Notification.Builder GetPaymentNotificationBuilder(Notification.Builder builder, Context context, Intent intent, PendingIntent defaultPendingIntent, int notificationId, Dictionary<string, string> localizedActionButtons)
		{
			bool foundDismissAction = localizedActionButtons.TryGetValue("Transaction.Dismiss", out var dismissAction) && !string.IsNullOrEmpty(dismissAction);
			bool foundActionScanNow = localizedActionButtons.TryGetValue("Transaction.ScanNow", out var scanNowAction) && !string.IsNullOrEmpty(scanNowAction);

			if (foundDismissAction && foundActionScanNow)
			{
				PendingIntent dismissIntent = DismissNotificationReceiver.GetDismissNotificationIntent(notificationId, context);
				Notification.Action actionDismiss = new Notification.Action(Resource.Drawable.badge, dismissAction, dismissIntent);
				Notification.Action actionScan = new Notification.Action(Resource.Drawable.badge, scanNowAction, defaultPendingIntent);
				builder.AddAction(actionDismiss);
				builder.AddAction(actionScan);
			}
			return SetTransactionNotificationBodyAction(context, builder, intent);
		}


		/// <summary>
		/// Request-first-budget is checked before accept-invitation, so a dictionary holding both
		/// labels yields only the budget button. Each branch puts a marker extra and the cancel
		/// flag on the intent passed in, and uses one OneShot pending intent for both the button
		/// and the body tap. With neither label, the body opens the intent without those extras.
		/// </summary>
		private static Notification.Builder GetBrateraCardNotificationBuilder(Notification.Builder builder, Context context, Intent intent, Dictionary<string, string> localizedActionButtons)
		{
			if (localizedActionButtons.TryGetValue("BrateraCard.RequestFirstBudget", out var brateraCardRequestFirstBudgetAction) && !string.IsNullOrEmpty(brateraCardRequestFirstBudgetAction))
			{
				intent.PutExtra("BrateraCard.RequestFirstBudget", true);
				intent.PutExtra("CancelNotificationImmediatelyKey", true);
				PendingIntent pendingIntent = PendingIntent.GetActivity(context, random.Next(0, 100), intent, PendingIntentFlags.OneShot.ToImmutable());
				Notification.Action actionRequest = new Notification.Action(Resource.Drawable.badge, brateraCardRequestFirstBudgetAction, pendingIntent);
				builder.AddAction(actionRequest);
				return builder.SetContentIntent(pendingIntent);
			}

			else if (localizedActionButtons.TryGetValue("BrateraCard.AcceptInvitation", out var acceptInvitationAction) && !string.IsNullOrEmpty(acceptInvitationAction))
			{
				intent.PutExtra("BrateraCard.AcceptInvitation", true);
				intent.PutExtra("CancelNotificationImmediatelyKey", true);
				PendingIntent pendingIntent = PendingIntent.GetActivity(context, random.Next(0, 100), intent, PendingIntentFlags.OneShot.ToImmutable());
				Notification.Action actionAccept = new Notification.Action(Resource.Drawable.badge, acceptInvitationAction, pendingIntent);
				builder.AddAction(actionAccept);
				return builder.SetContentIntent(pendingIntent);
			}

			var defaultPendingIntent = PendingIntent.GetActivity(context, random.Next(0, 100), intent, PendingIntentFlags.OneShot.ToImmutable());
			return builder.SetContentIntent(defaultPendingIntent);
		}

		/// <summary>
		/// Follows the same pattern as the card builder, with a single view-budgets label. Only the
		/// cancel flag is added here, with no marker extra, so the opened screen receives the
		/// intent plus that flag.
		/// </summary>
		private static Notification.Builder GetViewBudgetsNotificationBuilder(Notification.Builder builder, Context context, Intent intent, Dictionary<string, string> localizedActionButtons)
		{
			if (localizedActionButtons.TryGetValue("BrateraCard.ViewBudgets", out var brateraCardViewBudgetsAction) && !string.IsNullOrEmpty(brateraCardViewBudgetsAction))
			{
				intent.PutExtra("CancelNotificationImmediatelyKey", true);
				PendingIntent pendingIntent = PendingIntent.GetActivity(context, random.Next(0, 100), intent, PendingIntentFlags.OneShot.ToImmutable());
				Notification.Action actionRequest = new Notification.Action(Resource.Drawable.badge, brateraCardViewBudgetsAction, pendingIntent);
				builder.AddAction(actionRequest);
				return builder.SetContentIntent(pendingIntent);
			}

			var defaultPendingIntent = PendingIntent.GetActivity(context, random.Next(0, 100), intent, PendingIntentFlags.OneShot.ToImmutable());
			return builder.SetContentIntent(defaultPendingIntent);
		}


		/// <summary>
		/// Builds and posts a local notification. The intent gets the id and category as extras,
		/// plus NewTask and MultipleTask, because it may start an activity from a non-activity
		/// context. The body contains no await, so the returned task is already complete when the
		/// method returns.
		/// </summary>
		public static async Task CreateNotification(this Context context, string message, Intent intent, string notificationTitle,
			string notificationCategory, Dictionary<string, string> localizedActionButtons)
		{
			// This one value, from 0 to 99, is used as the Notify id, the default pending intent's
			// request code and the dismiss receiver's key.
			int notificationId = random.Next(0, 100);

			intent.PutExtra("notificationId", notificationId);
			intent.PutExtra("category", notificationCategory);
			intent.AddFlags(ActivityFlags.MultipleTask | ActivityFlags.NewTask);

			// The sync extra is added only when the app is in the background with no current
			// activity and no view model; otherwise the intent does not carry it.
			var app = (BrateraApplication)context.ApplicationContext;
			bool shouldSyncApplication = app is not null && app.IsApplicationInTheBackground() &&
				BrateraApplication.GetCurrentActivity() is null && ViewModel.Current is null;
			if (shouldSyncApplication)
			{
				intent.PutExtra("NotificationNaviagtionSyncApplication", true);
			}

			// A null, empty or whitespace title is replaced by a fixed title.
			notificationTitle = !string.IsNullOrWhiteSpace(notificationTitle) ? notificationTitle : "Bratera";
			// BigTextStyle lets a long message expand past the single collapsed line shown by
			// SetContentText.
			var notifBuilder = new Notification.Builder(context)
				.SetContentTitle(notificationTitle)
				.SetContentText(message)
				.SetDefaults(NotificationDefaults.Sound)
				.SetStyle(new Notification.BigTextStyle().BigText(message))
				.SetSmallIcon(Resource.Drawable.badge);

			// Actions and tap intents must be attached before Build. Later changes to the builder
			// do not affect the built notification.
			notifBuilder = SetNotificationActions(context, intent, notifBuilder, notificationId, notificationCategory, localizedActionButtons, out var isPaymentNotification);
			// Notification channels exist from Android 8.0. On those versions a channel with this
			// id must already exist for the notification to be shown.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
				notifBuilder.SetChannelId("bratera_notifications");

			var notification = notifBuilder.Build();
			// This assignment replaces every flag set by Build and leaves only AutoCancel, so a
			// tap removes the notification.
			notification.Flags = NotificationFlags.AutoCancel;

			NotificationManager notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;

			PublishNotification(notificationId, isPaymentNotification, notification, notificationManager, intent);
		}

		/// <summary>
		/// Posts the notification first. Then, if a view model exists and the intent names a
		/// non-empty invoice GUID, a receipt still pending sync moves to in-progress. For payment
		/// notifications an analytics event is also logged with that invoice id. Receipts in other
		/// states, and invoices outside the payment flow, are left unchanged.
		/// </summary>
		private static void PublishNotification(int notificationId, bool isPaymentNotification, Notification notification, NotificationManager notificationManager, Intent intent)
		{
			// Publish the notification
			notificationManager.Notify(notificationId, notification);
			if (ViewModel.Current is not null && intent is not null && intent.HasExtra("invoiceId") && Guid.TryParse(intent.GetStringExtra("invoiceId"), out Guid result) && result != Guid.Empty)
			{
				if (result.IsInvoiceInPaymentOcr(out var paymentReceiptState) && paymentReceiptState == PaymentOcrReceiptState.SyncPending)
					ViewModel.Current.UpdateInvoicePaymentOcrState(result, PaymentOcrReceiptState.SyncInProgress);

				if (isPaymentNotification)
					ViewModel.Current.Device.AppCenterTrackEvent("SendingPaymentNotification", new Dictionary<string, string> { { "invoiceId", result.ToString() } });
			}
		}

		/// <summary>
		/// Must receive the same receiver that RegisterToRemoteNotice registered. Android throws
		/// when asked to unregister a receiver that was never registered.
		/// </summary>
		public static void UnRegisterFromRemoteNotice(this Activity activity, OrderedReceiver receiver)
		{
			activity.UnregisterReceiver(receiver);
		}

		/// <summary>
		/// Builds vehicle items unless company settings block personal vehicles. A null vehicle
		/// gets its buttons regardless of that setting. Each button type may add zero or one items.
		/// </summary>
		public static List<IMenuItem> ToVehicleMenu(this Vehicle vehicle, IMenu menu, bool isNewItem)
		{
			List<IMenuItem> menuItems = new List<IMenuItem>();

			if (vehicle is null || !SettingsHelpers.ShouldBlockAddPersonalVehicles(ViewModel.Current.User.CompanyConfigurationSettings))
			{
				foreach(VehicleButtonType buttonType in ViewModel.Current.GetVehicleButtonsFromViewType(vehicle, ViewModel.Current.HasWorkflowByVehicles(), isNewItem))
				{
					menuItems.AddRange(buttonType.ToVehicleMenuItem(menu));
				}
			}
			return menuItems;
		}

		/// <summary>
		/// Adds a save item for editable missions, then one item per button type chosen for the
		/// mission's menu type. The save item is added to the menu but not to the returned list.
		/// Null results for unlisted types are added to the list as they are.
		/// </summary>
		public static List<IMenuItem> ToMissionMenu(this Mission mission, IMenu menu)
		{
			var order = 0;
			List<IMenuItem> menuItems = new List<IMenuItem>();

			if (!mission.IsReadOnly)
			{
				IMenuItem saveMenuItem = menu.Add(0, Constants.itemIdAdd, order, ViewModel.Current.Localization.GetLocalizedString("appBar.list.save"));
				saveMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
				saveMenuItem.SetIcon(Resource.Drawable.save);
			}

			var menuType = ViewModel.Current.GetMissionMenuType(mission.ExtendedMission);
			var buttonTypes = ViewModel.Current.GetMissionButtonsFromViewType(menuType);
			foreach(var buttonType in buttonTypes)
			{
				menuItems.Add(buttonType.ToMissionMenuItem(menu, order));
			}
			return menuItems;
		}

		/// <summary>
		/// The view model chooses the button types from the invoice and the optional date. Each
		/// type can add several items, hence AddRange.
		/// </summary>
		public static List<IMenuItem> ToInvoiceMenu(this Invoice invoice, IMenu menu, DateTime? dateFrom = null)
		{
			List<IMenuItem> menuItems = new List<IMenuItem>();
			var menuType = ViewModel.Current.GetInvoiceMenuType(invoice, dateFrom);
			var buttonTypes = ViewModel.Current.GetInvoiceButtonsFromViewType(menuType);
			foreach(var buttonType in buttonTypes)
			{
				menuItems.AddRange(buttonType.ToInvoiceMenuItem(menu, invoice));
			}
			return menuItems;
		}

		/// <summary>
		/// Parses the tag's string form as an int. A tag whose text is not a number throws
		/// FormatException.
		/// </summary>
		public static int ConvertTagToInt(this Java.Lang.Object tag)
		{
			return Convert.ToInt32(tag.ToString());
		}

		/// <summary>
		/// Matching is exact and case-sensitive, so "Hotel", null, or any unlisted name falls
		/// through to the generic icon.
		/// </summary>
		public static int GetResourceFromCategoryIconName(this string iconeName)
		{
			switch(iconeName)
			{
				case "mileage":
					return Resource.Drawable.mileage;
				case "car":
					return Resource.Drawable.car;
				case "admin":
					return Resource.Drawable.admin;
				case "boat":
					return Resource.Drawable.boat;
				case "books":
					return Resource.Drawable.books;
				case "bus":
					return Resource.Drawable.bus;
				case "services":
					return Resource.Drawable.services;
				case "commodity":
					return Resource.Drawable.commodity;
				case "conference":
					return Resource.Drawable.conference;
				case "drugstore":
					return Resource.Drawable.drugstore;
				case "entertainment":
					return Resource.Drawable.entertainment;
				case "equipment":
					return Resource.Drawable.equipment;
				case "flight":
					return Resource.Drawable.flight;
				case "fuel":
					return Resource.Drawable.fuel;
				case "fueldiesel":
					return Resource.Drawable.fuelDiesel;
				case "fuelgpl":
					return Resource.Drawable.fuelGPL;
				case "furniture":
					return Resource.Drawable.furniture;
				case "gas":
					return Resource.Drawable.gas;
				case "perdiem":
					return Resource.Drawable.perdiem;
				case "gift":
					return Resource.Drawable.gift;
				case "groceries":
					return Resource.Drawable.groceries;
				case "hotel":
					return Resource.Drawable.hotel;
				case "insurance":
					return Resource.Drawable.insurance;
				case "magazine":
					return Resource.Drawable.magazine;
				case "metro":
					return Resource.Drawable.metro;
				case "net":
					return Resource.Drawable.net;
				case "parking":
					return Resource.Drawable.parking;
				case "phone":
					return Resource.Drawable.phone;
				case "post":
					return Resource.Drawable.post;
				case "power":
					return Resource.Drawable.power;
				case "printing":
					return Resource.Drawable.printing;
				case "rent":
					return Resource.Drawable.rent;
				case "rentalcar":
					return Resource.Drawable.rentalCar;
				case "restaurant":
					return Resource.Drawable.restaurant;
				case "stamp":
					return Resource.Drawable.stamp;
				case "supplies":
					return Resource.Drawable.supplies;
				case "taxi":
					return Resource.Drawable.taxi;
				case "toll":
					return Resource.Drawable.toll;
				case "train":
					return Resource.Drawable.train;
				case "water":
					return Resource.Drawable.water;
				default:
					return Resource.Drawable.misc;
			}
		}

		/// <summary>
		/// Delete and Save both map to the same delete swipe action. Any other type returns null.
		/// </summary>
		public static SwipeMenuItem ToInvoiceSwipeMenuItem(this InvoiceButtonType buttonType, Context context)
		{
			SwipeMenuItem deleteItem = null;

			if (buttonType == InvoiceButtonType.Delete || buttonType == InvoiceButtonType.Save)
			{
				deleteItem = new SwipeMenuItem(context, ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete"), Resource.Drawable.delete,
						new ColorDrawable(new Color(AndroidX.Core.Content.ContextCompat.GetColor(context, Resource.Color.delete))), "#FFFFFF");
			}
			return deleteItem;
		}

		/// <summary>
		/// One swipe item per button type, in the same order. Null items for unmapped types stay in
		/// the list.
		/// </summary>
		public static List<SwipeMenuItem> ToMissionSwipeMenuItems(this List<MissionButtonType> buttonTypes, Context context)
		{
			List<SwipeMenuItem> items = new List<SwipeMenuItem>();
			foreach(var button in buttonTypes)
			{
				items.Add(button.ToMissionSwipeMenuItem(context));
			}

			return items;
		}

		/// <summary>
		/// Same conversion for invoice types; null items for types other than Delete and Save are
		/// kept.
		/// </summary>
		public static List<SwipeMenuItem> ToInvoiceSwipeMenuItems(this List<InvoiceButtonType> buttonTypes, Context context)
		{
			List<SwipeMenuItem> items = new List<SwipeMenuItem>();
			foreach(var button in buttonTypes)
			{
				items.Add(button.ToInvoiceSwipeMenuItem(context));
			}

			return items;
		}

		/// <summary>
		/// Uses the swipe menu's view type to pick the mission buttons, then converts them.
		/// ViewModel.Current must be set.
		/// </summary>
		public static List<SwipeMenuItem> GetMissionSwipeMenu(this SwipeMenu menu, Context context)
		{
			var buttonTypes = ViewModel.Current.GetMissionButtonsFromViewType(menu.ViewType);
			return buttonTypes.ToMissionSwipeMenuItems(context);
		}

		public static List<SwipeMenuItem> GetInvoiceSwipeMenu(this SwipeMenu menu, Context context)
		{
			var buttonTypes = ViewModel.Current.GetInvoiceButtonsFromViewType(menu.ViewType);
			return buttonTypes.ToInvoiceSwipeMenuItems(context);
		}

		/// <summary>
		/// Picks the confirmation text by item type: a mission's message includes its invoice
		/// count, invoices and vehicles get fixed texts, and any other type shows an empty message.
		/// Deletion runs only when the user confirms. The context must be an Activity, because it
		/// is cast to one inside the callback, and actionAfterDelete runs right after DeleteItem
		/// returns.
		/// </summary>
		public static void DeleteItemWithConfirmation(this Context context, ABindableWithSyncStateAndReadOnly item, Action actionAfterDelete = null)
		{
			var agregateText = "";
			if (item is Mission)
			{
				var mission = item as Mission;
				agregateText = ViewModel.Current.Localization.GetLocalizedString("mission.form.deleteMessage", mission.ExtendedMission.InvoicesCount);
			}
			else if (item is Invoice)
			{
				agregateText = ViewModel.Current.Localization.GetLocalizedString("invoice.form.deleteMessage");
			}
			else if (item is Vehicle)
			{
				agregateText = ViewModel.Current.Localization.GetLocalizedString("vehicle.form.edit.disableBody");
			}

			ViewModel.Current.Device.ShowChoiceMessage("", agregateText, ViewModel.Current.Localization.GetLocalizedString("item.form.deleteYes"),
				ViewModel.Current.Localization.GetLocalizedString("item.form.deleteNo"), null, context, () =>
				{
					// RunOnUiThread is passed so DeleteItem can route its UI updates back to the
					// main thread.
					ViewModel.Current.DeleteItem(((Activity)context).RunOnUiThread, item, context);
					actionAfterDelete?.Invoke();
				});
		}

		/// <summary>
		/// Mileage invoices get their own placeholder; every other invoice gets the default one.
		/// </summary>
		public static int GetDefaultImageRes(this ExtendedInvoice invoice)
		{
			if (invoice.IsMileage)
			{
				return Resource.Drawable.placeholder_mileage;
			}

			return Resource.Drawable.placeholder_default;
		}

		public static void ShowToast(this Activity activity, string message, string title = "", ToastState state = ToastState.Success)
		{
			ViewModel.Current.Device.ShowToast(message, title, state, activity);
		}

		/// <summary>
		/// Copies the current window attributes first so that only the width changes, then sets the
		/// width to the display width in pixels. The dialog's window must already exist.
		/// </summary>
		public static void FitWhithScreenWidht(this Dialog dialog)
		{
			WindowManagerLayoutParams layoutParams = new WindowManagerLayoutParams();
			layoutParams.CopyFrom(dialog.Window.Attributes);
			layoutParams.Width = dialog.Context.Resources.DisplayMetrics.WidthPixels;
			dialog.Window.Attributes = layoutParams;
		}

		/// <summary>
		/// Treats each hint as a localization key and replaces it with the localized text. Empty
		/// hints are looked up too, whereas LocalizeEditTextsHint skips them.
		/// </summary>
		public static void LocalizeEditText(this ViewGroup viewGroup)
		{
			foreach(var editText in viewGroup.FindVisualChildren<EditText>())
			{
				editText.Hint = ViewModel.Current.Localization.GetLocalizedString(editText.Hint);
			}
		}

		/// <summary>
		/// Applies the asset font and the company theme to every descendant. EditText and Button
		/// both derive from TextView, so the TextView loop reaches them as well, and they receive
		/// the TextView theme on top of their own pass.
		/// </summary>
		public static void SetFontAndApplyTheme(this ViewGroup viewGroup, Context context)
		{
			// Writes back to the shared cache; GetFont returns the existing instance once one is
			// loaded.
			font = GetFont(context);
			CompanyTheme theme = ViewModel.Current.CompanyThemeHandler.CompanyTheme;
			foreach(var editText in viewGroup.FindVisualChildren<EditText>())
			{
				editText.SetTypeface(font, TypefaceStyle.Normal);
				editText.ApplyThemeOnEditText(context, theme);
			}

			foreach(var textView in viewGroup.FindVisualChildren<TextView>())
			{
				textView.SetTypeface(font, TypefaceStyle.Normal);
				textView.ApplyThemeOnTextView(context, theme);
			}

			foreach(Button button in viewGroup.FindVisualChildren<Button>())
			{
				TextView textView = button;
				textView.SetTypeface(font, TypefaceStyle.Normal);
				textView.ApplyThemeOnTextView(context, theme);
			}

			foreach(var checkBox in viewGroup.FindVisualChildren<CompoundButton>())
			{
				checkBox.ApplyThemeOnCompoundButton(context, theme);
			}

			// Themes the background drawable of every nested ViewGroup that has one. The root
			// group is not included, because the walk yields only descendants.
			foreach(var not in viewGroup.FindVisualChildren<ViewGroup>())
			{
				Drawable drawable = not.Background;
				if (drawable is null)
					continue;

				drawable.ApplyThemeOnDrawable(context, theme);
			}
		}

		/// <summary>
		/// When root is given, the inflater attaches the new layout to it and returns root, so it
		/// is root's background that gets themed. With no root, the inflated view's own background
		/// is themed.
		/// </summary>
		public static View InflateAndApplyTheme(this LayoutInflater inflater, int resource, Context context, ViewGroup root = null)
		{
			View view = inflater.Inflate(resource, root);
			Drawable drawable = view.Background;
			if (drawable is not null)
				drawable.ApplyThemeOnDrawable(context, ViewModel.Current.CompanyThemeHandler.CompanyTheme);

			return view ?? new View(context);
		}

		/// <summary>
		/// Treats each non-empty text as a localization key. Buttons and EditTexts are included,
		/// since both derive from TextView.
		/// </summary>
		public static void LocalizeTextViews(this ViewGroup viewGroup)
		{
			foreach(var textView in viewGroup.FindVisualChildren<TextView>())
			{
				if (textView is not null && !string.IsNullOrEmpty(textView.Text))
				{
					textView.Text = ViewModel.Current.Localization.GetLocalizedString(textView.Text);
				}
			}
		}

		/// <summary>
		/// Picks a GST or VAT label by invoice country and passes it as a format argument to each
		/// key. On the first pass the key is stored in TransitionName, so later calls for another
		/// country localize from the key rather than from text that was already translated. Only
		/// views whose exact runtime type name is TextView or EditText are changed, so subclasses
		/// such as buttons are skipped.
		/// </summary>
		public static void LocaliseVATViews(this ViewGroup viewGroup, string selectedInvoiceCountry)
		{
			string vatLabel = string.Empty;
			if (ViewModel.ShouldUseGSTAsVATLocalization(selectedInvoiceCountry))
			{
				vatLabel = ViewModel.Current.Localization.GetLocalizedString("company.mission.gstRate");
			}
			else
			{
				vatLabel = ViewModel.Current.Localization.GetLocalizedString("company.mission.vatRate");
			}

			foreach(var textView in viewGroup.FindVisualChildren<TextView>())
			{
				if (textView is not null && !string.IsNullOrEmpty(textView.Text) && textView.GetType().Name.Equals("TextView", StringComparison.OrdinalIgnoreCase))
				{
					if (textView.TransitionName.IsNullOrEmpty())
					{
						textView.TransitionName = textView.Text;
					}

					textView.Text = ViewModel.Current.Localization.GetLocalizedString(textView.TransitionName, vatLabel);
				}

				// EditTexts keep their hint key in TransitionName the same way, and their text is
				// left alone. A view named TextView never enters this branch, because of the
				// type-name check.
				if (textView is not null && !string.IsNullOrEmpty(textView.Hint) && textView.GetType().Name.Equals("EditText", StringComparison.OrdinalIgnoreCase))
				{
					if (textView.TransitionName.IsNullOrEmpty())
					{
						textView.TransitionName = textView.Hint;
					}

					textView.Hint = ViewModel.Current.Localization.GetLocalizedString(textView.TransitionName, vatLabel);
				}
			}
		}

		/// <summary>
		/// Works like LocalizeEditText but leaves null or empty hints unchanged.
		/// </summary>
		public static void LocalizeEditTextsHint(this ViewGroup viewGroup)
		{
			foreach(var editText in viewGroup.FindVisualChildren<EditText>())
			{
				if (editText is not null && !string.IsNullOrEmpty(editText.Hint))
				{
					editText.Hint = ViewModel.Current.Localization.GetLocalizedString(editText.Hint);
				}
			}
		}

		/// <summary>
		/// Sets the enabled state of all descendants first, then swaps the container's background
		/// to match read-only or editable.
		/// </summary>
		public static void EnableOrDisableOcrField(this ViewGroup viewGroup, bool isReadonly)
		{
			viewGroup.DisableElements(isReadonly);

			if (isReadonly)
				viewGroup.SetBackgroundResource(Resource.Drawable.field_ocr_disabled_background);
			else
				viewGroup.SetBackgroundResource(Resource.Drawable.field_ocr_enabled_background);
		}

		/// <summary>
		/// When not read-only, every descendant is enabled. When read-only, views whose exact type
		/// is ImageView or ExpandableTextView stay enabled and all others are disabled, including
		/// subclasses of ImageView. The root group's own state is not changed.
		/// </summary>
		public static void DisableElements(this ViewGroup viewGroup, bool isReadonly)
		{
			foreach(var view in viewGroup.FindVisualChildren<View>())
			{
				view.Enabled = view.GetType() == typeof(ImageView) || view.GetType() == typeof(ExpandableTextView) || !isReadonly;
			}
		}

		/// <summary>
		/// Lazily yields, depth-first in child order, every descendant of type T. A matching
		/// ViewGroup is yielded before its own children. A null group yields nothing. The child
		/// count is read once before the loop, so the tree should be changed only after enumeration
		/// ends.
		/// </summary>
		public static IEnumerable<T> FindVisualChildren<T>(this ViewGroup viewGroup) where T : View
		{
			if (viewGroup is null)
			{
				yield break;
			}

			int childrenCount = viewGroup.ChildCount;
			for(int i = 0; i < childrenCount; i++)
			{
				var child = viewGroup.GetChildAt(i);

				if (child is null)
				{
					continue;
				}

				if (child is T)
				{
					yield return child as T;
				}

				if (child is ViewGroup)
				{
					foreach(var nestedChild in (child as ViewGroup).FindVisualChildren<T>())
					{
						yield return nestedChild;
					}
				}
			}
		}

		/// <summary>
		/// Clears an EditText directly, or every EditText nested inside a container. Other views
		/// are left unchanged.
		/// </summary>
		public static void EmptyField(this View viewField)
		{
			EditText editText = viewField as EditText;
			if (editText is not null)
			{
				editText.Text = string.Empty;
				return;
			}

			ViewGroup containerView = viewField as ViewGroup;
			if (containerView is not null)
			{
				foreach(var et in FindEdiTextRecursively(containerView))
				{
					et.Text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Collects EditTexts depth-first into a list that is built eagerly, unlike the lazy
		/// FindVisualChildren. A null parent gives an empty list.
		/// </summary>
		public static List<EditText> FindEdiTextRecursively(ViewGroup parentViewGroup)
		{
			List<EditText> result = new List<EditText>();
			if (parentViewGroup is null)
			{
				return result;
			}

			for(int i = 0; i < parentViewGroup.ChildCount; i++)
			{
				View child = parentViewGroup.GetChildAt(i);

				if (child is null)
				{
					continue;
				}

				EditText editeText = child as EditText;
				ViewGroup viewGroup = child as ViewGroup;

				if (editeText is not null)
				{
					result.Add(editeText);
				}
				else if (viewGroup is not null)
				{
					result.AddRange(FindEdiTextRecursively(viewGroup));
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the index of the item whose Id equals id, when the adapter is a
		/// CustomAdapterSpinner of T. A null spinner, another adapter type, or no match all return
		/// 0, the same value as a match on the first item.
		/// </summary>
		public static int GetSpinnerItemPositionForSpinnerWithObj<T>(this Spinner spinner, Guid id) where T : ABindableWithSyncState
		{
			if (spinner is not null)
			{
				var adapter = spinner.Adapter as CustomAdapterSpinner<T>;
				if (adapter is not null)
				{
					for(int i = 0; i < adapter.Count; i++)
					{
						T item = adapter[i];
						if (item is not null && item.Id == id)
							return i;
					}
				}
			}

			return 0;
		}


		/// <summary>
		/// Both branches create a new config; only grey-label contexts set the themable style id,
		/// so other contexts use the library's default alert style. Returns the handle from the
		/// library's Alert call.
		/// </summary>
		public static IDisposable DisplayAlertDialog(string title = null, string okText = null, string message = null, Action onAction = null)
		{
			AlertConfig alertConfig;
			if (!ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext)
			{
				alertConfig = new AlertConfig();
			}
			else
			{
				alertConfig = new AlertConfig();
				alertConfig.AndroidStyleId = Resource.Style.GreyLabelThemableAlertDialog;
			}

			alertConfig.Title = title;
			alertConfig.OkText = okText;
			alertConfig.Message = message;
			alertConfig.OnAction = onAction;
			return Acr.UserDialogs.UserDialogs.Instance.Alert(alertConfig);
		}

		/// <summary>
		/// Uses the same styling rule as DisplayAlertDialog. The library calls onAction with true
		/// when OK is pressed and false when cancel is pressed.
		/// </summary>
		public static IDisposable DisplayConfirmDialog(string title = null, string okText = null, string message = null, string cancelText = null, Action<bool> onAction = null)
		{
			ConfirmConfig confirmConfig;
			if (!ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext)
			{
				confirmConfig = new ConfirmConfig();
			}
			else
			{
				confirmConfig = new ConfirmConfig();
				confirmConfig.AndroidStyleId = Resource.Style.GreyLabelThemableAlertDialog;
			}

			confirmConfig.Title = title;
			confirmConfig.OkText = okText;
			confirmConfig.Message = message;
			confirmConfig.OnAction = onAction;
			confirmConfig.CancelText = cancelText;
			return Acr.UserDialogs.UserDialogs.Instance.Confirm(confirmConfig);
		}

		/// <summary>
		/// Returns the object as a View only when it is a spinner, a text view (EditText and Button
		/// included) or a radio group; anything else gives null.
		/// </summary>
		public static View GetTypeFromJavaObject(IDisposable javaObject)
		{
			View type = null;
			if (javaObject is Spinner)
			{
				type = javaObject as Spinner;
			}
			else if (javaObject is TextView)
			{
				type = javaObject as TextView;
			}
			else if (javaObject is RadioGroup)
			{
				type = javaObject as RadioGroup;
			}
			return type;
		}

		/// <summary>
		/// NestedScrollingEnabled exists from API 21 (Lollipop); on older versions this call does
		/// nothing.
		/// </summary>
		public static void SetNestedScrollingEnabled(this RecyclerView recyclerView, bool state)
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
				recyclerView.NestedScrollingEnabled = state;
		}

		/// <summary>
		/// Finds the field's label by the shared tag string resource. Mandatory appends " *" with
		/// the star in red, unless the label already ends that way; Optional strips the suffix.
		/// Because of the suffix check, repeated calls do not stack stars: "Amount" becomes "Amount
		/// *" once and returns to "Amount". Views that are not groups, and labels with blank text,
		/// are left alone.
		/// </summary>
		public static void SetMandatoryIndicatorIfNeeded(this FieldStateEnum fieldState, View viewField)
		{
			if (viewField is ViewGroup)
			{
				var viewLabel = (viewField?.FindViewWithTag(viewField.Context.Resources.GetString(Resource.String.labelFieldsTag)) as TextView);
				if (!string.IsNullOrWhiteSpace(viewLabel?.Text))
				{
					if (fieldState == FieldStateEnum.Mandatory && !viewLabel.Text.EndsWith(" *"))
					{
						viewLabel.Text += " *";
						// The color span covers only the last character, the star. For "Amount *"
						// (length 8) that is index 7 to 8.
						var spanishText = new Android.Text.SpannableStringBuilder(viewLabel.Text);
						spanishText.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Red),
							 viewLabel.Text.Length - 1, viewLabel.Text.Length, SpanTypes.ExclusiveExclusive);
						viewLabel.SetText(spanishText, TextView.BufferType.Spannable);

					}
					else if (fieldState == FieldStateEnum.Optional && viewLabel.Text.EndsWith(" *"))
					{
						// The text is assigned as a plain string, so the red span goes away along
						// with the suffix.
						viewLabel.Text = viewLabel.Text.Substring(0, viewLabel.Text.Length - " *".Length);
					}
				}
			}
		}

		public static void SetMandatoryIndicator(this View viewField)
		{
			SetMandatoryIndicatorIfNeeded(FieldStateEnum.Mandatory, viewField);
		}

		/// <summary>
		/// A wrapper whose Java handle is zero no longer has a live Java peer, so it counts as
		/// disposed just like a null reference.
		/// </summary>
		public static bool IsNullOrDisposed(this Java.Lang.Object javaObject)
		{
			return javaObject == null || javaObject.Handle == IntPtr.Zero;
		}

		/// <summary>
		/// The immutable flag exists from API 23, so it is added only there. From Android 12 every
		/// pending intent must state its mutability, which is why all pending intents in this class
		/// go through here.
		/// </summary>
		public static PendingIntentFlags ToImmutable(this PendingIntentFlags pendingIntentFlag)
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
			{
				return pendingIntentFlag | PendingIntentFlags.Immutable;
			}
			return pendingIntentFlag;
		}

		/// <summary>
		/// Inserts the field only if it has no parent yet. Its tag becomes
		/// "defaultPosition;position". The largest existing tag value not above position picks the
		/// view the field follows. If that view is not a direct child of the main layout, the field
		/// goes into that view's own parent instead. Any exception is reported and swallowed.
		/// </summary>
		public static void InserFieldAtPosition(this IView fieldToInsert, int position, int defaulPosition, int defaultIndexPosition, NewItemContext<IView, IUIContext> context)
		{
			if (fieldToInsert is not null && fieldToInsert.Parent is null)
			{
				int? positionPlusOne = default(int?);
				IViewGroup mainLayout = context.UIContext.MainLayout;

				var isMileage = context.SelectedCategory is not null && context.SelectedCategory.IsMileage();

				try
				{
					fieldToInsert.Tag = string.Concat(defaulPosition, ";", position);
					// Example: with tags 10, 20 and 40 and position 30, valTag is 20. If the view
					// tagged 20 sits at index 5, the field is inserted at 6.
					var valTag = context.UIContext.CurrentViewModel.GetAllTagsInView(context.UIContext.MainLayout, false).Where(p => p <= position).OrderBy(p => p).LastOrDefault();

					if (valTag > 0)
					{
						var fieldTag = valTag.ToString(CultureInfo.InvariantCulture);
						IView child = mainLayout.FindViewWithTagRecursively(fieldTag)?.FirstOrDefault();
						positionPlusOne = mainLayout.IndexOfChild(child);
						// IndexOfChild returns -1 for a view that is not a direct child, so in
						// that case the index is looked up in the view's actual parent, which
						// becomes the layout to insert into.
						if (positionPlusOne.GetValueOrDefault() < default(int) && positionPlusOne.HasValue && child?.Parent is IViewGroup customGroup)
						{
							positionPlusOne = customGroup.IndexOfChild(child);
							mainLayout = customGroup;
						}
					}

					// An index of 0 counts the same as "not found", so a match on the first child
					// inserts after defaultIndexPosition instead.
					mainLayout.AddView(fieldToInsert, (positionPlusOne.HasValue && positionPlusOne.Value > 0 ? positionPlusOne.Value : defaultIndexPosition) + 1);
				}
				catch(Exception ex)
				{
					// The report carries the field tag and whether the form is not a mileage form.
					// The exception is not rethrown.
					context.UIContext.CurrentViewModel.Device.AppCenterReportException(ex, new Dictionary<string, string>
					{
						{ "Field", fieldToInsert?.Tag != null ? fieldToInsert.Tag.ToString() : "Null" },
						{ "InvoiceForm", (!isMileage).ToString() }
					}, false);
				}
			}
		}

		/// <summary>
		/// Removes the view from the main layout without triggering a relayout, detaches it through
		/// RemoveFromParent, then asks the main layout for one layout and redraw pass.
		/// </summary>
		public static void RemoveViewByTag(this NewItemContext<IView, IUIContext> context, IView view)
		{
			if (view != null)
			{
				context.UIContext.MainLayout.RemoveViewInLayout(view);
				view.RemoveFromParent();
				context.UIContext.MainLayout.RequestLayout();
				context.UIContext.MainLayout.Invalidate();
			}
		}

		/// <summary>
		/// Showing a window over a finishing activity can fail with a bad window token. Each
		/// ShowSafe overload therefore skips the call when the activity is null or finishing, and
		/// nothing is shown or queued in that case.
		/// </summary>
		public static void ShowSafe(this Dialog dialog, Activity activity)
		{
			if (activity != null && !activity.IsFinishing)
			{
				dialog.Show();
			}
		}

		public static void ShowSafe(this AlertDialog.Builder alertDialog, Activity activity)
		{
			if (activity != null && !activity.IsFinishing)
			{
				alertDialog.Show();
			}
		}

		public static void ShowSafe(this Toast toast, Activity activity)
		{
			if (activity != null && !activity.IsFinishing)
			{
				toast.Show();
			}
		}

		/// <summary>
		/// Calls Show through the Dialog base type, under the same finishing-activity guard.
		/// </summary>
		public static void ShowSafe(this ProgressDialog dialog, Activity activity)
		{
			if (activity != null && !activity.IsFinishing)
			{
				((Dialog)dialog).Show();
			}
		}

		public static void ShowSafe(this ActionBar actionBar, Activity activity)
		{
			if (activity != null && !activity.IsFinishing)
			{
				actionBar.Show();
			}
		}
	}
}
