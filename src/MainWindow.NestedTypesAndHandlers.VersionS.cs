/*
 * Holds the main window's shared authentication pieces and several of its event handlers. Two
 * token-provider classes wrap a public-client MSAL application each, one for a source account and
 * one for a target account; their silent refresh reads and writes the static fields of Constants,
 * which hold the last authentication results and the Graph clients shared across the window.
 * AccessTokenCredential passes an already acquired token string to Azure SDK clients. The import
 * and export handlers save the filter and naming options to a Base64 file and read them back in
 * one fixed field order. The remaining handlers toggle check boxes, fill output paths, open help
 * links and seed the folder tree.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using File = System.IO.File;

using App.Strings;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Graph;
using Microsoft.Graph;
using Microsoft.Identity.Client;

namespace EMLConverterWizard {
    public partial class MainWindow : Form {
        #region -----=======>> Variables <<=======-----

        /// <summary>
        /// Shows a message box owned by a throwaway top-most form so that the dialog appears above
        /// other windows, even when the main window is not in front.
        /// </summary>
        public static class TopMostMessageBox {
            /// <summary>
            /// The shorter overloads pass an empty title and an OK button to the three-argument
            /// overload.
            /// </summary>
            public static System.Windows.Forms.DialogResult Show(string message) {
                return Show(message, string.Empty, System.Windows.Forms.MessageBoxButtons.OK); }
            public static System.Windows.Forms.DialogResult Show(string message, string title) {
                return Show(message, title, System.Windows.Forms.MessageBoxButtons.OK); }
            /// <summary>
            /// Builds a 1x1 owner form, places it manually at an offset from the virtual screen
            /// bounds, shows it and makes it top-most, and then opens the modal box with that form
            /// as owner. The owner is disposed only after MessageBox.Show returns, so it lives for
            /// as long as the dialog is open.
            /// </summary>
            public static System.Windows.Forms.DialogResult Show(string message, string title, System.Windows.Forms.MessageBoxButtons buttons) {
                Form topmostForm = new Form();
                topmostForm.Size = new System.Drawing.Size(1, 1);
                topmostForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                System.Drawing.Rectangle rect = SystemInformation.VirtualScreen;
                topmostForm.Location = new System.Drawing.Point(rect.Bottom + 10, rect.Right + 10);
                topmostForm.Show();
                topmostForm.Focus();
                topmostForm.BringToFront();
                // TopMost is set after Show and BringToFront, so the form already exists as a
                // window when it is raised to the top-most band.
                topmostForm.TopMost = true;
                System.Windows.Forms.DialogResult result = MessageBox.Show(topmostForm, message, title, buttons);
                topmostForm.Dispose();
                return result;
            }
        }
        public partial class GraphTokenProviderTarget : ITokenProvider, IDisposable {
            /// <summary>
            /// Scopes asked for in the silent refresh below. The array is public and mutable, so
            /// anything that changes it changes the next refresh request.
            /// </summary>
            public string[] scope1 = new string[] { StringTable.LookupString999(), StringTable.LookupString1000(), StringTable.LookupString1001(), StringTable.LookupString1002(), StringTable.LookupString1003(), StringTable.LookupString1004(), StringTable.LookupString1005(), StringTable.LookupString1006() };
            private readonly IPublicClientApplication publicClient;
            private readonly string[] apiUrls;
            private string cachedAccessToken;
            /// <summary>
            /// Builds the MSAL public client from the client id in accessParams, a fixed redirect
            /// URI and the public Azure cloud authority with the tenant from the string table. The
            /// final true turns on authority validation. Only ClientId and ApiUrl are read from
            /// accessParams.
            /// </summary>
            public GraphTokenProviderTarget(MainWindow.AccessParameters accessParams) {
                this.publicClient = Microsoft.Identity.Client.PublicClientApplicationBuilder.Create(accessParams.ClientId).WithRedirectUri(StringTable.LookupString1007()).WithAuthority(Microsoft.Identity.Client.AzureCloudInstance.AzurePublic, StringTable.GetString486(), true).Build();
                this.apiUrls = new string[] { accessParams.ApiUrl };
            }
            /// <summary>
            /// Releases nothing, since the class holds no disposable resource of its own.
            /// </summary>
            public void Dispose() {
            }
            public OAuthToken GetAccessToken() {
                return this.GetAccessToken(false);
            }
            /// <summary>
            /// Returns the cached token unless the caller forces a new one. A new token comes from
            /// AcquireTokenAsync, and the calling thread blocks until it finishes, so a call from
            /// the UI thread freezes the window for the duration of any sign-in. The result
            /// replaces the cache for later calls.
            /// </summary>
            public OAuthToken GetAccessToken(bool ignoreExistingToken) {
                if (!ignoreExistingToken && this.cachedAccessToken != null)
                    return new OAuthToken(this.cachedAccessToken);
                this.cachedAccessToken = this.AcquireTokenAsync().GetAwaiter().GetResult();
                return new OAuthToken(this.cachedAccessToken);
            }
            /// <summary>
            /// Runs synchronously despite its name. It forces MSAL to get a new token for the
            /// account in Constants.resultTarget, skipping its token cache, and stores the new
            /// result back into that shared field. resultTarget must already hold a result: the
            /// .Account read happens before the call and throws on null.
            /// </summary>
            public string GetRefreshAccessTokenAsync() {
                try {
                    // ForceRefresh(true) makes MSAL ask the identity service for a new token, even
                    // when a cached one is still valid.
                    MainWindow.Constants.resultTarget = publicClient.AcquireTokenSilent(scope1, MainWindow.Constants.resultTarget.Account).WithForceRefresh(true).ExecuteAsync().GetAwaiter().GetResult();
                    Console.WriteLine(StringTable.LookupString1008());
                    
                }
                catch (Microsoft.Identity.Client.MsalServiceException ex) when (ex.Message.Contains(StringTable.LookupString1009())) {
                    Console.WriteLine(StringTable.LookupString1010());
                    MainWindow.Constants.resultTarget = null;
                }

                if (MainWindow.Constants.resultTarget == null) return null;
                else {
                    // Copies the new token into the cache so that a later GetAccessToken() without
                    // forcing returns the refreshed value, then sets the shared flag
                    // iAsyncThreadRet to 1 for code that polls it.
                    cachedAccessToken = MainWindow.Constants.resultTarget.AccessToken;
                    MainWindow.Constants.iAsyncThreadRet = 1;
                    return MainWindow.Constants.resultTarget.AccessToken;
                }
            }
        }

        public partial class GraphTokenProvider : ITokenProvider, IDisposable {
            /// <summary>
            /// Source-account twin of GraphTokenProviderTarget: the same scopes, construction and
            /// caching, but the silent refresh works on Constants.result instead of resultTarget.
            /// </summary>
            public string[] scope1 = new string[] { StringTable.LookupString999(), StringTable.LookupString1000(), StringTable.LookupString1001(), StringTable.LookupString1002(), StringTable.LookupString1003(), StringTable.LookupString1004(), StringTable.LookupString1005(), StringTable.LookupString1006() };
            private readonly IPublicClientApplication publicClient;
            private readonly string[] apiUrls;
            private string cachedAccessToken;
            /// <summary>
            /// Builds the MSAL public client in the same way as the target provider; the two
            /// instances keep separate MSAL token caches.
            /// </summary>
            public GraphTokenProvider(MainWindow.AccessParameters accessParams) {
                this.publicClient = PublicClientApplicationBuilder.Create(accessParams.ClientId).WithRedirectUri(StringTable.LookupString1007()).WithAuthority(AzureCloudInstance.AzurePublic, StringTable.GetString486(), true).Build();
                this.apiUrls = new string[] { accessParams.ApiUrl };
            }
            public void Dispose() {
            }
            public OAuthToken GetAccessToken() {
                return this.GetAccessToken(false);
            }
            /// <summary>
            /// Returns the cached token unless ignoreExistingToken is true. Otherwise it blocks on
            /// AcquireTokenAsync and caches the new value.
            /// </summary>
            public OAuthToken GetAccessToken(bool ignoreExistingToken) {
                if (!ignoreExistingToken && this.cachedAccessToken != null)
                    return new OAuthToken(this.cachedAccessToken);
                this.cachedAccessToken = this.AcquireTokenAsync().GetAwaiter().GetResult();
                return new OAuthToken(this.cachedAccessToken);
            }
            /// <summary>
            /// Forces a silent token refresh for the account in Constants.result and writes the new
            /// result back to it. It returns null when the matching service error is caught, and
            /// throws if Constants.result is null on entry.
            /// </summary>
            public string GetRefreshAccessTokenAsync() {
                try {
                    MainWindow.Constants.result = publicClient.AcquireTokenSilent(scope1, MainWindow.Constants.result.Account).WithForceRefresh(true).ExecuteAsync().GetAwaiter().GetResult();
                    Console.WriteLine(StringTable.LookupString1008());
                }
                catch (Microsoft.Identity.Client.MsalServiceException ex) when (ex.Message.Contains(StringTable.LookupString1009())) {
                    Console.WriteLine(StringTable.LookupString1010());
                    MainWindow.Constants.result = null;
                }

                if (MainWindow.Constants.result == null) return null;
                else {
                    // Keeps the provider's own cache in step with the shared result and sets the
                    // shared completion flag to 1. The target provider writes the same flag, so
                    // the flag alone cannot tell which provider finished.
                    cachedAccessToken = MainWindow.Constants.result.AccessToken;
                    MainWindow.Constants.iAsyncThreadRet = 1;
                    return MainWindow.Constants.result.AccessToken;
                }
            }
        }

        /// <summary>
        /// Holds the app-registration values for a Graph connection. The four stored fields are
        /// plain get/set values with no checks, so any of them may be null until a caller sets it.
        /// </summary>
        public class AccessParameters {
            /// <summary>
            /// DebuggerBrowsable(Never) hides these fields from debugger variable windows, so the
            /// secret and ids are reached through the properties.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string tenantId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string clientId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string clientSecret;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string userId;

            public string TenantId {
                get => this.tenantId;
                set => this.tenantId = value;
            }
            public string ClientId {
                get => this.clientId;
                set => this.clientId = value;
            }
            public string ClientSecret {
                get => this.clientSecret;
                set => this.clientSecret = value;
            }
            public string UserId {
                get => this.userId;
                set => this.userId = value;
            }
            /// <summary>
            /// Builds a new Uri from a fixed string on every read; it does not use TenantId.
            /// </summary>
            public Uri Authority {
                get => new Uri(StringTable.LookupString1011());
            }
            /// <summary>
            /// Returns the same fixed value that Constants.scopes holds as its only scope.
            /// </summary>
            public string ApiUrl {
                get => StringTable.LookupString1012();
            }
            public AccessParameters() {
                
            }
        }

        /// <summary>
        /// Static state shared by the whole window: token providers, the last MSAL results, Graph
        /// clients and tenant ids. The constructor sets nothing, and every member is static, so all
        /// instances and threads see the same values.
        /// </summary>
        public class Constants {
            public static MainWindow.GraphTokenProvider tokenProviderSource;
            public static MainWindow.GraphTokenProviderTarget tokenProviderTarget;
            public Constants() {

            }

            /// <summary>
            /// Source-side MSAL result, read and replaced by
            /// GraphTokenProvider.GetRefreshAccessTokenAsync. It must be set before that refresh is
            /// called.
            /// </summary>
            public static AuthenticationResult result = null;
            /// <summary>
            /// Target-side counterpart of result, used in the same way by GraphTokenProviderTarget.
            /// </summary>
            public static AuthenticationResult resultTarget = null;

            /// <summary>
            /// Set to 1 by either provider after a successful forced refresh; it starts at 0.
            /// </summary>
            public static int iAsyncThreadRet = 0;

            public static IGraphClient client = null;
            public static IGraphClient clientTarget = null;
            public static GraphServiceClient graphClientTarget = null;

            public static GraphServiceClient clientAdmin = null;

            public static string authorityBase = StringTable.LookupString1013();


            /// <summary>
            /// Empty until a sign-in fills them in, so code reading them should treat an empty
            /// string as not yet known.
            /// </summary>
            public static string AdminTenantID = string.Empty;
            public static string AdminTenantTargetID = string.Empty;

            /// <summary>
            /// Holds a single scope, the same value as AccessParameters.ApiUrl.
            /// </summary>
            public static string[] scopes = new string[] { StringTable.LookupString1012() };

            /// <summary>
            /// The same redirect URI that both token providers pass to their MSAL builders.
            /// </summary>
            public static string redirectUri = StringTable.LookupString1007();
            public static string TWELVE = StringTable.GetString752();
        }

        /// <summary>
        /// Azure.Core credential that always hands back one fixed token, whatever scopes or tenant
        /// the request context asks for. It never refreshes, so a client built on it stops
        /// authenticating once that token expires at the service.
        /// </summary>
        internal class AccessTokenCredential : Azure.Core.TokenCredential {
            private Azure.Core.AccessToken token;
            /// <summary>
            /// A bare token string gets DateTimeOffset.MinValue as its expiry, which marks it as
            /// already expired to any caller that checks the expiry.
            /// </summary>
            public AccessTokenCredential(string accessToken) : this(new Azure.Core.AccessToken(accessToken, DateTimeOffset.MinValue)) {
            }
            public AccessTokenCredential(Azure.Core.AccessToken accessToken) {
                this.token = accessToken;
            }
            /// <summary>
            /// Ignores both the request context and the cancellation token and returns the stored
            /// token as is.
            /// </summary>
            public override Azure.Core.AccessToken GetToken(Azure.Core.TokenRequestContext requestContext, CancellationToken cancellationToken) {
                return this.token;
            }
            /// <summary>
            /// Wraps the stored token in a completed ValueTask, so awaiting it never yields.
            /// </summary>
            public override ValueTask<Azure.Core.AccessToken> GetTokenAsync(Azure.Core.TokenRequestContext requestContext, CancellationToken cancellationToken) {
                return new ValueTask<Azure.Core.AccessToken>(this.token);
            }
        }

        
        #endregion -----=======>> Variables <<=======-----

        /// <summary>
        /// Loads the filter and naming settings from a file written by OnExportClick. The file is
        /// UTF-8 text holding Base64, which decodes to UTF-8 text that must contain the marker
        /// string. Cancelling the dialog does nothing.
        /// </summary>
        private void OnImportClick(object sender, EventArgs e) {
            DialogResult dialogResult = importFileDialog.ShowDialog();
            if (dialogResult != System.Windows.Forms.DialogResult.Cancel) {
                try {
                    string strLoadFrpm = importFileDialog.FileName;

                    byte[] bytes = File.ReadAllBytes(strLoadFrpm);
                    // Two decoding steps mirror the two encoding steps in export: the file bytes
                    // become Base64 text, and that text becomes the settings string.
                    string strEncFileData = System.Text.Encoding.UTF8.GetString(bytes);
                    byte[] arrayReadBlk = Convert.FromBase64String(strEncFileData);
                    string strReadblk = System.Text.Encoding.UTF8.GetString(arrayReadBlk);

                    // A file without the marker gets the same error message as a file that fails
                    // to parse, and no control is changed.
                    if (strReadblk.IndexOf(StringTable.GetString889(), 0) == -1) {
                        string strMessagePrims = StringTable.GetString890();
                        MessageBox.Show(strMessagePrims, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    // Split treats each character of the separator string as its own delimiter and
                    // drops empty pieces, so the fields are the non-empty runs between separator
                    // characters.
                    string[] arraySelectSettings = strReadblk.Split(StringTable.GetString735().ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                    // Index 0 is the marker written first by export, so reading starts at 1. Each
                    // block below reads a flag; when the flag is the on value it reads one or two
                    // values after it. The blocks must stay in the same order as in export.
                    int ilSelectValues = 1;

                    // The date block takes three fields when on (flag, start, end) and one field
                    // when off. For example, with the date filter on and the folder filter off,
                    // the folder flag is read at index 4.
                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        DateFilterCheck.Checked = true;
                        // Convert.ToDateTime parses with the current culture, the same culture
                        // DateTime.ToString() used when the file was written. A file made under
                        // another culture can fail here and drop into the catch.
                        DateTime dtpDateFrom = Convert.ToDateTime(arraySelectSettings[ilSelectValues]);
                        ilSelectValues += 1;
                        DateTime dtpDateTo = Convert.ToDateTime(arraySelectSettings[ilSelectValues]);
                        ilSelectValues += 1;
                        DateFilterStartPicker.Value = dtpDateFrom;
                        DateFilterEndPicker.Value = dtpDateTo;
                    }
                    else {
                        ilSelectValues += 1;
                        DateFilterCheck.Checked = false;
                    }

                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        FolderFilterCheck.Checked = true;
                        string lbxFrom = arraySelectSettings[ilSelectValues];
                        ilSelectValues += 1;
                        FolderFilterBox.Text = lbxFrom;
                    }
                    else {
                        ilSelectValues += 1;
                        FolderFilterCheck.Checked = false;
                    }

                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        RecipientFilterCheck.Checked = true;
                        string lbxFrom = arraySelectSettings[ilSelectValues];
                        ilSelectValues += 1;
                        RecipientFilterBox.Text = lbxFrom;
                    }
                    else {
                        ilSelectValues += 1;
                        RecipientFilterCheck.Checked = false;
                    }

                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        SubjectFilterCheck.Checked = true;
                        string lbxTo = arraySelectSettings[ilSelectValues];
                        ilSelectValues += 1;
                        SubjectFilterBox.Text = lbxTo;
                    }
                    else {
                        ilSelectValues += 1;
                        SubjectFilterCheck.Checked = false;
                    }

                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        prefixCheckBox.Checked = true;
                        string lbxSubject = arraySelectSettings[ilSelectValues];
                        ilSelectValues += 1;
                        prefixTextBox.Text = lbxSubject;
                    }
                    else {
                        ilSelectValues += 1;
                        prefixCheckBox.Checked = false;
                    }

                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        suffixCheckBox.Checked = true;
                        string lbxAttachmentName = arraySelectSettings[ilSelectValues];
                        ilSelectValues += 1;
                        suffixTextBox.Text = lbxAttachmentName;
                    }
                    else {
                        ilSelectValues += 1;
                        suffixCheckBox.Checked = false;
                    }

                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        customFolderCheckBox2.Checked = true;
                        string lbxCustomFolder = arraySelectSettings[ilSelectValues];
                        ilSelectValues += 1;
                        customFolderTextBox.Text = lbxCustomFolder;
                    }
                    else {
                        ilSelectValues += 1;
                        customFolderCheckBox2.Checked = false;
                    }

                    // The search pattern option stores only its flag, with no value after it.
                    if (arraySelectSettings[ilSelectValues] == StringTable.GetString891()) {
                        ilSelectValues += 1;
                        searchPatternCheckBox.Checked = true;
                    }
                    else {
                        ilSelectValues += 1;
                        searchPatternCheckBox.Checked = false;
                    }

                    string strUIMessage = StringTable.GetString892();
                    MessageBox.Show(strUIMessage, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch {
                    string strMessagePrim = StringTable.GetString890();
                    MessageBox.Show(strMessagePrim, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        /// <summary>
        /// Saves the current filter and naming settings to a file the user chooses. It suggests a
        /// name made from the current time plus a fixed suffix, writes the marker and then one
        /// block for each setting in the order OnImportClick reads them, and stores the text as
        /// Base64.
        /// </summary>
        private void OnExportClick(object sender, EventArgs e) {
            try {
                string strDate = System.DateTime.Now.ToString(StringTable.CachedString51());
                strDate = strDate + StringTable.GetString893();
                string strSUgg = strDate;

                exportSaveDialog.FileName = strSUgg;

                if (exportSaveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    string strInFile = exportSaveDialog.FileName;

                    // The marker goes first so that import can check for it; each field is
                    // followed by the separator.
                    string strResults = StringTable.GetString889();
                    strResults += StringTable.GetString735();

                    // Each block gets its own try so that an error in one control does not stop
                    // the later blocks from being written.
                    try {
                        if (DateFilterCheck.Checked) {
                            // When on, this writes the on flag, then the start and end values from
                            // DateTime.ToString() in the current culture, each followed by the
                            // separator. When off, it writes only the off flag.
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                            DateTime dtpDateFrom = DateFilterStartPicker.Value;
                            DateTime dtpDateTo = DateFilterEndPicker.Value;
                            strResults += dtpDateFrom.ToString();
                            strResults += StringTable.GetString735();
                            strResults += dtpDateTo.ToString();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        if (FolderFilterCheck.Checked) {
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                            string strFrom = FolderFilterBox.Text.ToString();
                            strResults += strFrom.ToString();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        if (RecipientFilterCheck.Checked) {
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                            string strFrom = RecipientFilterBox.Text.ToString();
                            strResults += strFrom.ToString();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        if (SubjectFilterCheck.Checked) {
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                            string strTo = SubjectFilterBox.Text.ToString();
                            strResults += strTo.ToString();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        if (prefixCheckBox.Checked) {
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                            string strSubject = prefixTextBox.Text.ToString();
                            strResults += strSubject.ToString();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        if (suffixCheckBox.Checked) {
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                            string strAttachmentName = suffixTextBox.Text.ToString();
                            strResults += strAttachmentName.ToString();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        if (customFolderCheckBox2.Checked) {
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                            string strCustomFolder = customFolderTextBox.Text.ToString();
                            strResults += strCustomFolder.ToString();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        // Only the flag is written for this option, which matches the single field
                        // import reads for it.
                        if (searchPatternCheckBox.Checked) {
                            strResults += StringTable.GetString891();
                            strResults += StringTable.GetString735();
                        }
                        else {
                            strResults += StringTable.GetString894();
                            strResults += StringTable.GetString735();
                        }
                    }
                    catch {

                    }

                    try {
                        // The UTF-8 bytes are Base64-encoded and that text is written as UTF-8
                        // bytes, the reverse of the two decoding steps in OnImportClick.
                        byte[] arraySaveData = System.Text.Encoding.UTF8.GetBytes(strResults);
                        strResults = Convert.ToBase64String(arraySaveData);
                        File.WriteAllBytes(strInFile, System.Text.Encoding.UTF8.GetBytes(strResults));
                    }
                    catch (Exception ex) {
                        MessageBox.Show(ex.Message, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;

                    }

                    string message = StringTable.GetString895();

                    MessageBox.Show(message, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch {

            }
        }
        /// <summary>
        /// Fills in a default output location on the Desktop from baseFileName and the current time
        /// formatted with a fixed pattern. Both branches set outputMode to the same value and set
        /// the save dialog's suggested name to the job name.
        /// </summary>
        private void OnDesktopCheckChanged(object sender, EventArgs e) {
            if (desktopCheckBox.Checked) {

                // When checked, the path box and folder browser are cleared first, and the path is
                // rebuilt as Desktop, separator, base name, separator and date, with no ending
                // appended.
                outputPathTextBox.Text = string.Empty;
                folderBrowser.SelectedPath = string.Empty;

                string strDate = System.DateTime.Now.ToString(StringTable.GetString528());

                string strJobName = baseFileName + StringTable.CachedString92() + strDate;
                saveDialog.FileName = strJobName;

                string strDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                strDirectory = strDirectory + StringTable.CachedString15() + baseFileName + StringTable.CachedString92() + strDate;
                outputPathTextBox.Text = strDirectory;

                outputMode = StringTable.CachedString99();

                return;
            }
            else {
                // When unchecked, the path is Desktop, separator and job name, with a fixed ending
                // from the string table appended.
                outputMode = StringTable.CachedString99();

                string strDate = System.DateTime.Now.ToString(StringTable.GetString528());

                string strJobName = baseFileName + StringTable.CachedString92() + strDate;
                saveDialog.FileName = strJobName;

                outputPathTextBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString15() + strJobName + StringTable.CachedString426();
            }

        }
        /// <summary>
        /// Delegates the whole reset to InitializeDefaults.
        /// </summary>
        private void OnRefreshClick(object sender, EventArgs e) {
            InitializeDefaults();
        }
        /// <summary>
        /// Opens a help page chosen by formatIndex. Value 15 has its own page; values 14 and 34
        /// pick between two pages depending on exchangeSourceCheckBox; every other value opens the
        /// default page. Process.Start with only a target string opens it through the system's
        /// default handler.
        /// </summary>
        private void OnHelpLinkClick(object sender, EventArgs e) {

            if (formatIndex == 15) {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString519()));
                return;
            }

            if (formatIndex == 14 || formatIndex == 34) {
                if (exchangeSourceCheckBox.Checked) {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString896()));
                }
                else {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString517()));
                }
                return;
            }

            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString897()));
        }
        /// <summary>
        /// Makes mailCheckBox act as a master switch: each change copies its state to the six
        /// item-type boxes, which overwrites any choices the user made there. mailCheckBox itself
        /// is not changed.
        /// </summary>
        private void OnSelectAllCheckedChanged(object sender, EventArgs e) {
            if (mailCheckBox.Checked) {
                journalCheckBox.Checked = true;
                tasksCheckBox.Checked = true;
                notesCheckBox.Checked = true;
                calendarCheckBox.Checked = true;
                contactsCheckBox.Checked = true;
                attachmentsCheckBox.Checked = true;
            }
            else {
                journalCheckBox.Checked = false;
                tasksCheckBox.Checked = false;
                notesCheckBox.Checked = false;
                calendarCheckBox.Checked = false;
                contactsCheckBox.Checked = false;
                attachmentsCheckBox.Checked = false;
            }

        }
        /// <summary>
        /// Switches the credential controls between the two source modes. When
        /// exchangeSourceCheckBox is checked, the skip box, username label, password box and
        /// primary labels are hidden and the single-folder label is shown. When it is unchecked,
        /// those controls return and their texts are reset.
        /// </summary>
        private void OnLegacyModeChanged(object sender, EventArgs e) {
            if (exchangeSourceCheckBox.Checked) {
                skipCheckBox.Visible = false;
                usernameLabel.Visible = false;
                passwordTextBox.Visible = false;

                primaryLabel.Visible = false;
                primaryValueLabel.Visible = false;
                singleFolderLabel.Visible = true;

                
                return;
            }
            else {
                singleFolderLabel.Visible = false;
                skipCheckBox.Visible = true;
                usernameLabel.Visible = true;
                passwordTextBox.Visible = true;
                usernameLabel.Text = StringTable.CachedString183();

                primaryValueLabel.Visible = true;
                primaryLabel.Visible = true;
                // formatIndex 34 gets its own primary value text; every other index uses the
                // shared default.
                if (formatIndex == 34)
                    primaryValueLabel.Text = StringTable.GetString898();
                else
                    primaryValueLabel.Text = StringTable.CachedString428();
                primaryLabel.Visible = true;
                primaryLabel.Text = StringTable.CachedString429();
            }
        }
        /// <summary>
        /// Opens the same page that OnHelpLinkClick opens for indexes 14 and 34 when the Exchange
        /// source box is checked.
        /// </summary>
        private void OnOpenWebsiteClick(object sender, EventArgs e) {
            Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString896()));
        }
        /// <summary>
        /// Adds rootNode to the source tree and expands the first top-level node and that node's
        /// first child. It relies on the tree being empty beforehand, so that Nodes[0] is rootNode,
        /// and on rootNode already having at least one child; otherwise Nodes[0].Nodes[0] throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void InitializeFolderTree() {
            sourceTreeView.Nodes.Add(rootNode);
            sourceTreeView.Nodes[0].Expand();
            sourceTreeView.Nodes[0].Nodes[0].Expand();
        }
    }
}
