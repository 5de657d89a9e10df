/*
 * Fills a set of text and image views with localized onboarding messages chosen by a key, and for
 * the dashboard key steps through three frames with next and previous controls. The constructor
 * stores the views, resets the shared frame counter to 0 and draws the screen for its key at once.
 * ShowExperienceByKey maps each known key to one Show method that sets texts, images and
 * visibility. NextElementFrame and PreviousElementFrame move currentFrame within 0 to 2 and redraw
 * through NextLastFrameClick. All text comes from ViewModel.Current.Localization, and the platform
 * picks some labels and images.
 */
using System;
using Bratera.Common;
using Bratera.Device;
using NoteDeFraisPortable.Model;

namespace Bratera.Mobile
{
    /// <summary>
    /// Holds references to views created elsewhere; which optional views must be non-null depends
    /// on the key being shown.
    /// </summary>
    public class UserExperienceMobileHelper
    {

        #region fields
        /// <summary>
        /// Key given to the constructor; ShowExperienceByKey uses it to name the title image,
        /// whatever key is passed there.
        /// </summary>
        private string experienceKey;
        #region View
        private readonly ITextBLock title;
        private readonly ITextBLock message1;
        private readonly ITextBLock message2;

        private readonly ITextBLock pictureMessage1;
        private readonly ITextBLock pictureMessage2;
        private readonly ITextBLock pictureMessage3;

        private readonly IImageView titleImage;
        private readonly IImageView picture1;
        private readonly IImageView picture2;
        private readonly IImageView picture3;

        /// <summary>
        /// Forward and back arrows of the dashboard tour; only the dashboard screen and the frame
        /// changes touch them.
        /// </summary>
        private readonly IImageView pictureNext;
        private readonly IImageView pictureLast;

        /// <summary>
        /// Platform chosen by the caller: Android changes the crop and list screens, and Android
        /// and iOS change the last dashboard frame.
        /// </summary>
        private readonly DevicePlatform device;

        #endregion
        #region COUNTER
        /// <summary>
        /// Static, so every instance shares one frame position, and each new instance resets it to
        /// 0.
        /// </summary>
        private static Int32 currentFrame;
        #endregion
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Only title and image are required. Each key uses a different subset of the optional
        /// views, and that subset must be passed because the Show methods use the views without
        /// null checks. For example, "FirstMission" needs both messages, all three pictures and
        /// their captions.
        /// </summary>
        public UserExperienceMobileHelper(string key, DevicePlatform device, ITextBLock title, IImageView image, ITextBLock message1 = null, ITextBLock message2 = null,
            IImageView picture1 = null, ITextBLock pictureMessage1 = null,
            IImageView picture2 = null, ITextBLock pictureMessage2 = null,
            IImageView picture3 = null, ITextBLock pictureMessage3 = null,
            IImageView pictureNext = null, IImageView pictureLast = null)
        {
            this.experienceKey = key;
            this.device = device;
            this.title = title;
            this.titleImage = image;
            this.message1 = message1;
            this.message2 = message2;
            this.picture1 = picture1;
            this.picture2 = picture2;
            this.picture3 = picture3;
            this.pictureMessage1 = pictureMessage1;
            this.pictureMessage2 = pictureMessage2;
            this.pictureMessage3 = pictureMessage3;
            this.pictureNext = pictureNext;
            this.pictureLast = pictureLast;

            // Resetting before drawing makes a new dashboard tour start on frame 0, even if an
            // earlier instance left the counter at 2.
            UserExperienceMobileHelper.currentFrame = 0;
            // This call runs last so that every view field is set before any Show method reads it.
            this.ShowExperienceByKey(experienceKey);
        }
        #endregion

        #region EVENTS
        #endregion

        #region PROPERTIES
        #endregion

        #region METHODS

        public void ShowExperienceByKey(string experienceKey)
        {
            // The image name comes from the stored key while the switch uses the argument; from
            // the constructor the two are equal. The vehicle and dashboard screens replace this
            // image afterwards.
            this.titleImage.SetImage(this.experienceKey);
            switch (experienceKey)
            {
                case "FirstOCR":
                    this.ShowFirstOcrExperience();
                    break;

                case "FirstMission":
                    this.ShowFirstValidationMissionExperience();
                    break;

                case "FirstCrop":
                    this.ShowFirstCropExperience();
                    break;

                case "FirstValidInvoice":
                    this.ShowFirstValidationInvoiceExperience();
                    break;

                case "FirstListInvoice":
                    this.ShowFirstListInvoiceExperience();
                    break;

                case "Vat":
                    this.ShowFirstVatExperience();
                    break;

                case "Dashboard":
                    this.ShowFirstExperience();
                    break;

                case "Vehicle":
                    this.ShowFirstVehicleExperience();
                    break;

                // An unknown key only sets the title image and leaves all texts untouched.
                default:
                    break;

            }
        }

