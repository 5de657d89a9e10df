/*
 * Implements IUIContext for Android by giving shared code factories for native input widgets and
 * reading custom-field position settings from app resources. The constructor captures the context
 * and a LayoutInflater once. Each factory call then builds a new native view wrapped in its
 * Android adapter. The spinner and date picker factories cast the context to Activity, so they
 * need an Activity context when they are invoked.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.quadeVo;
using Bratera.Mobile;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace com.quadevo.bratera.Helpers
{
    public partial class AndroidUIContext : IUIContext
    {
        private readonly Resources resources;
        public readonly Context AndroidContext;

        public IViewGroup MainLayout { get; set; }
        public IViewGroup MoreDetailsLayout { get; set; }

        public Func<ICheckBox> GetNewICheckBox { get; }
        public Func<List<CustomFieldValue>, bool, ISpinner<CustomFieldValue>> GetNewISpinner { get; }
        public Func<IViewGroup> GetNewIViewGroup { get; }
        public Func<IDatePicker> GetNewIDatePicker { get; }

        public ICheckBox BillableCheckBox { get; set; }
        public ICheckBox ToReimBurseCheckBox { get; set; }

        public ISpinner<Category> SpinnerCategory { get; set; }
        public ISpinner<IsReceipt> SpinnerIsReceipt { get; set; }

        public int CustomFieldTagAsKey { get; }
        public string CustomFieldTag { get; }

        public IViewModel CurrentViewModel { get; }

        public bool IsProjectPageVisited { get; set; }
        public int? LastCustomFieldDefaultPosition { get; set; }

        public AndroidUIContext(Android.Content.Context androidContext, IViewModel currentViewModel)
        {
            CurrentViewModel = currentViewModel;
            AndroidContext = androidContext;
            resources = androidContext.Resources;
            LayoutInflater layoutInflater = LayoutInflater.From(androidContext);

            // The resource id of tag_key serves as CustomFieldTagAsKey, and its string value
            // becomes CustomFieldTag.
            CustomFieldTagAsKey = Resource.String.tag_key;
            CustomFieldTag = resources.GetString(CustomFieldTagAsKey);

            GetNewITextBox = () => new AndroidEditText(new EditText(androidContext));

            // Each call inflates a fresh yes/no RadioGroup with no parent and labels both buttons
            // from the localization keys choice.yes and choice.no.
            GetNewICheckBox = () =>
            {
                RadioGroup layout = layoutInflater.Inflate(Resource.Layout.list_item_yesnocheckbox, null) as RadioGroup;
                RadioButton radioButtonYes = layout.FindViewById<RadioButton>(Resource.Id.rbYes);
                RadioButton radioButtonNo = layout.FindViewById<RadioButton>(Resource.Id.rbNo);
                radioButtonYes.Text = ViewModel.Current.Localization.GetLocalizedString("choice.yes");
                radioButtonNo.Text = ViewModel.Current.Localization.GetLocalizedString("choice.no");

                return new AndroidCheckBox(layout, radioButtonYes.Id, radioButtonNo.Id);
            };

            GetNewIViewGroup = () =>
                new AndroidViewGroup(layoutInflater.Inflate(Resource.Layout.list_item_customfield, null) as ViewGroup);

            // Only on API level M is a dialog-mode Spinner created; other versions get the default
            // mode. The cast to Activity fails at call time for a non-Activity context.
            GetNewISpinner = (listCustomFieldValues, isDisabled) => new AndroidSpinner<CustomFieldValue>(
                listCustomFieldValues,
                Build.VERSION.SdkInt == BuildVersionCodes.M
                    ? new Spinner(androidContext, SpinnerMode.Dialog)
                    : new Spinner(androidContext),
                isDisabled,
                (Activity) androidContext
            );

            GetNewIDatePicker =
                () => new AndroidDatePicker(new EditText(androidContext), (Activity) androidContext);
        }
        
        /// <summary>
        /// Expense and mileage each have their own integer resource, and isMileage picks the
        /// mileage one.
        /// </summary>
        public int GetDefaultCustomFieldDefaultPosition(bool isMileage) =>
            !isMileage
                ? resources.GetInteger(Resource.Integer.customfieldType_defaultvisualposition_expense)
                : resources.GetInteger(Resource.Integer.customfieldType_defaultvisualposition_kilometer);

        /// <summary>
        /// Returns the whole integer array resource for the chosen kind, read fresh on each call.
        /// </summary>
        public int[] GetAllCustomFieldPosition(bool isMileage) => !isMileage
            ? resources.GetIntArray(Resource.Array.customfieldType_visualposition_expense)
            : resources.GetIntArray(Resource.Array.customfieldType_visualposition_kilometer);

        /// <summary>
        /// Shows the localized text for messageKey through the view model's device service, with an
        /// empty title and this Android context.
        /// </summary>
        public void DisplayMessage(string messageKey) =>
            CurrentViewModel.Device.ShowMessage(
                string.Empty,
                CurrentViewModel.Localization.GetLocalizedString(messageKey),
                AndroidContext,
                null,
                false
            );
    }
}
