/*
 * Handles the sign-in step for server-based sources in the main window and the UI helpers that
 * step relies on. ExchangeServerOption checks the fields and builds an EWS client. In admin mode
 * it only lists mailboxes; otherwise it starts a worker running ConvertMailboxes2. IMAPOption and
 * TryConnectImap pick an IMAP server and port from ConversionMode, test the login, and retry other
 * servers for some modes. Both share the fields imapServer, imapPort, imapUser and imapPassword
 * with the worker. Each failure path shows a message box and ends in ResetControls, which marshals
 * itself to the UI thread like the other helpers here.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using MailBee.ImapMail;
using App.Text;
using Aspose.Email.Clients.Exchange.WebService;


namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        #region assets

        #region functions to the panel's controls

        /// <summary>
        /// Shows or hides progress bar and a message under it depending on given progressBarValue and appropriately sets the message under it.
        /// </summary>
        /// <param name="progressBarValue">Progress bar's value.</param>
        private void UpdateProgressStatus(int progressBarValue)
        {
            // The first block sets visibility. Codes -1, -2 and -3 show the label, and -1 and -2
            // also hide the bar. Any value of 0 or more shows both the bar and the label, and a
            // positive value also becomes the bar's position.
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    if (progressBarValue == (-1))
                    {
                        statusLabel.Visible = true;
                        if (ConversionMode == 28) statusLabel.Text = StringTable.CachedText516();
                        else statusLabel.Text = StringTable.CachedText517();
                        progressBar.Visible = false;
                    }
                    else if (progressBarValue == (-2))
                    {
                        statusLabel.Visible = true;
                        if (ConversionMode == 28) statusLabel.Text = StringTable.CachedText518();
                        else if (ConversionMode == 29) statusLabel.Text = StringTable.CachedText519();
                        else statusLabel.Text = StringTable.CachedText520();
                        progressBar.Visible = false;
                    }
                    else if (progressBarValue == (-3))
                    {
                        statusLabel.Visible = true;
                        statusLabel.Text = StringTable.CachedText521();
                    }
                    else
                    {
                        progressBar.Visible = true;
                        statusLabel.Visible = true;
                        if (progressBarValue > 0)
                        {
                            // WinForms throws if the value lies outside the bar's Minimum..Maximum
                            // range; the empty catch below swallows that, leaving the bar at its
                            // old position.
                            progressBar.Value = progressBarValue;
                        }
                    }
                }
                else
                {
                    // Invoke runs this same method on the UI thread and blocks the caller until it
                    // finishes, so the worker cannot race ahead of the display.
                    this.Invoke(new StatusUpdateHandler(this.UpdateProgressStatus), new object[] { progressBarValue });
                }
            }
            catch { ; }

            // The second block chooses the label text for each code. Negative codes and the values
            // 0 and 1 return early; values above 1 fall through to a counted message.
            try
            {
                if (statusLabel.InvokeRequired)
                {
                    this.Invoke(new StatusUpdateHandler(this.UpdateProgressStatus), new object[] { progressBarValue });
                    return;
                }

                // For -1 the wording depends only on whether the mode is 28.
                if (progressBarValue == (-1))
                {
                    statusLabel.Visible = true;
                    if (ConversionMode == 28) statusLabel.Text = StringTable.CachedText516();
                    else statusLabel.Text = StringTable.CachedText517();
                    progressBar.Visible = false;
                    return;
                }
                else if (progressBarValue == (-2))//cancelled by user
                {
                    statusLabel.Visible = true;
                    // The cancellation text has three variants: mode 28, mode 29, and every other
                    // mode.
                    if (ConversionMode == 28) statusLabel.Text = StringTable.CachedText518();
                    else if (ConversionMode == 29) statusLabel.Text = StringTable.CachedText519();
                    else statusLabel.Text = StringTable.CachedText520();
                    progressBar.Visible = false;
                    return;
                }
                else if (progressBarValue == (-3))
                {
                    statusLabel.Visible = true;
                    // Unlike -1 and -2, code -3 leaves the progress bar's visibility as it was.
                    statusLabel.Text = StringTable.CachedText521();
                    return;

                }
                else if (progressBarValue == 0)
                {
                    statusLabel.Visible = true;
                    // Zero is the value ExchangeServerOption sends at the start of an admin-mode
                    // sign-in.
                    statusLabel.Text = StringTable.CachedText510();
                    return;
                }
                else if (progressBarValue == 1)
                {
                    statusLabel.Visible = true;
                    string sConnected = string.Empty;
                    // The message for 1 is two string-table pieces joined together, with no number
                    // in it.
                    sConnected += StringTable.CachedText522() + StringTable.CachedText523();
                    statusLabel.Text = sConnected;
                    return;
                }
                else if (progressBarValue > 1)
                {
                    statusLabel.Visible = true;
                    string sConnected = string.Empty;
                    // The value is placed between two fixed pieces; for example, 5 gives the
                    // prefix, then "5", then the suffix.
                    sConnected += StringTable.CachedText524() + progressBarValue.ToString() + StringTable.CachedText525();
                    statusLabel.Text = sConnected;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds the two throttles from the current spinner values. Both are read first, so the
        /// new limits match what the user set at the moment of the call.
        /// </summary>
        private void ResetSemaphores()
        {
            int maxDownloads = (int)threadLimitUpDown.Value;
            int maxXmlBuilds = (int)messageLimitUpDown.Value;
            int maxWrites = (int)connectionLimitUpDown.Value;

            // The old instances are disposed and replaced, so code must read the fields again
            // after a reset. A reference kept from before would throw ObjectDisposedException on
            // use.
            try { threadSemaphore?.Dispose(); } catch { }
            try { connectionSemaphore?.Dispose(); } catch { }

            // Downloads are capped by threadLimitUpDown and the second semaphore by
            // messageLimitUpDown. With a limit of 4, four callers pass Wait and a fifth blocks
            // until one releases.
            threadSemaphore = new SemaphoreSlim(maxDownloads);
            connectionSemaphore = new SemaphoreSlim(maxXmlBuilds);
        }

        /// <summary>
        /// Applies the library licenses, then fills the access fields used for the Office
        /// connection. Each license sits in its own try, so a failure in one library does not stop
        /// the others from being licensed.
        /// </summary>
        private void ApplyLicenses()
        {
            // ----------------------------
            // Aspose license setup
            // ----------------------------
            try
            {
                string licB64 = StringTable.CachedText526(); // base64 of license XML
                // FromBase64String throws FormatException on malformed text; the empty catch then
                // leaves that library unlicensed without any message.
                byte[] licBytes = System.Convert.FromBase64String(licB64);
                string licXml = System.Text.Encoding.UTF8.GetString(licBytes);

                Aspose.Email.License emailLicense = new Aspose.Email.License();
                // Each library gets a new stream starting at position zero, built from the XML
                // text encoded again as UTF-8.
                MemoryStream s1 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(licXml));
                emailLicense.SetLicense(s1);
            }
            catch { }

            try
            {
                // MailBee takes its key as a plain string assignment rather than a stream.
                MailBee.Global.LicenseKey = StringTable.CachedText527();
            }
            catch { }

            try
            {
                string licB64 = StringTable.CachedText526();
                byte[] licBytes = System.Convert.FromBase64String(licB64);
                string licXml = System.Text.Encoding.UTF8.GetString(licBytes);

                Aspose.Html.License htmlLicense = new Aspose.Html.License();
                MemoryStream s2 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(licXml));
                htmlLicense.SetLicense(s2);
            }
            catch { }

            try
            {
                string licB64 = StringTable.CachedText526();
                byte[] licBytes = System.Convert.FromBase64String(licB64);
                string licXml = System.Text.Encoding.UTF8.GetString(licBytes);

                Aspose.Words.License wordsLicense = new Aspose.Words.License();
                MemoryStream s3 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(licXml));
                wordsLicense.SetLicense(s3);
            }
            catch { }

            try
            {
                string licB64 = StringTable.CachedText526();
                byte[] licBytes = System.Convert.FromBase64String(licB64);
                string licXml = System.Text.Encoding.UTF8.GetString(licBytes);

                Aspose.Pdf.License pdfLicense = new Aspose.Pdf.License();
                MemoryStream s4 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(licXml));
                pdfLicense.SetLicense(s4);
            }
            catch { }

            // These assignments sit outside any try, so an exception here reaches the caller
            // instead of being swallowed.
            officeTenant = StringTable.CachedText528();
            clientId = StringTable.CachedText529();
            clientSecret = StringTable.CachedText530();
            applicationName = StringTable.CachedString1();
            officeResource = StringTable.CachedText531();

            // The two access sets share the tenant and the user id and differ only in client id
            // and secret.
            primaryAccess = new AccessParameters
            {
                TenantId = StringTable.CachedText532(),
                ClientId = StringTable.CachedText533(),
                ClientSecret = StringTable.CachedText534(),
                UserId = StringTable.CachedString1()
            };

            secondaryAccess = new AccessParameters
            {
                TenantId = StringTable.CachedText532(),
                ClientId = StringTable.CachedText535(),
                ClientSecret = StringTable.CachedText536(),
                UserId = StringTable.CachedString1()
            };
        }

        /// <summary>
        /// Sets the output folder text from the thread that created the controls.
        /// </summary>
        /// <param name="text">Folder text.</param>
        private void SetFolderText(string text)
        {
            // Writes the output folder box, marshalling to the UI thread when called from a
            // worker. TryConnectImap uses it to show a renamed target folder.
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    outputPathTextBox.Text = text;
                }
                else
                {
                    // Invoke blocks until the UI thread has set the text, so the caller can read
                    // the box straight afterwards and see the new value.
                    FolderTextHandler dm = new FolderTextHandler(this.SetFolderText);
                    this.Invoke(dm, new object[] { text });
                }
            }
            catch { }
        }

        /// <summary>
        /// Accesses a method that resets visibility of controls from thread that created them.
        /// </summary>
        private void ResetControls()
        {
            // Puts the form back into its idle state after a run or a failed sign-in. Every error
            // path in this file calls it, and it marshals itself to the UI thread when needed.
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    // Clearing the field does not stop a thread that is still running; it only
                    // drops this reference to it.
                    workerThread = null;
                    defaultFolderName = StringTable.CachedString1();
                    startButton.Enabled = true;
                    progressBar.Visible = false;
                    statusLabel.Visible = false;
                    // The default start-button text is set first, so the admin-mode override below
                    // can replace it for modes 31 to 33.
                    startButton.Text = StringTable.CachedString393();
                    cancelRequested = false;
                    formatComboBox.Enabled = true;
                    cancelLabel.Visible = false;
                    percentLabel.Visible = false;
                    hintLabel.Visible = false;
                    lastMessage = string.Empty;
                    itemCount = 0;

                    // Reset button text selon state
                    if (ConversionMode == 31 || ConversionMode == 32 || ConversionMode == 33)
                    {
                        if (adminModeCheckBox.Checked)
                            startButton.Text = StringTable.CachedString38();
                    }

                    // The listed modes hide and disable the format selector. Every other mode
                    // shows and enables it again.
                    if (ConversionMode == 0 || ConversionMode == 5 || ConversionMode == 12 || ConversionMode == 13 || ConversionMode == 21 || ConversionMode == 23 || ConversionMode == 24 || ConversionMode == 26 || ConversionMode == 27 || ConversionMode == 28 || ConversionMode == 29)
                    {
                        formatCombo.Enabled = false;
                        formatCombo.Visible = false;
                        formatLabel.Visible = false;
                    }
                    else
                    {
                        formatCombo.Visible = true;
                        formatLabel.Visible = true;
                        formatCombo.Enabled = true;
                    }



                    // Credentials UI reset
                    if (ConversionMode == 14 || ConversionMode == 15 || ConversionMode == 30 || ConversionMode == 31 || ConversionMode == 32 ||
                        ConversionMode == 33 || ConversionMode == 34 || ConversionMode == 35 || ConversionMode == 36 || ConversionMode == 37)
                    {
                        // Dispose previous Client if exists
                        try
                        {
                            // The old client is disposed before the field is cleared, so a new
                            // sign-in always builds a new client.
                            if (Client != null)
                                Client.Dispose();
                        }
                        catch { }

                        Client = null;

                        statusText = StringTable.CachedString94();
                        formatCombo.Enabled = false;
                        formatCombo.Visible = false;
                        formatLabel.Visible = false;
                        folderLabel.Visible = false;
                        outputPathTextBox.Visible = false;
                        browseButton.Visible = false;
                        sourceLabel.Visible = true;
                        userNameBox.Visible = true;

                        // Modes 30 and 31 always hide the password fields. Other modes show them
                        // only when anonymous is unchecked; when it is checked, their visibility
                        // is left unchanged.
                        if (ConversionMode == 30 || ConversionMode == 31)
                        {
                            passwordLabel.Visible = false;
                            passwordBox.Visible = false;
                        }
                        else
                        {
                            if (!anonymousCheckBox.Checked)
                            {
                                passwordLabel.Visible = true;
                                passwordBox.Visible = true;
                            }
                        }

                        // The credential and server boxes are enabled again because
                        // StartImapThread and StartExchangeThread disable them when a run starts.
                        userNameBox.Enabled = true;
                        passwordBox.Enabled = true;

                        hostTextBox.Enabled = true;
                        portTextBox.Enabled = true;
                    }

                    outputPathTextBox.Enabled = true;
                    browseButton.Enabled = true;
                    // The path is reset to the string-table default. TryConnectImap reads this box
                    // as its target folder name.
                    outputPathTextBox.Text = StringTable.CachedString1();

                    // Clears the flag TryConnectImap sets after creating a prefixed folder, so it
                    // does not carry over to the next run.
                    folderCreated = false;

                    StopTimer();
                    // Clears the ignore-all choice kept by TopMostMessageBox, so the next run
                    // shows its prompts again.
                    TopMostMessageBox.ResetIgnoreAll();
                }
                else
                {
                    ResetHandler dm = new ResetHandler(this.ResetControls);
                    this.Invoke(dm, new object[] { });
                }
            }
            catch { }
        }



        /// <summary>
        /// Context-menu handler for the file grid. gridContextMenu.Tag must hold the row index as a
        /// boxed int, or the cast throws. One special item resets column 1 to the default string;
        /// any other item writes its own text there.
        /// </summary>
        private void OnMappingMenuItemClick(object sender, EventArgs e)
        {
            if (!(sender is ToolStripItem))
                return;
            ToolStripItem itm = (ToolStripItem)sender;
            if (itm.Text == StringTable.CachedText537())
            {
                fileGrid.Rows[(int)gridContextMenu.Tag].Cells[1].Value = StringTable.CachedString1();
                return;
            }

            fileGrid.Rows[(int)gridContextMenu.Tag].Cells[1].Value = itm.Text;
        }

        #endregion

        #region functions to download emails based on user's choice

        public void ExchangeServerOption()
        {
            try
            {
                // Exchange needs the user name, password and host. A blank value, or one of only
                // spaces, stops here before any network call.
                if (userNameBox.Text.Trim() == string.Empty || passwordBox.Text.Trim() == string.Empty || hostTextBox.Text.Trim() == string.Empty)
                {
                    string ss = StringTable.CachedText538();
                    MessageBoxButtons errorButton = MessageBoxButtons.OK;
                    System.Windows.Forms.MessageBox.Show(ss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }

                try
                {
                    // Admin mode reports through UpdateProgress with 0; other runs report the -1
                    // status code through ReportProgress.
                    if (adminModeCheckBox.Checked) UpdateProgress(0);
                    else ReportProgress(-1);

                    System.Net.SecurityProtocolType securityProtocolType = ServicePointManager.SecurityProtocol;
                    try
                    {
                        // TLS 1.2 is forced only when the process is not already on SystemDefault,
                        // so a protocol choice left to the operating system stays as it is.
                        if (securityProtocolType != SecurityProtocolType.SystemDefault)
                        {
                            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        }
                    }
                    catch
                    {
                    }

                    // The service URL is the host text, untrimmed, placed between two fixed
                    // string-table pieces.
                    string exchangeUrl = StringTable.CachedText539() + hostTextBox.Text + StringTable.CachedText540();
                    // Two separators are tried in turn, and the entry is split at the first one
                    // found. For a separator at index 4 in a 9-character entry, characters 0 to 3
                    // become the domain and 5 to 8 the user.
                    int backslashChar = userNameBox.Text.IndexOf(StringTable.CachedString16());
                    if (backslashChar == -1)
                    {
                        backslashChar = userNameBox.Text.IndexOf(StringTable.CachedText541());
                    }

                    string domain = string.Empty;
                    string userName = string.Empty;
                    if (!(backslashChar == -1))
                    {
                        domain = userNameBox.Text.Substring(0, backslashChar);
                        userName = userNameBox.Text.Substring(backslashChar + 1);
                    }
                    else
                    {
                        // With no separator, the whole entry is the user and the domain stays an
                        // empty string.
                        userName = userNameBox.Text;
                    }
                    try
                    {
                        domain = domain.Trim();
                        userName = userName.Trim();
                    }
                    catch { }


                    Client = EWSClient.GetEWSClient(exchangeUrl, userName, passwordBox.Text, domain);

                    Client.UseSlashAsFolderSeparator = true;
                    // GetMailboxInfo is the first call that needs the server, so wrong credentials
                    // or a wrong host surface here and are handled by the catch below.
                    mailboxInfo = Client.GetMailboxInfo();

                    if (Client == null)
                    {
                        string ss = StringTable.CachedText542();
                        MessageBoxButtons errorButton = MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(ss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return;
                    }
                    selectedMailboxInfo = mailboxInfo;

                    // In admin mode a successful listing returns without starting a worker. If
                    // GetMailboxes throws, the catch below reports a failed sign-in.
                    if (adminModeCheckBox.Checked)
                    {
                        // The mailbox list goes into contacts, and includeAllMailboxes tells the
                        // rest of the run to cover every mailbox. UpdateProgress(1) then shows the
                        // connected message.
                        contacts = Client.GetMailboxes();
                        includeAllMailboxes = true;
                        UpdateProgress(1);

                        return;
                    }
                    else
                    {
                        // A normal sign-in covers only the signed-in mailbox.
                        includeAllMailboxes = false;
                    }
                }
                catch (Exception)
                {
                    // Any exception here counts as a failed sign-in, whether or not the client
                    // was already assigned when it was thrown.
                    string ss = StringTable.CachedText542();
                    MessageBoxButtons errorButton = MessageBoxButtons.OK;
                    System.Windows.Forms.MessageBox.Show(ss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }

                // Only non-admin sign-ins reach this call, which starts the ConvertMailboxes2
                // worker.
                StartImapThread();
            }
            catch (Exception)
            {
                // The outer catch shows a different, general message from the sign-in failure
                // above.
                string ss = StringTable.CachedText543();
                MessageBoxButtons errorButton = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(ss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }

        /// <summary>
        /// Starts the worker thread that exports to Exchange.
        /// </summary>
        private void StartExchangeThread()
        {
            // Creates the ExportToExchange worker on the UI thread and locks the folder and
            // credential inputs while it runs.
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    startButton.Enabled = true;
                    workerThread = new Thread(new ThreadStart(ExportToExchange));

                    if (workerThread != null)
                    {
                        startButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        userNameBox.Enabled = false;
                        passwordBox.Enabled = false;
                    }

                    // Start comes last, so the button text and disabled inputs are in place before
                    // the worker can report progress.
                    workerThread.Start();
                }
                else
                {
                    StartExchangeHandler dm = new StartExchangeHandler(this.StartExchangeThread);
                    this.Invoke(dm, new object[] { });
                }
            }
            catch
            {
                // Any failure while starting puts the form back in its idle state.
                ResetControls();
            }
        }

        /// <summary>
        /// Starts the worker thread that converts the mailboxes.
        /// </summary>
        private void StartImapThread()
        {
            // Same pattern as StartExchangeThread, but the worker runs ConvertMailboxes2 and the
            // host box is also locked.
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    startButton.Enabled = true;
                    workerThread = new Thread(new ThreadStart(ConvertMailboxes2));

                    if (workerThread != null)
                    {
                        startButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        userNameBox.Enabled = false;
                        passwordBox.Enabled = false;
                        hostTextBox.Enabled = false;
                    }

                    workerThread.Start();
                }
                else
                {
                    StartImapHandler dm = new StartImapHandler(this.StartImapThread);
                    this.Invoke(dm, new object[] { });
                }
            }
            catch
            {
                ResetControls();
            }
        }



        /// <summary>
        /// Checks the IMAP login and starts the worker thread.
        /// </summary>
        public void IMAPOption()
        {
            // Checks the credentials, unlocks Chilkat, picks the IMAP server from the mode and
            // tests the login. Mode 36 tries up to two fallback servers. On success it hands off
            // to StartWorkerThread.
            try
            {
                defaultFolderName = StringTable.CachedString1();
                string ss;


                if (userNameBox.Text.Trim() == string.Empty || passwordBox.Text.Trim() == string.Empty)
                {
                    ss = string.Empty;
                    // Each listed mode has its own prompt. Any other mode shows an empty message.
                    if (ConversionMode == 14) ss = StringTable.CachedText544();
                    else if (ConversionMode == 15) ss = StringTable.CachedText545();
                    else if (ConversionMode == 34) ss = StringTable.CachedText546();
                    else if (ConversionMode == 35) ss = StringTable.CachedText547();
                    else if (ConversionMode == 36) ss = StringTable.CachedText548();
                    else if (ConversionMode == 37) ss = StringTable.CachedText549();

                    MessageBoxButtons errorButton = MessageBoxButtons.OK;
                    System.Windows.Forms.MessageBox.Show(ss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }

                Chilkat.Imap imap;
                try
                {
                    imap = new Chilkat.Imap();

                    // When the unlock fails, the method returns without calling ResetControls, so
                    // the form keeps its current state.
                    bool success = imap.UnlockComponent(StringTable.CachedText550());

                    if (!success)
                    {
                        MessageBoxButtons errorButton = MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(StringTable.CachedText551(), messageCaption, errorButton, MessageBoxIcon.Hand);
                        return;
                    }
                }
                catch
                {
                    MessageBoxButtons errorButton = MessageBoxButtons.OK;
                    System.Windows.Forms.MessageBox.Show(StringTable.CachedText551(), messageCaption, errorButton, MessageBoxIcon.Hand);
                    return;
                }

                string sFolder = outputPathTextBox.Text;

                try
                {
                    ReportProgress(-1);
                    string loginSuffix = string.Empty;

                    // Modes 14 and 34 share one server, and 15, 35 and 36 each have their own. All
                    // of these use port 993, while mode 37 takes host and port from the form.
                    if (ConversionMode == 14 || ConversionMode == 34)
                    {
                        loginSuffix = StringTable.CachedText552();
                        imapServer = StringTable.CachedText553();
                        imapPort = 993;
                    }
                    else if (ConversionMode == 15)
                    {
                        loginSuffix = StringTable.CachedText554();
                        imapServer = StringTable.CachedText555();
                        imapPort = 993;
                    }
                    else if (ConversionMode == 35)
                    {
                        loginSuffix = StringTable.CachedString1();
                        imapServer = StringTable.CachedText556();
                        imapPort = 993;
                    }
                    else if (ConversionMode == 36)
                    {
                        loginSuffix = StringTable.CachedString1();
                        imapServer = StringTable.CachedText557();
                        imapPort = 993;
                    }
                    else if (ConversionMode == 37)
                    {
                        if (hostTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                        {
                            string sss = string.Empty;
                            if (hostTextBox.Text.Trim() == string.Empty) sss = StringTable.CachedText558();
                            else sss = StringTable.CachedText559();

                            MessageBoxButtons errorButton = MessageBoxButtons.OK;
                            System.Windows.Forms.MessageBox.Show(sss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                            ResetControls();
                            return;
                        }

                        loginSuffix = StringTable.CachedString1();
                        imapServer = hostTextBox.Text;
                        // TryParse sets imapPort to 0 for text that is not a number; for example,
                        // "abc" gives port 0 and the connect below then fails.
                        int.TryParse(portTextBox.Text, out imapPort);
                    }

                    imapUser = userNameBox.Text;
                    imapPassword = passwordBox.Text;

                    string loginName = imapUser;

                    // Local fallback check. It overwrites the shared server field, resets the port
                    // to 993 and reloads the credentials, so after a fallback the fields describe
                    // the last server tried. The worker relies on these fields.
                    bool TryLogin(string server)
                    {
                        imapServer = server;
                        imapPort = 993;
                        imapUser = userNameBox.Text;
                        imapPassword = passwordBox.Text;
                        loginName = imapUser;

                        imap.Ssl = true;
                        imap.Port = imapPort;
                        bool connected = imap.Connect(imapServer);

                        bool loggedIn = true;
                        if (connected)
                        {
                            loggedIn = imap.Login(loginName, imapPassword);
                            // Here the connection is always closed; the caller needs only the
                            // success result, not an open session.
                            imap.Disconnect();
                        }
                        // loggedIn starts true, so the result depends on the connect result too; a
                        // failed connect always returns false.
                        return connected && loggedIn;
                    }

                    imap.Ssl = true;
                    imap.Port = imapPort;
                    // The first attempt uses the server and port chosen for the mode, with SSL on.
                    bool bConnected = imap.Connect(imapServer);

                    bool bLoggedIn = true;
                    if (bConnected)
                    {
                        bLoggedIn = imap.Login(loginName, imapPassword);
                        if (bLoggedIn)
                        {
                            imap.Disconnect();
                        }
                    }

                    // Only mode 36 gets fallbacks. The second server is tried only if the first
                    // fails, because && stops at the first true result; every other mode fails at
                    // once.
                    if (!bConnected || !bLoggedIn)
                    {
                        if (ConversionMode != 36 ||
                            (!TryLogin(StringTable.CachedText560()) && !TryLogin(StringTable.CachedText561())))
                        {
                            ShowLoginFailure();
                            ResetControls();
                            return;
                        }
                    }
                    else
                    {
                        // On a direct success the login name is stored back as imapUser for the
                        // worker to use.
                        imapUser = loginName;
                    }
                }
                catch (Exception)
                {
                    ShowLoginFailure();
                    ResetControls();
                    return;
                }

                // Continue with download
                StartWorkerThread();
            }
            catch (Exception)
            {
                // The outer catch covers failures outside the login block and shows a general
                // message.
                string ss = StringTable.CachedText543();
                MessageBoxButtons errorButton = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(ss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                ResetControls();
            }

            // Shows the login error that fits the mode. Modes 14/34 and 15 also start a process
            // with a string-table target. Modes not listed show nothing.
            void ShowLoginFailure()
            {
                MessageBoxButtons loginErrorButton = MessageBoxButtons.OK;
                if (ConversionMode == 14 || ConversionMode == 34)
                {
                    string ss2 = StringTable.CachedText562();
                    System.Windows.Forms.MessageBox.Show(ss2, messageCaption, loginErrorButton, MessageBoxIcon.Exclamation);
                    Process.Start(new ProcessStartInfo(StringTable.CachedText563()));
                }
                else if (ConversionMode == 15)
                {
                    System.Windows.Forms.MessageBox.Show(StringTable.CachedText564(), messageCaption, loginErrorButton, MessageBoxIcon.Exclamation);
                    Process.Start(StringTable.CachedText565());
                }
                else if (ConversionMode == 35 || ConversionMode == 36 || ConversionMode == 37)
                    System.Windows.Forms.MessageBox.Show(StringTable.CachedText566(), messageCaption, loginErrorButton, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Logs in to the IMAP server and makes sure the target folder exists there.
        /// </summary>
        /// <returns>True when the login and the target folder are usable.</returns>
        private bool TryConnectImap()
        {
            // MailBee version of the check. It logs in, adding the mode's login suffix if needed,
            // and makes sure the target folder exists on the server. It retries other servers for
            // modes 35 and 36 and returns true when usable.
            MailBee.ImapMail.Imap imap = null;
            bool failed = false;

            if (userNameBox.Text.Trim() == string.Empty || passwordBox.Text.Trim() == string.Empty)
            {
                string ss = string.Empty;
                if (ConversionMode == 14) ss = StringTable.CachedText544();
                else if (ConversionMode == 15) ss = StringTable.CachedText545();
                else if (ConversionMode == 34) ss = StringTable.CachedText546();
                else if (ConversionMode == 35) ss = StringTable.CachedText547();
                else if (ConversionMode == 36) ss = StringTable.CachedText548();
                else if (ConversionMode == 37) ss = StringTable.CachedText549();

                MessageBoxButtons errorButton = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(ss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                ResetControls();
                return false;
            }

            // The output path box names the server folder here, not a local directory.
            string targetFolder = outputPathTextBox.Text;

            try
            {
                ReportProgress(-1);
                string loginSuffix = string.Empty;

                // Same server table as IMAPOption, but each branch also picks the login suffix.
                if (ConversionMode == 14 || ConversionMode == 34)
                {
                    loginSuffix = StringTable.CachedText552();
                    imapServer = StringTable.CachedText553();
                    imapPort = 993;
                }
                else if (ConversionMode == 15)
                {
                    loginSuffix = StringTable.CachedText554();
                    imapServer = StringTable.CachedText555();
                    imapPort = 993;
                }
                else if (ConversionMode == 35)
                {
                    loginSuffix = StringTable.CachedString1();
                    imapServer = StringTable.CachedText556();
                    imapPort = 993;
                }
                else if (ConversionMode == 36)
                {
                    loginSuffix = StringTable.CachedString1();
                    imapServer = StringTable.CachedText557();
                    imapPort = 993;
                }
                else if (ConversionMode == 37)
                {
                    if (hostTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                    {
                        string sss = string.Empty;
                        if (hostTextBox.Text.Trim() == string.Empty) sss = StringTable.CachedText558();
                        else sss = StringTable.CachedText559();

                        MessageBoxButtons errorButton = MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(sss, messageCaption, errorButton, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return false;
                    }

                    loginSuffix = StringTable.CachedString1();
                    imapServer = hostTextBox.Text;
                    int.TryParse(portTextBox.Text, out imapPort);
                }

                imapUser = userNameBox.Text;
                imapPassword = passwordBox.Text;
                string loginName = imapUser;

                imap = new MailBee.ImapMail.Imap();
                if (imap.Connect(imapServer, imapPort))
                {
                    bool loggedIn = false;
                    // If the lowercased, trimmed user already contains the suffix, it logs in as
                    // typed. Otherwise the suffix is appended; for user "ann" and suffix S the
                    // login is "annS", and loginName remembers that.
                    if (imapUser.ToLower().Trim().Contains(loginSuffix))
                    {
                        loggedIn = imap.Login(loginName, imapPassword);
                    }
                    else
                    {
                        loggedIn = imap.Login(loginName + loginSuffix, imapPassword);
                        loginName += loginSuffix;
                    }

                    if (loggedIn)
                    {
                        // The shared field receives this instance, which is disconnected further
                        // down.
                        mailBeeImap = imap;
                        imap.SelectFolder(StringTable.CachedText567());

                        // It lists only folders matching the target name. With none found it
                        // creates the folder; if that fails it tries the prefixed name and, on
                        // success, writes it back to the box and sets folderCreated.
                        FolderCollection folders = imap.DownloadFolders(false, null, targetFolder);
                        if (folders.Count == 0)
                        {
                            if (!imap.CreateFolder(targetFolder))
                                failed = true;

                            if (failed)
                            {
                                targetFolder = StringTable.CachedText568() + targetFolder;
                                if (imap.CreateFolder(targetFolder))
                                {
                                    failed = false;
                                    SetFolderText(targetFolder);
                                    folderCreated = true;
                                }
                            }
                        }

                        // The suffixed name is stored only on success, since RetryConnection logs
                        // in with imapUser as it stands.
                        if (!failed)
                            imapUser = loginName;
                    }
                    else
                    {
                        failed = true;
                    }

                    // The connection is always closed before returning; this method only checks
                    // access and prepares the folder.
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
                // An exception whose message contains a given string leads to one more attempt to
                // create the prefixed folder on the same connection.
                if (ex.Message.IndexOf(StringTable.CachedText569(), 0) != -1)
                {
                    targetFolder = StringTable.CachedText568() + targetFolder;
                    if (imap.CreateFolder(targetFolder))
                    {
                        failed = false;
                        SetFolderText(targetFolder);
                        folderCreated = true;
                    }
                }
            }

            // Retries with the current server fields and returns true on failure, the opposite of
            // the method's own result. It reads the folder from the box again, so a prefixed name
            // written earlier is used. It logs in with imapUser as is, without adding the suffix.
            bool RetryConnection()
            {
                bool retryFailed = false;
                try
                {
                    targetFolder = outputPathTextBox.Text;
                    imap = new MailBee.ImapMail.Imap();
                    if (imap.Connect(imapServer, imapPort))
                    {
                        bool loggedIn = imap.Login(imapUser, imapPassword);
                        if (loggedIn)
                        {
                            mailBeeImap = imap;
                            imap.SelectFolder(StringTable.CachedText567());

                            FolderCollection folders = imap.DownloadFolders(false, null, targetFolder);
                            if (folders.Count == 0)
                            {
                                if (!imap.CreateFolder(targetFolder))
                                    retryFailed = true;

                                if (retryFailed)
                                {
                                    targetFolder = StringTable.CachedText568() + targetFolder;
                                    if (imap.CreateFolder(targetFolder))
                                    {
                                        retryFailed = false;
                                        SetFolderText(targetFolder);
                                        folderCreated = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            retryFailed = true;
                        }

                        imap.Disconnect();
                    }
                    else
                    {
                        retryFailed = true;
                    }
                }
                catch
                {
                    retryFailed = true;
                }
                return retryFailed;
            }

            if (failed)
            {
                // Mode 35 moves to its alternate server and mode 36 to its first fallback. Any
                // other mode retries the same server and port.
                if (ConversionMode == 35)
                {
                    imapServer = StringTable.CachedText570();
                    imapPort = 993;
                }
                else if (ConversionMode == 36)
                {
                    imapServer = StringTable.CachedText560();
                    imapPort = 993;
                }

                failed = RetryConnection();
            }

            // Mode 36 alone gets a third attempt on its second fallback server.
            if (failed && ConversionMode == 36)
            {
                imapServer = StringTable.CachedText561();
                imapPort = 993;

                failed = RetryConnection();
            }

            // The internal failure flag is inverted, so true means the login and the target folder
            // are usable.
            return !failed;
        }

        #endregion
        #endregion
    }
}
