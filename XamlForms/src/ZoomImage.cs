using System.Collections.Generic;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Image that the platform renderer lets the user zoom; ImageFeatures are the invoice's image
    /// features handed to it.
    /// </summary>
    public class ZoomImage : Image
    {
        public Dictionary<string, string> ImageFeatures { get; set; }

        /// <summary>
        /// Size of the picture shown, when the viewer knows it.
        /// </summary>
        public new float? Width { get; set; }

        public new float? Height { get; set; }
    }
}
