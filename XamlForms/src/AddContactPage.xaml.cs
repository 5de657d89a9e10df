/*
 * Code-behind for a form that shows, creates or edits a contact: the personal fields, a company
 * block for external contacts, and a custom-field holder. The constructor first picks the company
 * list. It uses the online API when the settings require online-only contacts and a network is
 * available, and the cached list otherwise. It then builds the XAML, sets up the custom fields
 * from the coworker flag, and runs Localization, ComponentDisplay, FillForm and
 * SetContactTypeToAllow in that order. Picking a company in the picker resolves it by name and
 * copies its details into the company fields. The hardware back button is swallowed unless
 * BackClicked has set backOrAddButtonClicked first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Helpers;
using static NoteDeFraisPortable.Mobile.Utils.CustomFieldContext;
using Acr.UserDialogs;
using NoteDeFraisPortable.Mobile.Utils;
using Bratera.Helpers;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddContactPage : ContentPage
    {
        /// <summary>
        /// The contact being shown; the constructor replaces a null argument with a new Contact, so
        /// this is non-null afterwards.
        /// </summary>
        private Contact contact = null;
        /// <summary>
        /// Company whose details fill the company entries; set by FillForm and by the picker
        /// handler, and read by FillContactCompanyForm.
        /// </summary>
        private ContactCompany contactCompany = null;
        /// <summary>
        /// 1 on Android and 2 elsewhere; assigned before InitializeComponent runs.
        /// </summary>
        public int SeparatorHeightRequest { get; set; }
        /// <summary>
        /// Set by BackClicked so the next OnBackButtonPressed reaches the base class; cleared after
        /// that press or when the cancel dialog is declined.
        /// </summary>
        private bool backOrAddButtonClicked;
        private bool isNewContact;
        private Dictionary<Guid, string> customFieldsValuesTosaveDic;
        /// <summary>
        /// Items for the company picker, and the first place GetContactCompany searches before
        /// asking the view model.
        /// </summary>
        private List<ContactCompany> contactsCompanies;

        public AddContactPage(Contact contact)
        {
            ViewModel.Current.Device.AppCenterTrackEvent("AddContactPage");
            var isAndroid = Device.OS == TargetPlatform.Android;
            SeparatorHeightRequest = isAndroid ? 1 : 2;

            // Both conditions must hold for the API list; otherwise the cached companies are
            // loaded if needed and that list is reused.
            if (ViewModel.Current.CompanySettings.HasOnlineContactsOnly() && ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
            {
                this.contactsCompanies = ViewModel.Current.GetContactsFromApiOnline();
            }
            else
            {
                ViewModel.Current.LoadContactCompaniesIfNeeded(true);
                this.contactsCompanies = ViewModel.Current.ContactCompanies;
            }

            // Must come before any use of the named XAML elements below (CustomFieldsHolder,
            // header, entries, switches).
            InitializeComponent();

            // Taken from the argument before the null-coalescing line replaces it, so a null
            // argument means a new contact.
            this.isNewContact = contact == null;
            this.CustomFieldsHolder.IsNewItem = isNewContact;

            this.contact = contact ?? new Contact();
            // Coworkers get the employee use type and context; everyone else gets the
            // external/company ones. ViewCellVisibility switches these again when the external
            // toggle changes.
            this.CustomFieldsHolder.CustomFieldUseType = this.contact.IsCoworker ? CustomFieldUseTypeEnum.MobileContactEmployee : CustomFieldUseTypeEnum.MobileContactExternal;
            this.CustomFieldsHolder.CustomFieldContext = this.contact.IsCoworker ? CustomFieldContext.EmployeeContact : CustomFieldContext.CompanyContact;
            this.CustomFieldsHolder.SelectedItem = this.contact;
            this.CustomFieldsHolder.IsEmployeeContext = true;
            this.CustomFieldsHolder.CustomFieldCellHeight = 83;
            this.header.BackgroundColor = Constants.PrimaryColor;



            // Localization sets the default title and button texts so FillForm can overwrite them
            // with the update or view texts. ComponentDisplay subscribes the picker handler before
            // FillForm selects a company.
            Localization();
            this.CustomFieldsHolder.SetIsFieldChanged = value =>
            {
            };
            ComponentDisplay();
            FillForm();
            this.SetContactTypeToAllow();
        }

        /// <summary>
        /// Loads every company name into the picker in list order. For an existing contact it
        /// copies the fields (null becomes empty) and shows the external switch as the inverse of
        /// IsCoworker. It then sets the edit rights. The lookup below passes an empty name, so
        /// GetContactCompany never reaches an await there and this part finishes before the
        /// constructor calls SetContactTypeToAllow.
        /// </summary>
        private async void FillForm()
        {
            foreach (var contactCompany in this.contactsCompanies)
            {
                this.entryCompanyName.Items.Add(contactCompany.Name);
            }
            if (!isNewContact)
            {
                entryFirstName.Text = contact.FirstName ?? string.Empty;
                entryLastName.Text = contact.LastName ?? string.Empty;
                entryRole.Text = contact.Role ?? string.Empty;
                entryEmail.Text = contact.Mail ?? string.Empty;
                entryTelephone.Text = contact.PhoneNumbersStr ?? string.Empty;
                this.switchIsExternal.IsToggled = !contact.IsCoworker;
                this.switchShare.IsToggled = contact.IsShared;
                this.switchShare.IsEnabled = !contact.IsCoworker;

                if (!contact.IsCoworker)
                {
                    // Lookup by id only; a null ContactCompany_Id returns null and the company
                    // entries stay blank.
                    this.contactCompany = await GetContactCompany(contact.ContactCompany_Id, string.Empty);
                    if (contactCompany != null)
                    {
                        FillContactCompanyForm();
                    }
                }

                // Three outcomes: editing barred in general gives read-only view mode; permission
                // to update this contact gives editable fields (unless the contact itself is
                // read-only) plus the update texts; anything else falls back to view mode.
                if (ViewModel.Current.IsNotAllowedToAddOrUpdateContact())
                {
                    SetFieldsWhenNotAllowedToUpdateContact();
                }
                else if (ViewModel.Current.CanUpdateContact(this.contact))
                {
                    SetReadOnlyFields(this.contact.IsReadOnly);
                    this.lblAjouter.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.update.title");
                    this.btnAdd.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.update.addButton");
                }
                else
                {
                    SetFieldsWhenNotAllowedToUpdateContact();
                }
            }
            else
            {
                // New contacts are always editable at this point; SetContactTypeToAllow may still
                // disable the external switch.
                SetReadOnlyFields(false);


            }

        }

        private void SetFieldsWhenNotAllowedToUpdateContact()
        {
            SetReadOnlyFields(true);
            this.lblAjouter.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.visualize.title");
        }

        /// <summary>
        /// An id wins over the name: it is searched in the local list, then resolved synchronously
        /// by the view model. With no id, the trimmed name is compared case-insensitively with
        /// trimmed company names, so " north " matches "North"; on a miss, the view model lookup is
        /// awaited. Returns null when neither key is given or nothing matches.
        /// </summary>
        private async System.Threading.Tasks.Task<ContactCompany> GetContactCompany(Guid? contactCompanyId, string name)
        {
            ContactCompany contactCompany = null;
            if (contactCompanyId != null)
            {
                contactCompany = this.contactsCompanies?.FirstOrDefault(c => c.Id == contactCompanyId.Value);
                if (contactCompany == null)
                {
                    contactCompany = ViewModel.Current.GetCompanyContact(contactCompanyId.Value);
                }
            }
            else if (!string.IsNullOrWhiteSpace(name))
            {
                name = name.Trim();
                contactCompany = this.contactsCompanies?.FirstOrDefault(c => name.Equals(c?.Name?.Trim(), StringComparison.OrdinalIgnoreCase));
                if (contactCompany == null)
                {
                    contactCompany = await ViewModel.Current.GetCompanyContact(name);
                }
            }
            return contactCompany;
        }

        private void SetContactTypeToAllow()
        {
            // Only the two single-type settings lock the external switch; any other value leaves
            // it as the earlier steps set it.
            var cityType = SettingsHelpers.GetAllowedContactTypeToAddByEmployee(ViewModel.Current.CompanySettings);
            switch (cityType)
            {
                case AllowedContactTypeToAddByEmployee.OnlyInternal:
                case AllowedContactTypeToAddByEmployee.OnlyExternal:
                    this.switchIsExternal.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Requires this.contactCompany to be non-null, since the address lines dereference it;
        /// both callers ensure that. A missing name is added to the picker, then selected; with no
        /// name the index is -1, which clears the selection.
        /// </summary>
        private void FillContactCompanyForm()
        {
            int selectedIndex = -1;

            if (!string.IsNullOrWhiteSpace(this.contactCompany?.Name))
            {
                if (!this.entryCompanyName.Items.Contains(this.contactCompany.Name))
                {
                    this.entryCompanyName.Items.Add(this.contactCompany.Name);
                }
                selectedIndex = this.entryCompanyName.Items.IndexOf(this.contactCompany.Name);
            }
            // Changing SelectedIndex raises CompanyName_OnSelectedIndexChanged, which resolves the
            // company by name and calls this method again. On that second pass the index is
            // unchanged, so no further event fires.
            this.entryCompanyName.SelectedIndex = selectedIndex;

            entryAddress.Text = contactCompany.Address ?? string.Empty;
            entryCity.Text = contactCompany.City ?? string.Empty;
            entryZipcode.Text = contactCompany.ZipCode ?? string.Empty;
            companyPhone.Text = contactCompany.PhoneNumbersStr ?? string.Empty;
            entryWeb.Text = contactCompany.WebSite ?? string.Empty;
        }

        private void InitContactCompanyForm()
        {
            entryAddress.Text = string.Empty;
            entryCity.Text = string.Empty;
            entryZipcode.Text = string.Empty;
            companyPhone.Text = string.Empty;
            entryWeb.Text = string.Empty;
        }

        /// <summary>
        /// Enables or disables every entry, the company picker and both switches together. Passing
        /// false does not bring back placeholders that an earlier true call cleared.
        /// </summary>
        public void SetReadOnlyFields(bool isReadOnly)
        {

            entryFirstName.IsEnabled = !isReadOnly;
            entryLastName.IsEnabled = !isReadOnly;
            entryRole.IsEnabled = !isReadOnly;
            entryEmail.IsEnabled = !isReadOnly;
            entryTelephone.IsEnabled = !isReadOnly;
            entryCompanyName.IsEnabled = !isReadOnly;
            entryAddress.IsEnabled = !isReadOnly;
            entryCity.IsEnabled = !isReadOnly;
            entryZipcode.IsEnabled = !isReadOnly;
            companyPhone.IsEnabled = !isReadOnly;
            entryWeb.IsEnabled = !isReadOnly;
            this.switchIsExternal.IsEnabled = !isReadOnly;
            this.switchShare.IsEnabled = !isReadOnly;
            if (isReadOnly)
            {
                // Read-only mode blanks the hint on empty entries, so a disabled empty field shows
                // nothing instead of its label text.
                SetFieldPlaceholder(entryFirstName, entryLastName, entryRole, entryEmail, entryTelephone, entryAddress, entryCity, entryZipcode, companyPhone, entryWeb);
            }
        }


        public void SetFieldPlaceholder(params Entry[] entries)
        {
            foreach (Entry entry in entries)
            {
                // Only an exactly empty Text clears the hint; a null Text keeps it. FillForm
                // writes empty strings rather than null.
                if (entry.Text == string.Empty)
                {
                    entry.Placeholder = string.Empty;
                }



            }
        }

        private void ComponentDisplay()
        {
            // Subscribed once here, before FillForm, so selections made while filling the form
            // also go through the handler.
            this.entryCompanyName.SelectedIndexChanged += CompanyName_OnSelectedIndexChanged;

            // iOS collapses the header and nudges both switches. Android uses its own offsets, and
            // other platforms are left as laid out in XAML.
            if ("iOS" == Device.RuntimePlatform)
            {
                header.HeightRequest = 0;
                switchShare.TranslationX = -5;
                switchShare.TranslationY = 6;
                switchIsExternal.TranslationX = -5;
                switchIsExternal.TranslationY = 6;
            }
            else if ("Android" == Device.RuntimePlatform)
            {
                switchShare.TranslationX = -5;
                switchShare.TranslationY = -1;
                switchIsExternal.TranslationX = -5;
                switchIsExternal.TranslationY = 0;
            }
        }

        /// <summary>
        /// Hides the whole company block, including its section cell.
        /// </summary>
        public void RemoveViewCells()
        {
            CompanyDetails.IsVisible = false;
            CompanyName.IsVisible = false;
            CompanyAddress.IsVisible = false;
            CompanyCity.IsVisible = false;
            CompanyZipcode.IsVisible = false;
            CompanyPhone.IsVisible = false;
            CompanyWeb.IsVisible = false;
        }

        public void AddViewCells()
        {

            CompanyDetails.IsVisible = true;
            CompanyName.IsVisible = true;
            CompanyAddress.IsVisible = true;
            CompanyCity.IsVisible = true;
            CompanyZipcode.IsVisible = true;
            CompanyPhone.IsVisible = true;
            CompanyWeb.IsVisible = true;
        }

        /// <summary>
        /// Each entry uses one localization key for both its placeholder and its label; the company
        /// picker gets only a label.
        /// </summary>
        public void Localization()
        {
            this.entryFirstName.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.firstname");
            this.entryFirstNameLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.firstname");

            this.entryLastName.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.lastname");
            this.entryLastNameLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.lastname");

            this.entryRole.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.role");
            this.entryRoleLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.role");

            this.entryEmail.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.email");
            this.entryEmailLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.email");

            this.entryTelephone.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.telephone");
            this.entryTelephoneLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.telephone");


            this.entryAddress.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.street");
            this.entryAddressLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.street");


            this.entryCity.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.city");
            this.entryCityLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.city");

            this.entryZipcode.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.zipcode");
            this.entryZipcodeLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.zipcode");

            this.companyPhone.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.phone");
            this.companyPhoneLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.phone");

            this.entryCompanyNameLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.company");

            this.entryWeb.Placeholder = ViewModel.Current.Localization.GetLocalizedString("addContact.form.web");
            this.entryWebLbl.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.web");



            entryAddbutton.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.external");
            btnAdd.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.addButton");
            entryDetails.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.entryDetails");
            entryPersonal.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.EntryPersonal");
            lblAjouter.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.title");
            entryShare.Text = ViewModel.Current.Localization.GetLocalizedString("addContact.form.entryShare");
        }

        /// <summary>
        /// Returning true consumes the press. The press goes through to the base once, after
        /// BackClicked set the flag, and the flag is reset then.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (this.backOrAddButtonClicked)
            {
                this.backOrAddButtonClicked = false;
                return base.OnBackButtonPressed();
            }
            return true;
        }

        /// <summary>
        /// The flag is set before the dialog opens. The dialog does not block, so its callback
        /// later either navigates back or clears the flag when the user cancels.
        /// </summary>
        void BackClicked(object sender, EventArgs e)
        {
            this.backOrAddButtonClicked = true;
            if (ShowReturnConfirmation())
            {
                UserDialogs.Instance.Confirm(new ConfirmConfig()
                {
                    Message = ViewModel.Current.Localization.GetLocalizedString("contact.form.cancel"),
                    OnAction = ok =>
                    {
                        if (ok)
                        {
                            ViewModel.NavigationService.GoBack();
                        }
                        else
                        {
                            this.backOrAddButtonClicked = false;
                        }
                    }
                });
            }
            else
            {
                ViewModel.NavigationService.GoBack();
            }
        }

        /// <summary>
        /// Help and share taps only show localized alerts and change no state.
        /// </summary>
        void HelpClicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("addContact.form.AlertHelp"));
        }

        void ShareClicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("addContact.form.AlertShare"));
        }


        /// <summary>
        /// Bound to the external switch. External shows the company block and uses the company
        /// custom-field context; internal hides the block and uses the employee context. The direct
        /// CompanyDetails assignment is overridden by the Add/RemoveViewCells call that follows.
        /// For example, when toggled, false is set first and then set back to true.
        /// </summary>
        void ViewCellVisibility(object sender, EventArgs e)
        {
            if (switchIsExternal.IsToggled)
            {
                CompanyDetails.IsVisible = false;
                this.CustomFieldsHolder.CustomFieldContext = CustomFieldContext.CompanyContact;
                this.CustomFieldsHolder.CustomFieldUseType = CustomFieldUseTypeEnum.MobileContactExternal;
                AddViewCells();
            }
            else
            {
                CompanyDetails.IsVisible = true;
                this.CustomFieldsHolder.CustomFieldContext = CustomFieldContext.EmployeeContact;
                this.CustomFieldsHolder.CustomFieldUseType = CustomFieldUseTypeEnum.MobileContactEmployee;
                RemoveViewCells();
            }
        }

        private async void CompanyName_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            ContactCompany contactCompany = null;
            // A cleared (-1) or out-of-range index skips the lookup, so an empty ContactCompany
            // blanks the company entries.
            if (this.entryCompanyName.SelectedIndex >= 0 && this.entryCompanyName.SelectedIndex < this.entryCompanyName.Items.Count)
            {
                // The picker title takes the chosen name, which then serves as the lookup key.
                this.entryCompanyName.Title = this.entryCompanyName.Items[this.entryCompanyName.SelectedIndex];
                contactCompany = await GetContactCompany(null, this.entryCompanyName.Title);
            }

            // Never null, as FillContactCompanyForm requires. An empty company has no name, so it
            // sets the index to -1.
            this.contactCompany = contactCompany ?? new ContactCompany();
            FillContactCompanyForm();
        }


    }
}
