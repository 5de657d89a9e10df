/*
 * Builds, in code, the view for each entry of the mission order list: a swipe view whose right
 * side holds five action buttons over a white card showing the order's name, state badge, owner,
 * dates, destination and ids. Each entry's bindings read from the list item, while the action
 * commands and the list id read from MissionOrdersCollectionView's binding context, and the owner
 * row's visibility reads from MissionsOrderListPageName. GetStaticResource takes colours, fonts
 * and a converter from page resources first and then from application resources. PlatformValue
 * chooses sizes and icons for iOS, for Android or for any other platform.
 */
using Xamarin.Forms;
using XamlForms.Utils.CustomComponents;

namespace XamlForms.Pages
{
    public partial class MissionsOrderListPage : ContentPage
    {
        internal DataTemplate CreateMissionOrderItemTemplate()
        {
            // The DataTemplate calls the factory method once for each item view the list asks for,
            // so no controls are shared between rows.
            return new DataTemplate(CreateMissionOrderItemView);
        }

        private View CreateMissionOrderItemView()
        {
            // In Reveal mode the content stays in place while the buttons are uncovered, and each
            // button closes the swipe once it is invoked.
            var swipeItems = new SwipeItems
            {
                Mode = SwipeMode.Reveal,
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
            };
            // Buttons appear in the order they are added. Submit, Close and Validate all bind to
            // ValidateOrSubmitOrCloseCommand and get the same parameter, the row item. The command
            // therefore cannot tell which of the three buttons was pressed. Only the item's
            // visibility flags choose which of them show.
            swipeItems.Add(CreateSwipeItem("BindingContext.ExportCommand", "IsSwipeToExportEnabled", Color.Blue, "NavigationBar/ic_export", "ic_ab_export.png", "Export"));
            swipeItems.Add(CreateSwipeItem("BindingContext.ValidateOrSubmitOrCloseCommand", "IsSwipeToSubmitEnabled", Color.Green, "Misc/ic_send", "ic_send.png", "Submit"));
            swipeItems.Add(CreateSwipeItem("BindingContext.DeleteCommand", "IsSwipeToDeleteEnabled", Color.Red, "Misc/ic_delete", "ic_delete.png", "Delete"));
            swipeItems.Add(CreateSwipeItem("BindingContext.ValidateOrSubmitOrCloseCommand", "IsSwipeToCloseEnabled", Color.Red, "NavigationBar/ic_close", "ic_ab_close.png", "Close"));
            // On Android, Validate reuses ic_send.png, so it looks the same as Submit apart from
            // its label.
            swipeItems.Add(CreateSwipeItem("BindingContext.ValidateOrSubmitOrCloseCommand", "IsSwipeToValidateEnabled", Color.Green, "NavigationBar/ic_save", "ic_send.png", "Validate"));

            return new SwipeView
            {
                RightItems = swipeItems,
                Content = CreateMissionOrderContent()
            };
        }

