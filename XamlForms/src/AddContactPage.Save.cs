/*
 * Saves the contact form and decides whether the page may be left. SaveContact resolves the
 * company and collects the custom field values. It then takes one of two paths: the online
 * add-or-update call, when company settings require online-only contacts and a network is
 * available, or the local add-or-update call. Either way it alerts the resulting message and
 * navigates back only on success. ShowReturnConfirmation compares the current fields with the
 * stored contact and company, and ShouldRemoveSpinner passes a spinner callback to the custom
 * fields holder on iOS.
 */
using System;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Bratera.Helpers;
using Plugin.HybridWebView;

namespace XamlForms
{
    public partial class AddContactPage : ContentPage
    {
        public async void SaveContact(object sender, EventArgs e)
        {
            // The company is stored in the contactCompany field, so a later ShowReturnConfirmation
            // compares against this value.
            contactCompany = await GetContactCompany(this.contact?.ContactCompany_Id, this.entryCompanyName.Title);
            this.customFieldsValuesTosaveDic = CustomFieldsHolder.GetCustomFieldsToSave();
            bool isSuccess = false;
            string message = string.Empty;

            // In online-only mode without a connection no save is attempted: isSuccess stays false
            // and the localized offline text is shown.
            if (SettingsHelpers.HasOnlineContactsOnly(ViewModel.Current.CompanySettings))
            {
                if (ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
                {
                    var result =
                        await ViewModel.Current.TryAddOrUpdateContactOnline(this.contact, this.contactCompany,
                            this.entryFirstName.Text, this.entryLastName.Text,
                            this.entryRole.Text, this.entryEmail.Text, this.entryTelephone.Text, this.entryCompanyName.Title,
                            this.entryAddress.Text, this.entryCity.Text, this.entryZipcode.Text, this.companyPhone.Text,
                            this.entryWeb.Text, this.switchIsExternal.IsToggled, this.switchShare.IsToggled, customFieldsValuesTosaveDic);

                    // A null result leaves isSuccess false and message empty, so an empty alert
                    // appears and the page stays open.
                    if(result != null)
                    {
                        isSuccess = result.State == ValidationResultState.Success;
                        message = result.Message;
                    }
                }
                else
                {
                    message = ViewModel.Current.Localization.GetLocalizedString("contact.onlineOnly.offline");
                }
            }
            else
            {
                // With no resolved company an empty ContactCompany is passed, and the flag after
                // !isNewContact reports whether a company existed. !isNewContact marks the call as
                // an update of an existing contact.
                var result = ViewModel.Current.TryAddOrUpdateContact(Device.BeginInvokeOnMainThread, this.contact,
                contactCompany == null ? new ContactCompany() : this.contactCompany, this.entryFirstName.Text, this.entryLastName.Text,
                        this.entryRole.Text, this.entryEmail.Text, this.entryTelephone.Text, this.entryCompanyName.Title,
                        this.entryAddress.Text, this.entryCity.Text, this.entryZipcode.Text, this.companyPhone.Text, 
                        this.entryWeb.Text, this.switchShare.IsToggled, this.switchIsExternal.IsToggled, !this.isNewContact, 
                        contactCompany != null, customFieldsValuesTosaveDic, null);
                
                isSuccess = result.IsSuccess;
                message = result.Message;
            }

            if (isSuccess)
            {
                await UserDialogs.Instance.AlertAsync(message);
                // The flag is set before GoBack so it is already true when navigation starts.
                backOrAddButtonClicked = true;
                if (isNewContact)
                    ViewModel.NewContactFromXamlForms = contact;
                ViewModel.NavigationService.GoBack();
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(message);
            }
        }

        public bool ShowReturnConfirmation()
        {
            // A true result means the form differs from the stored contact, so the caller should
            // ask before leaving.
            return ViewModel.Current.IsContactModified(contact, contactCompany, entryFirstName.Text,
               entryLastName.Text, entryRole.Text, entryEmail.Text,
               entryTelephone.Text, switchShare.IsToggled, switchIsExternal.IsToggled, entryCompanyName.Title, entryAddress.Text, entryCity.Text, entryZipcode.Text, companyPhone.Text,
               entryWeb.Text);
        }
        
        void ShouldRemoveSpinner(object sender, EventArgs e)
        {
            // Only iOS forwards the request, and the null-conditional calls make a missing holder
            // or callback a no-op.
            if (Device.RuntimePlatform == Device.iOS)
            {
                CustomFieldsHolder?.ShouldRemoveSpinner?.Invoke();
            }
        }
    }
}
