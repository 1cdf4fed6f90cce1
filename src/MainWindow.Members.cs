/*
 * Holds the wizard form's shared state and its Microsoft 365 sign-in path. Start-up sets the
 * output paths, caption and first format, then shows step 1, and ShowWizardStep toggles the four
 * step panels. Office365Option checks the credentials and signs in through MSAL by user name and
 * password. It then connects the server client and, for online mailboxes, builds a Graph client
 * from a silent token. Finally it either lists the mailboxes in admin mode or starts the export
 * thread. The nested Constants helpers turn a mail message into a Graph message, and the small
 * nested classes carry per-folder listing and progress state between the engine and the UI thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Text;
using Microsoft.Identity.Client;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region State fields

        // Wizard, format and counters.
        private int wizardStep;
        private int ConversionMode;
        private int fileNamingMode;
        private int SavedComboIndex;
        private int selectedItemCount;
        private int totalItemCount;
        private int itemCount;
        private int maxCount;
        private int collectEveryCount;
        private int processedCount;
        private int folderMessageCount;
        private int connectionMode;
        private int imapPort;
        private long lastCollectTicks;

        // Run flags. The edition flags useAdvancedProviders and isReadOnlyMode stay false.
        private bool cancelRequested;
        private bool IsStopped;
        private bool selectFilesOnly;
        private bool includeAllMailboxes;
        private bool folderCreated;
        private bool blNsfURL;
        private bool profileFolderFound;
        /// <summary>
        /// Cleared by RefreshAfterExternalTool once the external tool has exited.
        /// </summary>
        private bool IsExternalRunning;
        private bool enableImapLogging;
        /// <summary>
        /// Set to true by InitializeWizard at start-up.
        /// </summary>
        private bool showExtraMessage;
        private bool useAdvancedProviders;
        private bool isReadOnlyMode;

        // Paths and texts.
        private string strSourceDirectory;
        private string rootPrefix;
        private string outputDirectory;
        private string desktopOutputPath;
        private string tempFolder;
        private string timeStamp;
        /// <summary>
        /// Copied from the form's Text at start-up and used as the caption of the message boxes
        /// shown in this code.
        /// </summary>
        private string messageCaption;
        private string fileNamePrefix;
        private string statusText;
        private string archivePath;
        private string exportRootPath;
        private string currentOutputFile;
        private string currentFolderPath2;
        private string selectedNodePath;
        private string lastMessage;
        /// <summary>
        /// Set to Application.StartupPath at start-up; outputDirectory is derived from it.
        /// </summary>
        private string basePath;
        private string processArguments;

        // Sign-in settings and online targets.
        private string applicationName;
        private string clientId;
        private string clientSecret;
        private string officeResource;
        private string officeTenant;
        private string gmailDomain;
        private string lastError;
        private string imapServer;
        private string imapUser;
        private string imapPassword;
        private string defaultFolderName;
        private string serverUrl;
        private string impersonatedUser;
        private string baseFolderName;
        private Aspose.Email.Clients.Exchange.ExchangeFolderInfo currentFolder;
        private string currentFolderPath;
        private string currentFolderLeaf;
        private string currentRelativePath;
        private string currentLabel;
        private string currentMailboxId;
        private string outputFolderResult;
        /// <summary>
        /// Holds the user-name box's text as typed, without trimming, when Microsoft 365 sign-in
        /// starts.
        /// </summary>
        private string strUserEmailAdd;

        // Lists.
        private List<string> srcMboxFiles = new List<string>();
        private List<string> mailboxPrefixes = new List<string>();
        /// <summary>
        /// Unlike the other lists it is not initialized here, so it is null until assigned.
        /// </summary>
        private List<string> ListSelectedPath;
        private List<string> mailboxNames = new List<string>();
        private List<string> mailboxAddresses = new List<string>();
        private List<string> mailboxIds = new List<string>();
        private List<string> addedAccounts = new List<string>();
        private List<string> collectedAddresses = new List<string>();

        // Threads and locks.
        private Thread workerThread;
        private CancellationTokenSource cancellationSource;
        private SemaphoreSlim threadSemaphore;
        private SemaphoreSlim connectionSemaphore;
        private System.Diagnostics.Stopwatch progressStopwatch;
        private object folderLock = new object();
        private object notesLock = new object();
        private object writerLock = new object();

        // Tree nodes.
        private TreeNode rootNode;
        private TreeNode LastAddedNode;

        // Clients.
        private AccessParameters primaryAccess;
        private AccessParameters secondaryAccess;
        /// <summary>
        /// Set by ConnectToExchange; Office365Option treats a null value after connecting as a
        /// failed connection.
        /// </summary>
        private Aspose.Email.Clients.Exchange.WebService.IEWSClient Client;
        /// <summary>
        /// Copied into selectedMailboxInfo right after a successful connect.
        /// </summary>
        private Aspose.Email.Clients.Exchange.ExchangeMailboxInfo mailboxInfo;
        private Aspose.Email.Clients.Exchange.ExchangeMailboxInfo selectedMailboxInfo;
        /// <summary>
        /// Filled with the server's mailbox list when admin mode is checked.
        /// </summary>
        private Aspose.Email.PersonalInfo.Contact[] contacts;
        private Aspose.Email.Clients.OAuthNetworkCredential credential;
        /// <summary>
        /// Rebuilt on each Microsoft 365 sign-in; its token cache keeps the signed-in account,
        /// which later silent token requests use.
        /// </summary>
        private IPublicClientApplication authApp;
        private Aspose.Email.Clients.Imap.ImapClient asposeImapClient;
        private Aspose.Email.Clients.Imap.ImapClient asposeImapClient2;
        private Chilkat.Imap chilkatImap;
        private Chilkat.Imap chilkatImap2;
        private MailBee.ImapMail.Imap mailBeeImap;
        private Google.Apis.Gmail.v1.GmailService gmailService;
        private Google.Apis.Auth.OAuth2.UserCredential gmailCredential;
        private Aspose.Email.Storage.Mbox.MboxrdStorageWriter mboxWriter;
        private Domino.NotesSession notesSession;
        private Domino.NotesDatabase notesDatabase;
        private Domino.NotesDatabase notesTemplateDatabase;

        #endregion

        #region Delegates for UI-thread calls

        private delegate void ActivateHandler();
        private delegate void ProgressValueHandler(int value);
        private delegate void StatusTextHandler(string message, bool hide);
        private delegate void StatusUpdateHandler(int value);
        private delegate void FolderTextHandler(string text);
        private delegate void ResetHandler();
        private delegate void StartExchangeHandler();
        private delegate void StartImapHandler();
        private delegate void StartWorkerDelegate();
        private delegate void StartConversionDelegate();
        private delegate void DeferredUpdate();

        #endregion

        #region Wizard

        /// <summary>
        /// Start-up set-up, run once from the form's Load: folders, caption and trial state,
        /// the default output settings, then the first step.
        /// </summary>
        private void InitializeWizard()
        {
            // Callers join basePath with a separator and append file names to outputDirectory
            // directly.
            basePath = Application.StartupPath;
            outputDirectory = basePath + Path.DirectorySeparatorChar;
            // The form's title becomes the shared caption for every message box raised later.
            messageCaption = Text;
            // No registration can be had, so the trial limits stay on.
            showExtraMessage = true;
            // Format 0 is selected first, so that its page is set up here and ResetControls2,
            // finding it selected, goes on to its defaults and the edition's format list. With the
            // blank string-table placeholder the save dialog refuses format 0's filter; the page
            // set-up before it has run by then.
            try
            {
                formatComboBox.SelectedIndex = 0;
            }
            catch (ArgumentException)
            {
            }
            ResetControls2();

            // Step 1 shows only stepPanel1 and leaves Back disabled.
            wizardStep = 1;
            ShowWizardStep(wizardStep);
        }

        /// <summary>
        /// Shows the panel of step (1-4) and hides the others; Back works from step 2 on.
        /// </summary>
        private void ShowWizardStep(int step)
        {
            // Exactly one panel is visible for steps 1 to 4; any other value hides all four, while
            // Back stays enabled for any value above 1, e.g. 5 shows nothing but still enables
            // Back.
            stepPanel1.Visible = step == 1;
            stepPanel2.Visible = step == 2;
            stepPanel3.Visible = step == 3;
            stepPanel4.Visible = step == 4;
            backButton.Enabled = step > 1;
        }

        /// <summary>
        /// Runs on the UI thread once the external tool has exited.
        /// </summary>
        private void RefreshAfterExternalTool()
        {
            // Clears the running flag, then brings the window back to the front and repaints it.
            IsExternalRunning = false;
            ActivateWindow();
            Refresh();
        }

        #endregion

        #region Microsoft 365

        /// <summary>
        /// Formats 30 and 31: signs the account in to Microsoft 365, connects the server client,
        /// then lists the mailboxes in admin mode or starts the export.
        /// </summary>
        public void Office365Option()
        {
            // The outer handler catches failures outside the sign-in block, such as from
            // StartExchangeThread, and shows a different message from the sign-in failures caught
            // inside.
            try
            {
                // Both fields are tested after trimming, so whitespace-only input counts as empty;
                // the untrimmed text is what is sent to sign-in.
                if (userNameBox.Text.Trim() == string.Empty || passwordBox.Text.Trim() == string.Empty)
                {
                    MessageBox.Show(StringTable.CachedText538(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }

                // The .Result calls below block this thread, and their failures arrive wrapped in
                // AggregateException; this handler catches those and any other exception, shows
                // the connection-failure message and resets the controls.
                try
                {
                    // Admin mode reports stage 0 through UpdateProgress, while a single-mailbox
                    // run passes -1 to ReportProgress.
                    if (adminModeCheckBox.Checked) UpdateProgress(0);
                    else ReportProgress(-1);

                    strUserEmailAdd = userNameBox.Text;
                    // Stores the tenant id in a static field so code outside this method can read
                    // it.
                    Constants.strTargetTenantId = primaryAccess.TenantId;
                    // Builds a fresh public client for the configured client id and tenant on the
                    // public Azure cloud; the final true asks MSAL to validate the authority.
                    authApp = PublicClientApplicationBuilder.Create(primaryAccess.ClientId)
                        .WithRedirectUri(Constants.RedirectUri)
                        .WithAuthority(AzureCloudInstance.AzurePublic, primaryAccess.TenantId, true)
                        .Build();
                    // The account signed in here stays in authApp's cache, where
                    // ConnectToExchange and the later refreshes take it from.
                    AuthenticationResult signIn = authApp.AcquireTokenByUsernamePassword(new string[] { StringTable.CachedText777() },
                        userNameBox.Text, passwordBox.Text).ExecuteAsync().Result;
                    // Client is tested right after, so a connect that leaves it null ends with the
                    // connection-failure message and a reset.
                    ConnectToExchange();

                    if (Client == null)
                    {
                        MessageBox.Show(StringTable.CachedText542(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return;
                    }
                    // Defaults the selection to the signed-in account's own mailbox.
                    selectedMailboxInfo = mailboxInfo;

                    // Online mailboxes are written through Graph.
                    if (onlineMailboxCheckBox.Checked)
                    {
                        // Reuses signIn.Account from the app's cache to get a silent token for
                        // Constants.scopes, stores the result in Constants.resultTarget and wraps
                        // its access token in a new Graph client.
                        Constants.resultTarget = authApp.AcquireTokenSilent(Constants.scopes, signIn.Account).ExecuteAsync().Result;
                        Constants.graphClientTarget = new Microsoft.Graph.GraphServiceClient(new AccessTokenCredential(Constants.resultTarget.AccessToken));
                    }

                    if (adminModeCheckBox.Checked)
                    {
                        // Admin mode stores the mailbox list, reports stage 1 and returns here,
                        // before StartExchangeThread is reached.
                        contacts = Client.GetMailboxes();
                        includeAllMailboxes = true;
                        UpdateProgress(1);

                        return;
                    }
                    else
                    {
                        // Single-mailbox mode falls through to start the export thread below.
                        includeAllMailboxes = false;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(StringTable.CachedText542(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }

                StartExchangeThread();
            }
            catch (Exception)
            {
                MessageBox.Show(StringTable.CachedText543(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }

        /// <summary>
        /// Takes the token silently for the app's cached account, or signs in when MSAL needs the
        /// user.
        /// </summary>
        private static async Task<AuthenticationResult> AcquireGraphTokenAsync(IPublicClientApplication app, string[] scopes)
        {
            // Takes the first cached account; with an empty cache FirstOrDefault yields null, the
            // silent call then raises MsalUiRequiredException, and the user is asked to sign in
            // interactively.
            IEnumerable<IAccount> accounts = await app.GetAccountsAsync();
            try
            {
                return await app.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).ExecuteAsync();
            }
            catch (MsalUiRequiredException)
            {
                // Reached only when MSAL reports that user interaction is needed; other MSAL
                // errors propagate to the caller.
                return await app.AcquireTokenInteractive(scopes).ExecuteAsync();
            }
        }

        public partial class GraphTokenProviderTarget
        {
            /// <summary>
            /// The result is kept in Constants.resultTarget for the forced refresh.
            /// </summary>
            private async Task<string> AcquireTokenAsync()
            {
                // Shares the silent-then-interactive fallback with the source provider but writes
                // the target result field, the same one Office365Option fills for online
                // mailboxes.
                Constants.resultTarget = await AcquireGraphTokenAsync(targetClientApp, targetApiUrls);
                return Constants.resultTarget.AccessToken;
            }
        }

        public partial class GraphTokenProvider
        {
            /// <summary>
            /// The result is kept in Constants.result.
            /// </summary>
            private async Task<string> AcquireTokenAsync()
            {
                // Overwrites the shared result on every call, so Constants.result always holds the
                // latest token.
                Constants.result = await AcquireGraphTokenAsync(clientApp, apiUrls);
                return Constants.result.AccessToken;
            }
        }

        public partial class Constants
        {
            /// <summary>
            /// Filled from primaryAccess.TenantId each time Microsoft 365 sign-in starts.
            /// </summary>
            public static string strTargetTenantId = string.Empty;
            // The upload's error lines use the same one-argument format as TWELVE.
            public static string TWO_FIVE = StringTable.CachedText798();
            public static string TWO_EIGHT = string.Empty;
            public static string TWO_NINE = StringTable.CachedText798();

            /// <summary>
            /// Builds the Graph message for an upload the way CreateGraphMessage lays it out:
            /// HTML body, sender, recipients (the sender when To is empty), categories and the
            /// attachments as file attachments.
            /// </summary>
            public static Microsoft.Graph.Models.Message GraphMessage(Aspose.Email.MailMessage mailMessage)
            {
                // Requires at least one From address, since From[0] is read; the body is always
                // sent as HTML from HtmlBody and importance is fixed at Normal.
                Microsoft.Graph.Models.Message message = new Microsoft.Graph.Models.Message
                {
                    Body = new Microsoft.Graph.Models.ItemBody
                    {
                        Content = mailMessage.HtmlBody,
                        ContentType = Microsoft.Graph.Models.BodyType.Html
                    },
                    From = new Microsoft.Graph.Models.Recipient
                    {
                        EmailAddress = new Microsoft.Graph.Models.EmailAddress
                        {
                            Address = mailMessage.From[0].Address,
                            Name = mailMessage.From[0].DisplayName
                        }
                    },
                    Importance = Microsoft.Graph.Models.Importance.Normal,
                    Subject = mailMessage.Subject,
                    ToRecipients = GraphRecipients(mailMessage.To),
                    CcRecipients = GraphRecipients(mailMessage.CC),
                    BccRecipients = GraphRecipients(mailMessage.Bcc),
                    Categories = mailMessage.Categories,
                    Attachments = new List<Microsoft.Graph.Models.Attachment>()
                };

                // With no To recipients the same Recipient object as From is added, so the message
                // has an addressee; e.g. a message with only a sender ends up addressed to that
                // sender.
                if (mailMessage.To.Count == 0)
                    message.ToRecipients.Add(message.From);

                // An empty attachment collection leaves Attachments as an empty list rather than
                // null.
                foreach (Aspose.Email.Attachment attachment in mailMessage.Attachments)
                {
                    using (MemoryStream content = new MemoryStream())
                    {
                        // Each attachment stream is rewound before copying so that all of its
                        // bytes are read, not just those after an earlier read position.
                        attachment.ContentStream.Position = 0;
                        attachment.ContentStream.CopyTo(content);
                        message.Attachments.Add(new Microsoft.Graph.Models.FileAttachment
                        {
                            Name = attachment.Name,
                            ContentId = attachment.ContentId,
                            ContentType = attachment.ContentType?.MediaType,
                            IsInline = attachment.ContentDisposition?.Inline ?? false,
                            ContentBytes = content.ToArray()
                        });
                    }
                }
                return message;
            }

            /// <summary>
            /// The display name falls back to the address when it is empty, and both are trimmed;
            /// an empty collection gives an empty list, never null.
            /// </summary>
            private static List<Microsoft.Graph.Models.Recipient> GraphRecipients(Aspose.Email.MailAddressCollection addresses)
            {
                List<Microsoft.Graph.Models.Recipient> recipients = new List<Microsoft.Graph.Models.Recipient>();
                foreach (Aspose.Email.MailAddress address in addresses)
                {
                    recipients.Add(new Microsoft.Graph.Models.Recipient
                    {
                        EmailAddress = new Microsoft.Graph.Models.EmailAddress
                        {
                            Name = !string.IsNullOrEmpty(address.DisplayName) ? address.DisplayName.Trim() : address.Address.Trim(),
                            Address = address.Address.Trim()
                        }
                    });
                }
                return recipients;
            }
        }

        #endregion

        #region Engine state

        /// <summary>
        /// What ReadFolderStructure hands the engine for one source folder.
        /// </summary>
        private sealed class ImportContext
        {
            internal MainWindow Window;
            internal int ItemIndex;
            internal int Offset;
            internal Aspose.Email.Storage.Pst.FolderInfo Folder;
            internal string ServerPath;
            internal string Username;
            internal Chilkat.Imap ChilkatClient;
            internal Aspose.Email.Clients.Imap.ImapClient AsposeImapClient;
            internal MailBee.ImapMail.Imap MailBeeClient;
        }

        /// <summary>
        /// The folder's message list and target; PageToken holds the mail-API user id.
        /// </summary>
        private sealed class FolderListingState
        {
            internal ImportContext Context;
            internal Aspose.Email.Clients.Exchange.ExchangeFolderInfo ExchangeFolder;
            internal Google.Apis.Gmail.v1.GmailService Gmail;
            internal string PageToken;
            internal string FolderName;
            internal string[] MessageIds;
            internal int NextIndex;
            internal Google.Apis.Gmail.v1.UsersResource.MessagesResource.ListRequest MessageListRequest;

            /// <summary>
            /// True when index still points into MessageIds.
            /// </summary>
            internal bool IsValidIndex(int index)
            {
                // False for a null array, a negative index, or an index at or past the end; e.g.
                // with 3 ids, 0 to 2 pass and 3 fails.
                return MessageIds != null && index >= 0 && index < MessageIds.Length;
            }
        }

        /// <summary>
        /// The listing of the current pass; Counter is the pass number (1-3).
        /// </summary>
        private sealed class BatchProgress
        {
            internal FolderListingState Listing;
            internal int Counter;
        }

        private sealed partial class ExportState
        {
            internal BatchProgress Progress;
            /// <summary>
            /// ConcurrentBag lets parallel workers add processed ids and error texts without a
            /// lock; the order of items is not kept.
            /// </summary>
            internal ConcurrentBag<int> ProcessedIds;
            internal ConcurrentBag<string> Errors;
            internal CancellationToken CancelToken;
        }

        /// <summary>
        /// A ReportProgress call queued to the UI thread.
        /// </summary>
        private sealed class OwnerCall
        {
            internal MainWindow Owner;
            internal int Index;

            /// <summary>
            /// Keeps the target window and index so the call can be queued as a parameterless
            /// delegate and run later on the UI thread.
            /// </summary>
            internal void Invoke()
            {
                Owner.ReportProgress(Index);
            }
        }

        private sealed partial class GraphMessageDraftState
        {
            internal int State;
            internal TaskAwaiter<Microsoft.Graph.Models.Message> MessageAwaiter;
            internal AsyncTaskMethodBuilder<Microsoft.Graph.Models.Message> Builder;
            internal MainWindow Owner;
            internal Aspose.Email.MailMessage SourceMessage;
            internal Microsoft.Graph.GraphServiceClient GraphClient;
            internal string ReplyTo;
            internal string Subject;
            internal string Body;
            internal bool IsDraft;

            /// <summary>
            /// Hands the state machine to the builder, as the IAsyncStateMachine contract requires.
            /// </summary>
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        #endregion
    }
}
