/*
 * Code-behind for a tabbed page that lists transactions and lets the user search them, open one,
 * add one to a report or start popup actions. Row taps go to handlers resolved from the
 * application's Autofac container, and search input asks the transaction cache for a page of
 * results filtered by the search entry's text. The search, neighborhood and popup handlers all
 * read that same entry text when they run rather than receiving it as an argument. Most handlers
 * cast the BindingContext to TransactionsListViewModel, so that view model must be set before they
 * fire.
 */
using System;
using System.Windows.Input;
using Autofac;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.PageModel;
using NoteDeFraisPortable.Services.PictureMenuService;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XamlForms.Utils;
using XamlForms.Utils.CustomComponents;
using XamlForms.ViewModel;

namespace XamlForms
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsListPage : MyTabbedPage
    {
		public TransactionsListPage ()
		{
            InitializeComponent();
            this.Title = NoteDeFraisPortable.Resx.AppResources.transactions;
            this.SetImage(this.overflowImage);


            // Opening a row and then clearing the selection means the tapped row does not stay
            // highlighted after the handler runs.
            this.TransactionsListView.ItemTapped+= (sender, e) => {
                OpenTransactionOccurrences(e.Item as TransactionCard);
                TransactionsListView.SelectedItem = null;
            };

            HideKeyboardWhenBackgroundIsClicked();

            this.alertLabel.Text = NoteDeFraisPortable.Resx.AppResources.nofiles;
		}

        /// <summary>
        /// Builds one list row in code: an icon with date, amount and hidden id labels in the left
        /// column, and an "add" icon in the right column. Labels bind by property name, so the
        /// row's binding context must expose TransactionDateStr, ValueToShow and IdStr.
        /// </summary>
        private ViewCell CreateTransactionCell()
        {
            var transactionImage = new Image
            {
                HorizontalOptions = (LayoutOptions)FindStaticResource("MenuHorzOptions"),
                VerticalOptions = (LayoutOptions)FindStaticResource("ImgVertOptions"),
                Source = (ImageSource)FindStaticResource("imageTransaction")
            };
            transactionImage.Effects.Add(new ThemableEffect());

            var transactionImageContainer = new StackLayout
            {
                Padding = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            transactionImageContainer.Children.Add(transactionImage);

            var dateLabel = new CustomLabel
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 18,
                TextColor = (Color)FindStaticResource("TextColorBlack")
            };
            dateLabel.SetBinding(Label.TextProperty, "TransactionDateStr");

            var valueLabel = new CustomLabel
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 14,
                TextColor = Color.Gray
            };
            valueLabel.SetBinding(Label.TextProperty, "ValueToShow");

            var idLabel = new Label
            {
                IsVisible = false
            };
            idLabel.SetBinding(Label.TextProperty, "IdStr");

            var detailsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center
            };
            detailsLayout.Children.Add(dateLabel);
            detailsLayout.Children.Add(valueLabel);
            detailsLayout.Children.Add(idLabel);

            var transactionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(transactionLayout, 0);
            transactionLayout.Children.Add(transactionImageContainer);
            transactionLayout.Children.Add(detailsLayout);

            var addImage = new Image
            {
                StyleId = "imageAddTransaction",
                Source = (ImageSource)FindStaticResource("imageAdd"),
                HorizontalOptions = (LayoutOptions)FindStaticResource("MenuHorzOptions"),
                VerticalOptions = (LayoutOptions)FindStaticResource("ImgVertOptions"),
                HeightRequest = (double)FindStaticResource("heightRequest"),
                WidthRequest = (double)FindStaticResource("widthRequest")
            };
            // Column 1 is set both on the image and on its wrapping layout, but only the layout is
            // a direct Grid child, so the layout's setting decides placement.
            Grid.SetColumn(addImage, 1);

            var addTapGesture = new TapGestureRecognizer();
            // The row's IdStr travels on the gesture's CommandParameter. OnClickAddTransaction
            // reads it back from GestureRecognizers[0], so this recognizer must stay the image's
            // first.
            addTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "IdStr");
            addTapGesture.Tapped += OnClickAddTransaction;
            addImage.GestureRecognizers.Add(addTapGesture);
            addImage.Effects.Add(new ThemableEffect());

            var addLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addLayout, 1);
            addLayout.Children.Add(addImage);

            var grid = new Grid();
            // A 7.5-star and a 1-star column split the width 7.5 : 1. For a 340-unit row that is
            // 300 for the details and 40 for the add icon.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(transactionLayout);
            grid.Children.Add(addLayout);

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            rowLayout.Children.Add(grid);

            var cell = new ViewCell();
            // A fresh name scope on the cell lets "imageAddTransaction" be looked up by name
            // within each row, independently of other rows.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            nameScope.RegisterName("imageAddTransaction", addImage);
            cell.View = rowLayout;
            return cell;
        }

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application's dictionary.
        /// A key missing from both is not handled here, so the error comes from the application
        /// dictionary's indexer.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            return Xamarin.Forms.Application.Current.Resources[key];
        }

        private void OpenTransactionOccurrences(TransactionCard transaction)
        {
            // Nothing happens for a null card or when no ITransactionCardDisplayer is registered.
            // The open handler is optional. When it is registered, its command runs before the
            // displayer's current card is set.
            if (transaction != null && Core.App.Container.IsRegistered(typeof(ITransactionCardDisplayer)))
            {
                if (Core.App.Container.IsRegistered(typeof(IOpenTransactionCardHandler)))
                {
                    IOpenTransactionCardHandler cardHandler = Core.App.Container.Resolve<IOpenTransactionCardHandler>();
                    ICommand command = cardHandler.OpenTransaction();
                    command.Execute(transaction);
                }
                ITransactionCardDisplayer container = Core.App.Container.Resolve<ITransactionCardDisplayer>();
                container.CurrentTransactionCard = transaction;
            }
        }

        private void OnClickSearch(object sender, EventArgs e)
        {
            // The cache is resolved from Core.ServiceManager.Container, not Core.App.Container,
            // and any failure is only reported to App Center Crashes and not shown to the user.
            Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    try
                    {
                        string notExcludableSearchText = this.searchText.Text;
						NoteDeFraisPortable.Common.Model.Transaction.ITransactionCache transactionCache = Core.ServiceManager.Container.Resolve<NoteDeFraisPortable.Common.Model.Transaction.ITransactionCache>();
						transactionCache.GetPage(notExcludableSearchText);
                    }
                    catch (Exception exception)
                    {
                        Crashes.TrackError(exception, new System.Collections.Generic.Dictionary<string, string> { });
                    }
                });
        }

        private void OnChangeSearch(object sender, TextChangedEventArgs args)
        {
            // The new and old values are captured now, but the query below still uses the entry's
            // text at the time the queued work runs.
            var value = args.NewTextValue;
            var oldValue = args.OldTextValue;
            Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    try
                    {
                        // Refreshes on a cleared field, on growth, or on a drop of more than one
                        // character. For example, "ab" to "abc" refreshes, "abc" to "a" refreshes
                        // (2 > 1), and "abc" to "ab" does not.
                        if (value == "" || (oldValue != null && oldValue.Length - value.Length > 1) || (value != null && (oldValue == null || value.Length > oldValue.Length)))
                        {
                            this.RemoveSearchNeighborhood();
                            string notExcludableSearchText = this.searchText.Text;
							NoteDeFraisPortable.Common.Model.Transaction.ITransactionCache transactionCache = Core.ServiceManager.Container.Resolve<NoteDeFraisPortable.Common.Model.Transaction.ITransactionCache>();
							transactionCache.GetPage(notExcludableSearchText);
                        }
                    } catch (Exception exception)
                    {
                        Crashes.TrackError(exception, new System.Collections.Generic.Dictionary<string, string> { });
                    }
                });
        }


        private void CreateTransaction(object sender, EventArgs e)
        {
        	// Sends the "choose_receipts" message with this page as sender, and any subscriber to
        	// that message reacts. The page itself does nothing further here.
        	MessagingCenter.Send<object>(this,"choose_receipts");
        }

        /// <summary>
        /// Dispatches the popup's chosen action. Values not matched by a case are ignored.
        /// </summary>
        void ShowPopup(object sender, CardPopup.BasePopup.Action action)
        {
            switch(action)
            {
                case CardPopup.BasePopup.Action.CREATE_RECEIPT:
                    CreateReceiptAgain();
                    break;
                case CardPopup.BasePopup.Action.SPLIT_PAYMENT:
                	this.OpenSplitPaymentPage();
                	break;
                case CardPopup.BasePopup.Action.UPDATE_NEIGHBORHOOD:
                    this.OpenUpdateNeighborhoodPage();
                break;
            }
        }

        /// <summary>
        /// Returns at once when no transaction ids are given. Otherwise it splits only while the
        /// page stored under the "CurrentMainPage" application property has the localized
        /// transactions title, matched by title string and not by reference.
        /// </summary>
        public void OpenSplitPaymentPage(System.Collections.Generic.IEnumerable<string> transactionsToSplit = null)
        {
            if (transactionsToSplit == null)
            {
                return;
            }

            if (Xamarin.Forms.Application.Current.Properties.TryGetValue("CurrentMainPage", out object currentPage))
            {
                if (((Page)currentPage).Title == NoteDeFraisPortable.Resx.AppResources.transactions)
                {
                    ((TransactionsListViewModel)this.BindingContext).SplitTransaction(transactionsToSplit);
                }
            }
        }

        private void OpenUpdateNeighborhoodPage()
        {
            // A missing IUpdateNeighborhoodPageHandler registration makes this a silent no-op.
            if (!Core.App.Container.IsRegistered(typeof(IUpdateNeighborhoodPageHandler)))
            {
                return;
            }

            IUpdateNeighborhoodPageHandler pageHandler = Core.App.Container.Resolve<IUpdateNeighborhoodPageHandler>();
            var command = pageHandler.OpenNeighborhoodPage();
            // The neighborhood page receives the current search text as its command parameter.
            command.Execute(this.searchText.Text);
        }

        private void CreateReceiptAgain()
        {
            // The registration check runs before any main-thread work is queued, so an
            // unregistered menu costs nothing.
            if (!Core.App.Container.IsRegistered(typeof(IListTransactionCreationPictureMenu)))
            {
                return;
            }

            Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    try
                    {
                        IListTransactionCreationPictureMenu pictureMenu = Core.App.Container.Resolve<IListTransactionCreationPictureMenu>();
                        pictureMenu.DisplayMenu();
                    }
                    catch (Exception exception)
                    {
                        // On failure the error message is shown in an alert with an empty title
                        // and a localized Close button, and the exception is also reported to App
                        // Center Crashes.
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            var viewModel = this.BindingContext as TransactionsListViewModel;
						    var message = exception.Message;
							Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () => { await viewModel.Core.dialogService.ShowAlert("", message, $"{NoteDeFraisPortable.Resx.AppResources.Close}");});
							Crashes.TrackError(exception, new System.Collections.Generic.Dictionary<string, string> { });
                        });
                    }
                });
        }

        void ClosePopup(object sender, EventArgs e)
        {
            HideErrorView();
        }

        void HideErrorView()
        {
            ((TransactionsListViewModel)this.BindingContext).HideErrorView();
        }

        /// <summary>
        /// The sender is the add image whose first gesture recognizer carries the row's IdStr, set
        /// up in CreateTransactionCell. The id string is handed to the view model to add that
        /// transaction to a report.
        /// </summary>
        void OnClickAddTransaction(object sender, EventArgs e)
        {
            var view = sender as View;
            var cmd = view.GestureRecognizers[0].GetValue(TapGestureRecognizer.CommandParameterProperty);

            viewModel = this.BindingContext as TransactionsListViewModel;
            viewModel.AddTransactionIntoReport(cmd as string);
        }

        private void HideKeyboardWhenBackgroundIsClicked()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            // Focusing the main page takes focus away from the search entry, so tapping the
            // background dismisses the keyboard.
            tapGestureRecognizer.Tapped += (s, e) => {
                Xamarin.Forms.Application.Current.MainPage.Focus();
            };
            backgroundContainer.GestureRecognizers.Add(tapGestureRecognizer);
      	}
   	}
}
