/*
 * Adapts an Android ImageView to the IImageView interface, so shared code can choose an image and
 * toggle its visibility without touching Android types. SetImage turns a string key into a
 * drawable resource compiled into the app through a fixed switch. SetVisible maps a flag onto the
 * view's visibility state. Both methods act directly on the same wrapped view, so callers should
 * run them on the thread that owns that view.
 */
using Android.Widget;
using Bratera.Mobile;

namespace com.quadeVo
{
    internal class AndroidImageView : IImageView
    {
        /// <summary>
        /// The wrapped view is set once in the constructor and every call writes to it; nothing
        /// here checks it for null.
        /// </summary>
        readonly ImageView nativeImageView;

        public AndroidImageView(ImageView image)
        {
            this.nativeImageView = image;
        }

        /// <summary>
        /// Set the image for the selected experience key.
        /// </summary>
        public void SetImage(string experienceKey)
        {
            // Keys are matched exactly and case-sensitively, so "share" does not match "Share". A
            // key with no case, including null, falls through because there is no default, and the
            // view keeps whatever image it showed before.
            switch (experienceKey)
            {
                case "FirstOCR":
                    // Each case loads a drawable compiled into the app's resources. Adding a key
                    // means adding both a case here and a matching drawable.
                    nativeImageView.SetImageResource(Resource.Drawable.ocr);
                    break;
                case "FirstMission":
                    nativeImageView.SetImageResource(Resource.Drawable.mission);
                    break;
                case "FirstCrop":
                    nativeImageView.SetImageResource(Resource.Drawable.cropImage);
                    break;
                case "FirstValidInvoice":
                    nativeImageView.SetImageResource(Resource.Drawable.validate);
                    break;
                case "FirstListInvoice":
                    nativeImageView.SetImageResource(Resource.Drawable.invoice_list);
                    break;
                case "Submit":
                    nativeImageView.SetImageResource(Resource.Drawable.send);
                    break;
                case "Share":
                    nativeImageView.SetImageResource(Resource.Drawable.Invite);
                    break;
                case "Close":
                    nativeImageView.SetImageResource(Resource.Drawable.close);
                    break;
                case "RLeft":
                    nativeImageView.SetImageResource(Resource.Drawable.revisionLeft);
                    break;
                case "RRight":
                    nativeImageView.SetImageResource(Resource.Drawable.revisionRight);
                    break;
                case "HideShowInvoice":
                    nativeImageView.SetImageResource(Resource.Drawable.hideShowInvoice);
                    break;
                case "Scan":
                    nativeImageView.SetImageResource(Resource.Drawable.onboardingScan);
                    break;
                case "InvoiceExp":
                    nativeImageView.SetImageResource(Resource.Drawable.invoiceexp);
                    break;
                case "Swipe":
                    nativeImageView.SetImageResource(Resource.Drawable.onboardingSwipe);
                    break;
                case "MissionExp":
                    nativeImageView.SetImageResource(Resource.Drawable.missionexp);
                    break;
                case "StatExp":
                    nativeImageView.SetImageResource(Resource.Drawable.statExp);
                    break;
                case "Othertake":
                    nativeImageView.SetImageResource(Resource.Drawable.other);
                    break;
                case "BrateraDash":
                    nativeImageView.SetImageResource(Resource.Drawable.LightBratera);
                    break;
                case "Vehicle":
                    nativeImageView.SetImageResource(Resource.Drawable.car);
                    break;
            }
        }

        /// <summary>
        /// Set the visibility of the image.
        /// </summary>
        public void SetVisible(bool isVisible)
        {
            // Gone, unlike Invisible, also removes the view from layout, so surrounding views
            // close up the space it held; passing true restores it.
            nativeImageView.Visibility = isVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }
    }
}
