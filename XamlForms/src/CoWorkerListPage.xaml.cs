/*
 * A tabbed page where the user picks coworkers (guests) for an invoice. One tab lists searchable
 * contacts that are not yet attached, and the other lists the guests already attached. The
 * selection comes in and goes out through the static ViewModel.SelectedCoworkersFromXamlForms: the
 * parameterless constructor takes it and clears it, and leaving the page writes the working list
 * back. Contacts come from the local store, or from an API when company settings require online
 * contacts only. SearchContacts strips already attached guests from either source. OnAppearing
 * runs RefreshGuestList, which also attaches a contact just created on the contact form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using static NoteDeFraisPortable.Model.InvoicesHelpersExtenstions;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service.Client;
using Bratera.Service.Common;
using System.Threading.Tasks;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoWorkerListPage : MyTabbedPage
	{
		/// <summary>
		/// Working guest list shown in the added tab. Add and remove change it in place, and the
		/// same instance is handed back through ViewModel on exit.
		/// </summary>
		List<Guest> invoiceGuestList;
		/// <summary>
		/// Separate copy taken at construction, so later edits to invoiceGuestList do not change
		/// it; ShowReturnConfirmation compares against it.
		/// </summary>
		List<Guest> invoiceGuestListBeforeUpdate;
		/// <summary>
		/// Latest search result shown in the search tab. AddClicked looks tapped ids up here, so
		/// only a contact in this list can be added.
		/// </summary>
		List<Contact> contactSearchResponse;
		public bool isReadOnly;
		/// <summary>
		/// Passed to GoBackFromContactList on Android; when null, GetAddedCoworkerAndGoBack does
		/// not navigate on Android.
		/// </summary>
		public object activity;
		Invoice invoice;

		public CoWorkerListPage()
		{
			// In online-only mode contacts come from the API, so the local contact store is loaded
			// only otherwise.
			if (!SettingsHelpers.HasOnlineContactsOnly(ViewModel.Current.CompanySettings))
			{
				ViewModel.Current.LoadContactsIfNeeded(true);
			}

			contactSearchResponse = new List<Contact>();
			// Takes the list instance from ViewModel as it is, without copying, then nulls the
			// handoff so a later page does not pick up this selection.
			invoiceGuestList = ViewModel.SelectedCoworkersFromXamlForms != null ? ViewModel.SelectedCoworkersFromXamlForms : new List<Guest>();
			invoiceGuestListBeforeUpdate = new List<Guest>(invoiceGuestList);
			ViewModel.SelectedCoworkersFromXamlForms = null;
		}


		public CoWorkerListPage(Guid invoiceId, object activity = null ) : this()
		{
			ViewModel.Current.Device.AppCenterTrackEvent("CoworkerPage", new Dictionary<string, string>{
				{"InvoiceId", invoiceId.ToString() }
			});

            this.activity = activity;

            // Must run before SetReadOnlyMode and the control setup below, which use the
            // XAML-named elements.
            InitializeComponent();

			invoice = ViewModel.Current.GetInvoice(invoiceId);
			// No invoice means editable; an existing invoice is read-only when offline or when the
			// invoice itself is read-only.
			isReadOnly = invoice != null && (!ViewModel.Current.IsOnline() || invoice.IsReadOnly);
			SetReadOnlyMode();
            BackgroundColor = Color.White;
			stkSearchBar.BackgroundColor = Constants.StackBackground;
			searchGrid.BackgroundColor = Constants.StackBackground;

			tabCoWorkerList.Title = ViewModel.Current.Localization.GetLocalizedString("tab.all");
			btnAddCoworker.Text = ViewModel.Current.Localization.GetLocalizedString("coworker.btn.addContact");
			btnSaveCoworker.Text = ViewModel.Current.Localization.GetLocalizedString("btn.add");
			SearchBarCoworker.Placeholder = ViewModel.Current.Localization.GetLocalizedString("coworker.search.hint");
			// Text changes go through CommonView.DelayUIAction with 500 and a function that reads
			// the current text, instead of searching directly.
			SearchBarCoworker.TextChanged += (s, e) => CommonView.DelayUIAction(500, SearchBar_OnTextChanged, () => SearchBarCoworker.Text);
			btnAddCoworker.IsVisible = !SettingsHelpers.ShouldHideAddContacts(ViewModel.Current.CompanySettings);
            // On iOS the in-page buttons are hidden; OnAppearing adds a navigation bar button that
            // calls GetAddedCoworkerAndGoBack.
            if (Device.OS == TargetPlatform.iOS)
            {
                tabCoWorkerList.Icon = new FileImageSource() { File = "Pictures/ic_loupe.png" };
                tabInvoiceCoWorker.Icon = new FileImageSource() { File = "Pictures/ic_CowokerAdded.png" };
                btnSaveCoworker.IsVisible = false;
				btnAddCoworker.IsVisible = false;
            }
            else if(Device.OS == TargetPlatform.Android)
            {
                rowSearchGrid.Height = GridLength.Auto;
                rowListView.Height = new GridLength(1, GridUnitType.Star);
            }

            var cancelTapGestureRecognizer = new TapGestureRecognizer();
            cancelTapGestureRecognizer.Tapped += (s, e) =>
            {
                CancelClicked(s, e);
            };

            // In online-only mode both lists are filled later by RefreshGuestList from the API.
            // PopulateCoWorkerList is not awaited here.
            if (!SettingsHelpers.HasOnlineContactsOnly(ViewModel.Current.CompanySettings))
            {
                PopulateCoWorkerList();
                PopulateInvoiceCoWorkerList();
            }

            // Opens the added tab when guests are already attached. The count check covers
            // read-only mode, where SetReadOnlyMode has removed the search tab.
            if (!invoiceGuestList.IsNullOrEmpty() && Children.Count >= 2)
            {
                CurrentPage = Children[1];
            }

            ListAddedCoWorker.ItemTapped += (sender, e) =>
            {
                ListAddedCoWorker.SelectedItem = null; //de-select the row
            };

            ListCoWorker.LimitLoadItems = 50;

            ListCoWorker.ItemTapped += (sender, e) =>
            {
                ListCoWorker.SelectedItem = null; //de-select the row
            };

            // Tapping clears the selection, which raises this event again with null, so the early
            // return skips that second call.
            ListCoWorker.ItemSelected += (sender, e) =>
            {
                // don't do anything if we just de-selected the row
                if (e.SelectedItem == null) return;
                if (e.SelectedItem is Contact selectedItemContact) ViewModel.NavigationService.ShowContactForm(selectedItemContact);
            };
        }

        /// <summary>
        /// Produces the localized tab.added text followed by the count, for example "(3)" for three
        /// guests.
        /// </summary>
        private void setTitleAddedContact(){
            tabInvoiceCoWorker.Title = string.Format("{0} ({1})",ViewModel.Current.Localization.GetLocalizedString("tab.added"), invoiceGuestList.Count);
        }

		/// <summary>
		/// async void, because it overrides a void lifecycle method; the bar button is added only
		/// after the refresh completes.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await RefreshGuestList();
			if (Device.OS == TargetPlatform.iOS && !isReadOnly)
			{
				ViewModel.Current.Device.AddCoworkerBarButton(GetAddedCoworkerAndGoBack);

			}
        }

		protected override bool OnBackButtonPressed()
		{
			// Android's hardware back does not go through GetAddedCoworkerAndGoBack, so the list
			// is handed back here. RefreshGuestList is not awaited.
			if (Device.OS == TargetPlatform.Android)
			{
				RefreshGuestList();
				ViewModel.SelectedCoworkersFromXamlForms = invoiceGuestList;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Clears the list first. A null search result shows a localized error alert, and any
        /// exception is swallowed, leaving the list empty.
        /// </summary>
        public async Task PopulateCoWorkerList(string nameFilter = null)
		{
			ListCoWorker.ItemsSource = null;

			try
			{
				contactSearchResponse = await SearchContacts(nameFilter);

				if (contactSearchResponse != null)
				{
					ListCoWorker.SetItemsSource(contactSearchResponse);
				}
				else
				{
					ListCoWorker.ItemsSource = null;

					var message = ViewModel.Current.Localization.GetLocalizedString("messageError");
					UserDialogs.Instance.Alert(new AlertConfig()
					{
						Title = ViewModel.Current.Localization.GetLocalizedString("error"),
						OkText = ViewModel.Current.Localization.GetLocalizedString("dialog.okButton"),
						Message = message
					});
				}
			}
			catch (Exception)
			{
			}

        }

		/// <summary>
		/// Optionally attaches one guest, then drops contacts whose Id is already attached so they
		/// cannot be picked twice.
		/// </summary>
		public void PopulateInvoiceCoWorkerList(Guest coworker = null)
		{
				if (coworker != null)
				{
					invoiceGuestList.Add(coworker);
				}

				if (!contactSearchResponse.IsNullOrEmpty() && !invoiceGuestList.IsNullOrEmpty())
				{
					contactSearchResponse = contactSearchResponse.Where(contact => !invoiceGuestList.Any(guest => contact.Id == guest.Id)).ToList();
				}

				ListCoWorker.SetItemsSource(contactSearchResponse);

				// Setting ItemsSource to the same list instance would not register as a change, so
				// it is nulled first to force the list to rebind.
				ListAddedCoWorker.ItemsSource = null;
				ListAddedCoWorker.ItemsSource = invoiceGuestList;
                setTitleAddedContact();
            
        }

		/// <summary>
		/// The tap parameter is expected to be a Guid string; the Guid constructor throws on a
		/// malformed value.
		/// </summary>
		public void AddClicked(object sender, EventArgs e)
		{
			string parameter = ((TappedEventArgs)e).Parameter as string;
			if (!string.IsNullOrWhiteSpace(parameter))
			{
				var contactId = new Guid(parameter);

				Contact selectedContact = contactSearchResponse.FirstOrDefault(x => x.Id == contactId);

				TryAddContact(selectedContact);
			}
		}

		/// <summary>
		/// The duplicate check uses Guest.IsSame, while the list filtering elsewhere compares Id. A
		/// null contact or a duplicate shows the "not added" error toast.
		/// </summary>
		void TryAddContact(Contact selectedContact)
		{
			if (selectedContact != null 
				&& !invoiceGuestList.Any(c => c.IsSame(selectedContact)))
			{
				this.PopulateInvoiceCoWorkerList(new Guest(selectedContact));
				ViewModel.Current.Device.QueueToastFormXamlPage(new ToastMessage(string.Empty, ViewModel.Current.Localization.GetLocalizedString("coworker.added.message")), this, true);
			}
			else
			{
				ViewModel.Current.Device.QueueToastFormXamlPage(new ToastMessage(string.Empty, ViewModel.Current.Localization.GetLocalizedString("coworker.notadded.message"), ToastState.Error), this, true);
			}
		}
        /// <summary>
        /// Event used to handle editing of guest contact
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		public void EditClicked(object sender, EventArgs e)
		{
			string parameter = ((TappedEventArgs)e).Parameter as string;
			if (!string.IsNullOrWhiteSpace(parameter))
			{
				var contactId = new Guid(parameter);

                var selectedContact = ViewModel.Current.GetContact(contactId);
                ViewModel.NavigationService.ShowContactForm(selectedContact);
            }
        }

		/// <summary>
		/// Only acts when the page is editable. A removed guest is found by Id, and then the search
		/// reruns so that contact shows up again in the search tab.
		/// </summary>
		public async void RemoveClicked(object sender, EventArgs e)
		{
			string parameter = ((TappedEventArgs)e).Parameter as string;
			if (!isReadOnly && !string.IsNullOrWhiteSpace(parameter))
			{
				var contactId = new Guid(parameter);

				// If no guest matches, FirstOrDefault yields null and Remove simply returns false.
				invoiceGuestList.Remove(invoiceGuestList.FirstOrDefault(x => x.Id == contactId));
				ListAddedCoWorker.ItemsSource = null;
				ListAddedCoWorker.ItemsSource = invoiceGuestList;
                setTitleAddedContact();
				this.contactSearchResponse = await this.SearchContacts(SearchBarCoworker.Text);
				// Only this path sorts by full name; the other search paths keep the source order.
				this.contactSearchResponse = contactSearchResponse?.OrderBy(contact => contact.GetContactFullName()).ToList();
				ListCoWorker.SetItemsSource(this.contactSearchResponse);
			}
		}

		async Task SearchBar_OnTextChanged(string searchBarText)
		{
			await PopulateCoWorkerList(searchBarText);
		}

		void CancelClicked(object sender, EventArgs e)
		{
			ListCoWorker.ItemsSource = null;
		}

		void DoneClicked(object sender, EventArgs e)
		{
			GetAddedCoworkerAndGoBack();
        }

		/// <summary>
		/// Publishes the working list for the calling page, then navigates back: GoBack off
		/// Android, GoBackFromContactList on Android only when activity is set.
		/// </summary>
		public void GetAddedCoworkerAndGoBack()
		{
			ViewModel.SelectedCoworkersFromXamlForms = invoiceGuestList;
			if (Device.OS != TargetPlatform.Android)
			{
				ViewModel.NavigationService.GoBack();
			}
			else
			{
                if (activity != null)
				    ViewModel.NavigationService.GoBackFromContactList(activity);
			}
		}

		/// <summary>
		/// Can also be called later by the offline fallback to switch an open page to read-only.
		/// </summary>
		public void SetReadOnlyMode()
		{
			SearchBarCoworker.IsVisible = !isReadOnly;
			btnAddCoworker.IsVisible = !isReadOnly;
			if (isReadOnly)
				Children.Remove(tabCoWorkerList);
			btnSaveCoworker.IsVisible = !isReadOnly;
			var imgStyleDeleteContactVisibility = this.FindByName<Style>("imgStyleDeleteContactVisibility");
			// The delete icon's visibility is set through a setter added to a shared style, not on
			// individual rows.
			imgStyleDeleteContactVisibility.Setters.Add(new Setter { Property = Image.IsVisibleProperty, Value = !isReadOnly });
        }


		private void AddContact(object sender, EventArgs e)
		{
			ViewModel.NavigationService.ShowContactForm(null);
		}
        /// <summary>
        /// A contact created on the contact form arrives via NewContactFromXamlForms. It is
        /// attached once, cleared, and the added tab is shown.
        /// </summary>
        public async Task RefreshGuestList()
        {
            //mostly hide listCoworker to display commons error too
            ListCoWorker.ItemsSource = null;
			if (ViewModel.NewContactFromXamlForms != null)
			{
				TryAddContact(ViewModel.NewContactFromXamlForms);
				ViewModel.NewContactFromXamlForms = null;
				CurrentPage = tabInvoiceCoWorker;
			}
			if (SettingsHelpers.HasOnlineContactsOnly(ViewModel.Current.CompanySettings))
			{
				await HandleContactsBehaviourWhenHavingOnlineContactsOnlySetting();
			}
			else
			{
				contactSearchResponse = await SearchContacts(SearchBarCoworker.Text);
				ListCoWorker.SetItemsSource(contactSearchResponse);

			}
        }

		/// <summary>
		/// Chooses the source by setting, then removes contacts whose Id matches an attached guest.
		/// The result may be null on the local path.
		/// </summary>
		public async Task<List<Contact>> SearchContacts(string nameFilter)
		{
			List<Contact> contactsResultList;
			if (SettingsHelpers.HasOnlineContactsOnly(ViewModel.Current.CompanySettings))
			{
				contactsResultList = await GetContactsFromApi(nameFilter);

			}
			else
			{
				contactsResultList = ViewModel.Current.SearchContacts(nameFilter, ViewModel.Current.User.Id, ViewModel.Current.User.Mail);
			}

			if (!contactsResultList.IsNullOrEmpty() && !invoiceGuestList.IsNullOrEmpty())
			{
				contactsResultList = contactsResultList.Where(c => !invoiceGuestList.Any(g => c.Id == g.Id)).ToList();
			}

			return contactsResultList;
		}

		/// <summary>
		/// True when the selection differs from the snapshot, using Guest's own equality for
		/// Except. For example, [A,B] before and [A,C] now have equal counts, but Except yields C,
		/// so the result is true.
		/// </summary>
		public bool ShowReturnConfirmation()
		{
			return invoiceGuestList != null
				&& invoiceGuestListBeforeUpdate != null
				&& (invoiceGuestList.Count != invoiceGuestListBeforeUpdate.Count
				|| invoiceGuestList.Except(invoiceGuestListBeforeUpdate).Any()
				|| invoiceGuestListBeforeUpdate.Except(invoiceGuestList).Any());
		}

		public async Task HandleContactsBehaviourWhenHavingOnlineContactsOnlySetting()
		{
			// Online: all API contacts with no filter. Offline: fall back to the guests serialized
			// on the invoice and force read-only. With neither, the page goes back with an offline
			// error.
			if (ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
			{
				contactSearchResponse = await GetContactsFromApi(null);
                PopulateInvoiceCoWorkerList();
            }
			else if (invoice != null && !string.IsNullOrWhiteSpace(invoice.CoworkersStr))
			{
				// Replaces the working list with a new instance, so it no longer shares the list
				// handed in through ViewModel.
				this.invoiceGuestList = invoice.CoworkersStr.FromSerializedString<List<Guest>>();
                PopulateInvoiceCoWorkerList();
				this.isReadOnly = true;
				this.SetReadOnlyMode();
			}
			else
			{
				CommonView.GoBackWhenNoInternetConnection(ViewModel.Current.Localization.GetLocalizedString("error"), 
					ViewModel.Current.Localization.GetLocalizedString("contact.onlineOnly.offline"), this);
			}
		}

		/// <summary>
		/// Requests contacts filtered by the name or mail text, with hasCompany set, and casts each
		/// result to Contact. It returns an empty list rather than null when nothing comes back.
		/// </summary>
		public async Task<List<Contact>> GetContactsFromApi(string nameStrOrMail)
		{
			var onlineResult = await ViewModel.Current.GetContactsOnline(new ContactAndCompanyContactFilters(nameStrOrMail: nameStrOrMail, hasCompany: true));

			if (onlineResult != null && !onlineResult.List.IsNullOrEmpty())
			{
				return onlineResult.List.Select(c => (Contact)c).ToList();
			}

			return new List<Contact>();
		}
	}
}
