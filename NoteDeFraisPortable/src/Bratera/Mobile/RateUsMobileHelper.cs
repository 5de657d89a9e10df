/*
 * Drives a rate-the-app dialog sequence. The constructor loads the saved rating state and
 * subscribes to the dialog's click event. ShowDialogIfNeeded picks a screen from the saved type
 * once its date has passed. The click handler tracks each choice, then either shows a follow-up
 * screen or saves the next screen key and date as device settings. This class reads the saved
 * state back only in its constructor.
 */
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using Bratera.Foundations.DotNetExtensions;
using System;
using System.Collections.Generic;

namespace Bratera.Mobile
{
    /// <summary>
    /// Helper RateUs pop up
    /// </summary>
    public class RateUsMobileHelper
    {
        private readonly RateResult rateResult;
        private readonly IRateDialog rateDialog;
        private readonly object context;

        #region CONSTRUCTOR

        public RateUsMobileHelper(IRateDialog rateDialog, object context)
        {
            this.rateDialog = rateDialog;
            this.context = context;
            this.rateResult = new RateResult();
            // State is loaded once; settings saved later by this instance do not change
            // rateResult.
            this.rateResult.PopulateRateResultDataFromStorage();
            this.rateDialog.DialogClick += RateDialog_DialogClick;
        }

        #endregion

        #region EVENTS

        #endregion

        #region PROPERTIES

        #endregion

        #region METHODS

        /// <summary>
        /// Show dialog if Need
        /// </summary>
        public void ShowDialogIfNeeded()
        {
            switch (this.rateResult.Type)
            {
                // None shows nothing.
                case RateScreenType.None:
                    break;

                case RateScreenType.FirstScreen:
                    //Check date
                    if (ShouldShowPopup(this.rateResult.DateToShow))
                        ShowFirstRateScreen();
                    break;

                case RateScreenType.AcceptRateScreen:
                    if (ShouldShowPopup(this.rateResult.DateToShow))
                        ShowAcceptRateScreen();
                    break;

                // A saved decline state brings back the first screen, not the decline screen, once
                // its date has passed.
                case RateScreenType.DeclineRateScreen:
                    if (ShouldShowPopup(this.rateResult.DateToShow))
                        ShowFirstRateScreen();
                    break;

                // Any other type value shows the first screen at once, with no date check.
                default:
                    ShowFirstRateScreen();
                    break;
            }
        }

        public void TrackRateEvent(RateScreenType type, RateChoiceCode choice)
        {
            // Sends a "RateUs" event with the enum names, for example Screen=FirstScreen and
            // Choice=Positive.
            var DicoTrack = new Dictionary<string, string>();
            DicoTrack.Add("Screen", type.ToString());
            DicoTrack.Add("Choice", choice.ToString());
            ViewModel.AppCenterTrackEvent("RateUs", DicoTrack);
        }

        /// <summary>
        /// Returns true once the current UTC time reaches the saved date. savedDate must have a
        /// value, since a null throws InvalidOperationException from Value.
        /// </summary>
        public bool ShouldShowPopup(DateTime? savedDate)
        {
            return DateTime.UtcNow >= savedDate.Value;
        }

