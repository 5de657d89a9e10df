/*
 * Turns the shared navigation contract into Android activity launches: each call builds an Intent
 * aimed at one activity and starts it from the activity that BrateraApplication reports as
 * current, or from a caller-supplied context. NavigateTo is the central dispatcher: it switches on
 * a page key, reads its untyped data argument by runtime type checks, and either fills intent
 * extras inline or hands off to the helper methods further down. Objects cross into the new
 * activity only as primitives, Guid strings or serialized strings. A few methods take part in the
 * contract but do nothing on this platform.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using QuadeVo;
using com.quadeVo.Fragments;
using com.quadevo;
using com.quadevo.bratera;
using com.quadevo.bratera.Activities.Forms;
using com.quadevo.bratera.Activities.Forms.Payment;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using XamlForms;
using XamlForms.Models;
using XamlForms.Selector;
using Task = System.Threading.Tasks.Task;
using OneClickSignup = com.quadevo.bratera.OneClickSignup;

namespace com.quadeVo
{
	/// <summary>
	/// Implements IBrateraNavigation on Android by starting one activity per page key, using the
	/// current activity as the launching context. Values travel as intent extras, so objects are
	/// turned into strings, bools or ints before being put in.
	/// </summary>
	public class AndroidNavigationService : IBrateraNavigation
	{
		/// <summary>
		/// Dispatches on the page key; data may be null or of several types per page, and any value
		/// of an unexpected type is silently ignored, leaving that page's extras at their defaults.
		/// </summary>
		public void NavigateTo(string page, object data = null)
		{
			switch (page)
			{
				case BrateraPages.ResetPasswordNotAllowed:
					NavigateToResetPasswordNotAllowedActivity(data);
                    break;
                case BrateraPages.ResetPassword:
                    NavigateToResetPasswordActivity(data);
                    break;
                case BrateraPages.GoToAccessDelegatePage:
                case BrateraPages.Main:
					Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(SlidingMenuActivity));
					// NewTask with ClearTask empties the back stack, so the main screen becomes
					// the only activity and back cannot return to login.
					intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
					// Only a boxed bool sets the loading-screen extra; any other data starts the
					// main screen without it.
					if (data is bool)
					{
						bool shouldForceDisplayLoadingScreen = (bool)data;
						intent.PutExtra("ShouldForceDisplayLoadingScreen", shouldForceDisplayLoadingScreen);
					}
					BrateraApplication.GetCurrentActivity().StartActivity(intent);
					break;
				case BrateraPages.Login:
					// Each of these four values keeps its default unless data has the matching
					// type, so at most one source fills them.
					string userTokenFromDeeplink = null;
					bool isErrorFromSocial = false;
					bool iscannotUseApp = false;
					string userMessage = null;
					// A string is treated as the deep-link user token; for example, passing a
					// token string leaves isErrorFromSocial and cannotUseApp false and userMessage
					// null.
					if (data is string)
					{ 
						userTokenFromDeeplink = data as string;
					}
					var socialAuthResponse = data as UISocialAuth;
					if (socialAuthResponse != null)
					{
						isErrorFromSocial = socialAuthResponse.IsError;
						userMessage = socialAuthResponse.UserMessage;
					}
					// A bool here means the user cannot use the app, as opposed to the bool passed
					// for the main page.
					if (data is bool)
					{
                        iscannotUseApp = (bool)data;
                    }


                    Intent loginIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(LoginActivity));
					loginIntent.PutExtra("isErrorFromSocial", isErrorFromSocial);
					loginIntent.PutExtra("userMessage", userMessage);
					loginIntent.PutExtra("cannotUseApp", iscannotUseApp);
					loginIntent.PutExtra("UserTokenFromDeeplink", userTokenFromDeeplink);
					loginIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
					BrateraApplication.GetCurrentActivity().StartActivity(loginIntent);
					break;
				case BrateraPages.ForgetPassword:
					Intent forgetPasswordIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(ForgetPasswordActivity));
					forgetPasswordIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
					BrateraApplication.GetCurrentActivity().StartActivity(forgetPasswordIntent);
					break;
				case BrateraPages.FormOneClickSignup1:
					string emailFromSocial = null;
					string tokenFromSocial = null;
					// Provider defaults to -1 when no social response is passed, so the signup
					// activity can tell a plain signup from a social one.
					var provider = -1;
					var isPrivateEmailFromSocial = false;
					string firstName = null;
					string lastName = null;
					if (data is UISocialAuth)
					{
						var oneUISocialAuth = data as UISocialAuth;
						emailFromSocial = oneUISocialAuth.Email;
						tokenFromSocial = oneUISocialAuth.Token;
						// The provider enum travels as its int value, since extras carry
						// primitives.
						provider = (int)oneUISocialAuth.Provider;
						isPrivateEmailFromSocial = oneUISocialAuth.IsPrivateEmail;
						firstName = oneUISocialAuth.FirstName;
						lastName = oneUISocialAuth.LastName;
					}
					Intent oneClickSignupIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(OneClickSignup.OneClickSignupActivity));
					oneClickSignupIntent.PutExtra("emailFromSocial", emailFromSocial);
					oneClickSignupIntent.PutExtra("tokenFromSocial", tokenFromSocial);
					oneClickSignupIntent.PutExtra("providerFromSocial", provider);
					oneClickSignupIntent.PutExtra("isPrivateEmailFromSocial", isPrivateEmailFromSocial);
					oneClickSignupIntent.PutExtra("lastName", lastName);
					oneClickSignupIntent.PutExtra("firstName", firstName);
					BrateraApplication.GetCurrentActivity().StartActivity(oneClickSignupIntent);
					break;
				case BrateraPages.FormOneClickSignup2:
					Intent oneClickSignup2Intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(OneClickSignup.OneClickSignupActivity2));
					BrateraApplication.GetCurrentActivity().StartActivity(oneClickSignup2Intent);
					break;
				case BrateraPages.OneClickSignupPage3:
					Intent oneClickSignup3Intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(OneClickSignup.OneClickSignupActivity3));
					BrateraApplication.GetCurrentActivity().StartActivity(oneClickSignup3Intent);
					break;
				case BrateraPages.FormBotValidationSignup:
					Intent botValidationSignupIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(OneClickSignup.BotValidationSignupActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(botValidationSignupIntent);
					break;
				case BrateraPages.TosPage:
					Intent tosIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(OneClickSignup.TosActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(tosIntent);
					break;
				case BrateraPages.BrokenRulesListPage:
					Intent brokenRulesListIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(BrokenRulesListActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(brokenRulesListIntent);
					break;
				case BrateraPages.MissionInvoicesCarouselPage:
					Intent validateMissionIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(ValidateMissionActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(validateMissionIntent);
					break;
				case BrateraPages.CompanyMissionPage:
					Guid? missionId = null;
					// -1 marks no tab chosen; data is either a mission Guid or a tab index, never
					// both.
					int keySelectedTabIndex = -1;
					if (data != null)
					{
						if (data is Guid)
						{
							missionId = data as Guid?;
						}
						else if (data is int)
						{
							keySelectedTabIndex = (int)data;
						}
					}
					Intent companyMissionsIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(CompanyMissionsActivity));
					// A missing mission id is put in as a null string rather than left out.
					companyMissionsIntent.PutExtra("MISSION_ID", missionId?.ToString());
					companyMissionsIntent.PutExtra("KeySelectedTabIndex", keySelectedTabIndex);
					BrateraApplication.GetCurrentActivity().StartActivity(companyMissionsIntent);
					break;
				case BrateraPages.CompaniesListPage:
					Intent swapAccountIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(SwapAccountActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(swapAccountIntent);
					break;
				case BrateraPages.BrateraCardsPage:
					Intent brateraCardIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(BrateraCardActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(brateraCardIntent);
					break;

				case BrateraPages.WelcomePageCarousel:
					Intent welcomeCarouselIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(WelcomeCarouselActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(welcomeCarouselIntent);
					break;
				case BrateraPages.ProjectSelector:
					DateTime? missionOrderStartDate = null;
					// Data comes in three shapes: a parameter dictionary, a value convertible to a
					// date, or null.
					string missionOrderPageHashCode = string.Empty;
					Intent projectSelectorIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(ProjectSelectorActivity));
					if (data is Dictionary<string, object>)
					{
						Dictionary<string, object> parameters = data as Dictionary<string, object>;
						missionOrderStartDate = parameters.GetValueByKey("MissionOrderStartDate") as DateTime?;
						// The format writes T and Z as literal characters and does not convert the
						// date to UTC first.
						missionOrderPageHashCode = parameters.GetValueByKey("MissionOrderPageHashCode")?.ToString(); 
						projectSelectorIntent.PutExtra("ExpirationDate", missionOrderStartDate?.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) ?? string.Empty);
						projectSelectorIntent.PutExtra("MissionOrderPageHashCode", missionOrderPageHashCode);
					}
					else if (data != null)
					{
						// Convert.ToDateTime throws if data cannot be read as a date, so a wrongly
						// typed value ends navigation with an exception.
						missionOrderStartDate = Convert.ToDateTime(data, CultureInfo.InvariantCulture);
						if (missionOrderStartDate != null || !NoteDeFraisPortable.Model.ViewModel.Current.IsVirtualCardContext)
						{
							projectSelectorIntent.PutExtra("ExpirationDate", missionOrderStartDate?.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) ?? string.Empty);
						}
					}
					else
					{
						// With no data, an empty CompanyAutoCompleteId extra is put in;
						// ShowAutoCompleteCompaniesSelectorPage relies on this path by calling
						// NavigateTo with no data.
						projectSelectorIntent.PutExtra("CompanyAutoCompleteId", string.Empty);
					}

					BrateraApplication.GetCurrentActivity().StartActivity(projectSelectorIntent);
					break;
				case BrateraPages.AddVirtualCardPage:
					Guid? virtualCardId = null;
					// The exact type check means only a boxed Guid sets the card id; anything else
					// opens the page for a new card.
					if (data != null && data.GetType() == typeof(Guid))
					{
						virtualCardId = data as Guid?;
					}
					Intent addVirtualCardIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(AddVirtualCardActivity));
					addVirtualCardIntent.PutExtra("VirtualCardId", virtualCardId?.ToString());
					addVirtualCardIntent.PutExtra("AddBudgetSource", AddBudgetSourceEnum.FromVirtualCardsListView.ToString());
					BrateraApplication.GetCurrentActivity().StartActivity(addVirtualCardIntent);
					break;
				case BrateraPages.VirtualCardsPage:
					Intent virtualCardsIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(VirtualCardsActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(virtualCardsIntent);
					break;
				case BrateraPages.NotificationMessagesXamlForm:
					Intent notificationMessagesIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(NotificationMessagesActivity));
					List<NotificationMessage> notifMessages = data as List<NotificationMessage>;
					// The list is serialized only when it has items; otherwise the activity starts
					// with no notificationmessages extra.
					if (!notifMessages.IsNullOrEmpty())
					{
						notificationMessagesIntent.PutExtra("notificationmessages", SerializationHelpers.ToSerializedString(notifMessages));
					}
					BrateraApplication.GetCurrentActivity().StartActivity(notificationMessagesIntent);
					break;

				case BrateraPages.FormatSelector:
					Guid? exportMissionId = null;
					if (data != null && data.GetType().Equals(typeof(Guid)))
					{
						exportMissionId = data as Guid?;
					}

					Activity currentActivity = BrateraApplication.GetCurrentActivity();
					Intent formatSelectorIntent = new Intent(currentActivity, typeof(FormatSelectorActivity));
					formatSelectorIntent.PutExtra("MISSION_ID", exportMissionId?.ToString());
					// Started for a result with the ExportMission request code, so the result
					// comes back to the current activity's OnActivityResult rather than being
					// lost.
					currentActivity.StartActivityForResult(formatSelectorIntent, (int)ExportActivityRequestCode.ExportMission);
					break;
				case BrateraPages.MissionOrdersListPage:
					Intent missionsOrderListIntent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(MissionsOrderListActivity));
					BrateraApplication.GetCurrentActivity().StartActivity(missionsOrderListIntent);
					break;
				case BrateraPages.MissionOrderPage:
					NavigateToMissionOrder(data);
					break;
				case BrateraPages.BookingsListPage:
					NavigateToBookingsListPage(data);
					break;
				case BrateraPages.MileageAutoComplete:
					// Anything other than a boxed bool, including null, becomes false.
					var isForODMDeparture = (data as bool?).GetValueOrDefault();
					GoToMileageAutoComplete(isForODMDeparture);
					break;
				case BrateraPages.InvoicesProblems:
					NavigateToInvoicesProblemsActivity(data);
					break;
				case BrateraPages.CardTransactionNotificationToAddInvoice:
					Activity templateActivity = BrateraApplication.GetCurrentActivity();
					// Data must be a Tuple whose Item1 is the sync flag and whose Item2 is the
					// invoice id; any other shape ends navigation without doing anything.
					var navigationInfo = data as Tuple<bool, Guid?>;
					if (navigationInfo is null)
					{
						break;
					}

					// A null Item2 turns into an empty string, which TryParse rejects, so
					// navigation stops instead of opening an invoice with an empty id.
					if (!Guid.TryParse(navigationInfo.Item2.ToString(), out Guid invoiceId))
					{
						break;
					}
					Intent addInvoiceIntent = new Intent(templateActivity, typeof(AddInvoiceActivity));
					addInvoiceIntent.PutExtra("Guid", invoiceId.ToString());
					addInvoiceIntent.PutExtra("NotificationNaviagtionInvoiceFromCardTransaction", true);
					addInvoiceIntent.PutExtra("NotificationNaviagtionSyncApplication", navigationInfo.Item1);
					// ReorderToFront brings an existing AddInvoiceActivity instance forward
					// instead of stacking a second one.
					addInvoiceIntent.AddFlags(ActivityFlags.ReorderToFront);
					templateActivity.StartActivity(addInvoiceIntent);

					break;
				default:
					// Any page key with no case fails loudly so a missing mapping is caught at
					// once.
					throw new Exception($"Unknown page '{page}'");
			}

		}

		/// <summary>
		/// Does nothing when there is no current activity, and any exception from the back press is
		/// reported instead of propagated to the caller.
		/// </summary>
		public void GoBack()
		{
			var activity = BrateraApplication.GetCurrentActivity();
			try
			{
				if (activity != null)
				{
					activity.OnBackPressed();
				}
			}
			catch (Exception exc)
			{
				ViewModel.AppCenterReportException(exc);
			}
		}

		/// <summary>
		/// Always opens the picker in car horsepower mode and not for per diem, with empty address
		/// and location; only the departure flag varies.
		/// </summary>
		public void GoToMileageAutoComplete(bool isForODMDeparture)
		{
            Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(MileageAutoCompleteActivity));
            intent.PutExtra("AddressAutoComplete", string.Empty);
            intent.PutExtra("LocationAutoComplete", string.Empty);
            intent.PutExtra("IsForPerdiem", false);
            intent.PutExtra("IsForODMDeparture", isForODMDeparture);
            intent.PutExtra("VehicleType", VehicleType.CarHorsePower.ToString());
            BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		/// <summary>
		/// Backs out only when the argument is a CoWorkerListActivity; any other object is ignored.
		/// </summary>
		public void GoBackFromContactList(object activity)
		{
			var template = activity as CoWorkerListActivity;
			if (template != null)
			{
				template.OnBackPressed();
			}
		}

		/// <summary>
		/// Backs out only when the argument is a TransactionListActivity; any other object is
		/// ignored.
		/// </summary>
		public void GoBackFromTransactionList(object activity)
		{
			var template = activity as TransactionListActivity;
			if (template != null)
			{
				template.OnBackPressed();
			}
		}

		/// <summary>
		/// Navigates to attached files
		/// </summary>
		/// <param name="item">The object (ABindableWithSyncState)</param>
		/// <param name="isNewItem">true if the navigation is for a new item (that is why for the moment, we should not pass a real object)</param>
		/// <param name="objectType">The object type name of the item</param>
		/// <param name="newObjectId">The id of a new item</param>
		public void NavigateToAttachedFiles(ABindableWithSyncStateAndReadOnly item, bool isNewItem, string objectType, Guid? newObjectId = null, object activity = null)
		{
			// Needs either an existing item or a new id; with neither, the method does nothing.
			if (item != null || newObjectId.HasValue)
			{
				var template = (activity ?? BrateraApplication.GetCurrentActivity()) as Activity;

				// The offline check applies only to existing items, so new items can open their
				// attachments without a network.
				if (!isNewItem && !ViewModel.Current.Device.GetIsNetworkConnectionAvailable(this))
				{
					ViewModel.Current.Device.ShowMessage(
						ViewModel.Current.Localization.GetLocalizedString("error"),
						ViewModel.Current.Localization.GetLocalizedString("attachedfile.add.offline.addAttachedFile"),
						this, null);

					return;
				}
				// Navigation needs both storage and camera permission; if either is missing,
				// permissions are requested and the method returns without navigating, so the
				// caller must trigger it again once permission is granted.
				if (CustomCamera.ImageCropper.Util.IsStoragePermissionGranted(template) &&
					CustomCamera.ImageCropper.Util.IsCameraPermissionGranted(template))
				{
					// An explicit new id wins over the item's own id.
					newObjectId = newObjectId ?? item.Id;
					
					Android.Content.Intent intent = new Intent(template, typeof(AttachedFilesActivity));
					// Missions are never opened read-only; for other types read-only follows the
					// item, and a null item counts as editable.
					if (objectType == "NoteDeFraisPortable.Model.Mission") 
                    {
						intent.PutExtra("AttachedFileObjectIsReadOnly", false);
					}
					else 
					{
						intent.PutExtra("AttachedFileObjectIsReadOnly", item != null && item.IsReadOnly);
					}
					intent.PutExtra("AttachedfileObjectType", objectType);
					// Format D writes the Guid as 32 hex digits in hyphenated groups, without
					// braces.
					intent.PutExtra("AttachedFileObjectId", newObjectId.Value.ToString("D"));
					intent.PutExtra("KeyAttachedFileObjectIsNewItem", isNewItem);
					BrateraApplication.GetCurrentActivity().StartActivity(intent);
				}
				else
				{
					CustomCamera.ImageCropper.Util.RequestCameraAndStoragePermission(template);
				}
			}
		}

		/// <summary>
		/// Navigates to a link using an external browser
		/// </summary>
		/// <param name="uri"></param>
		public void NavigateToBrowser(Uri uri, bool isAppLinksUri = false)
		{
			// Runs on the UI thread, since starting activities and showing alerts must happen
			// there.
			Device.BeginInvokeOnMainThread(() =>
			{
				var template = BrateraApplication.GetCurrentActivity();
                Intent intent;
				if (isAppLinksUri)
				{
					// The selector intent makes Android choose the handler from the app-links host
					// intent, while the outer intent carries the real uri to that handler.
					var appLinkIntent = new Intent(Intent.ActionView);
                    appLinkIntent.AddCategory(Intent.CategoryBrowsable);
                    appLinkIntent.SetData(Android.Net.Uri.Parse(Constants.ElrivioAppLinksHost));
                    intent = new Intent(Intent.ActionView);
                    intent.AddCategory(Intent.CategoryBrowsable);
                    intent.SetData(Android.Net.Uri.Parse(uri.AbsoluteUri));
                    intent.Selector = appLinkIntent;
				}
				else {
					var android_uri = Android.Net.Uri.Parse(uri.ToString());
					intent = new Intent(Intent.ActionView, android_uri);
				}

				// When no installed app can handle the intent, an alert is shown instead of
				// starting it.
				if (intent.ResolveActivity(BrateraApplication.GetCurrentActivity().PackageManager) != null)
				{
					template.StartActivity(intent);
					
				}
				else
				{
					ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("browser.alert"));
				}
			});
		}

		public void NavigateToHtmlWebView(string htmlSource, string pageTitle)
		{
			// Other clients get no page at all; the call returns silently.
			if (ViewModel.Current.IsElrivioClient())
			{
				Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(HtmlWebViewActivity));
				intent.PutExtra("HtmlSource", htmlSource);
				intent.PutExtra("PageTitle", pageTitle);
				BrateraApplication.GetCurrentActivity().StartActivity(intent);
			}
		}

		public void NavigateToResetPasswordNotAllowedActivity(object data)
		{
			// Defaults to true; a string that does not parse as a bool, or data that is not a
			// string, also gives true, so only the text false yields false.
			bool isNotAllowed = true;
			if (data != null)
			{
				if (!bool.TryParse(data as string, out isNotAllowed))
				{
					isNotAllowed = true;
				}

			}
			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(ResetPasswordNotAllowedActivity));
			intent.PutExtra("isNotAllowed", isNotAllowed);
			BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		public void NavigateToResetPasswordActivity(object data)
        {
            Dictionary<string, string> parameters = null;
            string updateInputStr = null;
            string expirationDateInTicksStr = null;
            string invitationKey = null;
            
			var isPasswordExpiredContext = false;
            var isTemporaryLoginContext = false;

            var setLightSession = false;

			// Without a Dictionary<string, string> every extra keeps its null or false default.
			if (data != null)
            {
                parameters = data as Dictionary<string, string>;
            }

			if (parameters != null)
            {
                XamlForms.ResetPasswordHelpers.GetDataForResetPassword(parameters,
                    out updateInputStr,
                    out expirationDateInTicksStr,
                    out invitationKey,
                    out isPasswordExpiredContext,
                    out isTemporaryLoginContext,
					out setLightSession);
            }

			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(ResetPasswordActivity));
            intent.PutExtra("updateInputStr", updateInputStr);
            // The invitation key is passed under the validationCode extra name.
            intent.PutExtra("validationCode", invitationKey);
            intent.PutExtra("isPasswordExpiredContext", isPasswordExpiredContext);
            intent.PutExtra("isTemporaryLoginContext", isTemporaryLoginContext);
            intent.PutExtra("expirationDateInTicksStr", expirationDateInTicksStr);
            intent.PutExtra("setLightSession", setLightSession);

            BrateraApplication.GetCurrentActivity().StartActivity(intent);
        }

		/// <summary>
		/// Navigates to an invoice page
		/// </summary>
		/// <param name="id">The invoice Id</param>
		public void NavigateToInvoice(Guid id, object context = null)
		{
			// Unlike the other helpers, these invoice and mission methods do not fall back to the
			// current activity and need an explicit context.
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			var thisContext = context as Context;
			var intent = new Intent(thisContext, typeof(AddInvoiceActivity));

			intent.PutExtra("Guid", id.ToString());
			thisContext.StartActivity(intent);
		}
		/// <summary>
		/// Navigates to the invoice signature infomation page
		/// </summary>
		/// <param name="id">The invoice Id</param>
		public void NavigateToSignatureInfoPage(Guid id, string signatureInfo, bool isLegallyArchived, bool isAttachedFile, object context = null)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			var thisContext = context as Context;
			var intent = new Intent(thisContext, typeof(DocumentInformationsActivity));
			intent.PutExtra("KeyInvoiceId", id.ToString());
			intent.PutExtra("KeySignatureInfos", signatureInfo);
			intent.PutExtra("IsLegallyArchived", isLegallyArchived);
			intent.PutExtra("IsAnAttachedFile", isAttachedFile);

			thisContext.StartActivity(intent);
		}

		/// <summary>
		/// Navigates to an mission page
		/// </summary>
		/// <param name="id">The mission Id</param>
		public void NavigateToMission(Guid id, object context = null)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			var thisContext = context as Context;
			var intent = new Intent(thisContext, typeof(AddMissionActivity));

			intent.PutExtra("Guid", id.ToString());
			thisContext.StartActivity(intent);
		}

		/// <summary>
		/// Does nothing on Android.
		/// </summary>
		public void NavigateToInvoiceList(object context = null)
		{
		}

		public void NavigateToBudget(Guid? budgetId, AddBudgetSourceEnum addBudgetSource, object context = null)
		{
			// Uses the current activity when no context is given; if the given object is not a
			// Context, it returns without navigating.
			var thisContext = context == null ? BrateraApplication.GetCurrentActivity() : context as Context;
			if (thisContext == null)
			{
				return;
			}
			var intent = new Intent(thisContext, typeof(AddVirtualCardActivity));
			intent.PutExtra("AddBudgetSource", addBudgetSource.ToString());

			// The id is added only when present, so a null budgetId opens the activity for a new
			// budget.
			if (budgetId != null)
			{
				intent.PutExtra("VirtualCardId", budgetId.ToString());
			}
			thisContext.StartActivity(intent);
		}

		public void NavigateToWfElementsList(object context = null, int? tabIndex = default)
		{
			// Falls back to the current activity; if no usable context results, an exception is
			// reported rather than thrown.
			var thisContext = context == null ? BrateraApplication.GetCurrentActivity() : context as Context;
			if (thisContext != null && thisContext is not null)
			{
				var intent = new Intent(thisContext, typeof(CompanyMissionsActivity));
				if (tabIndex != null)
				{
					intent.PutExtra("KeySelectedTabIndex", tabIndex.Value);
				}
				thisContext.StartActivity(intent);
			}
			else
			{
				ViewModel.Current.Device.AppCenterReportException(new Exception("Problem while casting the context in NavigateToMissionsList"));
			}
		}

		public void NavigateToInvoicesProblemsActivity(object data)
		{
			// Starts with an empty result for null data, while non-null data of another type
			// becomes null and leaves the extra null.
			ElementsMultiOperationsResult<ModifiedInvoice> elemsMultiOpResult = new ElementsMultiOperationsResult<ModifiedInvoice>();
			if(data != null)
			{
				elemsMultiOpResult = data as ElementsMultiOperationsResult<ModifiedInvoice>;
			}
			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(InvoicesProblemsActivity));
			intent.PutExtra("KeyElementsMultiOperationsResult", elemsMultiOpResult != null ? SerializationHelpers.ToSerializedString(elemsMultiOpResult) : null);
			BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		/// <summary>
		/// Does nothing on Android.
		/// </summary>
		public void ChangeNavigationBarTitle(string title)
		{
		}

		/// <summary>
		/// Shows the invoice full screen view
		/// </summary>
		/// <param name="imageUri">Local uri for the invoice in Android</param>
		/// <param name="invoice">Invoice from where we got the uri</param>
		public void ShowImageView(string imageUri, Invoice invoice)
		{
			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(ImageFullScreenActivity));
			intent.PutExtra("ImageUri", imageUri);
			// The invoice is serialized into a string extra, so the full-screen activity works on
			// a copy rebuilt from that string.
			intent.PutExtra("Invoice", SerializationHelpers.ToSerializedString(invoice));
			BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		/// <summary>
		/// Shows the guest view
		/// </summary>
		/// <param name="id">Invoice id</param>
		public void ShowGuestsView(Guid id)
		{
			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(GuestsActivity));
			intent.PutExtra("SwipedInvoiceId", id.ToString());
			BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		/// <summary>
		/// Navigates to the 1st page of the one click signup form.
		/// </summary>
		public void NavigateToOneClickSignUpPage1()
        {
            Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(OneClickSignup.OneClickSignupActivity));
            // Marks the entry as coming from the welcome carousel, unlike the signup opened
            // through NavigateTo.
            intent.PutExtra("IsFromCarousel", true);
            BrateraApplication.GetCurrentActivity().StartActivity(intent);
        }

		public void ShowContactForm(Contact contact)
		{
			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(AddContactActivity));

			// A null contact opens the form with no ContactId, which means creating a new contact.
			if (contact != null)
			{
				intent.PutExtra("ContactId", contact.Id.ToString());
			}
			BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		/// <summary>
		/// Does nothing on Android.
		/// </summary>
		public void AddOrDeleteWarningButtonItems(List<(string, Action)> items, bool shouldDeleteButtons)
		{
		}

		/// <summary>
		/// Does nothing on Android; mileage autocomplete goes through GoToMileageAutoComplete
		/// instead.
		/// </summary>
		public void ShowAutoComplete(VehicleType vehicleType, string addressToComplete, string sourceLocation, bool isForPerdiem)
		{
		}

		/// <summary>
		/// Finishes only activities derived from BaseActivity; any other object is ignored.
		/// </summary>
		public void ExitView(object context)
		{
			var thisContext = context as BaseActivity;
			if (thisContext != null)
			{
				thisContext.Finish();
			}
		}

		public void NavigateToMissionOrder(object data = null)
		{
			Dictionary<string, object> parameters = null;
			if (data is Dictionary<string, object>)
			{
				parameters = data as Dictionary<string, object>;
			}

			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(MissionOrderActivity));
			// Both values are sent as strings, so a bool IsEmployeeContext arrives as its ToString
			// text, for example True.
			intent.PutExtra("MissionOrderId", parameters.GetValueByKey("MissionOrderId")?.ToString());
			intent.PutExtra("IsEmployeeContext", parameters.GetValueByKey("IsEmployeeContext")?.ToString());
			BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		public void NavigateToBookingsListPage(object data = null)
		{
			Guid? missionOrderId = null;
			// Only a boxed Guid is used; anything else opens the list with a null MissionOrderId.
			if(data is Guid)
			{
				missionOrderId = data as Guid?;
			}
			Intent intent = new Intent(BrateraApplication.GetCurrentActivity(), typeof(BookingsListActivity));
			intent.PutExtra("MissionOrderId", missionOrderId?.ToString());
			BrateraApplication.GetCurrentActivity().StartActivity(intent);
		}

		public void ShowAutoCompleteCompaniesSelectorPage(Action<CompanyAutoCompleteBackwardsCompatible> fillMerchantRelatedFieldsFunc)
		{
			// Sets up the shared selector view model before navigating, because the project
			// selector page reads its items, refresh source and callback from that instance;
			// reversing the order would show the previous configuration.
			ItemSelectorViewModel.GetInstance().Init(
				new List<IWithId>(),
				false,
				null,
				null,
				shouldReturnObject: true,
				isRefreshable: true,
				onItemsObjectSelectionDone: (selectedAutoCompleteCompanies) =>
				{
					// Only the first selected item is passed on; an empty selection gives null to
					// the callback.
					fillMerchantRelatedFieldsFunc((CompanyAutoCompleteBackwardsCompatible)selectedAutoCompleteCompanies.FirstOrDefault());
				},
				refreshItems: GenericSelectorPage.LoadAutoCompleteCompanies
			);

			// No data is passed, so NavigateTo takes the branch that puts an empty
			// CompanyAutoCompleteId extra.
			ViewModel.NavigationService.NavigateTo(BrateraPages.ProjectSelector);
		}
	}
}
