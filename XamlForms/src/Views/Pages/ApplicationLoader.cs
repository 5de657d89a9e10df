/*
 * A content page declaring a private static reference to one instance and an empty Initialize
 * method; beyond these declarations, it defines no behavior.
 */
using Autofac;
using HtmlAgilityPack;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;
using XamlForms.Models;
using XamlForms.Views.Pages;
using Plugin.HybridWebView;

namespace XamlForms.Views.Pages
{
    public partial class ApplicationLoader : ContentPage
    {
        private static ApplicationLoader _current;

        /// <summary>
        /// Fonction appelée dans le constructeur
        /// </summary>
        private void Initialize()
        {
        }

       
    }
}
