/*
 * Builds a two-tab page in code: a search tab listing card transactions with a text box and a
 * photo switch, and an add tab with a list, a total frame and a save button. The constructor
 * builds the controls first, then binds either a filtered list from TransactionsController or the
 * editable transactions wrapped for deletion. The search and switch handlers reload or filter
 * through the controller, and CheckIfListViewEmpty hides whichever list would be empty. Saving
 * runs on a background task, while a handler attached to the assigned Transaction follows its
 * State to enable the save button and hide the loading indicator.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using Xamarin.Forms;
using System.Diagnostics;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Common.Taxes;
using XamlForms.Utils;
using XamlForms.ViewModel;
using NoteDeFraisPortable.WebService;

namespace XamlForms
{
    public partial class TransactionsListPage : MyTabbedPage
    {
        /// <summary>
        /// Registered in Resources under the same key with no setters, so on its own it changes
        /// nothing on the images that use it.
        /// </summary>
        private Style imgStyleDeleteTransactionVisibility;
        private ContentPage tabTransactionList;
        /// <summary>
        /// Together with rowListView this splits the search tab's height 2:8, giving the search
        /// area a fifth and the list four fifths.
        /// </summary>
        private RowDefinition rowSearchGrid;
        private RowDefinition rowListView;
        private Grid searchGrid;
        private ColumnDefinition columnimage;
        private ColumnDefinition columnSearch;
        private StackLayout stkSearchBar;
        private MySearchBar SearchBarTransaction;
        private StackLayout stkSwitcher;
        private Label hasPhotoLabel;
        private Xamarin.Forms.Switch switchHasPhoto;
        private ListView ListTransaction;
        private ContentPage tabInvoiceTransaction;
        private ListView ListAddedTransaction;
        private Frame totalTransactionsView;
        private Label lblValue;
        private Label txtValue;
        private Button btnSaveTransaction;

        private Boolean transactionSelectable = false;

        /// <summary>
        /// Written only through the Transaction setter, which is also where the State handler gets
        /// attached.
        /// </summary>
        private Transaction m_transaction;

        public Transaction Transaction
        {
            get { return this.m_transaction; }
            // Every assignment adds another handler to the new transaction and never removes the
            // handler from the previous one. Assigning the same transaction twice therefore makes
            // the handler run twice. A null value throws when the handler is attached.
            set
            {
                this.m_transaction = value;
                this.m_transaction.PropertyChanged += this.transaction_OnPropertyChanged;
            }
        }

        /// <summary>
        /// A non-selectable page starts on card transactions with a photo filter applied. A
        /// selectable page binds only editable transactions, wrapped so they can be deleted.
        /// </summary>
        public TransactionsListPage(bool selectable = false)
        {
            // This must run before the binding below, because CheckIfListViewEmpty reads
            // ListTransaction, which is created here; calling it later would hit a null list view.
            this.InitializeComponent();

            // Copied from the constructor argument.
            this.transactionSelectable = selectable;

            if (!selectable)
            {
                FilterFormSelected filterform = new FilterFormSelected() { TransactionOnly = true, TransactionWithPhoto = true, ShowFormMode = 0 };
                // The returned list becomes the whole page's binding context and is replaced on
                // every later reload.
                this.BindingContext = TransactionsController.GetInstance().RefreshAccountLinesList(filterform);
                // The search list is hidden when the controller has nothing to display, rather
                // than showing an empty list.
                this.CheckIfListViewEmpty(App.TransactionsController.CanDisplayTransaction);
            }
            else
            {
                // ConvertAll builds a new list with one TransactionsListCanDeleteViewModel per
                // editable transaction. In this mode CheckIfListViewEmpty is not called, so both
                // lists keep their default visibility.
                var transactionsEditable = App.TransactionsController.GetAllTransactionsEditable().ConvertAll(new Converter<Transaction, TransactionsListCanDeleteViewModel>(x => new TransactionsListCanDeleteViewModel(x)));
                this.BindingContext = transactionsEditable;
            }
        }

        /// <summary>
        /// Resources are registered before any control is built, because the controls fetch styles
        /// such as MyValueLabel by key through GetStaticResource; building a control first would
        /// throw on the missing key. The RowHeight platform value is read once and shared by both
        /// lists. The photo switch starts toggled, matching the constructor's photo filter. Each
        /// list's DataTemplate delegates LoadTemplate to a loader object that receives the
        /// template, its list, its container, its tab and this page. Tabs are added in order,
        /// search first, then add.
        /// </summary>
        private void InitializeComponent()
        {
            var sharedResources = new ResourceDictionary();
            sharedResources.SetAndLoadSource(
                new Uri("/ResourcesDictionary.xaml;assembly=XamlForms", UriKind.RelativeOrAbsolute),
                "ResourcesDictionary.xaml",
                typeof(TransactionsListPage).GetTypeInfo().Assembly,
                null);

            this.imgStyleDeleteTransactionVisibility = new Style(typeof(Image));

            this.Resources = new ResourceDictionary();
            this.Resources.MergedDictionaries.Add(sharedResources);
            this.Resources.Add("imgStyleDeleteTransactionVisibility", this.imgStyleDeleteTransactionVisibility);
            this.Resources.Add("MyTitleLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                        {
                            Property = Label.LineBreakModeProperty,
                            Value = LineBreakMode.TailTruncation,
                        },
                        new Setter
                        {
                            Property = Label.HorizontalTextAlignmentProperty,
                            Value = TextAlignment.Center,
                        },
                        new Setter
                        {
                            Property = Label.FontSizeProperty,
                            Value = 15d,
                        },
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = new Xamarin.Forms.Internals.DynamicResource("Primary"),
                        },
                        new Setter
                        {
                            Property = View.VerticalOptionsProperty,
                            Value = LayoutOptions.Center,
                        },
                        new Setter
                        {
                            Property = View.HorizontalOptionsProperty,
                            Value = LayoutOptions.Start,
                        }
                },
                BaseResourceKey = "TitleStyle"
            });

            this.Resources.Add("MyValueLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                        {
                            Property = Label.LineBreakModeProperty,
                            Value = LineBreakMode.TailTruncation,
                        },
                        new Setter
                        {
                            Property = Label.HorizontalTextAlignmentProperty,
                            Value = TextAlignment.Center,
                        },
                        new Setter
                        {
                            Property = Label.FontSizeProperty,
                            Value = 15d,
                        },
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = this.GetStaticResource("TextColorBlack"),
                        },
                        new Setter
                        {
                            Property = View.VerticalOptionsProperty,
                            Value = LayoutOptions.Center,
                        },
                        new Setter
                        {
                            Property = View.HorizontalOptionsProperty,
                            Value = LayoutOptions.Start,
                        }
                },
                BaseResourceKey = "ValueStyle"
            });

            this.Resources.Add("horzOptions", new LayoutOptions() { Alignment = LayoutAlignment.End, Expands = true });
            this.Resources.Add("vertOptions", new LayoutOptions() { Alignment = LayoutAlignment.End });
            this.Resources.Add("CenterHorzOptions", new LayoutOptions() { Alignment = LayoutAlignment.Center });
            this.Resources.Add("ImgHorzOptions", new LayoutOptions() { Alignment = LayoutAlignment.Start, Expands = true });
            this.Resources.Add("MenuHorzOptions", new LayoutOptions() { Alignment = LayoutAlignment.Start });
            this.Resources.Add("ImgVertOptions", new LayoutOptions() { Alignment = LayoutAlignment.Center, Expands = true });
            this.Resources.Add("RowHeight", new OnPlatform<int>
            {
                iOS = 60,
                Android = 60
            });
            this.Resources.Add("heightRequest", new OnPlatform<double>
            {
                iOS = 40,
                Android = 40
            });
            this.Resources.Add("widthRequest", new OnPlatform<double>
            {
                iOS = 40,
                Android = 40
            });
            this.Resources.Add("imageTransaction", new OnPlatform<ImageSource>
            {
                iOS = ImageSource.FromFile("Misc/ic_transaction_card.png"),
                Android = ImageSource.FromFile("Picture/ic_transaction_card.png")
            });
            this.Resources.Add("imageAdd", new OnPlatform<ImageSource>
            {
                iOS = ImageSource.FromFile("Misc/ic_add_transaction.png"),
                Android = ImageSource.FromFile("Picture/ic_add_transaction.png")
            });
            this.Resources.Add("imageDelete", new OnPlatform<ImageSource>
            {
                iOS = ImageSource.FromFile("Misc/ic_delete_coworker.png"),
                Android = ImageSource.FromFile("Picture/ic_delete_coworker.png")
            });

            this.Resources.Add("imageAddAllCoWorker", new OnPlatform<ImageSource>
            {
                iOS = ImageSource.FromFile("Misc/ic_delete_coworker.png"),
                Android = ImageSource.FromFile("Picture/ic_plus.png")
            });

            var rowHeight = (OnPlatform<int>)this.Resources["RowHeight"];

            // Search tab
            this.tabTransactionList = new ContentPage
            {
                Title = "Rechercher",
                BackgroundColor = Color.White
            };

            var searchPageGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            this.rowSearchGrid = new RowDefinition { Height = new GridLength(2, GridUnitType.Star) };
            this.rowListView = new RowDefinition { Height = new GridLength(8, GridUnitType.Star) };
            searchPageGrid.RowDefinitions.Add(this.rowSearchGrid);
            searchPageGrid.RowDefinitions.Add(this.rowListView);

            this.searchGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(this.searchGrid, 0);
            this.columnimage = new ColumnDefinition { Width = GridLength.Auto };
            this.columnSearch = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            this.searchGrid.ColumnDefinitions.Add(this.columnimage);
            this.searchGrid.ColumnDefinitions.Add(this.columnSearch);

            this.stkSearchBar = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(this.stkSearchBar, 1);

            this.SearchBarTransaction = new MySearchBar
            {
                Placeholder = "",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            this.SearchBarTransaction.TextChanged += this.SearchBar_OnTextChanged;
            this.stkSearchBar.Children.Add(this.SearchBarTransaction);

            this.stkSwitcher = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            this.hasPhotoLabel = new Label
            {
                Style = (Style)this.GetStaticResource("MyValueLabel"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            this.stkSwitcher.Children.Add(this.hasPhotoLabel);

            this.switchHasPhoto = new Xamarin.Forms.Switch
            {
                IsToggled = true,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            this.switchHasPhoto.Toggled += this.HasNoPhotoSwitcher_OnToggle;
            this.switchHasPhoto.OnColor = (Color)this.GetStaticResource("SwitchOnColor");
            this.switchHasPhoto.SetDynamicResource(Xamarin.Forms.Switch.ThumbColorProperty, "Primary");
            this.stkSwitcher.Children.Add(this.switchHasPhoto);

            this.stkSearchBar.Children.Add(this.stkSwitcher);
            this.searchGrid.Children.Add(this.stkSearchBar);
            searchPageGrid.Children.Add(this.searchGrid);

            this.ListTransaction = new ListView
            {
                SeparatorColor = Color.Gray,
                RowHeight = rowHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(this.ListTransaction, 1);
            var transactionTemplate = new DataTemplate();
            var transactionTemplateLoader = new TransactionItemTemplate
            {
                parentValues = new object[] { transactionTemplate, this.ListTransaction, searchPageGrid, this.tabTransactionList, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)transactionTemplate).LoadTemplate = transactionTemplateLoader.LoadDataTemplate;
            this.ListTransaction.ItemTemplate = transactionTemplate;
            searchPageGrid.Children.Add(this.ListTransaction);

            this.tabTransactionList.Content = searchPageGrid;
            this.Children.Add(this.tabTransactionList);

            // Add tab
            this.tabInvoiceTransaction = new ContentPage
            {
                Title = "Ajouter",
                BackgroundColor = Color.White
            };

            var addPageStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            this.ListAddedTransaction = new ListView
            {
                BackgroundColor = Color.White,
                SeparatorColor = Color.Gray,
                SeparatorVisibility = SeparatorVisibility.Default,
                RowHeight = rowHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(this.ListAddedTransaction, 1);
            Grid.SetColumnSpan(this.ListAddedTransaction, 2);
            var addedTransactionTemplate = new DataTemplate();
            var addedTransactionTemplateLoader = new AddedTransactionItemTemplate
            {
                parentValues = new object[] { addedTransactionTemplate, this.ListAddedTransaction, addPageStack, this.tabInvoiceTransaction, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)addedTransactionTemplate).LoadTemplate = addedTransactionTemplateLoader.LoadDataTemplate;
            this.ListAddedTransaction.ItemTemplate = addedTransactionTemplate;
            addPageStack.Children.Add(this.ListAddedTransaction);

            this.totalTransactionsView = new Frame
            {
                Padding = new Thickness(0)
            };
            this.totalTransactionsView.SetDynamicResource(Frame.OutlineColorProperty, "Primary");

            var totalGrid = new Grid
            {
                Padding = new Thickness(10, 10, 10, 10)
            };
            Grid.SetColumn(totalGrid, 0);
            Grid.SetRow(totalGrid, 11);
            Grid.SetColumnSpan(totalGrid, 4);
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            totalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            this.lblValue = new Label
            {
                Style = (Style)this.GetStaticResource("MyTitleLabel"),
                Text = "TOTAL",
                FontFamily = (string)this.GetStaticResource("BoldFont")
            };
            Grid.SetColumn(this.lblValue, 0);
            Grid.SetRow(this.lblValue, 1);
            totalGrid.Children.Add(this.lblValue);

            var totalValueStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(totalValueStack, 1);
            Grid.SetRow(totalValueStack, 1);
            Grid.SetColumnSpan(totalValueStack, 3);

            this.txtValue = new Label
            {
                Style = (Style)this.GetStaticResource("MyValueLabel"),
                FontFamily = (string)this.GetStaticResource("BoldFont")
            };
            totalValueStack.Children.Add(this.txtValue);
            totalGrid.Children.Add(totalValueStack);

            this.totalTransactionsView.Content = totalGrid;
            addPageStack.Children.Add(this.totalTransactionsView);

            var buttonStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(5)
            };

            this.btnSaveTransaction = new Button
            {
                TextColor = Color.White
            };
            this.btnSaveTransaction.Clicked += this.DoneClicked;
            this.btnSaveTransaction.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
            buttonStack.Children.Add(this.btnSaveTransaction);
            addPageStack.Children.Add(buttonStack);

            this.tabInvoiceTransaction.Content = addPageStack;
            this.Children.Add(this.tabInvoiceTransaction);
        }

        /// <summary>
        /// Page resources are checked first, then application resources. A key missing from both
        /// throws KeyNotFoundException.
        /// </summary>
        private object GetStaticResource(string key)
        {
            object value;
            if (this.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        public void DeleteTransactionInList_Clicked(object sender, EventArgs eventargs)
        {
            // A sender that is not an Image makes the handler do nothing.
            Image img = sender as Image;
            if (img != null)
            {
                // The image's binding context is expected to be the Transaction itself. Any other
                // type throws an invalid cast here.
                Transaction lineDelete = (Transaction)img.BindingContext;

                if (lineDelete != null)
                {
                    // Confirm does not block, so this method returns before the user answers, and
                    // the deletion runs later inside OnAction. The message puts the merchant on
                    // one line and the date, amount and euro sign on the next.
                    UserDialogs.Instance.Confirm(new ConfirmConfig
                    {
                        Message = "Voulez-vous supprimer la ligne" + "\r\n" + lineDelete.GetTextByMerchant() + "\r\n" + lineDelete.GetTextByOriginDate() + "-" + lineDelete.GetTextTransactionAmount() + "€" + "?",
                        OnAction = (AoK) =>
                        {
                            // Deletion happens only when the user confirms. Cancelling leaves the
                            // list unchanged.
                            if (AoK)
                            {
                                // The handler does not rebind the list itself after deleting.
                                App.TransactionsController.DeleteTransaction(lineDelete);
                            }
                        }
                    });
                }
            }
        }

        public void SearchBar_OnTextChanged(object sender, TextChangedEventArgs args)
        {
            // Both text values are passed on, but the search reads SearchBarTransaction.Text
            // directly.
            this.SearchTransactionInList(args.OldTextValue, args.NewTextValue);
        }

        void SearchTransactionInList(string oldTextValue, string NewTextValue)
        {
            // An empty search box reloads the full list using only the photo switch. A non-empty
            // box filters by text, passing the inverse of the switch.
            if (string.IsNullOrEmpty(this.SearchBarTransaction.Text))
            {
                // With the switch on, only transactions with a photo are requested, the same
                // filter the constructor starts with.
                FilterFormSelected filterform = new FilterFormSelected() { TransactionOnly = true, TransactionWithPhoto = this.switchHasPhoto.IsToggled, ShowFormMode = 0 };
                this.BindingContext = TransactionsController.GetInstance().RefreshAccountLinesList(filterform);
                this.CheckIfListViewEmpty(App.TransactionsController.CanDisplayTransaction);
                return;
            }

            // This result only drives the list's visibility. The binding context keeps its
            // previous value.
            var transactionsFound = App.TransactionsController.FilterTransaction(this.SearchBarTransaction.Text, !this.switchHasPhoto.IsToggled);

            // An empty result, such as no match for the typed text, hides ListTransaction; the
            // next non-empty result shows it again.
            this.CheckIfListViewEmpty(transactionsFound);
        }

        public void HasNoPhotoSwitcher_OnToggle(object sender, ToggledEventArgs eventargs)
        {
            // Toggling reloads from the controller and discards the current search text, so a
            // search stays active only until the switch changes.
            FilterFormSelected filterform = new FilterFormSelected() { TransactionOnly = true, TransactionWithPhoto = this.switchHasPhoto.IsToggled, ShowFormMode = 0 };
            this.BindingContext = TransactionsController.GetInstance().RefreshAccountLinesList(filterform);
            this.CheckIfListViewEmpty(App.TransactionsController.CanDisplayTransaction);
        }

        /// <summary>
        /// Which overload runs depends on the list's element type: TransactionsListViewModel lists
        /// drive the search tab and TransactionsListCanDeleteViewModel lists drive the add tab. A
        /// null list throws on Count.
        /// </summary>
        void CheckIfListViewEmpty(List<TransactionsListViewModel> transactionCanDisplay)
        {
            this.ListTransaction.IsVisible = transactionCanDisplay.Count > 0;
        }

        void CheckIfListViewEmpty(List<TransactionsListCanDeleteViewModel> transactionCanDisplay)
        {
            this.ListAddedTransaction.IsVisible = transactionCanDisplay.Count > 0;
        }

        /// <summary>
        /// Save and upload run off the UI thread, so exceptions from either surface here after the
        /// await. A WebException is awaited before returning, while any other exception shows a
        /// non-blocking alert. In both cases the success alert is skipped, but the finally block
        /// still runs.
        /// </summary>
        async void DoneClicked(object sender, EventArgs eventargs)
        {
            try
            {
                await Task.Run(() =>
                {
                    // Save runs before the upload inside the same task, so a failing save skips
                    // the upload. If Transaction was never assigned, the NullReferenceException is
                    // caught by the general catch and shown as an alert.
                    this.Transaction.Save();
                    this.Transaction.UploadWithStandardWebReq();
                });
            }
            catch (WebException exception)
            {
                await UserDialogs.Instance.AlertAsync(exception.Message); // Affiche le message en erreur et stop le précessus.
                return;
            }
            catch (Exception exception)
            {
                UserDialogs.Instance.Alert(exception.Message); // Affiche le message en erreur et stop le précessus.
                return;
            }
            finally
            {
                //Dans le cas d'une transaction depuis la barre de navigation
                if(this.Parent == null)
                {
                    // A null Parent means the page was pushed modally from the navigation bar
                    // rather than hosted in a tab. It is popped here even after an error, so a
                    // failed upload also closes the modal.
                    await ((MainPage)Application.Current.MainPage).Detail.Navigation.PopModalAsync(false);
                }
            }

            ((MainPage)Application.Current.MainPage).ShowLoading(false);
            ((MainPage)Application.Current.MainPage).DrawUserInformationsData();
            // Reached only when both save and upload return without throwing. Loading is hidden
            // and the user data redrawn before the success alert appears.
            await UserDialogs.Instance.AlertAsync("La transaction été enregistrée avec succès."); // Affiche enregistrement réussi et termine le processus.
        }

        /// <summary>
        /// This handler reacts only to changes of the State property. Each branch hides the loading
        /// indicator, so any state that should end the wait must be handled here.
        /// </summary>
        async void transaction_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "State")
            {
                    // The save button stays disabled after both a successful scan and a scan
                    // error. Only a return to Idle enables it again.
                    if(this.Transaction.State == VirtualServiceResponse. ServiceRequestState.Created)
                    {
                        this.btnSaveTransaction.IsEnabled = false;

                        // The alert is awaited first, so the loading indicator stays visible until
                        // the user dismisses it.
                        await UserDialogs.Instance.AlertAsync( "La transaction a été scannée."); // Affiche transaction scannér avec succès et termine le processus.
                        ((MainPage) Application.Current.MainPage).ShowLoading(false);
                        ((MainPage) Application.Current.MainPage).DrawUserInformationsData();
                        return;
                    }

                    else if(this.Transaction.State == VirtualServiceResponse. ServiceRequestState.Error)
                    {
                        this.btnSaveTransaction.IsEnabled = false;

                        // The OCR response is captured before the alert is shown, so the follow-up
                        // message shows the result as it was when the error state arrived.
                        BoolResponse lastRequest = this.Transaction._OCR;
                        // OnAction runs only when the user dismisses this first alert. It then
                        // hides loading and shows the OCR message captured above as a second
                        // alert.
                        var alertParam = new AlertConfig
                        {
                            Message = "une erreur est présente.",
                            OnAction = async () =>
                                {
                                    ((MainPage) Application.Current.MainPage).ShowLoading(false);
                                    await UserDialogs.Instance.AlertAsync(lastRequest.GetMessageResult()); // Affiche le message en erreur et stop le précessus.
                                }
                        };
                        // Alert is not awaited, so the handler returns at once and loading stays
                        // visible until the first alert is closed.
                        UserDialogs.Instance.Alert(alertParam); // Affiche une alert qui l'empêche de sauvegarder et de continuer le processus.
                        return;
                    }

                    else if(this.Transaction.State == VirtualServiceResponse. ServiceRequestState.Idle)
                    {
                        // Idle hides loading without any alert. Any other State value leaves both
                        // the button and the loading indicator unchanged.
                        this.btnSaveTransaction.IsEnabled = true;

                        ((MainPage) Application.Current.MainPage).ShowLoading(false);
                        return;
                    }
            }
        }
    }
}
