/*
 * Holds shared string keys for intent extras and bundles, action and shortcut identifiers, request
 * and menu-item codes, and a few UI and scan values. The camera activity passes extras under
 * literal strings equal to several of these values, such as ImagePath, FastScanType,
 * KeyMultipageInvoiceId and PickedFileUrl, so a value here and the matching literal there must
 * change together. Most members are const, so their values are copied into callers at compile
 * time. The static fields are read at run time instead.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;

namespace com.quadeVo
{
    /// <summary>
    /// Intent and Bundle extras are looked up by exact, case-sensitive key text. Renaming a member
    /// is harmless, but editing its value breaks any sender or reader that still uses the old text.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Names and values do not always agree. For example, MissionIdKeyName holds "MISSION_ID"
        /// and BudgetIdKeyName holds "VirtualCardId", so writers and readers must agree on the
        /// value rather than the name.
        /// </summary>
        public const string GuidKeyName = "Guid";
        /// <summary>
        /// This holds the same text as ApplicationName, but the two are separate constants, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const string TempPhotoDirName = "Bratera";
        public const string MissionIdKeyName = "MISSION_ID";
        public const string BudgetIdKeyName = "VirtualCardId";
        public const string AddBudgetSourceKeyName = "AddBudgetSource";
        public const string KeySwipedInvoiceId = "SwipedInvoiceId";

        /// <summary>
        /// These are dotted keys in the same style as the strings the camera activity passes to
        /// GetLocalizedString. KeyActionCamera sits under an accessibility prefix, unlike the
        /// others in this group.
        /// </summary>
        public const string KeyActionAdd = "appBar.list.add";
        public const string KeyActionEmailOcr = "appBar.list.email";
        public const string KeyActionPerdiem = "appBar.list.addPerdiem";
        public const string KeyActionListVehicle = "appBar.list.vehicleList";
        public const string KeyActionCamera = "accessibility.invoice.list.camera";
        public const string KeyActionMenu = "appBar.list.Menu";
        public const string KeyActionSearch = "appBar.list.find";
        public const string KeyActionWeb = "appBar.list.web";
        public const string KeyActionSocialNetwork = "dashboard.socialNetwork.title";

        public const string KeyExpirationDate = "ExpirationDate";
        public const string KeyInvoiceName = "InvoiceName";

        public const string KeyImagePath = "ImagePath";
        public const string KeyTemp = "temp";
        public const string KeyAttachedFilePath = "AttachedFilePath";

        public const string KeyScale = "Scale";

        public const string ApplicationName = "Bratera";

        /// <summary>
        /// The host the app's https links are declared for (AndroidManifest.xml intent filter).
        /// </summary>
        public const string ElrivioAppLinksHost = "https://app.company.example";

        public const string KeyVehicleId = "VehicleId";
        public const string KeyDateInvoice = "DateInvoice";
        public const string KeyCategoryId = "CategoryId";
        public const string KeyCompanyAutoCompleteId = "CompanyAutoCompleteId";
        public const string KeyDateMileageFrom = "DateMileageFrom";
        public const string KeyDateMileageTo = "DateMileageTo";
        public const string KeySelectedCustomFieldValues = "SelectedCustomFieldValues";
        public const string KeyInvoicePhotoSource = "InvoicePhotoSource";
        public const string KeyAttachedFileSource = "AttachedFileSource";

        public const string KeySignatureInfos = "KeySignatureInfos";

        public const string KeyInvoiceId = "KeyInvoiceId";
        public const string KeyMultipageInvoiceId = "KeyMultipageInvoiceId";
        public const string KeyIsNewItem = "KeyIsNewItem";

        public const string KeyRedirectionPath = "RedirectionPath";
        public const string KeyPageTitle = "PageTitle";
        public const string KeHtmlSource = "HtmlSource";

        public const string KeyPerdiemExpenses = "KeyPerdiemExpenses";
        public const string KeyPerdiemValue = "KeyPerdiemValue";
        public const string KeyInvoicesToPrepare = "KeyInvoicesToPrepare";
        public const string KeySelectedTabIndex = "KeySelectedTabIndex";
        public const string KeyCameraWithoutTabView = "CameraWithoutTabView";
        public const string KeyCanUseOcrAgain = "CanUseOCRAgain";
        public const string KeyIsAnAttachedFile = "IsAnAttachedFile";
        public const string KeyFastScanType = "FastScanType";
        public const string KeyIsLegallyArchived = "IsLegallyArchived";
        public const string KeyCreditInvoice = "CreditInvoice";
        public const string KeyCreditExtendedInvoice = "CreditExtendedInvoice";
        public const string KeyMileageMobileHelperValues = "MileageMobileHelperValues";
        public const string KeyIsReadOnly = "IsReadOnly";
        public const string KeyCurrency = "Currency";
        public const string KeyUserTokenFromDeeplink = "UserTokenFromDeeplink";

        /// <summary>
        /// The camera activity writes the PickedFileUrl and FileName values as literals on the PDF
        /// viewer intent, and it reads the ShouldAddOrAttachFile value back from that viewer's
        /// result.
        /// </summary>
        public const string ShouldForceDisplayLoadingScreen = "ShouldForceDisplayLoadingScreen";
        public const string PickedFileUrl = "PickedFileUrl";
        public const string FileName = "FileName";
        /// <summary>
        /// The value ends in PDFFile although the name does not. The camera activity reads the
        /// extra by this exact value and treats a missing extra as false, so only an explicit true
        /// finishes it.
        /// </summary>
        public const string ShouldAddOrAttachFile = "ShouldAddOrAttachPDFFile";

        public const string MissionOrderIdKey = "MissionOrderId";

        public const string KeyIsEmployeeContext = "IsEmployeeContext";
        public const string KeyIsShared = "IsShared";
        public const string KeyElementsMultiOperationsResult = "KeyElementsMultiOperationsResult";
        /// <summary>
        /// The name says FromKilledApp, but the stored value ends in SyncApplication, and any
        /// comparison against this key sees only the value.
        /// </summary>
        public const string NotificationNaviagtionFromKilledApp = "NotificationNaviagtionSyncApplication";
        public const string NotificationNaviagtionInvoiceFromCardTransaction = "NotificationNaviagtionInvoiceFromCardTransaction";

        public const string KeyIsFromNotificationEvent = "KeyIsFromNotificationEvent";
        public const string OnCreateOptionsMenuKey = "OnCreateOptionsMenu";
        /// <summary>
        /// ParseColor runs once, when the type is first initialised. An unparsable string here
        /// would make the first use of any Constants member throw a TypeInitializationException.
        /// </summary>
        public static readonly Color ManuallyCreatedInvoiceTtcAlertColor = Color.ParseColor("#00BFFF");

        /// <summary>
        /// This is kept as a hex string rather than a Color, so each use has to parse it itself.
        /// </summary>
        public const string ValidationMissionTextColor = "#5f686f";
        public const string GooglePlaySearchUrl = "https://play.google.com/store/search?q=";
        /// <summary>
        /// These are content URI prefixes for the downloads provider. The value "external" matches
        /// the media store's external volume name.
        /// </summary>
        public const string AndroidFilePathMyDownloads = "content://downloads/my_downloads";
        public const string AndroidFilePathAllDownloads = "content://downloads/all_downloads";
        public const string AndroidFilePathPublicDownload = "content://downloads/public_downloads";
        public const string ExternalContentUri = "external";

        /// <summary>
        /// Permission request codes (1-4) and activity request codes share values, e.g.
        /// MultiplePermission and CameraRequestCode are both 1; they are told apart by which
        /// callback receives them.
        /// </summary>
        public const int MultiplePermission = 1;
        public const int StoragePermission = 2;
        public const int CameraPermission = 3;
        public const int CameraStoragePermission = 4;
        public const int UserExperienceWithoutRequestCode = 0;
        public const int CameraRequestCode = 1;
        /// <summary>
        /// The camera activity starts its file chooser with PickFileRequestCode (2) and the cropper
        /// with CropImgRequestCode (3). Its OnActivityResult branches on these two codes and
        /// AddOrAttachPDFFileRequestCode (113), so those three must stay distinct.
        /// </summary>
        public const int PickFileRequestCode = 2;
        public const int CropImgRequestCode = 3;
        public const int UserExperienceRequestCode = 4;
        public const int ExportFormatRequestCode = 5;
        public const int CoworkerRequestCode = 6;
        /// <summary>
        /// ProjectsRequestCode and CameraAttachedFileRequestCode are both 7, so one
        /// onActivityResult handling both cannot tell them apart.
        /// </summary>
        public const int ProjectsRequestCode = 7;
        public const int PerdiemRequestCode = 155;
        public const int CameraAttachedFileRequestCode = 7;
        public const int RightRotateRect = 90;
        public const int vehicleRequestCode = 100;
        public const int AddOrAttachPDFFileRequestCode = 113;
        public const int PerdiemWebViewRequestCode = 114;
        /// <summary>
        /// Unlike the const members, this is a mutable static double. Any code may reassign it, and
        /// every later reader sees the new value. HeightToAdd works the same way.
        /// </summary>
        public static double MileageStepHeightDp = 120;
        /// <summary>
        /// These are ten distinct ids, 0 through 9, so a handler that switches on the selected
        /// item's id maps each one to exactly one action.
        /// </summary>
        public const int itemIdAdd = 0;
        public const int itemIdDelete = 1;
        public const int itemIdValidateOrSubmit = 2;
        public const int itemIdExport = 3;
        public const int itemIdClose = 4;
        public const int itemIdActive = 5;
        public const int itemIdDisable = 6;
        public const int itemIdDuplicate = 7;
        public const int itemIdCredit = 8;
        public const int itemIdDissociate = 9;

        public const int NoActionBarElevation = 0;

        /// <summary>
        /// FastScan Android shortcut.
        /// </summary>
        public const string ShortcutFastScan = "com.quadevo.quadevo.fastscan";

        /// <summary>
        /// AddInvoice Android shortcut.
        /// </summary>
        public const string ShortcutAddInvoice = "com.quadevo.quadevo.addinvoice";

        /// <summary>
        /// AddMileage Android shortcut.
        /// </summary>
        public const string ShortcutAddMileage = "com.quadevo.quadevo.addmileage";

        /// <summary>
        /// Invoices Android shortcut.
        /// </summary>
        public const string ShortcutInvoices = "com.quadevo.quadevo.invoices";

        public const int compensationHelpTranslationX = 8;

        public static double HeightToAdd = 40;

        /// <summary>
        /// This is a notification channel id. On Android 8 and later, a notification posted to a
        /// channel id that was never created is not shown.
        /// </summary>
        public const string NotificationChannel = "bratera_notifications";

        /// <summary>
        /// This is a file name, so the font is found only if the casing and extension match the
        /// actual file.
        /// </summary>
        public const string AndroidFontName = "Font_SofiaPro_Regular.ttf";

        /// <summary>
        /// Alpha values on the 0-255 scale; 122 is about 48% opacity.
        /// </summary>
        public static readonly int MediumAlpha = 122;
        public static readonly int FullAlpha = 255;

        #region Scan

        /// <summary>
        /// Milliseconds, so 2000 is 2 seconds.
        /// </summary>
        public const int CameraAutoFocusTimeout = 2000;

        public const string PaymentTag = "payment";

        public const string screen = "screen";

        /// <summary>
        /// Because these two keys are private, outside code sees them only as entries of the list
        /// below. The list is static readonly, which fixes the reference but not its contents.
        /// </summary>
        private const string TotalTTCValue = "TotalTTC_Value";

        private const string DateValue = "Date_Value";

        /// <summary>
        /// Holds the two private keys above.
        /// </summary>
        public static readonly List<string> boundingBoxToBeHighlighted =
            new List<String> { TotalTTCValue, DateValue };

        #endregion
    }
}