        #region dialog
        private void RateDialog_DialogClick(object sender, EventArgs e)
        {
            // The dialog raises the event with a RateResult as sender, carrying the screen shown
            // and the choice made.
            var result = (RateResult)sender;
            TrackRateEvent(result.Type, result.Code);
            switch (result.Type)
            {
                // From the first screen no setting is saved and only the next dialog is shown, so
                // if that dialog is dismissed the stored state stays as it was.
                case RateScreenType.FirstScreen:
                    if (result.Code == RateChoiceCode.Positive)
                        ShowAcceptRateScreen();
                    else
                        ShowDeclineRateScreen();
                    break;

                // Only Positive and Neutral are handled; any other code saves nothing.
                case RateScreenType.AcceptRateScreen:
                    if (result.Code == RateChoiceCode.Positive)
                    {
                        // After rating, the first screen comes back only after 1000 days, and the
                        // store page is then opened with the caller's context.
                        SaveNextDateAndScreenToShow("showAgainFirstScreenPopUp", 1000);
                        ViewModel.Current.Device.OpenStoreView(context);
                    }
                    else if (result.Code == RateChoiceCode.Neutral)
                    {
                        // Choosing later on day D sets the next date to D + 30 days.
                        SaveNextDateAndScreenToShow("showLaterAfterRatePopUp", 30);
                    }
                    break;

                case RateScreenType.DeclineRateScreen:
                    if (result.Code == RateChoiceCode.Positive)
                    {
                        // Feedback brings back the first screen after 60 days, then opens an email
                        // to the support address with the user's mail, which is null when there is
                        // no user.
                        SaveNextDateAndScreenToShow("showAgainFirstScreenPopUp", 60);
                        ViewModel.Current.Device.SendEmail(new string[] { $"{Constants.EmailConstantsEN["Bratera.Support.Address"]}" }, ViewModel.Current.User?.Mail, context: context);
                    }
                    else if (result.Code == RateChoiceCode.Neutral)
                    {
                        SaveNextDateAndScreenToShow("showLaterAfterFeedbackPopUp", 60);
                    }
                    break;
            }
        }


        /// <summary>
        /// Save nbDays and Key to MobileSetting
        /// </summary>
        /// <param name="rateUsKey">Key of the screen to show next</param>
        /// <param name="nbDay">Number of days before showing the pop up again</param>
        public void SaveNextDateAndScreenToShow(string rateUsKey, double nbDay)
        {
            // The screen key is always saved, but the date is kept unchanged when nbDay is 0.
            ViewModel.Current.Device.SetSetting("showRateUsPopUpStat", rateUsKey);
            if (nbDay != 0)
            {
                // The date is stored as a string formatted with the "d" pattern, not as a DateTime
                // value.
                ViewModel.Current.Device.SetSetting("valueDateToShowPopUp", DateTime.UtcNow.AddDays(nbDay).ToLocalizedShortDateString("d"));
            }
        }

        #endregion dialog

        #region show screen
        /// <summary>
        /// First screen : Do you like app ?
        /// </summary>
        public void ShowFirstRateScreen()
        {
            // This screen passes the "no" label as the fifth argument, matching the non-Positive
            // branch of the FirstScreen case in the click handler.
            this.rateDialog.ShowDialog(
                ViewModel.Current.Localization.GetLocalizedString("rateus.firstscreen.title"),
                ViewModel.Current.Localization.GetLocalizedString("rateus.firstscreen.message"),
                ViewModel.Current.Localization.GetLocalizedString("choice.yes"),
                RateScreenType.FirstScreen,
                ViewModel.Current.Localization.GetLocalizedString("choice.no"));
        }

        /// <summary>
        /// Accept to rate screen
        /// </summary>
        public void ShowAcceptRateScreen()
        {
            // The fifth argument is null and a sixth "after" label is passed; the click handler
            // treats Neutral on this screen as "later".
            this.rateDialog.ShowDialog(
                ViewModel.Current.Localization.GetLocalizedString("rateus.ratescreen.title"),
                ViewModel.Current.Localization.GetLocalizedString("rateus.ratescreen.message"),
                ViewModel.Current.Localization.GetLocalizedString("rateus.ratescreen.rateus"),
                RateScreenType.AcceptRateScreen,
                null,
                ViewModel.Current.Localization.GetLocalizedString("rateus.ratescreen.after"));
        }

        /// <summary>
        /// Decline to rate screen
        /// </summary>
        public void ShowDeclineRateScreen()
        {
            // Uses the same argument layout as the accept screen; its Positive choice leads to the
            // feedback email.
            this.rateDialog.ShowDialog(
                ViewModel.Current.Localization.GetLocalizedString("rateus.dontratescreen.title"),
                ViewModel.Current.Localization.GetLocalizedString("rateus.dontratescreen.message"),
                ViewModel.Current.Localization.GetLocalizedString("rateus.dontratescreen.feedback"),
                RateScreenType.DeclineRateScreen,
                null,
                ViewModel.Current.Localization.GetLocalizedString("rateus.dontratescreen.after"));
        }

        #endregion      
        #endregion

    }
}
