/*
 * Shows the caller's notification messages under a localized heading; both the tap on
 * returnBackButton and BackClicked return to the previous page through the navigation service.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationMessagesPage : ContentPage
    {
		public NotificationMessagesPage(List<NotificationMessage> notificationMessages)
		{
            ViewModel.Current.Device.AppCenterTrackEvent("NotificationMessagesPage");

            // Must run before the lines below, since it creates the labelled and list controls
            // they set.
            InitializeComponent();

            lblNotificationMessageList.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.message.Imagefeatures");
            // The list is bound as given, without a copy.
            listOfNotificationMessages.ItemsSource = notificationMessages;

            var tapGestureRecognizer = new TapGestureRecognizer();
            returnBackButton.GestureRecognizers.Add(tapGestureRecognizer);
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                ViewModel.NavigationService.GoBack();
            };
        }

        /// <summary>
        /// Performs the same GoBack as the returnBackButton tap.
        /// </summary>
        void BackClicked(object sender, EventArgs e)
        {
            ViewModel.NavigationService.GoBack();
        }
    }
}
