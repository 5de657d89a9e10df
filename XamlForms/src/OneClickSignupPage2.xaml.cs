/*
 * Runs the second step of a one-click sign-up. Country, currency and language pickers are seeded
 * from a OneClickSignUpResult, the company-name field offers autocomplete, and an opt-out checkbox
 * for marketing mail is shown for Germany only; the form is then submitted through
 * ViewModel.Current.TrySignUp. The static setters SetUserMail, SetSocialAuth and SetValidationCode
 * put the e-mail, social token, alias, names and code into static fields. Those fields outlive any
 * page instance and are read at submit time, so the setters must run before SignUp. FillPickers
 * chooses the defaults before it attaches the change handlers, and a language change re-sorts both
 * lists while keeping the chosen codes, then relocalizes the whole page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Bratera;
using Bratera.CompanyInfoProviders.Helpers;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.Utils.CustomComponents;

namespace XamlForms;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OneClickSignupPage2 : ContentPage
{
    /// <summary>
    /// Server-provided defaults and the country and currency lists. The page replaces its
    /// SignupCountries and SignupCurrencies when it re-sorts them, so the picker indexes always
    /// refer to the current order of these lists.
    /// </summary>
    readonly NoteDeFraisPortable.Model.OneClickSignUpResult oneClickSignupResult;
    /// <summary>
    /// Static, so the value survives between page instances. The constructor logs it before
    /// anything else, so SetUserMail has to be called before the page is created for the event to
    /// carry the address.
    /// </summary>
    public static string userMail;
    static string userMailAlias;
    static string firstName = null;
    static string lastName = null;
    static string validationCode = null;
    /// <summary>
    /// Lower-cased code of the chosen country. It drives the currency match, the German opt-out
    /// visibility and which countries get company autocomplete.
    /// </summary>
    string selectedCountry;

    /// <summary>
    /// Last autocomplete results. On Android, txtCompany.SelectedIndex is used as a position in
    /// this list.
    /// </summary>
    List<CompanyAutoCompleteBackwardsCompatible> companiesAutoComplete;

    /// <summary>
    /// Lower-cased code of the chosen UI language. It is used as the key into the localized
    /// currency names and into CountriesManager.
    /// </summary>
    string selectedLanguagePicker;

    /// <summary>
    /// Static, so the company picked from the suggestions stays readable after the page is gone.
    /// </summary>
    public static CompanyAutoCompleteBackwardsCompatible selectedCompany = null;

    static string socialToken;
    /// <summary>
    /// Together with socialToken, this is sent as SocialAuth only when the token is non-empty;
    /// otherwise SignUp passes null.
    /// </summary>
    static SocialSSoProviderType provider;

    public OneClickSignupPage2(NoteDeFraisPortable.Model.OneClickSignUpResult oneClickSignupResult)
    {
        // Logs the page view with whatever userMail holds at this moment, which may be null if
        // SetUserMail has not been called yet.
        ViewModel.Current.Device.AppCenterTrackEvent("OneClickSignupPage2", new Dictionary<string, string>
        {
            { "Email", userMail }
        });

        InitializeComponent();

        companiesAutoComplete = new List<CompanyAutoCompleteBackwardsCompatible>();
        labelInfo.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.confirm");

        // Must be stored before FillPickers, which reads the lists and defaults from it.
        this.oneClickSignupResult = oneClickSignupResult;

        LocalizeViews();

        FillPickers();

        btnSignup.Clicked += async (s, e) => await SignUp();

        TapGestureRecognizer tapCountry = new TapGestureRecognizer();
        // Tapping the "country not found" label opens a support e-mail.
        tapCountry.Tapped += (s, e) => OnCountryNotFoundClicked(s, e);
        lblCountryNotFound.GestureRecognizers.Add(tapCountry);

        ListAutoComplete.IsVisible = false;
        ListAutoComplete.ItemsSource = null;

        // UnFocus Autocomplete List
        txtCompany.OnUnfocus = () =>
        {
            ListAutoComplete.IsVisible = false;
            ListAutoComplete.ItemsSource = null;
        };
    }

    private void FillPickers()
    {
        // Fill with countries
        for (int i = 0; i < oneClickSignupResult.SignupCountries.Count; i++)
        {
            Country country = oneClickSignupResult.SignupCountries[i];
            this.countryPicker.Items.Add(country.Name);

            // Country codes are compared case-sensitively here, whereas language codes below are
            // compared ignoring case.
            if (country.Code == oneClickSignupResult.Country)
            {
                this.countryPicker.SelectedIndex = i;
            }
        }

        // Lower-cased because the localized currency names are looked up by this code.
        var language = oneClickSignupResult.Language.ToLowerInvariant();

        // Sort currencies by language
        SortCurrenciesList(language);

        // Fill with currencies
        for (int i = 0; i < oneClickSignupResult.SignupCurrencies.Count; i++)
        {
            CurrencyFromJson currency = oneClickSignupResult.SignupCurrencies[i];
            // Shows each currency under its name in the server-provided language; Name is indexed
            // by language code.
            currencyPicker.Items.Add(currency.Name[language]);

            if (currency.Code == oneClickSignupResult.Currency)
            {
                currencyPicker.SelectedIndex = i;
            }
        }

        // Fill with languages
        for (int i = 0; i < ViewModel.Current.Languages.Count; i++)
        {
            var lan = ViewModel.Current.Languages[i];
            this.languagePicker.Items.Add(lan.Name);
            if (string.Equals(lan.Code, oneClickSignupResult.Language, StringComparison.OrdinalIgnoreCase))
            {
                this.languagePicker.SelectedIndex = i;
            }
        }

        if (this.languagePicker.SelectedIndex < 0)
        {
            this.languagePicker.SelectedIndex = 0;
        }

        if (this.countryPicker.SelectedIndex < 0)
        {
            this.countryPicker.SelectedIndex = 0;
        }

        if (this.currencyPicker.SelectedIndex < 0)
        {
            this.currencyPicker.SelectedIndex = 0;
        }

        // Handlers are attached only after the initial SelectedIndex assignments, so setting the
        // defaults does not fire the currency re-selection or the relocalization.
        this.languagePicker.SelectedIndexChanged += languagePicker_SelectedIndexChanged;

        this.countryPicker.SelectedIndexChanged += countryPicker_SelectedIndexChanged;
        txtCompany.OnTextChangedAction += TxtCompany_TextChanged;

        txtCompany.SelectedIndexChanged += (sender, events) =>
        {
            // Ignores indexes outside the current suggestion list, for example when the list was
            // cleared by a newer search.
            if (!companiesAutoComplete.IsNullOrEmpty()
                && txtCompany.SelectedIndex >= 0
                && txtCompany.SelectedIndex < companiesAutoComplete.Count)
            {
                selectedCompany = companiesAutoComplete[txtCompany.SelectedIndex];
            }
        };

        // Seeds the cached codes from the defaults, because the change handlers that normally keep
        // them up to date were not attached during the initial selection.
        this.selectedCountry = oneClickSignupResult.SignupCountries[this.countryPicker.SelectedIndex].Code.ToLowerInvariant();
        this.selectedLanguagePicker = ViewModel.Current.Languages[this.languagePicker.SelectedIndex].Code.ToLowerInvariant();
    }

    /// <summary>
    /// Re-sorts the currency list alphabetically by its name in the given language and replaces the
    /// stored list. Blank language leaves the order unchanged.
    /// </summary>
    private void SortCurrenciesList(string language)
    {
        //to order list in good language
        if (!string.IsNullOrWhiteSpace(language))
        {
            this.oneClickSignupResult.SignupCurrencies = this.oneClickSignupResult.SignupCurrencies.OrderBy((c) => c.Name[language]).ToList();
        }
    }

    /// <summary>
    /// Replaces SignupCountries with every country that CountriesManager knows for this language,
    /// ordered by localized name. The server-supplied list is not filtered or kept.
    /// </summary>
    private void SortCountriesList(string language)
    {
        if (!string.IsNullOrWhiteSpace(language))
        {
            var countririesSortedByLanguage = CountriesManager.Current[language].AllCountries.OrderBy((c) => c.Name).Select((country) => new Country(country));
            this.oneClickSignupResult.SignupCountries = countririesSortedByLanguage.ToList();
        }
    }

    // Update currency picker selectione index when we change the country
    private void countryPicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A negative index, meaning no selection, skips the currency update but still refreshes
        // the opt-out visibility.
        if (countryPicker.SelectedIndex >= 0)
        {
            this.selectedCountry = oneClickSignupResult.SignupCountries[countryPicker.SelectedIndex].Code.ToLowerInvariant();

            // Gets the currency that ViewModel links to this country from the current currency
            // list; null leaves the currency selection untouched.
            CurrencyFromJson currency = ViewModel.Current.GetCurrencyFromCountry(this.selectedCountry, this.oneClickSignupResult.SignupCurrencies);

            string language = ViewModel.Current.Languages[languagePicker.SelectedIndex].Code.ToLowerInvariant();

            if (currency != null)
            {
                // The picker only holds display names, so the currency is found by its name in the
                // current UI language. Example: if the country maps to the currency shown as
                // "Euro" at position 3, index 3 is selected.
                currencyPicker.SelectedIndex = currencyPicker.Items.IndexOf(currency.Name[language]);
            }
        }

        ToggleSubscribeCbVisibility();
    }

    /// <summary>
    /// Rebuilds both pickers in the new language without losing the user's choices: it remembers
    /// the selected currency and country codes, re-sorts, refills the names and restores the
    /// selections by code.
    /// </summary>
    private void languagePicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        selectedLanguagePicker = ViewModel.Current.Languages[languagePicker.SelectedIndex].Code.ToLowerInvariant();

        // Keep selecte currency
        var selectedCurrencyIndex = currencyPicker.SelectedIndex;
        // Saves the code rather than the index, since the index changes after re-sorting. Example:
        // if "EUR" is at index 2 and ends up at index 5 after sorting, index 5 is selected.
        string selectedCurrencyCode = selectedCurrencyIndex >= 0 && selectedCurrencyIndex < oneClickSignupResult.SignupCurrencies.Count
            ? oneClickSignupResult.SignupCurrencies[selectedCurrencyIndex].Code
            : null;
        // Clearing the items resets the selection, which is why the code was saved first.
        currencyPicker.Items.Clear();

        SortCurrenciesList(selectedLanguagePicker);

        foreach (CurrencyFromJson currency in oneClickSignupResult.SignupCurrencies)
        {
            currencyPicker.Items.Add(currency.Name[selectedLanguagePicker]);
        }

        for (int i = 0; i < oneClickSignupResult.SignupCurrencies.Count; i++)
        {
            if (selectedCurrencyCode != null && oneClickSignupResult.SignupCurrencies[i].Code == selectedCurrencyCode)
            {
                selectedCurrencyIndex = i;
            }
        }

        // If the saved code is not found, the previous index is restored unchanged.
        currencyPicker.SelectedIndex = selectedCurrencyIndex;

        var selectedCountryIndex = countryPicker.SelectedIndex;

        // Keep selected country
        string selectedCountryCode = oneClickSignupResult.SignupCountries[countryPicker.SelectedIndex].Code;

        // Detached while the country list is cleared and rebuilt, so the temporary selection
        // changes do not reselect a currency and overwrite the currency that was just restored.
        countryPicker.SelectedIndexChanged -= countryPicker_SelectedIndexChanged;
        countryPicker.Items.Clear();

        SortCountriesList(selectedLanguagePicker);

        IReadOnlyDictionary<string, string> allCountriesAsDic = CountriesManager.Current[selectedLanguagePicker].AllCountriesAsDic;

        for (int i = 0; i < oneClickSignupResult.SignupCountries.Count; i++)
        {
            if (string.Equals(oneClickSignupResult.SignupCountries[i].Code, selectedCountryCode, StringComparison.OrdinalIgnoreCase))
            {
                selectedCountryIndex = i;
            }

            // Country names come from the localized dictionary keyed by country code, not from the
            // Country objects.
            string countryName = allCountriesAsDic[oneClickSignupResult.SignupCountries[i].Code];

            countryPicker.Items.Add(countryName);
        }

        countryPicker.SelectedIndex = selectedCountryIndex;
        countryPicker.SelectedIndexChanged += countryPicker_SelectedIndexChanged;

        // Switches the app-wide localization to the picked language, so every later
        // GetLocalizedString call, on this page and elsewhere, uses it.
        ViewModel.Current.Localization = LocalizationManager.GetLocalizationManager(selectedLanguagePicker);
        LocalizeViews();
    }

    void ToggleSubscribeCbVisibility()
    {
        // selectedCountry is always stored lower-cased, so only the exact code "de" shows the
        // opt-out section.
        StackSubscribeDe.IsVisible = selectedCountry != null && selectedCountry == "de";
    }

    private void LocalizeViews()
    {
        // Buttons
        btnSignup.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.buttonSignup");

        // Labels
        lblCountry.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.country");
        lblCurrency.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.currency");
        lblLanguage.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.language");

        // Pickers
        countryPicker.Title = ViewModel.Current.Localization.GetLocalizedString("signup.form.country");
        currencyPicker.Title = ViewModel.Current.Localization.GetLocalizedString("signup.form.currency");
        languagePicker.Title = ViewModel.Current.Localization.GetLocalizedString("signup.form.language");

        //Company Name
        lblCompany.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.company");
        // The Title of the company field doubles as its text. Assigning the placeholder here is
        // what SignUp compares against to detect an empty company name.
        txtCompany.Title = ViewModel.Current.Localization.GetLocalizedString("signup.form.typehere");
        txtCompany.SetHint?.Invoke();

        lblCountryNotFound.Text = ViewModel.Current.Localization.GetLocalizedString("signup.notfoundLabel.country");

        labelInfo.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.confirm");

        PrepareShouldUnsubscribeFromMailLabel();
    }

    /// <summary>
    /// Builds the opt-out sentence as localized text, then a privacy hyperlink, then more localized
    /// text, all at font size 12.
    /// </summary>
    public void PrepareShouldUnsubscribeFromMailLabel()
    {
        string part1Text = ViewModel.Current.Localization.GetLocalizedString("signup.shoudUnsubscribeFromEmails.checkBoxText.part1");
        string part2Text = ViewModel.Current.Localization.GetLocalizedString("signup.shoudUnsubscribeFromEmails.checkBoxText.part2");
        string privacyString = ViewModel.Current.Localization.GetLocalizedString("about.form.lblPrivacy");
        string privacyLink = ViewModel.Current.Localization.GetLocalizedString("link.privacy");

        var hyperLinkSpan = new HyperlinkSpan
        {
            Url = privacyLink,
            Text = privacyString,
            FontSize = 12,
            TextColor = Constants.PrimaryColor
        };

        FormattedString ShouldUnsubscribeFromMailInstruction = new FormattedString();
        ShouldUnsubscribeFromMailInstruction.Spans.Add(GetSpan(part1Text));
        ShouldUnsubscribeFromMailInstruction.Spans.Add(hyperLinkSpan);
        ShouldUnsubscribeFromMailInstruction.Spans.Add(GetSpan(part2Text));

        this.SubScribeForMailLabel.FormattedText = ShouldUnsubscribeFromMailInstruction;
    }

    /// <summary>
    /// Plain text spans use the page resource "LabelColor", while the link uses the primary color.
    /// </summary>
    Span GetSpan(string text) => new Span
    {
        Text = text,
        TextColor = (Color)this.Resources["LabelColor"],
        FontSize = 12
    };

    async Task SignUp()
    {
        // Validation order: language first, then company name. Country and currency always have an
        // index, because FillPickers defaults them to 0.
        if (languagePicker.SelectedIndex < 0)
        {
            Acr.UserDialogs.UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("signup.message.language"));
            return;
        }

        // The field counts as empty when it is blank or still shows the placeholder text in the
        // current language.
        if (string.IsNullOrWhiteSpace(txtCompany.Title) || txtCompany.Title.Equals(ViewModel.Current.Localization.GetLocalizedString("signup.form.typehere")))
        {
            Acr.UserDialogs.UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("signup.form.companyNameEmpty"));
            return;
        }

        var language = ViewModel.Current.Languages[languagePicker.SelectedIndex].Code;
        var country = oneClickSignupResult.SignupCountries[countryPicker.SelectedIndex].Code;
        var currency = oneClickSignupResult.SignupCurrencies[currencyPicker.SelectedIndex].Code;

        // Show a progress bar
        Acr.UserDialogs.IProgressDialog progressDialog = Acr.UserDialogs.UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("signup.pregress.step2"));

        TrySignUpResult result = null;

        try
        {
            // Disabled while the request runs so repeated taps do not send duplicate sign-ups.
            btnSignup.IsEnabled = false;

            SocialAuth socialAuth = new NoteDeFraisPortable.Model.SocialSSO.SocialAuth();

            if (!OneClickSignupPage2.socialToken.IsNullOrEmpty())
            {
                socialAuth.Provider = provider;
                socialAuth.TokenId = OneClickSignupPage2.socialToken;
            }
            else
            {
                socialAuth = null;
            }

            result = await ViewModel.Current.TrySignUp(
                OneClickSignupPage2.userMail,
                language,
                country,
                currency,
                ViewModel.Current.AdId,
                ViewModel.Current.GoogleAdId,
                ViewModel.Current.IDFA,
                txtCompany.Title,
                !this.SubscribeCheckBox.IsChecked && this.StackSubscribeDe.IsVisible,
                socialAuth,
                OneClickSignupPage2.userMailAlias, firstName, lastName, validationCode
            );
        }
        finally
        {
            // Runs even if TrySignUp throws, so the loading dialog is always closed.
            progressDialog?.Dispose();
        }


        // Process the result of the sign up
        if (result != null && result.CanUseApp)
        {
            // Awaited so the user dismisses the success alert before the page navigates to step 3.
            await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(ViewModel.Current.Localization.GetLocalizedString("signup.oneclick.successBody"), ViewModel.Current.Localization.GetLocalizedString("signup.oneclick.successTitle"), ViewModel.Current.Localization.GetLocalizedString("signup.oneclick.sucessButton"));

            ViewModel.Current.Device.AppCenterTrackEvent("Signup.Success", new Dictionary<string, string>
            {
                { "Email", OneClickSignupPage2.userMail },
                { "Result", result?.State.ToString() }
            });
            ViewModel.NavigationService.NavigateTo("OneClickSignupPage3");
        }
        else
        {
            Acr.UserDialogs.UserDialogs.Instance.Alert(result == null ? ViewModel.Current.Localization.GetLocalizedString("messageError") : result.Message);

            ViewModel.Current.Device.AppCenterTrackEvent("SignUpResult.CanNotUseApp", new Dictionary<string, string>
            {
                { "Email", OneClickSignupPage2.userMail },
                { "Result", result?.State.ToString() }
            });
        }

        btnSignup.IsEnabled = true;
        result = null;
    }

    private void OnCountryNotFoundClicked(object sender, EventArgs args)
    {
        ViewModel.Current.Device.AppCenterTrackEvent("CountryNotFoundEmail");
        string subject = ViewModel.Current.Localization.GetLocalizedString("signup.sendEmail.countryNotFoundSubject");
        // The support recipient comes from the English e-mail constants whatever the UI language
        // is.
        ViewModel.Current.Device.SendEmail(new string[] { NoteDeFraisPortable.Constants.EmailConstantsEN["Bratera.Support.Address"].ToString() }, null, subject, null, null, this);
    }

    #region Autocomplete

    /// <summary>
    /// Company lookup runs only when the country matches Constants.FrLanguage or is in
    /// HitHorizonsCountryList, the text has at least 3 characters and a network connection is
    /// available.
    /// </summary>
    public async void TxtCompany_TextChanged(object o, EventArgs e)
    {
        if (txtCompany.Title.Length == 0)
        {
            ListAutoComplete.IsVisible = false;
            ListAutoComplete.ItemsSource = null;
            return;
        }

        if (Constants.FrLanguage.Equals(selectedCountry, StringComparison.OrdinalIgnoreCase)
            || Bratera.CompanyInfoProviders.Helpers.Constants.HitHorizonsCountryList.Contains(selectedCountry.ToUpperInvariant()))
        {
            if (txtCompany?.Title != null && txtCompany.Title.Length >= 3 && ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
            {
                // Wait 500 ms before to check if there is a character change
                await Task.Delay(500);

                // Searches by name only (no siret), in the current UI language and the selected
                // country.
                var companiesResult = await ViewModel.Current.GetCompaniesAutoCompleteList(txtCompany.Title, selectedLanguagePicker, siret: null, country: selectedCountry);

                // The previous results are cleared before the new ones are checked, so a failed or
                // empty search leaves the list empty but does not hide the visible suggestions.
                companiesAutoComplete.Clear();
                if (companiesResult != null && companiesResult.CompaniesSearchResult != null && !companiesResult.CompaniesSearchResult.Result.IsNullOrEmpty())
                {
                    companiesAutoComplete.AddRange(companiesResult.CompaniesSearchResult.Result);

                    // Android shows suggestions through the field's own item list and data-change
                    // callback. Other platforms bind the result objects to ListAutoComplete, whose
                    // selection is handled in CompanySelected.
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        txtCompany.Items.Clear();
                        foreach (var companyAutoComplete in companiesAutoComplete)
                        {
                            // Entries without a name are left out of the Android list.
                            if (!string.IsNullOrWhiteSpace(companyAutoComplete?.Name))
                            {
                                txtCompany.Items.Add(companyAutoComplete.Name);
                            }
                        }

                        if (!txtCompany.Items.IsNullOrEmpty())
                        {
                            txtCompany.NotifyDataChanged?.Invoke(o, e);
                        }
                    }
                    else
                    {
                        if (companiesResult.CompaniesSearchResult.Result.Count == 0)
                        {
                            ListAutoComplete.IsVisible = false;
                            ListAutoComplete.ItemsSource = null;
                        }
                        else
                        {
                            ListAutoComplete.IsVisible = true;
                            ListAutoComplete.ItemsSource = companiesResult.CompaniesSearchResult.Result;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles a tap in ListAutoComplete on non-Android platforms: it stores the company, puts its
    /// name into the field and hides the list.
    /// </summary>
    public void CompanySelected(object sender, EventArgs e)
    {
        selectedCompany = ListAutoComplete.SelectedItem as CompanyAutoCompleteBackwardsCompatible;
        txtCompany.SetText(selectedCompany.Name);
        ListAutoComplete.IsVisible = false;
        this.ListAutoComplete.ItemsSource = null;
    }

    #endregion
    /// <summary>
    /// Stores the social sign-in data for SignUp. The alias is kept only if it is a valid e-mail
    /// address and is null otherwise.
    /// </summary>
    public static void SetSocialAuth(string socialToken, SocialSSoProviderType provider, string userMailAlias, string firstName, string lastName)
    {
        OneClickSignupPage2.socialToken = socialToken;
        OneClickSignupPage2.provider = provider;
        OneClickSignupPage2.userMailAlias = !userMailAlias.IsValidEmail() ? null : userMailAlias;
        OneClickSignupPage2.firstName = firstName;
        OneClickSignupPage2.lastName = lastName;
    }

    public static void SetValidationCode(string validationCode)
    {
        OneClickSignupPage2.validationCode = validationCode;
    }

    public static void SetUserMail(string email)
    {
        userMail = email;
    }
}
