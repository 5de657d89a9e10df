/*
 * Shows a paged walkthrough selected by the "UserExperience" intent extra. OnCreate inflates the
 * layout, themes and localizes it, then hands the text and image views, including the previous and
 * next arrows, to a helper that fills and pages the content. Arrow clicks just forward to that
 * helper. Back presses are ignored, so the understood button is the way to close the screen.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using com.quadeVo;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/UserExperienceTheme")]
    public class UserExperienceActivity : Activity
    {
        private Button understoodButton;
        private ImageView imagePrevious;
        private ImageView imageNext;
        private LinearLayout contentLayout;
        private Bratera.Mobile.UserExperienceMobileHelper userExp;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.UserExperience);

            // On every other version portrait is forced. On 8.0 the orientation is left to the
            // theme.
            if (Android.OS.Build.VERSION.SdkInt != Android.OS.BuildVersionCodes.O) // Error for Android 8.0:  Only fullscreen opaque activities can request orientation 
            {
                this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            }

            this.understoodButton = this.FindViewById<Button>(Resource.Id.ux_understood_button);
            this.contentLayout = this.FindViewById<LinearLayout>(Resource.Id.linearLayout1);

            var root = this.FindViewById<RelativeLayout>(Resource.Id.userExperience_main_widget);
            root.SetFontAndApplyTheme(this);
            root.LocalizeTextViews();

            this.imagePrevious = this.FindViewById<ImageView>(Resource.Id.ux_image_previous);
            this.imageNext = this.FindViewById<ImageView>(Resource.Id.ux_image_next);


            // This value is null if the extra is missing, and it is passed to the helper
            // unchanged.
            string uxIdentifier = this.Intent.GetStringExtra("UserExperience");

            // Several arguments share the same wrapper type, so their order matters. Swapping two
            // AndroidTextView arguments would still compile but would fill the wrong slot.
            userExp = new Bratera.Mobile.UserExperienceMobileHelper(
                uxIdentifier,
                ViewModel.Current.Device.Platform,
                new AndroidTextView(this.FindViewById<TextView>(Resource.Id.ux_text1)),
                new AndroidImageView(this.FindViewById<ImageView>(Resource.Id.ux_image1)),
                new AndroidTextView(this.FindViewById<TextView>(Resource.Id.ux_title2)),
                new AndroidTextView(this.FindViewById<TextView>(Resource.Id.ux_text2)),
                new AndroidImageView(this.FindViewById<ImageView>(Resource.Id.ux_image2)),
                new AndroidTextView(this.FindViewById<TextView>(Resource.Id.ux_title3)),
                new AndroidImageView(this.FindViewById<ImageView>(Resource.Id.ux_image3)),
                new AndroidTextView(this.FindViewById<TextView>(Resource.Id.ux_title4)),
                new AndroidImageView(this.FindViewById<ImageView>(Resource.Id.ux_image4)),
                new AndroidTextView(this.FindViewById<TextView>(Resource.Id.ux_title5)),
                new AndroidImageView(imageNext),
                new AndroidImageView(imagePrevious));


            // Finishing the activity is the only exit wired here, because OnBackPressed does
            // nothing.
            understoodButton.Click += (a, b) => {
                this.Finish();
            };
            imagePrevious.Click += (a, b) => {
                userExp?.PreviousElementFrame();
            };

            imageNext.Click += (a, b) => {
                userExp?.NextElementFrame();
            };
        }

        /// <summary>
        /// Records a screen-view event before the base start runs.
        /// </summary>
        protected override async void OnStart()
        {
            ViewModel.Current.Device.AppCenterTrackEvent("UserExperienceActivity");

            base.OnStart();
        }

        /// <summary>
        /// The empty override swallows the back key.
        /// </summary>
        public override void OnBackPressed()
        {
        }
    }
}