        /// <summary>
        /// Creates one swipe button: a coloured tile with a platform icon above white body-size
        /// text. On platforms other than iOS and Android the image source is null, so only the text
        /// shows.
        /// </summary>
        private SwipeItemView CreateSwipeItem(string commandPath, string visibilityPath, Color backgroundColor, string iOSIcon, string androidIcon, string text)
        {
            var swipeItem = new SwipeItemView
            {
                BackgroundColor = backgroundColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Content = new StackLayout
                {
                    Padding = new Thickness(20, 0, 20, 20),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        new Image
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            Source = PlatformValue<ImageSource>(iOSIcon, androidIcon, null)
                        },
                        new Label
                        {
                            TextColor = Color.White,
                            FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            Text = text
                        }
                    }
                }
            };
            // Because the source is the collection view, the path starting with BindingContext
            // resolves against the list's own context rather than the row item. The commands
            // therefore live there, and the items do not carry them.
            swipeItem.SetBinding(SwipeItemView.CommandProperty, new Binding(commandPath, source: MissionOrdersCollectionView));
            // With path "." the command receives the row item itself as its parameter.
            swipeItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
            // Binds the button's context to the inherited row item, so visibilityPath below
            // resolves on that item.
            swipeItem.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
            // A false flag hides the button. For example, IsSwipeToDeleteEnabled set to false
            // removes Delete from the revealed row.
            swipeItem.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
            return swipeItem;
        }

        /// <summary>
        /// Lays out the card as a single-cell star grid holding a vertical stack: name and state
        /// badge, owner row, details row, then a one-pixel separator.
        /// </summary>
        private View CreateMissionOrderContent()
        {
            // Every key read through GetStaticResource must exist in page or application resources
            // when a row is created, because each row performs these lookups again.
            string normalFont = (string)GetStaticResource("NormalFont");

            var nameSpan = new Span
            {
                FontSize = -1,
                FontFamily = normalFont,
                TextColor = (Color)GetStaticResource("TextColorBlack")
            };
            // Paths without an explicit source resolve against the row item.
            nameSpan.SetBinding(Span.TextProperty, "ExtendedMissionOrder.Name");

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = normalFont,
                FormattedText = new FormattedString { Spans = { nameSpan } }
            };

            var stateLabel = new MyStateLabel { VerticalOptions = LayoutOptions.Center };
            stateLabel.SetBinding(Label.TextProperty, "ExtendedMissionOrder.Mission.StateStr");
            stateLabel.SetBinding(Label.TextColorProperty, "ExtendedMissionOrder.StateStyle.TextColor");

            // PlatformValue gives 71×23 with a margin of 5 on iOS and 80×20 with no margin on
            // Android. Elsewhere it gives -1 for the size requests, while the 80×20 minimums still
            // apply.
            var stateFrame = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                Padding = new Thickness(0),
                MinimumWidthRequest = 80,
                MinimumHeightRequest = 20,
                HeightRequest = PlatformValue(23d, 20d, -1d),
                WidthRequest = PlatformValue(71d, 80d, -1d),
                Margin = PlatformValue(new Thickness(5), new Thickness(0), new Thickness(0)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Children = { stateLabel }
                }
            };
            stateFrame.SetBinding(VisualElement.BackgroundColorProperty, "ExtendedMissionOrder.StateStyle.BackgroundColor");

            // EndAndExpand on the inner stack pushes the badge to the right edge and leaves the
            // name on the left.
            var headerRow = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    nameLabel,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children = { stateFrame }
                    }
                }
            };

            var ownerImage = new Image
            {
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                Source = PlatformValue<ImageSource>("Misc/ic_user_default", "ic_coworker_profil", null)
            };
            ownerImage.Effects.Add(new ThemableEffect());

            var ownerLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 12
            };
            ownerLabel.SetBinding(Label.TextProperty, "ExtendedMissionOrder.OwnerFullName");

            var ownerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { ownerImage, ownerLabel }
            };
            // This binding reads IsEmployeeContext from the element MissionsOrderListPageName, not
            // from the item, and passes it through the resource "inverseBooleanConverter" before
            // it sets visibility.
            ownerRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmployeeContext", converter: (IValueConverter)GetStaticResource("inverseBooleanConverter"), source: MissionsOrderListPageName));

            var startDateSpan = new Span { FontFamily = normalFont, FontSize = 12 };
            startDateSpan.SetBinding(Span.TextProperty, "ExtendedMissionOrder.Mission.StartDateStr");
            var endDateSpan = new Span { FontFamily = normalFont, FontSize = 12 };
            endDateSpan.SetBinding(Span.TextProperty, "ExtendedMissionOrder.Mission.MissionOrderEndDateStr");
            var destinationSpan = new Span { FontFamily = normalFont, FontSize = 12 };
            destinationSpan.SetBinding(Span.TextProperty, "ExtendedMissionOrder.Mission.MissionOrderDestination");

            // Renders as "start - end : destination". The literal " - " and " : " spans stay even
            // when the bound values are empty, which would show, for example, " - : ".
            var detailsLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = normalFont,
                LineBreakMode = LineBreakMode.TailTruncation,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        startDateSpan,
                        new Span { Text = " - ", FontSize = 12 },
                        endDateSpan,
                        new Span { Text = " : ", FontSize = 12 },
                        destinationSpan
                    }
                }
            };

            // The list id comes from the collection view's context and the mission id comes from
            // the item. They are joined with no separator, so "A" and "12" render as "A12".
            var listIdSpan = new Span { FontFamily = normalFont, FontSize = 12 };
            listIdSpan.SetBinding(Span.TextProperty, new Binding("BindingContext.IdShort", source: MissionOrdersCollectionView));
            var missionIdSpan = new Span { FontFamily = normalFont, FontSize = 12 };
            missionIdSpan.SetBinding(Span.TextProperty, "ExtendedMissionOrder.Mission.IdShort");

            var idLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 15, 0),
                MinimumWidthRequest = 60,
                FontFamily = normalFont,
                FormattedText = new FormattedString { Spans = { listIdSpan, missionIdSpan } }
            };

            var detailsRow = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { detailsLabel, idLabel }
            };

            // EndAndExpand keeps the separator at the bottom of the item stack.
            var separator = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)GetStaticResource("UILineSeparatorGray"),
                Margin = new Thickness(0)
            };

            var itemLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 5, 0, 0),
                Children = { headerRow, ownerRow, detailsRow, separator }
            };
            // Places the stack in the grid's only cell, which takes all available width and
            // height.
            Grid.SetColumn(itemLayout, 0);
            Grid.SetRow(itemLayout, 0);

            return new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                Padding = new Thickness(0),
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                Children = { itemLayout }
            };
        }

        /// <summary>
        /// Page resources win over application resources, so a key defined in both returns the page
        /// value.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// All three arguments are evaluated before the switch, and only one of them is returned.
        /// For example, on Android PlatformValue(23d, 20d, -1d) yields 20.
        /// </summary>
        private static T PlatformValue<T>(T iOS, T android, T other)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    return other;
            }
        }
    }
}
