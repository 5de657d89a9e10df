// Stand-in for CarouselView.FormsPlugin's Android side (not served): the renderer's set-up call.
// Nothing is drawn on this host, so there is nothing to set up.
namespace CarouselView.FormsPlugin.Droid
{
    public partial class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}
