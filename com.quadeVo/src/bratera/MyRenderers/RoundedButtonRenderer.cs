using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using com.quadevo.bratera.MyRenderers;
using XamlForms;
using Android.OS;

/// <summary>
///  Permet de nous renvoyer un bouton avec des coins arrondis.
/// </summary>
/// 
[assembly: ExportRenderer(typeof(RoundedButton), typeof(RoundedButtonRenderer))]
namespace com.quadevo.bratera.MyRenderers
{
	/// <summary>
	///  Permet de nous renvoyer un bouton avec des coins arrondis.
	/// </summary>
    public class RoundedButtonRenderer : ButtonRenderer
    {
		Drawable pressedState;
		GradientDrawable normalState;

        public RoundedButtonRenderer(Android.Content.Context context) : base(context)
        {
            // With AutoPackage off, the base renderer does not package child elements
            // automatically.
            AutoPackage = false;
        }
    }
}
