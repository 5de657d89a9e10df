using Android.Content;
using Android.Graphics.Drawables;
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using XamlForms.Views;

namespace com.quadevo.bratera.Renderers
{
    /// <summary>
    /// A custom render for the Shadow Frame
    /// </summary>
    public class ShadowFrameRenderer : FrameRenderer
    {
        public ShadowFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            base.OnElementChanged(e);
            // Throws if the frame is not a ShadowFrame.
            if (e.NewElement == null)
            {
                return;
            }
            SetFrameShadow((ShadowFrame)e.NewElement);
        }

        private void SetFrameShadow(ShadowFrame frame)
        {
            if (!frame.HasShadow)
            {
                return;
            }
            // Elevation 30 plus Z 15 gives the visible shadow depth.
            Elevation = 30;
            TranslationZ = 0;
            SetZ(15);

            // For newer version of Android use outline color instead
            if (Xamarin.Essentials.DeviceInfo.Version.Major >= 9)
            {
                var outlineColor = frame.ShadowColor.ToAndroid();
                SetOutlineAmbientShadowColor(outlineColor);
                SetOutlineSpotShadowColor(outlineColor);
            }
        }
    }
}
