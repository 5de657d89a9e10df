/*
 * Runs the third signup step, which collects company size, activity area and job title and then
 * moves the user on to the terms page or the main page. The constructor localizes the labels,
 * fills both pickers and copies the company chosen on the previous page. Submit checks the inputs,
 * updates the company, and only on success updates the user. Skip goes straight to the same next
 * step. The loading dialog is kept in a field so OnDisappearing can dismiss it if the page closes
 * while a request is still running.
 */
using Xamarin.Forms;
using NoteDeFraisPortable.Model;
using System;
using Acr.UserDialogs;
using NoteDeFraisPortable.WebService;
using Bratera.Service;
using Bratera.Service.Common;
using System.Threading.Tasks;
using Bratera.Service.Common.Model;
using XamlForms.Pages;

namespace XamlForms
{
    public partial class OneClickSignupPage3 : ContentPage
    {
        /// <summary>
        /// When non-null, its name and address are sent together with the user's company id. When
        /// null, only the size and industry are sent.
        /// </summary>
        public CompanyAutoCompleteBackwardsCompatible selectedCompany;
        /// <summary>
        /// The using block in OnSignupButtonClicked disposes this dialog, and OnDisappearing
        /// disposes it again if it is still showing.
        /// </summary>
        IProgressDialog signupLoadingDialog;

        public OneClickSignupPage3()
        {
            InitializeComponent();
            ViewModel.Current.Device.AppCenterTrackEvent("OneClickSignupPage3");
            labelInfoTitle.Text = ViewModel.Current.Localization.GetLocalizedString("signup.page3.title");
            labelInfoDescription.Text = ViewModel.Current.Localization.GetLocalizedString("signup.page3.description");

            companySizelbl.Text = ViewModel.Current.Localization.GetLocalizedString("signup.page3.companySize");
            companySizePicker.Title = ViewModel.Current.Localization.GetLocalizedString("signup.form.selecthere");

            activityArealbl.Text = ViewModel.Current.Localization.GetLocalizedString("signup.page3.activityArea");
            activityArea.Title = ViewModel.Current.Localization.GetLocalizedString("signup.form.selecthere");

            lblPosition.Text = ViewModel.Current.Localization.GetLocalizedString("signup.page3.position");
            position.Placeholder = ViewModel.Current.Localization.GetLocalizedString("signup.page3.position");

            btnSubmit.Text = ViewModel.Current.Localization.GetLocalizedString("signup.page3.button.submit");
            btnSkip.Text = ViewModel.Current.Localization.GetLocalizedString("signup.page3.button.skip") + " →";

            btnSubmit.Clicked += async (s, e) =>
            {
                await OnSignupButtonClicked();
            };

            FillPickers();
            // Reads a static field of the previous page. If that field is null, this page's field
            // stays null.
            if (OneClickSignupPage2.selectedCompany != null)
            {
                selectedCompany = OneClickSignupPage2.selectedCompany;
            }
        }

        void FillPickers()
        {
            // The picker shows only the dictionary keys. On submit, the chosen key is looked up
            // again to get its int value.
            foreach (var item in Constants.CompanySizes)
            {
                companySizePicker.Items.Add(item.Key);
            }
            // Adds seventeen entries from the keys positionField1 to positionField17. The
            // localized text itself is sent as the industry, not its index.
            for (int i = 1; i <= 17; i++)
            {
                activityArea.Items.Add(ViewModel.Current.Localization.GetLocalizedString("signup.page3.positionField" + i));

            }
        }

        public async Task OnSignupButtonClicked()
        {
            // All three inputs are required. If any is missing, a generic error alert is shown and
            // no request is made.
            if (activityArea.SelectedItem != null && companySizePicker.SelectedItem != null && !string.IsNullOrEmpty(position.Text))
            {
                // The using block closes the dialog on every exit path, including the alerts and
                // navigation.
                using (signupLoadingDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading"), null, null, true, null))
                {
                    UpdateCompanyInput updateCompanyInput = new UpdateCompanyInput();
                    if (selectedCompany != null)
                    {
                        updateCompanyInput.Id = ViewModel.Current.User.Company_Id;
                        updateCompanyInput.Name = selectedCompany.Name;
                        updateCompanyInput.Address = selectedCompany.Address;
                    }
                    // SelectedItem was checked for null above, so ToString is safe here. A key
                    // missing from the dictionary gives a null CompanySize instead of throwing.
                    updateCompanyInput.CompanySize = Constants.CompanySizes.ContainsKey(companySizePicker.SelectedItem?.ToString()) ? Constants.CompanySizes[companySizePicker.SelectedItem?.ToString()] : default(int?);
                    updateCompanyInput.CompanyIndustry = activityArea.SelectedItem?.ToString();
                    // Without a network connection, only the internet error alert is shown.
                    if (ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
                    {
                        BaseResponse resultC = await ViewModel.Current.UpdateAdditionalInformationForCompany(updateCompanyInput);
                        if (resultC != null && resultC.IsSuccess)
                        {
                            // Copies the current user and overrides only JobTitle, so the other
                            // fields are sent back unchanged.
                            var updateUserInput = new UpdateUserInput(ViewModel.Current.User)
                            {
                                JobTitle = position.Text
                            };
                            // Runs only after the company update succeeds, so a failure there
                            // never leaves a changed job title.
                            var result = await ViewModel.Current.UpdateUser(updateUserInput);
                            if (result != null && result.IsSuccess)
                            {
                                NavigateNext();
                            }
                            else
                            {
                                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("exception.client.serviceError"));
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("exception.client.serviceError"));
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("exception.setting.internetError"));
                    }
                }
            }
            else
            {
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("setting.form.errorUpdate"));
            }

           
        }

        public void OnSkipButtonClicked(object sender, EventArgs args)
        {
            NavigateNext();
           
        }

        void NavigateNext()
        {
            // Users who have not signed the terms of service see TosPage first. Everyone else goes
            // to the main page.
            if (!ViewModel.Current.User.IsTOSSigned)
            {
                ViewModel.NavigationService.NavigateTo(nameof(TosPage));
            }
            else
            {
                ViewModel.NavigationService.NavigateTo("Main");
            }
        }

        protected override void OnDisappearing()
        {
            // Disposes the dialog only while it is showing, but the field is cleared either way.
            if (signupLoadingDialog != null && signupLoadingDialog.IsShowing)
            {
                signupLoadingDialog.Dispose();
            }
            signupLoadingDialog = null;
            base.OnDisappearing();
        }
    }
}
