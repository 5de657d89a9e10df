/*
 * Shows a ZoomImage through a ScaleImageView in place of the default Android image view, and
 * reloads or refits it as the element changes. A gesture listener turns a double tap into a zoom
 * on the tapped point. To load the bitmap, the renderer tries the URI, stream and file image
 * handlers in turn. It hands the first non-empty result to the ScaleImageView together with the
 * element's ImageFeatures. Size or aspect changes refit the current image, and a new Source is
 * reloaded before refitting.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using com.quadevo.bratera.MyRenderers;
using System;
using System.Threading.Tasks;
using XamlForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Image = Xamarin.Forms.Image;
using Android.Graphics.Drawables;
using NoteDeFraisPortable.Model;
using Android.Content.Res;
using Android.Views.InputMethods;

[assembly: ExportRenderer(typeof(ZoomImage), typeof(ZoomImageRenderer))]
namespace com.quadevo.bratera.MyRenderers
{
    /// <summary>
    /// Classe pour gérer le détecteur de gestures pour le ScaleImageView
    /// </summary>
    public class ScaleImageViewGestureDetector: GestureDetector.SimpleOnGestureListener
    {
        private readonly ScaleImageView mScaleImageView;

        /// <summary>
        /// constructeur de ScaleImageViewGestureDetector
        /// </summary>
        /// <param name="imageView"></param>
        public ScaleImageViewGestureDetector(ScaleImageView imageView)
        {
            mScaleImageView = imageView;
        }

        public override bool OnDown(MotionEvent e)
        {
            return true;
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            // Touch coordinates are floats and are truncated to whole pixels before zooming.
            // Cutting runs only after the zoom.
            mScaleImageView.TapZoomTo((int)e.GetX(), (int)e.GetY());
            mScaleImageView.Cutting();
            return true;
        }
    }

    /// <summary>
    /// Classe pour generer une image zoomable.
    /// </summary>
    public class ZoomImageRenderer : ImageRenderer
    {
        ZoomImage zoomImage;
        ScaleImageView scaleImage;

        public ZoomImageRenderer(Context context) : base(context) // Constructeur
        {
        }

        /// <summary>
        /// Override de l'évenement OnElementChanged
        /// </summary>
        /// <param name="e"></param>
        protected override async void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                zoomImage = (ZoomImage)e.NewElement;

                scaleImage = new ScaleImageView(Context);
                // The default view built by the base class is handed to the ScaleImageView before
                // SetNativeControl replaces Control with it. After that call, Control would be the
                // ScaleImageView itself.
                scaleImage.ZoomImage = Control;

                SetNativeControl(scaleImage);

                // Because this method is async void, its caller does not wait for the image to
                // load.
                await LoadImage();
			}
        }

        /// <summary>
        /// Permet de détecter si l'image à été modifiée
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Image.AspectProperty.PropertyName ||
                e.PropertyName == Image.HeightProperty.PropertyName || e.PropertyName == Image.WidthProperty.PropertyName)
            {
                // Aspect or size changes only refit the bitmap already shown.
                scaleImage.ZoomToAspect();
			}
            else if (e.PropertyName == Image.SourceProperty.PropertyName)
            {
                // A new Source must finish loading before the fit is recomputed for it.
                await LoadImage();

                scaleImage.ZoomToAspect();
            }
        }

        /// <summary>
        /// Permet de charger l'image
        /// </summary>
        /// <returns></returns>
        private async Task LoadImage()
        {
            // Each following handler is tried only when every earlier one returned null.
            Bitmap bitmap = await new ImageLoaderSourceHandler().LoadImageAsync(zoomImage.Source, Context);

            if (bitmap == null)
            {
                bitmap = await new StreamImagesourceHandler().LoadImageAsync(zoomImage.Source, Context);
            }

            if (bitmap == null)
            {
                bitmap = await new FileImageSourceHandler().LoadImageAsync(zoomImage.Source, Context);
            }

            try
            {
                // An empty bitmap is skipped, which leaves the previous image in place. Features
                // are assigned before the bitmap is set.
                if (bitmap != null && bitmap.ByteCount > 0)
                {
                    scaleImage.ImageFeatures = zoomImage.ImageFeatures;
                    scaleImage.SetImageBitmap(bitmap);
                }
            }

            catch (Exception e)
            {
                // A failure while applying the bitmap is written to the console and otherwise
                // ignored.
                Console.WriteLine("Unable to load bitmap. Exception: " + e.Message);
            }
        }
    }
}
