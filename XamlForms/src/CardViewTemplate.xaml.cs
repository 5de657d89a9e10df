/*
 * A card view that, whenever its binding context becomes a VirtualCardUIModel, hands that model
 * its refresh event delegate.
 */
using XamlForms.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.ViewModels;
using System;
using XamlForms.Pages;
using Xamarin.CommunityToolkit.ObjectModel;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardViewTemplate : ContentView
    {
        public event Action RefreshDataEventHandler;

        public CardViewTemplate()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only subscribers present at this moment reach the model, because the delegate value is
        /// captured here; it is null when there are none, and other binding context types are
        /// skipped.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            (BindingContext as VirtualCardUIModel)?.SetRefreshDataEventHandler(RefreshDataEventHandler);
        }

    }
}
