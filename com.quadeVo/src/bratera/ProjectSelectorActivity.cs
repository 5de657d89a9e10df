/*
 * Opens a generic selector page chosen from the extras of the launching intent. The choices are an
 * invoice date with a category, a mileage date range, the items already held by the shared
 * selector view model, or an expiration date. The branches are tested in that order, so the first
 * match wins. Custom field values, when present, go with the date-based pages. Pressing back sends
 * a messaging-center message whose name ends with the mission order page hash code from the
 * intent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;
using XamlForms.Selector;

namespace com.quadevo.bratera
{
    [Activity(Icon = "@drawable/ic_bratera", Theme = "@style/AppTheme.BaseThemeDark", LaunchMode = LaunchMode.SingleInstance, ScreenOrientation = ScreenOrientation.Portrait)]
    internal class ProjectSelectorActivity : AndroidFormsApplicationActivity
    {
        /// <summary>
        /// This is set only in the expiration-date branch; otherwise it stays null and the back
        /// message name is the bare prefix.
        /// </summary>
        string MissionOrderPageHashCode { get; set; }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Appending the hash code ties the message name to the page that passed it.
            MessagingCenter.Send<object>(this, "OnAppearingTriggerForMissionOrderPage" + MissionOrderPageHashCode);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (shouldRestartApplication) return;
            Forms.Init(this, bundle);
            if (Intent.HasExtra("DateInvoice"))
            {
                var result = Intent.GetStringExtra("DateInvoice").TryFromLocalizedShortDateString();
                string categoryId = Intent.GetStringExtra("CategoryId");
                LoadPage(App.GetGenericSelectorPage(categoryId, result, GetSelectedCustomFieldValuesFromIntent()));
            }
            else if (Intent.HasExtra("DateMileageFrom") && Intent.HasExtra("DateMileageTo"))
            {
                LoadPage(App.GetGenericSelectorPage(Intent.GetStringExtra("DateMileageFrom").TryFromLocalizedShortDateString(),
                                                    Intent.GetStringExtra("DateMileageTo").TryFromLocalizedShortDateString(),
                                                    GetSelectedCustomFieldValuesFromIntent()));
            }
            else if (!ItemSelectorViewModel.GetInstance().Items.IsNullOrEmpty() || (ItemSelectorViewModel.GetInstance().Items != null && Intent.HasExtra("CompanyAutoCompleteId")))
            {
                // This branch is reached when the shared view model has items, or has an empty but
                // non-null list while a company auto-complete id was passed.
                LoadPage(App.GetGenericSelectorPage(ItemSelectorViewModel.GetInstance()));
            }
            else if (Intent.HasExtra("ExpirationDate"))
            {
                var expirationDateTimeOffsetString = Intent.GetStringExtra("ExpirationDate");
                MissionOrderPageHashCode = Intent.GetStringExtra("MissionOrderPageHashCode") ?? string.Empty;
                DateTime? expirationDateTime = null;
                // A missing or empty string leaves the expiration null.
                if (!expirationDateTimeOffsetString.IsNullOrEmpty())
                {
                    // Only the exact UTC format with milliseconds and a trailing Z parses; any
                    // other text throws FormatException here. The result is kept as UTC.
                    DateTime? result = DateTime.ParseExact(expirationDateTimeOffsetString, "yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture,
                                                           DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                    expirationDateTime = result;
                }

                LoadPage(App.GetGenericSelectorPage(expirationDateTime));
            }
            else
            {
                // Without a recognised extra the case is reported and the activity backs out,
                // which also sends the back message with the bare prefix.
                ViewModel.Current.Device.AppCenterReportException(new System.Exception("No date invoice passed as Extra in ProjectSelectorActivity"));
                OnBackPressed();
            }
        }

        List<CustomFieldValue> GetSelectedCustomFieldValuesFromIntent()
        {
            // Returns null, not an empty list, when no custom field values were passed.
            if (!Intent.HasExtra("SelectedCustomFieldValues"))
                return null;

            string selectedCustomFieldDataInJson = Intent.GetStringExtra("SelectedCustomFieldValues");
            // The extra holds the custom field values serialized as a JSON list.
            return SerializationHelpers.FromSerializedString<List<CustomFieldValue>>(selectedCustomFieldDataInJson, SerializationType.Json);
        }
    }
}
