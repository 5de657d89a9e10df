using System.Collections.Generic;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Container that the platform lets the user zoom; ImageFeatures are the invoice's image
    /// features handed to it.
    /// </summary>
    public class ZoomView : ContentView
    {
        public Dictionary<string, string> ImageFeatures { get; set; }
    }
}
