/*
 * A Xamarin.Forms page that lists, adds, previews and deletes the files attached to one object,
 * identified by a Guid and a type string. The constructor picks an attached-files manager from the
 * type string, works out the read-only rule, wires up the controls and starts the first load.
 * GetAttachedFilesList is the central refresh. It rebuilds the attachedFiles list from the local
 * queue for new items or from the server for saved ones, then updates the list view, the count
 * label and the add button, and reports the count back to the manager. Adding and deleting go
 * through the manager and then call that refresh, and the tap handlers find the file by reading a
 * Guid string from the tap parameter. When the page disappears it broadcasts "AttachedFileUpdate"
 * through MessagingCenter.
 */
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms.Views;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Bratera.Service.Common;
    using NoteDeFraisPortable.Archiving;
    using NoteDeFraisPortable.WebService;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachedFilesPage : ContentPage
    {
        #region Constructor

        /// <summary>
        /// The parent activity, defined on Android only
        /// </summary>
        private readonly object parentActivity;

        /// <summary>
        /// When true, files are read with GetAttachedFilesFromQueueAndSetCount instead of the
        /// server call, and the flag is passed to each manager add, get and delete call.
        /// </summary>
        private bool ObjectIsNewItem;
        /// <summary>
        /// Hides the add button and the limit label, and is handed to every FileWithImage built for
        /// the list.
        /// </summary>
        private bool ObjectIsReadOnly;
        /// <summary>
        /// Rebuilt as a new list on every GetAttachedFilesList call and null until the first call
        /// runs. It feeds the list view, the empty-label handler and the lookups by Id.
        /// </summary>
        private List<FileWithImage> attachedFiles;
        /// <summary>
        /// Chosen once from the object type string. It is null for type strings that
        /// GetAttachedFilesManager does not handle.
        /// </summary>
        private IAttachedFilesManager attachedFilesManager;
        private IProgressDialog addingAttachedFileLoadingDialog;

        public Guid ObjectId { get; set; }

        public string ObjectTypeStr { get; set; }


        /// <summary>
        /// parentActivity is only passed through, to OpenFileWithChooser and to the signature-info
        /// navigation.
        /// </summary>
        public AttachedFilesPage(Guid objectId, string objectType, bool objectIsReadOnly, bool objectIsNewItem, object parentActivity = null)
        {
            // Sends an analytics event that carries the constructor arguments as string
            // properties.
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(AttachedFilesPage), new Dictionary<string, string>
            {
                {"ObjectId", objectId.ToString()},
                {"objectType", objectType},
                {"objectIsReadOnly", objectIsReadOnly.ToString()},
                {"objectIsNewItem", objectIsNewItem.ToString()}
            });

            // For an unhandled type, GetAttachedFilesManager reports an exception, navigates back
            // and returns null, and construction still continues.
            this.attachedFilesManager = GetAttachedFilesManager(objectType);

            this.parentActivity = parentActivity;

            // Must run before any named control from the XAML, such as btnAddNewAttachedFile or
            // filesListView, is touched below.
            this.InitializeComponent();

            this.ObjectTypeStr = objectType;
            this.ObjectId = objectId;

            // The type is matched case-insensitively against the full vehicle model name, the same
            // string GetAttachedFilesManager maps to the Vehicle manager.
            var isVehicle = "NoteDeFraisPortable.Model.ExtendedVehicle".Equals(this.ObjectTypeStr, StringComparison.OrdinalIgnoreCase);
            // Vehicles ignore the caller's read-only flag and become read-only only when the
            // company settings block adding personal vehicles. For example, objectIsReadOnly=true
            // for a vehicle with no block gives false, so files can be added. Other types keep
            // objectIsReadOnly unchanged.
            this.ObjectIsReadOnly = (objectIsReadOnly && !isVehicle) || (SettingsHelpers.ShouldBlockAddPersonalVehicles(ViewModel.Current.User.CompanyConfigurationSettings) && isVehicle);
            this.ObjectIsNewItem = objectIsNewItem;

            this.btnAddNewAttachedFile.Text = ViewModel.Current.Localization.GetLocalizedString("attached.button.title");
            this.lblAttachedFilesLimit.Text = ViewModel.Current.Localization.GetLocalizedString("list.attachedFile.maxFiles");

            this.Content.BackgroundColor = Color.White;

            // Clears the selection right away so a row never stays highlighted. Taps are handled
            // through the gesture handlers RemoveClicked, PreviewClicked and
            // NavigateToSignatureInfoPage.
            this.filesListView.ItemSelected += (sender, e) =>
            {
                //deselect item
                (sender as ListView).SelectedItem = null;
            };

            this.lblEmptyFilesList.Text = ViewModel.Current.Localization.GetLocalizedString(isVehicle ? "list.attachedFile.vehicle.empty" : "list.attachedFile.empty");
            // Switches between the empty label and the list each time ItemsSource is assigned. It
            // tests attachedFiles rather than ItemsSource, so attachedFiles has to be filled
            // before ItemsSource is set.
            this.filesListView.PropertyChanged += (sender, e) =>
            {
                if (nameof(this.filesListView.ItemsSource).Equals(e.PropertyName, StringComparison.OrdinalIgnoreCase))
                {
                    var collectionEmpty = this.attachedFiles.IsNullOrEmpty();
                    this.lblEmptyFilesList.IsVisible = collectionEmpty;
                    this.filesListView.IsVisible = !collectionEmpty;
                }
            };

            this.lblAttachedFile.Text = ViewModel.Current.Localization.GetLocalizedString("list.attached.file");

            // The setter value comes from the page's IsVisible at construction time. Vehicles get
            // the negated value, so elements styled with imageVisibility show for other types and
            // hide for vehicles while the page is visible.
            var resourceVisibilityStyle = this.FindByName<Style>("imageVisibility");
            if ("NoteDeFraisPortable.Model.ExtendedVehicle".Equals(this.ObjectTypeStr, StringComparison.OrdinalIgnoreCase))
            {
                resourceVisibilityStyle.Setters.Add(new Setter { Property = IsVisibleProperty, Value = !this.IsVisible });
            }
            else
            {
                resourceVisibilityStyle.Setters.Add(new Setter { Property = IsVisibleProperty, Value = this.IsVisible });
            }

            // iOS collapses the top bar row. Android shows a 50-unit bar whose back arrow calls
            // GoBack. Any other platform hides the add button and the limit label here.
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.rowTopBar.Height = 0;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                this.header.BackgroundColor = Constants.PrimaryColor;
                this.rowTopBar.Height = 50;

                var navigationArrowClickGesture = new TapGestureRecognizer();
                this.returnHomeButton.GestureRecognizers.Add(navigationArrowClickGesture);
                navigationArrowClickGesture.Tapped += (s, e) => { ViewModel.NavigationService.GoBack(); };
            }
            else
            {
                this.btnAddNewAttachedFile.IsVisible = false;
                this.lblAttachedFilesLimit.IsVisible = false;
            }

            //Pre-asses if user is allowed to add attached file
            this.btnAddNewAttachedFile.IsVisible = !this.ObjectIsReadOnly;
            // Runs after the platform branch, so on every platform these two visibilities end up
            // set from ObjectIsReadOnly alone.
            this.lblAttachedFilesLimit.IsVisible = !this.ObjectIsReadOnly;

            // The first load is queued on the main thread and not awaited, so the page can appear
            // before the list is filled.
            Device.InvokeOnMainThreadAsync(async () => { await this.GetAttachedFilesList(); });
        }

        #endregion



        #region Attaching File

        /// <summary>
        /// A static entry point for code that has obtained a file and only knows the current page.
        /// It acts only when that page is an AttachedFilesPage, and it passes size 0,
        /// PhotoSource.File and no encryption.
        /// </summary>
        public static async Task DoAttachFile(string fileName, Stream stream, Page page = null)
        {
            if (page is AttachedFilesPage)
            {
                var attachPage = page as AttachedFilesPage;
                if (attachPage != null)
                {
                    await attachPage.AddAttachedFiles(stream, null, fileName, 0, PhotoSource.File, false);
                }
            }
        }

        /// <summary>
        /// Only matters when NoFileShareFromWebToMobile is on. For saved items the server is asked
        /// with false as the last argument, and the returned count is shown only when the result
        /// code is NotAllowedToDisplayMobileAttachFiles; otherwise 0 is shown. For new items the
        /// label is made visible but its text is left unchanged.
        /// </summary>
        public async Task GetAttachedFilesCountWhenNoFileShareFromWebToMoile()
        {
            if (ViewModel.Current.NoFileShareFromWebToMobile())
            {
                this.lblFilesAttachedCount.IsVisible = true;

                if (!this.attachedFilesManager.IsNewItem(this.ObjectId))
                {
                    var result = await ViewModel.Current.GetAttachedFiles(this.ObjectId, this.ObjectTypeStr, false);

                    if (result != null &&
                        result.ResultCode == ResultCodeEnum.NotAllowedToDisplayMobileAttachFiles)
                    {
                        this.lblFilesAttachedCount.Text = ViewModel.Current.Localization.GetLocalizedString("attachedFile.count", result.AttachedFilesCount);
                    }
                    else
                    {
                        this.lblFilesAttachedCount.Text = ViewModel.Current.Localization.GetLocalizedString("attachedFile.count", 0);
                    }
                }         
            }
            else
            {
                this.lblFilesAttachedCount.IsVisible = false;
            }
        }
        
        /// <summary>
        /// Always starts from an empty list, so the new list replaces any earlier content rather
        /// than adding to it.
        /// </summary>
        public async Task GetAttachedFilesList()
        {
            this.attachedFiles = new List<FileWithImage>();

            //if object is new consult Queue
            if (this.ObjectIsNewItem)
            {
                // Each entry's key supplies the file name and LocalFileId, and its value is passed
                // straight to FileWithImage.
                var stackDic = await this.attachedFilesManager.GetAttachedFilesFromQueueAndSetCount(this.ObjectId);
                if (!stackDic.IsNullOrEmpty())
                {
                    foreach (var file in stackDic)
                    {
                        this.attachedFiles.Add(new FileWithImage(file.Key.FileName, file.Value, file.Key.LocalFileId, this.ObjectIsReadOnly));

                        // The add button is disabled once the list reaches 10 files. Only
                        // DeleteFile turns it back on. For example, loading a tenth queued file
                        // disables it.
                        if (this.attachedFiles.Count >= 10)
                        {
                            this.btnAddNewAttachedFile.IsEnabled = false;
                        }
                    }

                    if (this.attachedFiles.Count > 0)
                    {
                        if (ViewModel.Current.NoFileShareFromWebToMobile())
                        {
                            this.lblFilesAttachedCount.IsVisible = true;
                            this.lblFilesAttachedCount.Text = ViewModel.Current.Localization.GetLocalizedString("attachedFile.count", this.attachedFiles.Count);
                        }
                        else
                        {
                            this.lblFilesAttachedCount.IsVisible = false;
                        }

                        // Setting null first makes the list view rebind. Each assignment also
                        // fires the constructor's PropertyChanged handler, which shows or hides
                        // the empty label.
                        this.filesListView.ItemsSource = null;
                        this.filesListView.ItemsSource = this.attachedFiles;
                    }
                    else
                    {
                        this.lblFilesAttachedCount.IsVisible = true;
                        this.filesListView.ItemsSource = null;
                    }

                    // The manager records the local count. For new items that count is the number
                    // of queued files.
                    this.attachedFilesManager.SetAttachedFilesCount(this.attachedFiles.Count);
                }
                else
                {
                    // With an empty queue the list is cleared and the method returns without
                    // updating the manager's count.
                    this.lblFilesAttachedCount.IsVisible = true;
                    this.filesListView.ItemsSource = null;
                    return;
                }
            }
            else
            {
                // The third argument passes the no-share mode, so in that mode the server can
                // answer with a count and a NotAllowedToDisplayMobileAttachFiles code instead of
                // the files.
                var response = await ViewModel.Current.GetAttachedFiles(this.ObjectId, this.ObjectTypeStr, ViewModel.Current.NoFileShareFromWebToMobile());

                // That result code counts as a usable answer. A null response or any other failure
                // sends the user back with the offline message below.
                if (response != null && (response.IsSuccess || response.IsPartialSuccess || response.ResultCode == ResultCodeEnum.NotAllowedToDisplayMobileAttachFiles))
                {
                    if (response.ResultCode == ResultCodeEnum.NotAllowedToDisplayMobileAttachFiles)
                    {
                        this.lblFilesAttachedCount.Text = ViewModel.Current.Localization.GetLocalizedString("attachedFile.count", response.AttachedFilesCount);
                        // In the hidden-files mode, the empty-list label carries the hidden-files
                        // message, and the count is then fetched again by the helper below.
                        this.lblEmptyFilesList.Text = ViewModel.Current.Localization.GetLocalizedString("hiddenFiles.message");

                        await this.GetAttachedFilesCountWhenNoFileShareFromWebToMoile();
                    }
                    else
                    {
                        var attachedFilesCount = 0;

                        if (!response.AttachedFiles.IsNullOrEmpty())
                        {
                            foreach (var file in response.AttachedFiles)
                            {
                                //legal storage 
                                var signatureInfo = ViewModel.Current.GetSignatureInfoObjectFromSignatureInfoStr(file?.SignatureInfoStr);
                                // The legal storage icon is shown only when the file is non-null,
                                // its signature info qualifies, and the object is an invoice
                                // attached file. isLegallyArchived is evaluated only when the icon
                                // is shown and stays false otherwise.
                                bool isLegalStorageIconShown = file != null && ViewModel.Current.ShouldShowLegalStorageIconForInvoiceOrAttachedFile(signatureInfo)
                                                               && ViewModel.IsInvoiceAttachedFile(this.ObjectId, this.ObjectTypeStr);
                                bool isLegallyArchived = false;
                                if (isLegalStorageIconShown)
                                {
                                    isLegallyArchived = BrateraLegalStorageHelpers.InvoiceOrAttachedFileIsLegallyArchived(signatureInfo);
                                }

                                this.attachedFiles.Add(new FileWithImage(file,
                                    isLegalStorageIconShown,
                                    isLegallyArchived,
                                    this.ObjectIsReadOnly));



                                // The same 10-file limit that applies to queued files.
                                if (this.attachedFiles.Count >= 10)
                                {
                                    this.btnAddNewAttachedFile.IsEnabled = false;
                                }

                                // These steps run once per file inside the loop. A PartialSuccess
                                // code adds a footer with the hidden-files message, and any other
                                // code removes it. The count recorded here is replaced after the
                                // loop by the number of files actually in the list.
                                if (ViewModel.Current.NoFileShareFromWebToMobile())
                                {
                                    this.lblFilesAttachedCount.IsVisible = true;

                                    if (!this.attachedFilesManager.IsNewItem(this.ObjectId))
                                    {
                                        if (response != null && response.ResultCode == ResultCodeEnum.PartialSuccess)
                                        {
                                            string truncatedListViewMessage = ViewModel.Current.Localization.GetLocalizedString("hiddenFiles.message");
                                            this.filesListView.Footer = new TruncatedListViewFooter(truncatedListViewMessage);
                                        }
                                        else
                                        {
                                            this.filesListView.Footer = null;
                                        }

                                        this.attachedFilesManager.SetAttachedFilesCount(response?.AttachedFilesCount ?? 0);
                                    }
                                    else
                                    {
                                        this.lblFilesAttachedCount.IsVisible = false;
                                    }
                                }
                            }
                        }

                        // Set data
                        if (!this.attachedFiles.IsNullOrEmpty())
                        {
                            // attachedFilesCount stays 0 unless the list is non-empty, so an empty
                            // server answer reports 0 to the manager.
                            attachedFilesCount = this.attachedFiles.Count;
                            this.filesListView.ItemsSource = null;
                            this.filesListView.ItemsSource = this.attachedFiles;
                        }
                        else
                        {
                            this.filesListView.ItemsSource = null;
                        }
                        this.attachedFilesManager.SetAttachedFilesCount(attachedFilesCount);
                    }
                }
                else
                {
                    // Covers both a null response and a failed one.
                    CommonView.GoBackWhenNoInternetConnection(ViewModel.Current.Localization.GetLocalizedString("error"), ViewModel.Current.Localization.GetLocalizedString("attachedfile.add.offline.addAttachedFile"), this);
                }
            }
        }

        /// <summary>
        /// The encrypted stream is sent when it is non-null, otherwise the plain one. The loading
        /// dialog stays up until the reload finishes, and on success a toast is queued. A failed
        /// result closes the dialog without any message.
        /// </summary>
        public async Task AddAttachedFiles(Stream fileStream, Stream encryptedFileStream, string fileName, long size, PhotoSource? attachedFileSource, bool doEncrypt)
        {
            using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                var result = await this.attachedFilesManager.AddAttachedFile(this.ObjectId, encryptedFileStream ?? fileStream,
                    fileName, attachedFileSource, this.ObjectIsNewItem);

                if (result.IsSuccess)
                {
                    await this.GetAttachedFilesList();

                    ViewModel.Current.Device.QueueToastFormXamlPage(new ToastMessage(string.Empty, ViewModel.Current.Localization.GetLocalizedString("toast.attachedFile.add")), this, false);
                }
            }
        }
        
        /// <summary>
        /// Does nothing when the file is null or the no-share mode is on.
        /// </summary>
        public async Task DownloadFile(FileWithImage file)
        {
            if (file != null && !ViewModel.Current.NoFileShareFromWebToMobile())
            {
                BaseResponse result;
                // The loading dialog closes before the result is handled, so the chooser or the
                // alert appears after the spinner is gone.
                using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.downloading")))
                {
                    result = await this.attachedFilesManager.GetAttachedFile(this.ObjectId, this.ObjectTypeStr, file.Id, file.Name, this.ObjectIsNewItem);
                }

                if (result.IsSuccess)
                {
                    // Opens the downloaded file by its name with a chooser, using the parent
                    // activity that was given to the constructor.
                    ViewModel.Current.Device.OpenFileWithChooser(false, file.Name, this.parentActivity, true);
                }
                else
                {
                    UserDialogs.Instance.Alert(result.UserMessage);
                }
            }
        }

        /// <summary>
        /// The list is reloaded before the add button is re-enabled. result.UserMessage is shown
        /// whether the delete succeeds or fails, while the loading dialog is still open.
        /// </summary>
        public async Task DeleteFile(Guid fileId)
        {
            using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.deleting")))
            {
                var result = await this.attachedFilesManager.DeleteAttachedFile(this.ObjectId, fileId, this.ObjectIsNewItem);

                if (result.IsSuccess)
                {
                    await this.GetAttachedFilesList();

                    this.btnAddNewAttachedFile.IsEnabled = true;
                }

                UserDialogs.Instance.Alert(result.UserMessage);
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Deletes only after the user confirms, and the delete runs on the main thread. The file
        /// id comes from the tap parameter, read when the confirmation callback runs.
        /// </summary>
        public void RemoveClicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Message = ViewModel.Current.Localization.GetLocalizedString("attached.delete.confirmation"),
                OnAction = (ok) =>
                {
                    if (ok)
                    {
                        Device.InvokeOnMainThreadAsync(async () => { await this.DeleteFile(this.GetCurrentAttachedFileId(e)); });
                    }
                }
            });
        }

        /// <summary>
        /// A null IsLegallyArchived is passed as false. If the tapped id is not in attachedFiles,
        /// an error toast is queued instead of navigating.
        /// </summary>
        public void NavigateToSignatureInfoPage(object sender, EventArgs e)
        {
            var currentFileItem = this.GetCurrentAttachedFile(e);

            if (currentFileItem != null)
            {
                ViewModel.NavigationService.NavigateToSignatureInfoPage(this.ObjectId, currentFileItem.SignatureInfoStr,
                    (currentFileItem.IsLegallyArchived ?? false), true, this.parentActivity);
            }
            else
            {
                ViewModel.Current.Device.QueueToastFormXamlPage(new ToastMessage(string.Empty, ViewModel.Current.Localization.GetLocalizedString("messageError")), this, true);
            }
        }

        /// <summary>
        /// The download is queued on the main thread only when the tapped id matches a loaded file.
        /// </summary>
        public void PreviewClicked(object sender, EventArgs e)
        {
            var file = this.GetCurrentAttachedFile(e);

            if (file != null)
            {
                Device.InvokeOnMainThreadAsync(async () => { await this.DownloadFile(file); });
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Maps each supported full type name to a manager for its model. The vehicle and virtual
        /// card names map to the Vehicle and VirtualCard managers. Any other string reports an
        /// exception, navigates back and returns null.
        /// </summary>
        public IAttachedFilesManager GetAttachedFilesManager(string objectTypeStr)
        {
            switch (objectTypeStr)
            {
                case "NoteDeFraisPortable.Model.Invoice":
                    return new AttachedFilesManager<Invoice>(ViewModel.Current);

                case "NoteDeFraisPortable.Model.ExtendedVehicle":
                    return new AttachedFilesManager<Vehicle>(ViewModel.Current);

                case "NoteDeFraisPortable.Model.ExtendedVirtualCard":
                    return new AttachedFilesManager<VirtualCard>(ViewModel.Current);

                case "NoteDeFraisPortable.Model.Mission":
                    return new AttachedFilesManager<Mission>(ViewModel.Current);

                default:
                    ViewModel.Current.Device.AppCenterReportException(new Exception("Item type not handled for attached files."));
                    ViewModel.NavigationService.GoBack();
                    return null;
            }
        }

        /// <summary>
        /// New items can take files offline because those files go to the local queue, while saved
        /// items need a network connection. Offline, the message shown depends on whether the
        /// company settings make the vehicle registration certificate mandatory.
        /// </summary>
        private void DoneClicked(object sender, EventArgs e)
        {
            if (this.ObjectIsNewItem || ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
            {
                ViewModel.Current.Device.AddAttachedFile(this.ObjectId, this.ObjectTypeStr, this);
            }
            else
            {
                if (SettingsHelpers.IsVehicleRegistrationCertificateMandatory(ViewModel.Current.CompanySettings))
                {
                    CommonView.GoBackWhenNoInternetConnection(ViewModel.Current.Localization.GetLocalizedString("error"), ViewModel.Current.Localization.GetLocalizedString("attachedfile.add.offline.vrcNotMandatory"), this);
                }
                else
                {
                    CommonView.GoBackWhenNoInternetConnection(ViewModel.Current.Localization.GetLocalizedString("error"), ViewModel.Current.Localization.GetLocalizedString("attachedfile.add.offline.addAttachedFile"), this);
                }
            }
        }

        /// <summary>
        /// Returns null when attachedFiles is still null or when no loaded file has the tapped id.
        /// </summary>
        private FileWithImage GetCurrentAttachedFile(EventArgs e)
        {
            return this.attachedFiles?.FirstOrDefault(f => f.Id == this.GetCurrentAttachedFileId(e));
        }

        private Guid GetCurrentAttachedFileId(EventArgs e)
        {
            // Expects the tap to be a TappedEventArgs whose Parameter is a Guid string. Any other
            // event type makes the cast throw, and a null or malformed string makes the Guid
            // constructor throw.
            return new Guid(((TappedEventArgs)e).Parameter as string);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Refreshes the count label each time the page appears, in addition to the load
            // started by the constructor.
            Device.InvokeOnMainThreadAsync(GetAttachedFilesCountWhenNoFileShareFromWebToMoile);
        }

        protected override void OnDisappearing()
        {
            // Disposes the adding dialog only if it exists and is still showing, then clears the
            // field either way.
            if (this.addingAttachedFileLoadingDialog != null && this.addingAttachedFileLoadingDialog.IsShowing)
            {
                this.addingAttachedFileLoadingDialog.Dispose();
            }

            this.addingAttachedFileLoadingDialog = null;

            // Tells any MessagingCenter subscribers that the attached files may have changed, so
            // they can refresh.
            MessagingCenter.Send<object>(this, "AttachedFileUpdate");

            base.OnDisappearing();
        }

        #endregion



    }
}
