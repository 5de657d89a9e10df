using XamlForms.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.ViewModels;
using XamlForms.Services;
using System;
using XamlForms.Interfaces;
using XamlForms.DynamicIcons;
using XamlForms.ViewModels.Collections;
using StringResources = Bratera.Service.Common.Model.Resources.Resources;
using ServiceResources = Resources.Languages.Services;
using Bratera.Service.Common.Model.Objects;
using Bratera.Service.Common.Model.Objects.Enums;
using XamlForms.Pages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.Extensions;
using XamlForms.Pages.Popup;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardViewTemplate : ContentView
    {
        /// <summary>
        /// Subscribe before the binding context is set.
        /// </summary>
        public event Action RefreshDataEventHandler;

        public CardViewTemplate()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Passes only the handlers subscribed at this moment: delegates are immutable, so later
        /// subscriptions never reach the model. A binding context that isn't a VirtualCardUIModel
        /// is ignored.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            (BindingContext as VirtualCardUIModel)?.SetRefreshDataEventHandler(RefreshDataEventHandler);
        }

    }
}
