/*
 * Loads library licenses and connection settings, checks the credentials typed into the form,
 * signs in to an Exchange Web Services endpoint or an IMAP server, and starts a background thread
 * for the conversion. UpdateProgress2, SetFolderText, ResetControls and the two worker starters
 * check InvokeRequired and re-run themselves on the UI thread through Invoke, so worker threads
 * can call them. Fields such as formatIndex, Client, currentServer, imapPort, currentAccount and
 * currentPassword are written by the sign-in methods and read by later steps, so
 * ExchangeServerOption, IMAPOption or EnsureImapFolder must succeed before anything relies on
 * them. Most validation or sign-in failures end in ResetControls, which puts the form back in its
 * idle state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;
using App.Strings;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Maps a progress code onto the status label and progress bar. Codes -1 and -2 hide the
        /// bar and pick their text by formatIndex, and -3 changes only the text. Zero or above
        /// shows the bar, and the second block then writes text for 0, 1 and higher counts. Both
        /// blocks run in turn, so a value of 5 first sets progressBar.Value to 5 and then shows
        /// GetString478, "5" and GetString479 joined together.
        /// </summary>
        private void UpdateProgress2(int value)
        {
            // Exceptions are swallowed so a failed UI update never stops the caller. If
            // progressBar.Value is out of range, its setter throws here and the error is dropped,
            // but the second block below still runs.
            try
            {
                // On the UI thread the controls are updated directly; otherwise the call is
                // marshalled in the else branch.
                if (!mainPanel.InvokeRequired)
                {
                    if (value == -1)
                    {
                        statusLabel.Visible = true;
                        // Format index 28 gets its own message for code -1, and every other format
                        // shares GetString471.
                        if (formatIndex == 28)
                            statusLabel.Text = StringTable.GetString470();
                        else
                            statusLabel.Text = StringTable.GetString471();
                        progressBar.Visible = false;
                    }
                    else
                    {
                        if (value == -2)
                        {
                            statusLabel.Visible = true;
                            // Code -2 has separate texts for formats 28 and 29 and one shared text
                            // for all others.
                            if (formatIndex == 28)
                                statusLabel.Text = StringTable.GetString472();
                            else if (formatIndex == 29)
                                statusLabel.Text = StringTable.GetString473();
                            else
                                statusLabel.Text = StringTable.GetString474();
                            progressBar.Visible = false;
                        }
                        else
                        {
                            // Code -3 changes only the text and leaves the progress bar's
                            // visibility as it was.
                            if (value == -3)
                            {
                                statusLabel.Visible = true;
                                statusLabel.Text = StringTable.GetString475();
                            }
                            else
                            {
                                progressBar.Visible = true;
                                statusLabel.Visible = true;
                                // A value of zero keeps the current bar position, so only positive
                                // values are written. A value above progressBar.Maximum makes the
                                // setter throw, and the empty catch absorbs it.
                                if (value > 0)
                                {
                                    progressBar.Value = value;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Control.Invoke runs this same method on the UI thread and blocks until it
                    // returns, so the calling thread continues only after the update is done.
                    UpdateProgressHandler handler = new UpdateProgressHandler(UpdateProgress2);
                    object[] parameters = new object[] { value };
                    Invoke(handler, parameters);
                }
            }
            catch
            {
            }
            // This second pass sets the status text for non-negative counts. For -1, -2 and -3 it
            // writes the same text as the first block.
            try
            {
                if (statusLabel.InvokeRequired)
                {
                    UpdateProgressHandler handler = new UpdateProgressHandler(UpdateProgress2);
                    object[] parameters = new object[] { value };
                    Invoke(handler, parameters);
                }
                else if (value == -1)
                {
                    statusLabel.Visible = true;
                    if (formatIndex == 28)
                        statusLabel.Text = StringTable.GetString470();
                    else
                        statusLabel.Text = StringTable.GetString471();
                    progressBar.Visible = false;
                }
                else
                {
                    if (value == -2)
                    {
                        statusLabel.Visible = true;
                        if (formatIndex == 28)
                            statusLabel.Text = StringTable.GetString472();
                        else if (formatIndex == 29)
                            statusLabel.Text = StringTable.GetString473();
                        else
                            statusLabel.Text = StringTable.GetString474();
                        progressBar.Visible = false;
                    }
                    else
                    {
                        if (value == -3)
                        {
                            statusLabel.Visible = true;
                            statusLabel.Text = StringTable.GetString475();
                        }
                        else
                        {
                            // Zero and one have fixed messages. Larger counts embed the number, so
                            // 12 gives GetString478 + "12" + GetString479.
                            if (value == 0)
                            {
                                statusLabel.Visible = true;
                                statusLabel.Text = StringTable.GetString466();
                            }
                            else if (value == 1)
                            {
                                statusLabel.Visible = true;
                                string status = string.Empty;
                                status = status + StringTable.GetString476() + StringTable.GetString477();
                                statusLabel.Text = status;
                            }
                            else if (value > 1)
                            {
                                statusLabel.Visible = true;
                                string statusText = string.Empty;
                                statusText = statusText + StringTable.GetString478() + value.ToString() + StringTable.GetString479();
                                statusLabel.Text = statusText;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Registers library licenses and then fills the connection-setting fields from
        /// StringTable. Each SetLicense call sits in its own try, so one library rejecting its
        /// license does not stop the others from being licensed. It also does not stop the settings
        /// below from being assigned.
        /// </summary>
        private void LoadLicensesAndSettings()
        {
            try
            {
                // The table entry is Base64 text. It is decoded to bytes, read as UTF-8 and turned
                // back into bytes so SetLicense can take it from a MemoryStream. A malformed entry
                // makes FromBase64String throw, and that license is skipped.
                string encoded = StringTable.GetString480();
                byte[] decoded = Convert.FromBase64String(encoded);
                string licenseText = Encoding.UTF8.GetString(decoded);
                byte[] licenseBytes = Encoding.UTF8.GetBytes(licenseText);
                MemoryStream licenseStream = new MemoryStream(licenseBytes);
                new Aspose.Email.License().SetLicense(licenseStream);
            }
            catch
            {
            }
            try
            {
                // MailBee takes its key as a string property rather than from a stream.
                MailBee.Global.LicenseKey = StringTable.GetString481();
            }
            catch
            {
            }
            try
            {
                // This is the same decode-and-stream sequence as above, with a new MemoryStream
                // built for this library.
                string encoded = StringTable.GetString480();
                byte[] decoded = Convert.FromBase64String(encoded);
                string licenseText = Encoding.UTF8.GetString(decoded);
                byte[] licenseBytes = Encoding.UTF8.GetBytes(licenseText);
                MemoryStream licenseStream = new MemoryStream(licenseBytes);
                new Aspose.Html.License().SetLicense(licenseStream);
            }
            catch
            {
            }
            try
            {
                string encoded = StringTable.GetString480();
                byte[] decoded = Convert.FromBase64String(encoded);
                string licenseText = Encoding.UTF8.GetString(decoded);
                byte[] licenseBytes = Encoding.UTF8.GetBytes(licenseText);
                MemoryStream licenseStream = new MemoryStream(licenseBytes);
                new Aspose.Words.License().SetLicense(licenseStream);
            }
            catch
            {
            }
            // A failure here only skips this library. The settings assignments after this block
            // still run.
            try
            {
                {
                    string encoded = StringTable.GetString480();
                    byte[] decoded = Convert.FromBase64String(encoded);
                    string licenseText = Encoding.UTF8.GetString(decoded);
                    byte[] licenseBytes = Encoding.UTF8.GetBytes(licenseText);
                    MemoryStream licenseStream = new MemoryStream(licenseBytes);
                    new Aspose.Pdf.License().SetLicense(licenseStream);
                }
            }
            catch
            {
            }
            // These fields are assigned whether or not any license step succeeded.
            profileName = StringTable.GetString482();
            clientSecret = StringTable.GetString483();
            applicationName = StringTable.GetString484();
            scopeName = StringTable.CachedString1();
            clientId = StringTable.GetString485();
            // The two AccessParameters sets share the same TenantId and UserId and differ only in
            // ClientId and ClientSecret.
            primaryAccess = new AccessParameters()
            {
                TenantId = StringTable.GetString486(),
                ClientId = StringTable.GetString487(),
                ClientSecret = StringTable.GetString488(),
                UserId = StringTable.CachedString1()
            };
            secondaryAccess = new AccessParameters()
            {
                TenantId = StringTable.GetString486(),
                ClientId = StringTable.GetString489(),
                ClientSecret = StringTable.GetString490(),
                UserId = StringTable.CachedString1()
            };
        }

        /// <summary>
        /// Writes the output folder box from any thread. EnsureImapFolder calls it after creating
        /// the folder under a prefixed name, so the form shows the name actually used.
        /// </summary>
        private void SetFolderText(string text)
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    outputPathTextBox.Text = text;
                }
                else
                {
                    // Marshals the text to the UI thread, and Invoke blocks until the box has been
                    // updated.
                    SetFolderTextHandler handler = new SetFolderTextHandler(SetFolderText);
                    object[] parameters = new object[] { text };
                    Invoke(handler, parameters);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the form to its idle state after a run ends or a check fails. It clears
        /// workerThread and cancelRequested, re-enables the action button and file-format selector,
        /// and then sets control visibility from formatIndex. For formats 14, 15 and 30 to 37 it
        /// also disposes and clears the Exchange client and shows the credential fields, so the
        /// next sign-in starts from a null Client.
        /// </summary>
        private void ResetControls()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    workerThread = null;
                    folderDelimiter = StringTable.CachedString1();
                    actionButton.Enabled = true;
                    progressBar.Visible = false;
                    statusLabel.Visible = false;
                    actionButton.Text = StringTable.CachedString368();
                    cancelRequested = false;
                    fileFormatComboBox.Enabled = true;
                    // Formats 31 to 33 in mailbox mode use a different action label. The later
                    // block for server formats does not change that text.
                    if ((formatIndex == 31) || (formatIndex == 32) || (formatIndex == 33))
                    {
                        if (mailboxCheckBox.Checked)
                        {
                            actionButton.Text = StringTable.CachedString38();
                        }
                    }
                    // These formats hide the source selector and its label, and every other format
                    // shows and enables them.
                    if ((formatIndex == 0) || (formatIndex == 5) || (formatIndex == 12) || (formatIndex == 13) || (formatIndex == 21) || (formatIndex == 23) || (formatIndex == 24) || (formatIndex == 26) || (formatIndex == 27) || (formatIndex == 28) || (formatIndex == 29))
                    {
                        formatComboBox.Enabled = false;
                        formatComboBox.Visible = false;
                        sourceLabel.Visible = false;
                    }
                    else
                    {
                        formatComboBox.Visible = true;
                        sourceLabel.Visible = true;
                        formatComboBox.Enabled = true;
                    }
                    // Server-based formats drop the current Client here, so ExchangeServerOption
                    // has to create a fresh one.
                    if ((formatIndex == 14) || (formatIndex == 15) || (formatIndex == 30) || (formatIndex == 31) || (formatIndex == 32) || (formatIndex == 33) || (formatIndex == 34) || (formatIndex == 35) || (formatIndex == 36) || (formatIndex == 37))
                    {
                        // Dispose errors are ignored so the rest of the reset still completes.
                        try
                        {
                            if (Client != null)
                                Client.Dispose();
                        }
                        catch
                        {
                        }
                        Client = null;
                        outputMode = StringTable.CachedString93();
                        formatComboBox.Enabled = false;
                        formatComboBox.Visible = false;
                        sourceLabel.Visible = false;
                        pathLabel.Visible = false;
                        outputPathTextBox.Visible = false;
                        browseButton.Visible = false;
                        descriptionLabel.Visible = true;
                        UserNameBox.Visible = true;
                        // Formats 30 and 31 hide the username label and password box. The others
                        // show them only when exchangeSourceCheckBox is clear, and otherwise leave
                        // their visibility unchanged.
                        if ((formatIndex == 30) || (formatIndex == 31))
                        {
                            usernameLabel.Visible = false;
                            passwordTextBox.Visible = false;
                        }
                        else
                        {
                            if (!exchangeSourceCheckBox.Checked)
                            {
                                usernameLabel.Visible = true;
                                passwordTextBox.Visible = true;
                            }
                        }
                        UserNameBox.Enabled = true;
                        passwordTextBox.Enabled = true;
                        optionTextBox.Enabled = true;
                        portTextBox.Enabled = true;
                    }
                    // Every format ends with an enabled, empty output path and
                    // folderCreatedFallback cleared. This keeps a prefix added by EnsureImapFolder
                    // from carrying over to the next run.
                    outputPathTextBox.Enabled = true;
                    browseButton.Enabled = true;
                    outputPathTextBox.Text = StringTable.CachedString1();
                    folderCreatedFallback = false;
                }
                else
                {
                    // ResetControls takes no arguments, so Invoke is called without a parameter
                    // array.
                    ResetControlsHandler handler = new ResetControlsHandler(ResetControls);
                    Invoke(handler);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles a click in the accounts context menu, writing the chosen item into column 1 of
        /// one resultsGrid row. accountsMenu.Tag must hold that row's index as a boxed int, or the
        /// unboxing cast throws.
        /// </summary>
        private void MapMenuItemClick(object sender, EventArgs e)
        {
            // Clicks from anything that is not a ToolStripItem are ignored.
            if (!(sender is ToolStripItem))
            {
                //Do nothing
            }
            else
            {
                string itemText = (sender as ToolStripItem).Text;
                // The item whose text equals GetString491 clears the mapping by writing
                // CachedString1 instead of its own text.
                if ((sender as ToolStripItem).Text == StringTable.GetString491())
                {
                    resultsGrid.Rows[(int)accountsMenu.Tag].Cells[1].Value = StringTable.CachedString1();
                }
                else
                    resultsGrid.Rows[(int)accountsMenu.Tag].Cells[1].Value = itemText;
            }
        }

        /// <summary>
        /// Starts the ConvertToExchange thread from the UI thread. The button label changes, and
        /// the browse, username and password controls are locked before Start, so the user cannot
        /// edit those inputs while the thread runs. If creating or starting the thread throws,
        /// ResetControls restores the idle form.
        /// </summary>
        private void StartWorker()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    // The thread is created with default settings, so it is a foreground thread
                    // that keeps the process alive until it finishes.
                    workerThread = new Thread(ConvertToExchange);
                    if (workerThread != null)
                    {
                        actionButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        UserNameBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                    }
                    workerThread.Start();
                }
                else
                {
                    // When called from another thread, the method re-runs itself on the UI thread
                    // through Invoke.
                    StartWorkerHandler handler = new StartWorkerHandler(StartWorker);
                    Invoke(handler);
                }
            }
            catch
            {
                ResetControls();
            }
        }

        /// <summary>
        /// Signs in to Exchange Web Services with the username, password and server name typed into
        /// the form. In mailbox mode it loads the mailbox list into contacts and stops, leaving the
        /// next choice to the user. Otherwise it starts the StartConversion thread through
        /// StartImapWorker. Every failure shows a message box and calls ResetControls.
        /// </summary>
        public void ExchangeServerOption()
        {
            try
            {
                // All three fields are required, and input made only of whitespace counts as
                // empty.
                if (UserNameBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty || optionTextBox.Text.Trim() == string.Empty)
                {
                    string message = StringTable.GetString492();
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }
                try
                {
                    // Mailbox mode reports progress through UpdateProgress, and the other path
                    // reports through UpdateStatus.
                    if (mailboxCheckBox.Checked)
                        UpdateProgress(0);
                    else
                        UpdateStatus(-1);
                    // This setting is process-wide. When it holds any value other than 0
                    // (SystemDefault on recent .NET Framework), it is replaced by TLS 1.2 alone. A
                    // value of 0 is left unchanged so the operating system chooses the protocol.
                    int securityProtocol = (int)ServicePointManager.SecurityProtocol;
                    try
                    {
                        if (securityProtocol != 0)
                        {
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        }
                    }
                    catch
                    {
                    }
                    // The service URL is the server name typed by the user, wrapped between two
                    // fixed parts from StringTable.
                    string serviceUrl = StringTable.GetString493() + optionTextBox.Text + StringTable.GetString494();
                    // The account text is split at the first occurrence of one separator, or of a
                    // second one if the first is absent. For a 12-character entry with the
                    // separator at index 4, the domain is characters 0 to 3 and the username is
                    // characters 5 to 11. With no separator, the domain stays empty.
                    int separatorIndex = UserNameBox.Text.IndexOf(StringTable.CachedString15());
                    if (separatorIndex == -1)
                    {
                        separatorIndex = UserNameBox.Text.IndexOf(StringTable.GetString495());
                    }
                    string username = string.Empty;
                    string domain = string.Empty;
                    if (separatorIndex != -1)
                    {
                        domain = UserNameBox.Text.Substring(0, separatorIndex);
                        username = UserNameBox.Text.Substring(separatorIndex + 1);
                    }
                    else
                    {
                        username = UserNameBox.Text;
                    }
                    try
                    {
                        domain = domain.Trim();
                        username = username.Trim();
                    }
                    catch
                    {
                    }
                    // Only the domain and username are trimmed. The password is passed exactly as
                    // typed, including any leading or trailing spaces.
                    Client = EWSClient.GetEWSClient(serviceUrl, username, passwordTextBox.Text, domain);
                    // Folder paths used through this client take a slash as the separator.
                    Client.UseSlashAsFolderSeparator = true;
                    // GetMailboxInfo talks to the server, so bad credentials or an unreachable
                    // server throw here and reach the catch below.
                    MailboxInfo = Client.GetMailboxInfo();
                    if (Client == null)
                    {
                        string message = StringTable.GetString496();
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return;
                    }
                    // The mailbox info is kept in primaryMailboxInfo as well as MailboxInfo.
                    primaryMailboxInfo = MailboxInfo;
                    if (mailboxCheckBox.Checked)
                    {
                        // In mailbox mode the mailbox list is loaded into contacts and the
                        // method returns without starting a worker. If GetMailboxes throws,
                        // the catch below reports a failed sign-in.
                        contacts = Client.GetMailboxes();
                        // accountsSelected is true only after a mailbox-mode sign-in, and the
                        // other path sets it to false.
                        accountsSelected = true;
                        UpdateProgress(1);
                        return;
                    }
                    else
                        accountsSelected = false;
                }
                catch (Exception)
                {
                    // Any exception here counts as a failed sign-in, whether or not Client was
                    // already assigned when it was thrown.
                    string message = StringTable.GetString496();
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }
                // This line is reached only after a successful sign-in outside mailbox mode.
                StartImapWorker();
            }
            catch (Exception)
            {
                // The outer catch covers failures outside the sign-in block, such as reading the
                // form fields during validation, and shows a separate message.
                string message = StringTable.GetString497();
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }

        /// <summary>
        /// Starts the StartConversion thread after a successful sign-in, locking the credential and
        /// server fields before Start. When called from another thread it re-runs itself on the UI
        /// thread, and if the thread cannot be started it falls back to ResetControls.
        /// </summary>
        private void StartImapWorker()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    workerThread = new Thread(StartConversion);
                    if (workerThread != null)
                    {
                        actionButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        UserNameBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                        optionTextBox.Enabled = false;
                    }
                    workerThread.Start();
                }
                else
                {
                    StartImapWorkerHandler handler = new StartImapWorkerHandler(StartImapWorker);
                    Invoke(handler);
                }
            }
            catch
            {
                ResetControls();
            }
        }

        /// <summary>
        /// Checks IMAP credentials for formats 14, 15 and 34 to 37 before conversion. It picks the
        /// server and port for the format, connects over SSL with Chilkat, logs in and disconnects
        /// straight away. The results are left in currentServer, imapPort, currentAccount and
        /// currentPassword. Format 36 tries up to three servers. On success it calls
        /// DispatchProcessing; on failure it shows a format-specific message and resets the form.
        /// </summary>
        public void IMAPOption()
        {
            try
            {
                // The folder delimiter is cleared at the start of every check.
                folderDelimiter = StringTable.CachedString1();
                if (UserNameBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
                {
                    string message = string.Empty;
                    // The warning text depends on the format, and for any other format the box is
                    // shown with an empty message.
                    if (formatIndex == 14)
                        message = StringTable.GetString498();
                    else if (formatIndex == 15)
                        message = StringTable.GetString499();
                    else if (formatIndex == 34)
                        message = StringTable.GetString500();
                    else if (formatIndex == 35)
                        message = StringTable.GetString501();
                    else if (formatIndex == 36)
                        message = StringTable.GetString502();
                    else if (formatIndex == 37)
                        message = StringTable.GetString503();
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }
                Chilkat.Imap imap;
                try
                {
                    imap = new Chilkat.Imap();
                    // If the component cannot be unlocked, the method returns after the error box
                    // without calling ResetControls, so the controls keep their current state.
                    bool unlocked = imap.UnlockComponent(StringTable.GetString504());
                    if (!unlocked)
                    {
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(StringTable.GetString505(), dialogTitle, buttons, MessageBoxIcon.Hand);
                        return;
                    }
                }
                catch
                {
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(StringTable.GetString505(), dialogTitle, buttons, MessageBoxIcon.Hand);
                    return;
                }
                string folderName = outputPathTextBox.Text;
                try
                {
                    UpdateStatus(-1);
                    string domainSuffix = string.Empty;
                    // Formats 14/34, 15, 35 and 36 use fixed servers on port 993, while format 37
                    // takes its host and port from the form.
                    if (formatIndex == 14 || formatIndex == 34)
                    {
                        domainSuffix = StringTable.GetString506();
                        currentServer = StringTable.GetString507();
                        imapPort = 993;
                    }
                    else if (formatIndex == 15)
                    {
                        domainSuffix = StringTable.GetString508();
                        currentServer = StringTable.GetString509();
                        imapPort = 993;
                    }
                    else if (formatIndex == 35)
                    {
                        domainSuffix = StringTable.CachedString1();
                        currentServer = StringTable.GetString510();
                        imapPort = 993;
                    }
                    else if (formatIndex == 36)
                    {
                        domainSuffix = StringTable.CachedString1();
                        currentServer = StringTable.GetString511();
                        imapPort = 993;
                    }
                    else if (formatIndex == 37)
                    {
                        // Format 37 needs both a host and a port. When both are missing, the
                        // missing host is the one reported.
                        if (optionTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                        {
                            string message = string.Empty;
                            if (optionTextBox.Text.Trim() == string.Empty)
                                message = StringTable.GetString512();
                            else
                                message = StringTable.GetString513();
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                            ResetControls();
                            return;
                        }
                        domainSuffix = StringTable.CachedString1();
                        currentServer = optionTextBox.Text;
                        // TryParse sets imapPort to 0 when the text is not a whole number, and
                        // that value is then used as the port.
                        int.TryParse(portTextBox.Text, out imapPort);
                    }
                    // The typed account and password are stored before the attempt, so they hold
                    // those values even if the login fails.
                    currentAccount = UserNameBox.Text;
                    currentPassword = passwordTextBox.Text;
                    string emailAddress = currentAccount;
                    imap.Ssl = true;
                    imap.Port = imapPort;
                    bool connected = imap.Connect(currentServer);
                    // loggedIn starts as true, so a failed connection is judged by connected alone
                    // and a successful one by the login result.
                    bool loggedIn = true;
                    if (connected)
                    {
                        loggedIn = imap.Login(emailAddress, currentPassword);
                        if (loggedIn)
                        {
                            // The session is closed immediately, because this method only tests
                            // that connecting and logging in succeed.
                            imap.Disconnect();
                        }
                    }
                    // For format 36, a failure moves on to two alternate servers in turn. Every
                    // other format fails at once.
                    if (!connected || !loggedIn)
                    {
                        if (formatIndex == 36)
                        {
                            domainSuffix = StringTable.CachedString1();
                            currentServer = StringTable.GetString514();
                            imapPort = 993;
                            currentAccount = UserNameBox.Text;
                            currentPassword = passwordTextBox.Text;
                            emailAddress = currentAccount;
                            imap.Ssl = true;
                            imap.Port = imapPort;
                            connected = imap.Connect(currentServer);
                            loggedIn = true;
                            if (connected)
                            {
                                loggedIn = imap.Login(emailAddress, currentPassword);
                                // On the alternate servers, Disconnect runs after any login
                                // attempt, whether it succeeded or not.
                                imap.Disconnect();
                            }
                            // The second server counts as failed if either the connect or the
                            // login failed.
                            if (!(connected && loggedIn))
                            {
                                domainSuffix = StringTable.CachedString1();
                                currentServer = StringTable.GetString515();
                                imapPort = 993;
                                currentAccount = UserNameBox.Text;
                                currentPassword = passwordTextBox.Text;
                                emailAddress = currentAccount;
                                imap.Ssl = true;
                                imap.Port = imapPort;
                                connected = imap.Connect(currentServer);
                                loggedIn = true;
                                if (connected)
                                {
                                    loggedIn = imap.Login(emailAddress, currentPassword);
                                    imap.Disconnect();
                                }
                                // All three servers have failed for format 36.
                                if (!connected || !loggedIn)
                                {
                                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                                    if (formatIndex == 14 || formatIndex == 34)
                                    {
                                        string message = StringTable.GetString516();
                                        MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                        // For formats 14 and 34, and for 15 below, the message is
                                        // followed by Process.Start on a fixed StringTable entry,
                                        // which passes that entry to the shell.
                                        Process.Start(new ProcessStartInfo(StringTable.GetString517()));
                                    }
                                    else if (formatIndex == 15)
                                    {
                                        MessageBox.Show(StringTable.GetString518(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                        Process.Start(StringTable.GetString519());
                                    }
                                    else if (formatIndex == 35 || formatIndex == 36 || formatIndex == 37)
                                        MessageBox.Show(StringTable.GetString520(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                    ResetControls();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            if (formatIndex == 14 || formatIndex == 34)
                            {
                                string message = StringTable.GetString516();
                                MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                Process.Start(new ProcessStartInfo(StringTable.GetString517()));
                            }
                            else if (formatIndex == 15)
                            {
                                MessageBox.Show(StringTable.GetString518(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                Process.Start(StringTable.GetString519());
                            }
                            else if (formatIndex == 35 || formatIndex == 36 || formatIndex == 37)
                                MessageBox.Show(StringTable.GetString520(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                            ResetControls();
                            return;
                        }
                    }
                    else
                    {
                        // On success the account is kept exactly as typed, because no domain
                        // suffix is added on this path.
                        currentAccount = emailAddress;
                    }
                }
                catch (Exception)
                {
                    // Exceptions from Chilkat or from Process.Start land here and get the same
                    // format-specific message as a failed login.
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    if (formatIndex == 14 || formatIndex == 34)
                    {
                        string message = StringTable.GetString516();
                        MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                        Process.Start(new ProcessStartInfo(StringTable.GetString517()));
                    }
                    else if (formatIndex == 15)
                    {
                        MessageBox.Show(StringTable.GetString518(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                        Process.Start(StringTable.GetString519());
                    }
                    else if (formatIndex == 35 || formatIndex == 36 || formatIndex == 37)
                        MessageBox.Show(StringTable.GetString520(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }
                // This call runs only when one of the tried servers accepted the login.
                DispatchProcessing();
            }
            catch (Exception)
            {
                string message = StringTable.GetString497();
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }

        /// <summary>
        /// Makes sure the output folder exists on the IMAP server, creating it when missing, and
        /// returns true on success; it uses MailBee. Up to three rounds are tried. The first uses
        /// the format's main server. The second uses, for formats 35 and 36, an alternate server,
        /// and for others it retries the same one. The third, for format 36 only, uses another
        /// server. If creating the folder under its typed name fails, a prefixed name is tried and
        /// written back to the form on success.
        /// </summary>
        private bool EnsureImapFolder()
        {
            MailBee.ImapMail.Imap imap = null;
            bool failed = false;
            // This is the same credential check as in IMAPOption, but it returns false after
            // resetting the form.
            if (UserNameBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
            {
                string message = string.Empty;
                if (formatIndex == 14)
                    message = StringTable.GetString498();
                else if (formatIndex == 15)
                    message = StringTable.GetString499();
                else if (formatIndex == 34)
                    message = StringTable.GetString500();
                else if (formatIndex == 35)
                    message = StringTable.GetString501();
                else if (formatIndex == 36)
                    message = StringTable.GetString502();
                else if (formatIndex == 37)
                    message = StringTable.GetString503();
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                ResetControls();
                return false;
            }
            string folderName = outputPathTextBox.Text;
            try
            {
                UpdateStatus(-1);
                string domainSuffix = string.Empty;
                if (formatIndex == 14 || formatIndex == 34)
                {
                    domainSuffix = StringTable.GetString506();
                    currentServer = StringTable.GetString507();
                    imapPort = 993;
                }
                else if (formatIndex == 15)
                {
                    domainSuffix = StringTable.GetString508();
                    currentServer = StringTable.GetString509();
                    imapPort = 993;
                }
                else if (formatIndex == 35)
                {
                    domainSuffix = StringTable.CachedString1();
                    currentServer = StringTable.GetString510();
                    imapPort = 993;
                }
                else if (formatIndex == 36)
                {
                    domainSuffix = StringTable.CachedString1();
                    currentServer = StringTable.GetString511();
                    imapPort = 993;
                }
                else if (formatIndex == 37)
                {
                    // Format 37 needs a host and a port, and returns false after the warning when
                    // either is missing.
                    if (optionTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                    {
                        string message = string.Empty;
                        if (optionTextBox.Text.Trim() == string.Empty)
                            message = StringTable.GetString512();
                        else
                            message = StringTable.GetString513();
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(message, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return false;
                    }
                    domainSuffix = StringTable.CachedString1();
                    currentServer = optionTextBox.Text;
                    int.TryParse(portTextBox.Text, out imapPort);
                }
                currentAccount = UserNameBox.Text;
                currentPassword = passwordTextBox.Text;
                string emailAddress = currentAccount;
                // Connects with MailBee to the host and port chosen above.
                imap = new MailBee.ImapMail.Imap();
                if (imap.Connect(currentServer, imapPort))
                {
                    bool loggedIn = false;
                    // If the lower-cased, trimmed account already contains domainSuffix, it is
                    // used as is; otherwise the suffix is appended for the login. For format 15,
                    // an account lacking GetString508 logs in as the account followed by
                    // GetString508.
                    if (currentAccount.ToLower().Trim().Contains(domainSuffix))
                        loggedIn = imap.Login(emailAddress, currentPassword);
                    else
                    {
                        loggedIn = imap.Login(emailAddress + domainSuffix, currentPassword);
                        emailAddress += domainSuffix;
                    }
                    if (loggedIn)
                    {
                        imap.SelectFolder(StringTable.GetString521());
                        // An empty collection returned for folderName is taken to mean the folder
                        // does not exist yet.
                        MailBee.ImapMail.FolderCollection folders = imap.DownloadFolders(false, null, folderName);
                        if (folders.Count == 0)
                        {
                            if (!imap.CreateFolder(folderName))
                            {
                                failed = true;
                            }
                            // If the plain name is refused, a second attempt prefixes it with
                            // GetString522. Success updates the output box through SetFolderText,
                            // so later steps see the new name, and sets folderCreatedFallback.
                            if (failed)
                            {
                                folderName = StringTable.GetString522() + folderName;
                                if (imap.CreateFolder(folderName))
                                {
                                    failed = false;
                                    SetFolderText(folderName);
                                    folderCreatedFallback = true;
                                }
                            }
                        }
                        // currentAccount takes the suffixed address only when this round fully
                        // succeeded. Otherwise it keeps the typed text, and the later rounds log
                        // in with that.
                        if (!failed)
                            currentAccount = emailAddress;
                    }
                    else
                    {
                        failed = true;
                    }
                    imap.Disconnect();
                }
                else
                {
                    failed = true;
                }
            }
            catch (Exception ex)
            {
                failed = true;
                // When the exception message contains GetString523, the prefixed folder name is
                // tried on the same connection before this round is given up.
                if (ex.Message.IndexOf(StringTable.GetString523(), 0) != -1)
                {
                    folderName = StringTable.GetString522() + folderName;
                    if (imap.CreateFolder(folderName))
                    {
                        failed = false;
                        SetFolderText(folderName);
                        folderCreatedFallback = true;
                    }
                }
            }
            // In the second round, formats 35 and 36 switch to another server on port 993. Other
            // formats retry the server and port from the first round, with the folder name read
            // again from the form.
            if (failed)
            {
                if (formatIndex == 35)
                {
                    currentServer = StringTable.GetString524();
                    imapPort = 993;
                }
                else if (formatIndex == 36)
                {
                    currentServer = StringTable.GetString514();
                    imapPort = 993;
                }
                failed = false;
                try
                {
                    folderName = outputPathTextBox.Text;
                    imap = new MailBee.ImapMail.Imap();
                    if (imap.Connect(currentServer, imapPort))
                    {
                        bool loggedIn = false;
                        // These retry rounds log in with currentAccount as it stands, without
                        // appending domainSuffix.
                        loggedIn = imap.Login(currentAccount, currentPassword);
                        if (loggedIn)
                        {
                            imap.SelectFolder(StringTable.GetString521());
                            MailBee.ImapMail.FolderCollection folders = imap.DownloadFolders(false, null, folderName);
                            if (folders.Count == 0)
                            {
                                if (!imap.CreateFolder(folderName))
                                {
                                    failed = true;
                                }
                                if (failed)
                                {
                                    folderName = StringTable.GetString522() + folderName;
                                    if (imap.CreateFolder(folderName))
                                    {
                                        failed = false;
                                        SetFolderText(folderName);
                                        folderCreatedFallback = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            failed = true;
                        }
                        imap.Disconnect();
                    }
                    else
                    {
                        failed = true;
                    }
                }
                catch
                {
                    failed = true;
                }
            }
            // The third round runs for format 36 only and uses another fixed server on port 993.
            if (failed && formatIndex == 36)
            {
                if (formatIndex == 36)
                {
                    currentServer = StringTable.GetString515();
                    imapPort = 993;
                }
                failed = false;
                try
                {
                    folderName = outputPathTextBox.Text;
                    imap = new MailBee.ImapMail.Imap();
                    if (imap.Connect(currentServer, imapPort))
                    {
                        bool loggedIn = false;
                        loggedIn = imap.Login(currentAccount, currentPassword);
                        if (loggedIn)
                        {
                            imap.SelectFolder(StringTable.GetString521());
                            MailBee.ImapMail.FolderCollection folders = imap.DownloadFolders(false, null, folderName);
                            if (folders.Count == 0)
                            {
                                if (!imap.CreateFolder(folderName))
                                {
                                    failed = true;
                                }
                                if (failed)
                                {
                                    folderName = StringTable.GetString522() + folderName;
                                    if (imap.CreateFolder(folderName))
                                    {
                                        failed = false;
                                        SetFolderText(folderName);
                                        folderCreatedFallback = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            failed = true;
                        }
                        imap.Disconnect();
                    }
                    else
                    {
                        failed = true;
                    }
                }
                catch
                {
                    failed = true;
                }
            }
            // The result reflects the last round that ran. A success in any round sets failed to
            // false, which stops the later rounds from running.
            if (failed)
            {
                return false;
            }
            return true;
        }
    }
}
