/*
 * Builds and runs the Android screen for creating or editing an invoice, using a large set of view
 * fields that are looked up and filled once the layout is inflated. OnCreate first lets the base
 * class start up and processes any card transaction notification, then inflates the layout,
 * initialises widgets, reads an optional mission from the intent, localises texts and applies the
 * theme. When that notification step reports that the camera was opened, the form is then filled
 * from the current item. Currency conversions go through ConvertCurrencyAndDisplay, which holds a
 * semaphore while it works, and canSaveInvoice is false while that semaphore or the rule
 * notification semaphore is held.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.quadevo.bratera;
using com.quadevo.bratera.CustomWidget;
using com.quadevo.bratera.Enums;
using com.quadeVo.FormulaireAjout;
using Bratera.Mobile;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Exception = System.Exception;
using Bratera.Service.Common;

namespace com.quadeVo
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {
        private TextView LblTotalValue { get; set; }
        private VATMobileHelper vatMobileHelper;
        private AutoFillMobileHelpers autoFillMerchantFieldsBasedOnVat;
        private TextView LblTTCAugmentedWarning { get; set; }
        private TextView LblLodging { get; set; }
        /// <summary>
        /// Two fields are declared on this one line; both paths start as String.Empty.
        /// </summary>
        private string filePdfPath = String.Empty;string tempImagePath = String.Empty;
        private EditText pickDate;
        private TextView currencyLabel, userCurrencyLabel, totalValueCurrencyLabel, totalToReimburseCurrencyLabel, convertedTotalToReimburseCurrencyLabel, advanceCurrencyLabel, deductedValueFromAdvanceLabel;

        private const int DATEDIALOGID = 0;
        private EditText editTextNote, editTextInvoiceValue, editTextConversion, editTextConversionRate,
            editTextMerchantCity, editTextMerchantZipCode, editTextMerchantVatNumber,
            editTextMerchantAddress, editTextMerchantName, editTextVatRate, editTextVatValue, editTextVatFreeAmount, editTextTips,
            editTextValueToReimburse, editTextConvertedValueToReimburse;

        private RadioGroup radioGroupToReimburse, radioGroupIsCredit;
        private RadioButton toReimburseYes, toReimburseNo;

        private Button editTextCountry;

        private RadioButton isCreditNo, isCreditYes;
        
        private RelativeLayout viewToRiemburse, viewIsCredit;
        private ImageView relativeLayoutPhoto;

        private ImageButton addSubValueButton, addCoworkerButton;
        /// <summary>
        /// Four slots, each null until a button is assigned to it.
        /// </summary>
        private ImageButton[] btnsHide = new ImageButton[4];
        private TextView detailsButton, hideDetailsButton, txtNbUser, txtVatRate,
            lblValueToReimburse, txtLodging, showVatFreeAmount, hideVATFreeAmount, lblVatFreeAmount, lblValue, lblConvertedValueToReimburse, lblAlert, txtNbTransaction,
            enableEditTotalToreimburse, disableEditTotalToreimburse;

        private Spinner spinnerPaymentInstrument, spinnerMission, spinnerRate, spinnerCategory, spinnerIsReceipt;
        private ImageView imageViewInvoice, imageViewPhotoSignature;
        private bool addedNewPhoto, paymentOcrContext, deletedPhoto, exceptionAsked;
        private string addedPhotoFileType;
        private Guid? missionId, ocrCustomFieldId;
        private String ocrCustomFieldValue;
        private Mission mission;
        private RulesResult currentRulesResult;
        private decimal currentRuleBudget;
        private ViewGroup rootLayout;
        private RelativeLayout viewImage;

        private TableRow viewTva, viewValue;
        private LinearLayout detailsElements, viewMerchantName, viewDescription, viewConversionRate, showHideVatFreeAmount, vatFreeAmountLayout, vatFreeAmountContainer,
            vatLayout, viewName, categoryLayout, isReceiptLayout, viewCity, viewAddress, viewZipCode, viewMerchantVatNumber, viewCoworkers, viewDate, viewPaymentInstrument, viewCountry, rateLayout,
            viewTransactions, viewTips, perdiemDetailsLayout, viewProject, viewMission, viewShowTag, socialReasonView, viewLodging;
        private LinearLayout invoiceContent;

        /// <summary>
        /// Static, so one value is shared by every instance of this activity; OnCreate overwrites
        /// it with the display height in pixels.
        /// </summary>
        private static int screenHeight;
        public List<ExtendedMission> EditableMissions;

        private bool doNotShowOcrAlertDialog;

        private ICurrenciesHandler currenciesHandler;
        private TableRow viewTotalValue, viewConversion, layoutValueToReimburse, viewConvertedValueToReimburse, viewDeductedValue;

        private Currency selectedCurrencyValue=null;

        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            // The null-conditional call makes this a no-op if theming runs before OnCreate has set
            // rootLayout.
            rootLayout?.SetFontAndApplyTheme(this);
        }

        /// <summary>
        /// The getter returns null whenever item is not an Invoice; the setter discards whatever is
        /// assigned.
        /// </summary>
        public override Invoice InvoiceToAttachPictureTo
        {
            get => item as Invoice;
            set { }
        }

        /// <summary>
        /// Both semaphores are created with a count of 100, so a count of exactly 100 means no
        /// WaitAsync is currently holding a slot. While one ConvertCurrencyAndDisplay call is
        /// running, valueConversionSemaphore.CurrentCount is 99 and this returns false.
        /// </summary>
        private bool canSaveInvoice => showHideRuleNotificationSemaphore.CurrentCount == 100 && valueConversionSemaphore.CurrentCount == 100;

        /// <summary>
        /// A null SelectedCountry passes a null code to LocaliseVATViews.
        /// </summary>
        public void LocalizeVATFields() => ((ViewGroup) FindViewById(Resource.Id.ScrollUnitTax))
            .LocaliseVATViews(context.SelectedCountry?.Code);

        private ExpandableTextView readOnlyIndicator;
        private TextView hasGuestsIndicator;
        private List<Guest> selectedGuests;
        private List<Transaction> selectedTransactions;
        private List<TableRow> tvaComponentsViews = new List<TableRow>();
        private List<EditText> listTextFieldVatValues = new List<EditText>();
        private List<EditText> listTextFieldVatRate = new List<EditText>();
        private List<ImageButton> listBtnDeleteRatView = new List<ImageButton>();
        private List<EditText> listTextFieldToUpdate = new List<EditText>();
        private string invoiceValueInCompanyCurrency;
        private string invoiceValueInUserLocalCurrency;
        private bool shouldComputeConversionRate = false;


        /// <summary>
        /// A count of 100 lets up to 100 holders in at once without blocking, so these semaphores
        /// track work in progress rather than forcing one caller at a time.
        /// </summary>
        private readonly SemaphoreSlim showHideRuleNotificationSemaphore = new SemaphoreSlim(100);
        private readonly SemaphoreSlim valueConversionSemaphore = new SemaphoreSlim(100);

        private bool watchingModel;
        private PhotoSource? photoSource;
        private PerDiemExpenses perDiemExpenses;

        private ImageView countryHelp;

        private bool isExchangeRateDifferentFromDefault;
        private System.Tuple<bool?,string,string> lastTransactionsTuple;
        private decimal? initialExchangeRate;
        private Invoice creditInvoice;
        private bool exceptionRequestAutoAsked;
        private bool isShownPaymentInstrument;
        private bool valueToReimburseFieldEnabled;
        private Guid? oldPaymentInstrumentId;
        private string valueToReimburseToSave;
        private Currency SelectedCurrency;
        private ITextBoxTextClicked projectTextClicked;
        private EventHandler photoSignatureClick;

        /// <summary>
        /// Passes the title resource key to the base class and sets the inherited
        /// shouldResetProject flag to false.
        /// </summary>
        public AddInvoiceActivity() : base("invoice.form.title")
        {
            shouldResetProject = false;
        }

        /// <summary>
        /// Takes a slot on valueConversionSemaphore for the whole conversion, which makes
        /// canSaveInvoice false until it ends.
        /// </summary>
        private async Task ConvertCurrencyAndDisplay(bool isDateChanging = false)
        {
            await this.valueConversionSemaphore.WaitAsync();
            try
            {
                await this.DoConvertCurrencyAndDisplay(isDateChanging);
            }
            catch(Exception ex)
            {
                // Thread interruption and abort are only traced and swallowed; every other
                // exception goes back to the awaiting caller.
                if(ex is System.Threading.ThreadInterruptedException || ex is System.Threading.ThreadAbortException)
                {
                    Logger.Trace("ConvertCurrencyAndDisplay thread aborted", null, true, "ConvertCurrencyAndDisplay");
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Released in finally so the count returns to 100 even when the conversion throws;
                // otherwise canSaveInvoice would stay false.
                this.valueConversionSemaphore.Release();
            }
        }

        /// <summary>
        /// async void, so an exception thrown after an await cannot be caught by the caller of
        /// OnCreate.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The base class has flagged that the application must restart, so nothing on this
            // screen is built.
            if (shouldRestartApplication) return;

            // Runs before the layout is inflated because its result decides whether the screen is
            // built at all.
            CardTransactionNotificationProcessingState cardTransactionNotifProcessingRes =
                HandleCardTransactionNotification();

            if (cardTransactionNotifProcessingRes == CardTransactionNotificationProcessingState.InvoiceNotFound)
            {
                // No invoice matched the notification: attached files are cleaned up and the
                // activity leaves before SetContentView, so no view is ever looked up.
                CleanUpAttachedFilesQueueIfNeededAndGoBack();
                return;
            }

            EditableMissions = ViewModel.Current.GetEditableMissions();

            SetContentView(Resource.Layout.addinvoice);

            currenciesHandler = ViewModel.Current.TryGetCurrenciesHandler();

            InitializeWidget();
            UpdateDateTimeDisplay();
            // Called with null sender and arguments, as an event handler would be, to set the
            // reimburse layout to its starting state.
            EnableOrDisableTotalToReimburseLayout(null, null);
            // The first child of the Android content frame is the root of the inflated addinvoice
            // layout; localisation and theming below start from it.
            rootLayout = (ViewGroup)((ViewGroup)FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            screenHeight = Resources.DisplayMetrics.HeightPixels;

            if (Intent.HasExtra("MISSION_ID"))
            {
                // new Guid throws FormatException if the extra is not a GUID string; if no
                // extended mission has that id, mission stays null.
                missionId = new Guid(Intent.GetStringExtra("MISSION_ID"));
                mission = ViewModel.Current.ExtendedMissions.FirstOrDefault(m => m.Id == missionId);
            }

            // These steps come after SetContentView and InitializeWidget because they look up and
            // change views that only exist once the layout is inflated.
            LocalizeVATFields();

            rootLayout.LocalizeEditTextsHint();
            rootLayout.LocalizeTextViews();
            rootLayout.SetFontAndApplyTheme(this);

            ShowMoreDetailFromInvoiceState();

            // The form is filled only in the camera-opened case, and the fill is awaited so it
            // finishes before OnCreate returns control to its own continuation.
            if (cardTransactionNotifProcessingRes == CardTransactionNotificationProcessingState.CameraOpened)
            {
               await  GetItemAndFillForm((Invoice)item);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var invoice = item as Invoice;
            // The menu appears only for an Invoice whose extended data is not of subscription use
            // type; because of short-circuiting, the base menu is built only when both checks
            // pass.
            return invoice != null && !invoice.ExtendedInvoice.IsSubscriptionUseType() && base.OnCreateOptionsMenu(menu);
        }

        private void PrepareMainLayout()
        {
            // Positions configured for this form type; each call below can place one field
            // according to them.
            var formPositions = ViewModel.Current.GetFormPositions(FormTypeEnum.NFPhoneFormAddInvoice);

            // Fields go just after the formContent view: if it sits at index 3 the insert position
            // is 4, and if IndexOfChild gives null the -1 fallback makes it 0, the top of the main
            // layout.
            var insertPosition = (context.UIContext.MainLayout.IndexOfChild(new AndroidView(this.FindViewById(Resource.Id.formContent))) ?? -1) + 1;

            // Each call pairs the field's default position, read from an integer resource, with
            // its InvoiceFieldEnum value, using the same insert position for all eighteen fields.
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_invoice_type), InvoiceFieldEnum.InvoiceType);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_payment_instrument), InvoiceFieldEnum.PaymentInstrument);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_expenses_type), InvoiceFieldEnum.Category);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_picture), InvoiceFieldEnum.Photo);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_country), InvoiceFieldEnum.Country);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_merchant_name), InvoiceFieldEnum.MerchantName);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_merchant_address), InvoiceFieldEnum.MerchantAddress);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_merchant_city), InvoiceFieldEnum.MerchantCity);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_merchant_zip_code), InvoiceFieldEnum.MerchantZipCode);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_merchant_vat_number), InvoiceFieldEnum.MerchantVatNumber);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_value_to_reimburse), InvoiceFieldEnum.ValueToReimburse);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_for_info_only), InvoiceFieldEnum.ForInformationOnly);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_is_credit), InvoiceFieldEnum.IsCredit);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_value_vat), InvoiceFieldEnum.Value);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_tax_rate), InvoiceFieldEnum.TaxRate);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_conversion_rate), InvoiceFieldEnum.ConversionRate);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_converted_value), InvoiceFieldEnum.ConvertedValue);
            SortAndInsertFieldAtPositionIfNeeded(formPositions, insertPosition, Resources.GetInteger(Resource.Integer.position_note), InvoiceFieldEnum.Note);
        }
    }
}