        private void ShowFirstVehicleExperience()
        {
            // Replaces the key-named image that ShowExperienceByKey has just set.
            this.titleImage.SetImage("FkConf");
            this.titleImage.SetVisible(true);
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.vehicle.title");
            // The country check ignores case, so "fr" also matches. ViewModel.Current.User must
            // not be null here.
            if (ViewModel.Current.User.CountryCode.Equals("FR", StringComparison.OrdinalIgnoreCase))
                this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.vehicle.message1");
            else
                this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.vehicle.message1NotFr");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.vehicle.message2");
        }

        /// <summary>
        /// Uses every picture and caption view except the arrows, so all of them must be non-null
        /// for this key.
        /// </summary>
        public void ShowFirstValidationMissionExperience()
        {
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.mission.title");
            this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.mission.message1");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.mission.message2");
            this.pictureMessage1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.mission.send");
            this.pictureMessage2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.mission.export");
            this.pictureMessage3.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.mission.close");
            this.picture1.SetImage("Submit");
            this.picture2.SetImage("Share");
            this.picture3.SetImage("Close");
            this.picture1.SetVisible(true);
            this.picture2.SetVisible(true);
            this.picture3.SetVisible(true);
            this.pictureMessage1.SetVisible(true);
            this.pictureMessage2.SetVisible(true);
            this.pictureMessage3.SetVisible(true);
        }

        /// <summary>
        /// Uses only title, message1 and message2, so the picture views may be null for "FirstOCR".
        /// </summary>
        public void ShowFirstOcrExperience()
        {
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.ocr.title");
            this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.ocr.message1");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.ocr.message2");
        }


        public void ShowFirstCropExperience()
        {
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.crop.title");
            this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.crop.message1");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.crop.message2");
            this.pictureMessage1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.crop.rotateleft");
            this.pictureMessage2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.crop.rotateright");
            this.picture1.SetImage("RLeft");
            this.picture2.SetImage("RRight");
            this.picture1.SetVisible(true);
            this.picture2.SetVisible(true);
            pictureMessage1.SetVisible(true);
            pictureMessage2.SetVisible(true);
            // The third picture and caption are used only on Android, so other platforms may pass
            // null for them with this key.
            if (this.device == DevicePlatform.Android)
            {
                this.picture3.SetVisible(true);
                this.picture3.SetImage("Othertake");
                this.pictureMessage3.SetVisible(true);
                this.pictureMessage3.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.crop.othersnap");
            }

        }

        /// <summary>
        /// Sets texts only; visibility stays as the views were created.
        /// </summary>
        public void ShowFirstValidationInvoiceExperience()
        {
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.validationinvoice.title");
            this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.validationinvoice.message1");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.validationinvoice.message2");
        }

        public void ShowFirstListInvoiceExperience()
        {
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.listinvoice.title");
            this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.listinvoice.message1");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.listinvoice.message2");

            // Android gets the hide/show option label and other platforms the hide/show invoice
            // label, while the icon is the same.
            if (this.device == DevicePlatform.Android)
                this.pictureMessage1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.listinvoice.hideshowoption");
            else
                this.pictureMessage1.Text =ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.listinvoice.hideshowinvoice");

            this.pictureMessage2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.listinvoice.smartscan");
            this.picture1.SetImage("HideShowInvoice");
            this.picture2.SetImage("Scan");
            this.picture1.SetVisible(true);
            this.picture2.SetVisible(true);
            this.pictureMessage1.SetVisible(true);
            this.pictureMessage2.SetVisible(true);

        }

        public void ShowFirstVatExperience()
        {
            // Hides the title image that ShowExperienceByKey has just set.
            this.titleImage.SetVisible(false);
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.vat.title");
            this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.vat.message1");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.vat.message2");
        }

        /// <summary>
        /// Frame 0 of the dashboard tour: Next is shown and Last is hidden because there is no
        /// earlier frame. The constructor and frame 0 of NextLastFrameClick both end here.
        /// </summary>
        public void ShowFirstExperience()
        {
            this.titleImage.SetVisible(true);
            this.titleImage.SetImage("BrateraDash");
            this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.title");
            this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.message1");
            this.message2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.message2");
            this.pictureNext.SetVisible(true);
            this.pictureLast.SetVisible(false);
        }

        /// <summary>
        /// Next element in the experience (next show)
        /// </summary>
        public void NextElementFrame()
        {
            // Frames run from 0 to 2, so a call at frame 2 does nothing and the last frame is not
            // redrawn.
            if (currentFrame < 2)
            {
                currentFrame++;
                NextLastFrameClick();
            }
        }

        /// <summary>
        /// Before element in the experience (previous show, if necessary)
        /// </summary>
        public void PreviousElementFrame()
        {
            // At frame 0 a back press changes nothing, and the screen is left as it is.
            if (currentFrame > 0)
            {
                currentFrame--;
                NextLastFrameClick();
            }
        }

        /// <summary>
        /// Redraws the dashboard frame for currentFrame and is called after each counter change;
        /// any other value draws nothing. Each frame sets the visibility of every view the others
        /// change, so moving forward or back to a frame gives the same result.
        /// </summary>
        public void NextLastFrameClick()
        {
            switch (currentFrame)
            {
                // Back on the opening frame, the pictures hide and both messages show, with a
                // 10-unit top margin on message2. ShowFirstExperience runs last, so the title
                // image ends visible with "BrateraDash" even though it is hidden just before.
                case 0:
                    titleImage.SetVisible(true);
                    this.titleImage.SetImage("BrateraDash");
                    this.picture1.SetVisible(false);
                    this.picture2.SetVisible(false);
                    this.picture3.SetVisible(false);
                    this.pictureMessage1.SetVisible(false);
                    this.pictureMessage2.SetVisible(false);
                    this.pictureMessage3.SetVisible(false);
                    this.message1.SetVisible(true);
                    this.message2.SetVisible(true);
                    this.message2.SetMargin(0, 10, 0, 0);
                    titleImage.SetVisible(false);
                    ShowFirstExperience();
                    break;

                // On the middle frame, the title image and message2 hide, and the three pictures
                // show Scan, MissionExp and InvoiceExp with their captions. Both arrows are shown
                // because moves are possible in either direction.
                case 1:
                    titleImage.SetVisible(false);
                    this.title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.main");
                    this.message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.message1_2");
                    message1.SetVisible(true);
                    message2.SetVisible(false);

                    pictureMessage1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.scan");
                    picture1.SetVisible(true);

                    pictureMessage2.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.mission");
                    picture2.SetVisible(true);

                    pictureMessage3.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.invoice");
                    picture3.SetVisible(true);

                    picture1.SetImage("Scan");
                    pictureMessage1.SetVisible(true);
                    picture2.SetImage("MissionExp");
                    pictureMessage2.SetVisible(true);
                    picture3.SetImage("InvoiceExp");
                    pictureMessage3.SetVisible(true);

                    pictureNext.SetVisible(true);
                    pictureLast.SetVisible(true);
                    break;

                // Reached from frame 0 after two NextElementFrame calls; Next is hidden here
                // because NextElementFrame stops at 2.
                case 2:
                    titleImage.SetVisible(true);
                    titleImage.SetImage("Swipe");

                    //Check user's platform to specify swipe intructions
                    if (device == DevicePlatform.Android || device == DevicePlatform.iOS)
                        title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.swipeTitle");
                    else
                        title.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.appbartitle");

                    // Uses the same split as the title: Android and iOS describe swiping, and
                    // every other platform describes the app bar.
                    if (device == DevicePlatform.Android || device == DevicePlatform.iOS)
                        message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.swipeDescription");
                    else
                        message1.Text = ViewModel.Current.Localization.GetLocalizedString("user.toastExperience.dashboard.appbardesc");

                    // Hides the pictures and captions left from frame 1, so only the title image,
                    // title and message1 remain.
                    picture1.SetVisible(false);
                    picture2.SetVisible(false);
                    picture3.SetVisible(false);
                    message1.SetVisible(true);
                    message2.SetVisible(false);
                    pictureMessage1.SetVisible(false);
                    pictureMessage2.SetVisible(false);
                    pictureMessage3.SetVisible(false);

                    pictureNext.SetVisible(false);
                    pictureLast.SetVisible(true);
                    break;
            }
        }

        #endregion
    }
}
