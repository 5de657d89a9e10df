/*
 * Builds a tabbed page of card screens that all share one view model. The constructor creates the
 * view model, adds a virtual-card tab and subscribes to two messaging-center messages. A
 * card-loaded message adds a physical-card tab when the view model allows it. An operation-failed
 * message shows a localized error alert. Tab icons are set only on iOS.
 */
using System;
using Acr.UserDialogs;
using NoteDeFraisPortable.Model;
using XamlForms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrateraCardsPage : MyTabbedPage
    {
        /// <summary>
        /// The view model lives in BindingContext, so this reads null while BindingContext holds
        /// any other type.
        /// </summary>
        public BrateraCardsViewModel BrateraCardsViewModel { get => BindingContext as BrateraCardsViewModel; set => BindingContext = value; }

        public BrateraCardsPage()
        {
            // Set before InitializeComponent so that XAML bindings resolve against it. The
            // delegate lets the view model run actions on the main thread.
            BrateraCardsViewModel = new BrateraCardsViewModel(ViewModel.Current, (action) => Device.InvokeOnMainThreadAsync(action), Navigation);
            InitializeComponent();

            ViewModel.Current.Device.AppCenterTrackEvent("BrateraCardsPage");
            ImageSource virtualCardImageSourceIos = Device.RuntimePlatform == Device.iOS ? new FileImageSource() { File = "Pictures/ic_bratera_card.png" } : null;
            Children.Add(new BrateraVirtualCardPage(BrateraCardsViewModel)
            {
                Title = ViewModel.Current.Localization.GetLocalizedString("dashboard.content.addVirtualCard"),
                IconImageSource = virtualCardImageSourceIos
            });

            MessagingCenter.Subscribe<object>(this, "OnBrateraCardLoaded", sender =>
            {
                AddPhysicalCardTab();
            });

            MessagingCenter.Subscribe<object>(this, "OnOperationFailed", async sender =>
            {
                await UserDialogs.Instance.AlertAsync(ViewModel.Current.Localization.GetLocalizedString("exception.client.serviceError"), null, ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"));
            });

        }

        private void AddPhysicalCardTab()
        {
            if (BrateraCardsViewModel.ShouldShowPhysicalCardsTab())
            {
                ImageSource physicalCardImageSourceIos = Device.RuntimePlatform == Device.iOS ? new FileImageSource() { File = "Pictures/ic_virtualCard.png" } : null;
                BrateraPhysicalCardPage physicalCardPage = new BrateraPhysicalCardPage(BrateraCardsViewModel)
                {
                    Title = ViewModel.Current.Localization.GetLocalizedString("brateraCard.physicalCard"),
                    IconImageSource = physicalCardImageSourceIos
                };

                // The message may be handled off the UI thread, so the tab is added through the
                // main-thread dispatcher.
                Device.InvokeOnMainThreadAsync(() => Children.Add(physicalCardPage));
            }
        }
    }
}
