/*
 * Loads the export formats available for one mission, shows them as a list with an icon per file
 * type, and exports the mission in the format the user taps. The constructor logs the page opening
 * and adds toolbar items on Android. It then queues GetExportedFormatsAndPopulateList on the main
 * thread. That method fills formatsToDisplay and builds the whole page content, including a header
 * switch that chooses whether receipts are included. A tap passes the switch state to
 * GetTappedFormatAndGoBack. On success, that method stores the export response in the static
 * ResponseUrl and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormatSelectorPage : ContentPage
    {
        public static readonly bool IsToSendByMail;
        public static readonly bool IsToOpenUrl;

        /// <summary>
        /// Static, so it outlives this page. It is assigned only after a successful export, just
        /// before navigating back.
        /// </summary>
        public static ExportMissionResponse ResponseUrl { get; set; }

        private GetExportMissionFormatsResponse formatsResponse;
        /// <summary>
        /// Starts empty and is only appended to, so GetExportFormats sees an empty list rather than
        /// null when loading fails.
        /// </summary>
        private List<Format> formatsToDisplay = new List<Format>();
        private Color darkGrayColor = Color.FromRgb(76, 78, 80);
        private Color grayColor = Color.FromRgb(119, 119, 119);
        private Color lightGraycolor = Color.FromRgb(228, 233, 237);
        private Color blueColor = Color.FromRgb(43, 135, 203);
        private readonly Guid missionId;

        public FormatSelectorPage(Guid missionId)
        {
            // Log Format selector page opened
            var dictionnary = new Dictionary<string, string>() { { "MissionId", missionId.ToString() } };
            ViewModel.Current.Device.AppCenterTrackEvent("FormatExportSelectorPage", dictionnary);

            Title = ViewModel.Current.Localization.GetLocalizedString("formatSelector.title");

            // The toolbar items exist only on Android. The info item is added before the cancel
            // item, so it appears first, and only admins and accountants get it.
            if (Device.RuntimePlatform == Device.Android)
            {
                var changeExportParams = new ToolbarItem();
                changeExportParams.IconImageSource = "ic_cancel.png";
                changeExportParams.Order = ToolbarItemOrder.Primary;
                changeExportParams.Clicked += scanItem_Clicked;

                if (ViewModel.Current.User.IsAdmin() || ViewModel.Current.User.IsAccountant())
                {
                    var infoItem = new ToolbarItem();
                    infoItem.IconImageSource = "ic_info_nav_bar.png";
                    infoItem.Order = ToolbarItemOrder.Primary;
                    infoItem.Clicked += infoItem_Clicked;
                    this.ToolbarItems.Add(infoItem);
                }

                this.ToolbarItems.Add(changeExportParams);
            }

            this.missionId = missionId;
            ViewModel.InvoiceIdForNavigation = null;

            // Loading runs after the constructor returns. Content stays unset until the format
            // request completes and the list is built.
            Device.InvokeOnMainThreadAsync(GetExportedFormatsAndPopulateList);
            this.BackgroundColor = Color.White;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just the first. The same condition also disables the
            // receipt switch built in GetExportedFormatsAndPopulateList.
            if (ViewModel.Current.NoFileShareFromWebToMobile())
            {
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("formatSelector.export.fromWeb"), ViewModel.Current.Localization.GetLocalizedString("formatSelector.export.title.ReceiptsNotAvailable"));
            }
        }

        private void infoItem_Clicked(object sender, System.EventArgs e)
        {
            UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("formatSelector.customized.export.message"));
        }

        private void scanItem_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.NavigationService.GoBack();
        }

        private List<Format> GetExportFormats()
        {
            // Sorting by Name happens before deduplicating, so for each CodePath the
            // alphabetically first format survives. For example, formats "Zeta" and "Alpha"
            // sharing one CodePath leave only "Alpha".
            return formatsToDisplay?.OrderBy(f => f.Name)
                                    .DistinctBy(f => f.CodePath).ToList();
        }

        private async System.Threading.Tasks.Task GetTappedFormatAndGoBack(ItemTappedEventArgs e, bool switchState)
        {
            // The loading dialog is disposed when the using block exits, including on the early
            // return after a failed export.
            using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                var format = (ExportFormat)e.Item;

                // The callback lets ExportMission run actions on the main thread. includeReceipts
                // is the switch state captured when the row was tapped.
                ExportMissionResponse response = await ViewModel.Current.ExportMission(missionId, format.Id, a => Device.BeginInvokeOnMainThread(a), includeReceipts: switchState);

                // On failure, the user stays on this page with the server's message and can pick
                // again.
                if (!response.IsSuccess)
                {
                    UserDialogs.Instance.Alert(response.UserMessage);
                    return;
                }

                ResponseUrl = response;
                ViewModel.NavigationService.GoBack();
            }
        }

        private async System.Threading.Tasks.Task GetExportedFormatsAndPopulateList()
        {
            try
            {
                formatsResponse = await ViewModel.Current.GetExportMissionFormats();

                // Each returned ExportFormat is copied into a Format, and then each Format gets an
                // icon chosen from its extension.
                if (formatsResponse.IsSuccess)
                {
                    foreach (ExportFormat f in formatsResponse.Formats)
                    {
                        formatsToDisplay.Add(new Format(f.Name, f.Description, f.Id, f.Extension, f.SkipImages, f.CodePath));

                    }

                    foreach (Format f in formatsToDisplay)
                    {
                        var img = new Image { Aspect = Aspect.AspectFit };
                        // The icon name comes from the lowercased extension, with csv replaced by
                        // xlsx. For example, "CSV" becomes "xlsx": iOS loads the file
                        // "Mission/xlsx.png", and other platforms load the embedded resource
                        // "XamlForms.Resources.xlsx.png". A null or empty extension always gets
                        // the embedded pdf icon.
                        if (!string.IsNullOrEmpty(f.Extension))
                        {
                            // bug ios, format is not displayed
                            var ext = f.Extension.ToLowerInvariant();
                            if (ext == "csv")
                            {
                                // iOS does not manage CSV, so changing for XLSX that needs to be in resources
                                ext = "xlsx";
                            }
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                img.Source = ImageSource.FromFile("Mission/" + ext + ".png");
                            }
                            else
                            {
                                img.Source = ImageSource.FromResource("XamlForms.Resources." + ext + ".png");
                            }
                        }
                        else
                        {
                            img.Source = ImageSource.FromResource("XamlForms.Resources.pdf.png");
                        }
                        // The Image view only serves to build the source; the list binds
                        // Format.Image to the cell's ImageSource.
                        f.Image = img.Source;
                    }
                }
                else
                {
                    // An unsuccessful response leaves the page and returns early, so no list is
                    // built.
                    CommonView.GoBackWhenNoInternetConnection(ViewModel.Current.Localization.GetLocalizedString("additem.appbar.exportMission"), formatsResponse.UserMessage, this);
                    return;
                }

            }
            catch
            {
                // There is no internet
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await UserDialogs.Instance.AlertAsync(ViewModel.Current.Localization.GetLocalizedString("additem.appbar.exportMission"),
                                    ViewModel.Current.Localization.GetLocalizedString("formatSelector.error"),
                                    ViewModel.Current.Localization.GetLocalizedString("choice.ok"));
                    ViewModel.NavigationService.GoBack();
                });
            }

            // Off by default and disabled when the file-share check in OnAppearing is true, so
            // exports then never include receipts.
            var receiptSwitch = new Switch
            {
                IsEnabled = !ViewModel.Current.NoFileShareFromWebToMobile(),
                IsToggled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                ThumbColor = Color.DarkSlateGray
            };

            var switchCell = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 20, 0, 0),
                Children =
                    {
                        new Label {Text = ViewModel.Current.Localization.GetLocalizedString("formatSelector.getreceipts")},receiptSwitch
                    }
            };

            // Items come from GetExportFormats, so the list shows the sorted, deduplicated copy
            // rather than formatsToDisplay itself.
            var formatslv = new ListView
            {
                ItemsSource = GetExportFormats(),
                ItemTemplate = new DataTemplate(typeof(ImageCell)),
                Header = switchCell,
            };

            // The colors apply to every cell made from the template, and the bindings map Image,
            // Name and Description onto the ImageCell.
            formatslv.ItemTemplate.SetValue(TextCell.TextColorProperty, darkGrayColor);
            formatslv.ItemTemplate.SetValue(TextCell.DetailColorProperty, grayColor);
            formatslv.ItemTemplate.SetBinding(ImageCell.ImageSourceProperty, nameof(Format.Image));
            formatslv.ItemTemplate.SetBinding(TextCell.TextProperty, nameof(Format.Name));
            formatslv.ItemTemplate.SetBinding(TextCell.DetailProperty, nameof(Format.Description));

            // IsToggled is read when the row is tapped, not when the handler is attached.
            formatslv.ItemTapped += async (sender, e) => await GetTappedFormatAndGoBack(e, receiptSwitch.IsToggled);

            if (Device.RuntimePlatform == Device.iOS)
            {
                formatslv.Footer = new Label() { };
            }

            Content = new StackLayout
            {
                Children =
                {
                    formatslv
                }
            };

            // Only Android and iOS get padding; any other platform keeps the StackLayout default.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    (Content as StackLayout).Padding = new Thickness(10, 15, 10, 0);
                    break;
                case Device.iOS:
                    (Content as StackLayout).Padding = new Thickness(10, 0, 10, 0);
                    break;
            }
        }
    }
}
