/*
 * Runs the settings screen, where the signed-in user views and edits profile fields, language,
 * default project and the reimbursable and auto-crop flags. OnCreateView inflates the layout and
 * calls InitComponents, which binds every view, fills it from ViewModel.Current.User and attaches
 * focus validators and help dialogs. OnStart reads back any project picked in
 * ProjectSelectorActivity into selectedProjectGuid, which IsModified and UpdateSettings later read
 * together with the form values. The result field is shared: each focus validator overwrites it
 * and updateButton_Click passes the latest value on. InitComponents must run before the other
 * members, because it assigns the view fields they use.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Graphics;
using com.quadevo.bratera;
using com.quadevo.bratera.Fragments;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Mobile;
using Bratera.Service.Common;
using NoteDeFraisPortable.Mobile.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SocialSSO;
using ThemableViews;

namespace com.quadeVo
{
    [Activity]
    public class SettingsFragment : BaseFragment
    {
        /// <summary>
        /// View fields are assigned only in InitComponents and are null until OnCreateView has run.
        /// </summary>
        private EditText firstName;
        private EditText lastName;
        private EditText address;
        private EditText zipCode;
        private EditText phoneNumber;
        private EditText faxNumber;
        private EditText country;
        private CheckBox defaultToReimburseValue;
        private CheckBox autoCropSetting;
        private TextView txtDefaultProject;
        private LinearLayout socialAuthMethod;
        private LinearLayout viewProject;
        private LinearLayout toReimburseView;
        private Spinner language;
        private LoginResult user;
        /// <summary>
        /// Last validation outcome, overwritten by whichever field validator ran most recently and
        /// passed to IsValidatedSettings on update.
        /// </summary>
        private ValidationResult result;
        /// <summary>
        /// Project id sent on update; null means no default project.
        /// </summary>
        private Guid? selectedProjectGuid;
        private Project selectedProject;
        private ImageView defaultProjectHelp;
        private ImageView defaultReimbusableHelp;
        private ImageView resetDefaultProject;
        private ImageView imageViewCurrentUser;
        private ViewGroup rootView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The user is cached before InitComponents, which reads it to fill the fields.
            user = ViewModel.Current.User;
            // Inflated with no parent, so the layout's root parameters are not applied; the root
            // is also kept in rootView for later re-theming.
            var view = rootView = (ViewGroup)inflater.Inflate(Resource.Layout.setting_layout, null);
            ViewModel.Current.Device.AppCenterTrackEvent($"SettingsFragment", null);
            this.InitComponents(view);
            // Lets this fragment take part in the host's options menu.
            HasOptionsMenu = true;
            var iLayout = view.FindViewById<LinearLayout>(Resource.Id.parent_layout);
            iLayout.LocalizeEditText();
            iLayout.LocalizeTextViews();
            iLayout.SetFontAndApplyTheme(Activity);
            return view;
        }

        public void InitComponents(View view)
        {
            firstName = view.FindViewById<EditText>(Resource.Id.firstName);
            lastName = view.FindViewById<EditText>(Resource.Id.lastName);
            zipCode = view.FindViewById<EditText>(Resource.Id.zipCode);
            address = view.FindViewById<EditText>(Resource.Id.address);
            phoneNumber = view.FindViewById<EditText>(Resource.Id.phoneNumber);
            // Phone class input shows the numeric phone keypad; the fax field below gets the same.
            phoneNumber.InputType = Android.Text.InputTypes.ClassPhone;
            faxNumber = view.FindViewById<EditText>(Resource.Id.faxNumber);
            faxNumber.InputType = Android.Text.InputTypes.ClassPhone;
            language = view.FindViewById<Spinner>(Resource.Id.language);
            socialAuthMethod = view.FindViewById<LinearLayout>(Resource.Id.llSocialAuthMethod);
            var authenticationMethod = view.FindViewById<TextView>(Resource.Id.txtSocialAuthMethodValue);
            language.Adapter = new CustomAdapterSpinner<Language>(Activity, ViewModel.Current.Languages, false);
            var fullName = view.FindViewById<TextView>(Resource.Id.tv_fullName);
            var mail = view.FindViewById<TextView>(Resource.Id.tv_mail);
            txtDefaultProject = view.FindViewById<TextView>(Resource.Id.txt_default_project);
            toReimburseView = view.FindViewById<LinearLayout>(Resource.Id.toReimburseView);
            var autoCropSettingView = view.FindViewById<LinearLayout>(Resource.Id.autoCropSettingView);
            defaultToReimburseValue = view.FindViewById<CheckBox>(Resource.Id.defaultToReimburseValue);
            autoCropSetting = view.FindViewById<CheckBox>(Resource.Id.autoCropSetting);
            country = view.FindViewById<EditText>(Resource.Id.txt_userCountry);
            viewProject = view.FindViewById<LinearLayout>(Resource.Id.view_project);
            defaultProjectHelp = view.FindViewById<ImageView>(Resource.Id.defaultProjectHelp);
            defaultReimbusableHelp = view.FindViewById<ImageView>(Resource.Id.defaultReimbusableHelp);
            var autoCropSettingHelp = view.FindViewById<ImageView>(Resource.Id.autoCropSettingHelp);
            resetDefaultProject = view.FindViewById<ImageView>(Resource.Id.resetDefaultProject);
            imageViewCurrentUser = view.FindViewById<ImageView>(Resource.Id.imageViewCurrentUser);

            // Each of the six editable fields is wrapped with its UserSynchronizedFields name, so
            // the view model can treat each one separately when it enables or disables them.
            ViewModel.Current.EnableDisableEditableSettingsFields(new AndroidEditText(firstName, null, false, false, null, UserSynchronizedFields.FirstName.ToString()), new AndroidEditText(lastName, null, false, false, null, UserSynchronizedFields.LastName.ToString()), new AndroidEditText(zipCode, null, false, false, null, UserSynchronizedFields.ZipCode.ToString()), new AndroidEditText(phoneNumber, null, false, false, null, UserSynchronizedFields.PhoneNumber.ToString()), new AndroidEditText(faxNumber, null, false, false, null, UserSynchronizedFields.FaxNumber.ToString()), new AndroidEditText(address, null, false, false, null, UserSynchronizedFields.Address.ToString()));
            // The reimbursable and auto-crop rows are removed from the layout, not just hidden,
            // when the view model turns those flags off.
            toReimburseView.Visibility = ViewModel.Current.DisplayReimbursableFlag() ? ViewStates.Visible : ViewStates.Gone;
            autoCropSettingView.Visibility = ViewModel.Current.DisplayAutoCropFlag() ? ViewStates.Visible : ViewStates.Gone;

            // Without any assignable project the whole default-project row is removed; otherwise
            // it shows the current default's name or the localized "none" label.
            if (!ViewModel.Current.HasAnyAssignableProject())
            {
                viewProject.Visibility = ViewStates.Gone;
            }
            else
            {
                var defaultProject = ViewModel.Current.GetDefaultProject(null, null);
                if (defaultProject != null)
                {
                    txtDefaultProject.Text = defaultProject.Name;
                }
                else
                {
                    txtDefaultProject.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.noneProject");
                }
                // Tapping the project name opens the selector with an empty DateInvoice extra; the
                // pick is read back in OnStart when this fragment starts again.
                txtDefaultProject.Click += (a, b) =>
                {
                    var intent = new Intent(Android.App.Application.Context, typeof(ProjectSelectorActivity));

                    intent.PutExtra("DateInvoice", string.Empty);
                    this.StartActivity(intent);
                };
            }

            // With no user, the fields stay empty, no focus validators are attached and the
            // checkboxes keep their layout defaults.
            if (user != null)
            {
                if (user.SocialAuthProvider != null)
                {
                    // The nullable provider is cast only after the null check; a provider with no
                    // label gives a null text.
                    authenticationMethod.Text = GetAuthenticationMethod((SocialSSoProviderType)user.SocialAuthProvider);
                }
                else
                {
                    socialAuthMethod.Visibility = ViewStates.Gone;
                }
                firstName.Text = user.FirstName;
                // Validates when the field loses focus while the fragment is visible and a user is
                // logged in, then lets the view model mark the field invalid from result.
                firstName.FocusChange += (sender, e) =>
                {
                    if (!firstName.HasFocus && IsVisible)
                    {
                        if (ViewModel.Current?.User != null)
                        {
                            // The boolean picks first-name rules here; the last-name handler
                            // passes false to the same validator.
                            ViewModel.Current.TryValidateUserFirstNameOrLastName(firstName.Text, true, out result);
                            ViewModel.Current.SetInvalidInput(result, new AndroidEditText(firstName, null, false, true));
                        }
                    }
                };

                lastName.Text = user.LastName;
                lastName.FocusChange += (sender, e) =>
                {
                    if (!lastName.HasFocus && IsVisible)
                    {
                        if (ViewModel.Current?.User != null)
                        {
                            ViewModel.Current.TryValidateUserFirstNameOrLastName(lastName.Text, false, out result);
                            ViewModel.Current.SetInvalidInput(result, new AndroidEditText(lastName, null, false, true));
                        }
                    }
                };

                address.Text = user.Address;
                address.FocusChange += (sender, e) =>
                {
                    if (!address.HasFocus && IsVisible)
                    {
                        if (ViewModel.Current?.User != null)
                        {
                            ViewModel.Current.TryValidateUserAddress(address.Text, out result);
                            ViewModel.Current.SetInvalidInput(result, new AndroidEditText(address, null, false, true));
                        }
                    }
                };

                zipCode.Text = user.ZipCode;
                zipCode.FocusChange += (sender, e) =>
                {
                    if (!zipCode.HasFocus && IsVisible)
                    {
                        if (ViewModel.Current?.User != null)
                        {
                            ViewModel.Current.TryValidateUserZipCode(zipCode.Text, out result);
                            ViewModel.Current.SetInvalidInput(result, new AndroidEditText(zipCode, null, false, true));
                        }
                    }
                };

                if (ViewModel.Current.Languages != null && user.Language != null)
                {
                    // Matching ignores case, so a stored "FR" selects a language whose code is
                    // "fr".
                    language.SetSelection(ViewModel.Current.Languages.FindIndex(lng => lng.Code.Equals(user.Language, StringComparison.OrdinalIgnoreCase)));
                }

                phoneNumber.Text = user.PhoneNumber;

                faxNumber.Text = user.FaxNumber;

                fullName.Text = user.FullName;

                mail.Text = user.Mail;

                // Country is display-only: disabled, and it is neither compared in IsModified nor
                // sent in UpdateSettings.
                country.Text = ViewModel.Current.GetUserCountryName();
                country.Enabled = false;

                // Both checkboxes start from the view model's saved values, so IsModified sees no
                // change until the user toggles one.
                defaultToReimburseValue.Checked = ViewModel.Current.DefaultIsToReimburse(null);
                autoCropSetting.Checked = ViewModel.Current.AutoCropSavedUserSetting();
            }

            // Each help icon opens a localized explanation in an alert with a single OK button.
            defaultReimbusableHelp.Click += (a, b) =>
            {
                // Userhelp
                var helpMessage = ViewModel.Current.Localization.GetLocalizedString("setting.form.toReimburseDefault");
                ViewExtensions.DisplayAlertDialog(null, ViewModel.Current.Localization.GetLocalizedString("choice.ok"), helpMessage);
            };

            autoCropSettingHelp.Click += (a, b) =>
            {
                // Userhelp
                var helpMessage = ViewModel.Current.Localization.GetLocalizedString("setting.form.autoCropUserSetting");
                ViewExtensions.DisplayAlertDialog(null, ViewModel.Current.Localization.GetLocalizedString("choice.ok"), helpMessage);
            };

            defaultProjectHelp.Click += (a, b) =>
            {
                // Userhelp
                var helpMessage = ViewModel.Current.Localization.GetLocalizedString("setting.form.defaultProject");
                ViewExtensions.DisplayAlertDialog(null, ViewModel.Current.Localization.GetLocalizedString("choice.ok"), helpMessage);
            };
        }

        public override void OnStart()
        {
            base.OnStart();

            // The project chosen in the selector, reached through
            // ViewModel.SelectedProjectFromXamlForms, is resolved together with the previous
            // selection; a null result leaves selectedProjectGuid unchanged.
            selectedProject = ViewModel.Current.GetSelectedProject(ViewModel.SelectedProjectFromXamlForms, null, selectedProject, null, null, null);
            if (selectedProject != null)
            {
                txtDefaultProject.Text = selectedProject.Name;
                selectedProjectGuid = selectedProject.Id;
            }

            // selectedProjectGuid holds the current default project or one picked on this screen.
            // The reset icon is shown only while it has a value.
            resetDefaultProject.Visibility = selectedProjectGuid.HasValue ? ViewStates.Visible : ViewStates.Gone;

            // Attaches the handler that clears the default project when the reset icon is tapped.
            ResetDefaultProject();
        }

        private void ResetDefaultProject()
        {
            resetDefaultProject.Click += (a, b) =>
            {
                // After a reset, IsModified and UpdateSettings see a null project id, which the
                // form treats as no default project.
                selectedProjectGuid = null;
                txtDefaultProject.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.noneProject");
                resetDefaultProject.Visibility = ViewStates.Gone;
            };
        }

        public bool IsModified()
        {
            // Every editable value is compared with the stored user; the language code comes from
            // the adapter item at the spinner's selected position.
            return ViewModel.Current.IsSettingsModified(
                ViewModel.Current.User,
                firstName.Text,
                lastName.Text,
                address.Text,
                zipCode.Text,
                phoneNumber.Text,
                faxNumber.Text,
                ((CustomAdapterSpinner<Language>)language.Adapter).GetItem(language.SelectedItemPosition).Code,
                selectedProjectGuid,
                defaultToReimburseValue.Checked,
                autoCropSetting.Checked);
        }

        public void updateButton_Click()
        {
            // Only the first name, last name, address and zip code are checked here, along with
            // the result left by the most recent focus validator; phone and fax are not passed in.
            bool validated = ViewModel.Current.IsValidatedSettings(result, new AndroidEditText(firstName, null, false, true), new AndroidEditText(lastName, null, false, true), new AndroidEditText(address, null, false, true), new AndroidEditText(zipCode, null, false, true), Activity);
            if (validated)
            {
                // Nothing is saved until the user confirms in this dialog.
                AlertDialog.Builder confirmDialog = ThemeExtensions.CreateAlertDialog(Activity);
                confirmDialog.SetTitle(ViewModel.Current.Localization.GetLocalizedString("setting.form.updateTitle"))
                .SetMessage(ViewModel.Current.Localization.GetLocalizedString("setting.form.confirm"));
                // The Yes handler is async, so the dialog's click callback returns while
                // UpdateSettings is still awaiting the save.
                confirmDialog.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.yes"), async (a, b) =>
                {
                    await UpdateSettings();
                });
                confirmDialog.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.no"), (a, b) =>
                {
                    // No closes the dialog without saving, leaving the edited fields as they are.
                    confirmDialog.Dispose();
                }).ShowSafe(Activity);
            }
        }

        public async Task UpdateSettings()
        {
            // Last name is passed before first name here. The language is taken by position from
            // ViewModel.Current.Languages, the same list the spinner adapter was built from, so
            // spinner position 2 maps to Languages[2].
            var resultUser = await ViewModel.Current.TryUpdateUserSetting(lastName.Text, firstName.Text, address.Text, phoneNumber.Text, faxNumber.Text, zipCode.Text, selectedProjectGuid, defaultToReimburseValue.Checked, autoCropSetting.Checked, ViewModel.Current.Languages[language.SelectedItemPosition], Activity);
            // Only a failure is reported here, using the title and message from the view model's
            // result; a success shows nothing from this method.
            if (!resultUser.IsSuccess)
            {
                AlertDialog.Builder alert = ThemeExtensions.CreateAlertDialog(Activity).SetTitle(resultUser.Title).SetMessage(resultUser.Message);
                alert.SetNeutralButton(ViewModel.Current.Localization.GetLocalizedString("choice.ok"), (a, b) =>
                 {
                     alert.Dispose();
                 });
                alert.ShowSafe(Activity);
            }
        }

        /// <summary>
        /// Maps a provider to the fixed label shown in the authentication row; an unlisted provider
        /// yields null, which leaves that row's text empty.
        /// </summary>
        public string GetAuthenticationMethod(SocialSSoProviderType provider)
        {
            switch (provider)
            {
                case SocialSSoProviderType.APPLE:
                    return "Apple Sign-in";
                case SocialSSoProviderType.GOOGLE:
                    return "Google Sign-in";
                case SocialSSoProviderType.LINKEDIN:
                    return "LinkedIn Sign-in";
                default:
                    return null;
            }
        }

        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            // rootView is null until OnCreateView runs, and the null check skips re-theming in
            // that case.
            this.rootView?.SetFontAndApplyTheme(this.Context);
            // SrcIn keeps the icon's shape and alpha but replaces its color with white.
            imageViewCurrentUser.SetColorFilter(BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(Color.White, BlendModeCompat.SrcIn));
        }
    }
}
