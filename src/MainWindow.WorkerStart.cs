/*
 * Runs the wizard's start-up and export steps on the main form. For the IMAP-style modes,
 * GmailOption either authorizes through GmailAuthorizer or logs in with an IMAP client and makes
 * sure the target mailbox folder exists. It then calls StartWorkerThreadDeferred, which disables
 * the input controls and starts a thread running ExportToImap. RunSelectedConversion picks
 * GmailOption or another option method from ConversionMode, while OnBrowseOutputClick and
 * ResetControls2 build the output path from fileNamePrefix and a timestamp. ExportMboxFolders and
 * ExportMboxToTarGz walk srcMboxFiles, recreate each file's folder path under the output folder,
 * pass each file to ReadFolderStructure, and then log, report and open the results; the second
 * also packs the output into a tar.gz archive.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Checks the login fields, prepares an authorized or IMAP connection, and then starts the
        /// export thread. Each failure shows a message box, calls ResetControls and returns without
        /// starting the thread. Modes 14 and 34 with anonymousCheckBox checked take the
        /// authorization branch. Every other case tries TryConnectImap first and falls back to a
        /// direct IMAP login with retries. On success, imapUser, imapServer, imapPort,
        /// imapPassword, connectionMode or gmailService are left set before the thread starts.
        /// </summary>
        public void GmailOption()
        {
            if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
            {
                try
                {
                    // addedAccounts is emptied first, so a repeated start does not keep an account
                    // from an earlier attempt; on success it holds exactly one entry.
                    addedAccounts.Clear();
                    
                    // Only the user name is required on this branch; the password box is not read
                    // here.
                    if (userNameBox.Text.Trim() == string.Empty)
                    {
                        string message = string.Empty;
                        // Only modes 14 and 34 can reach this point, so one of the two messages is
                        // always chosen.
                        if (ConversionMode == 14)
                            message = StringTable.CachedText544();
                        else if (ConversionMode == 34)
                            message = StringTable.CachedText571();
                        MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                        MessageBox.Show(message, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return;
                    }
                    
                    ReportProgress(-1);
                    string emailAddress = string.Empty;
                    // The folder outputDirectory + CachedText572 is created first because that
                    // same path is passed to Authorize as its last argument.
                    if (!Directory.Exists(outputDirectory + StringTable.CachedText572()))
                    {
                        Directory.CreateDirectory(outputDirectory + StringTable.CachedText572());
                    }
                    // Authorize fills emailAddress and gmailCredential through ref parameters. An
                    // empty emailAddress afterwards counts as failure, and an exception goes to
                    // the catch below; both show CachedText543.
                    gmailService = GmailAuthorizer.Authorize(officeResource, clientId, clientSecret, applicationName, userNameBox.Text, basePath, gmailDomain, ref emailAddress, ref gmailCredential, outputDirectory + StringTable.CachedText572());
                    if (emailAddress.Length > 0)
                    {
                        lastError = emailAddress;
                        string emailAddressEntered = userNameBox.Text;
                        // A name without '@' gets CachedText552 appended, so "user" becomes "user"
                        // + CachedText552; a name that contains '@' is used as typed.
                        // addedAccounts and imapUser always receive the same string.
                        if (emailAddressEntered.IndexOf('@') == -1)
                        {
                            addedAccounts.Add(userNameBox.Text + StringTable.CachedText552());
                            imapUser = userNameBox.Text + StringTable.CachedText552();
                        }
                        else
                        {
                            addedAccounts.Add(userNameBox.Text);
                            imapUser = userNameBox.Text;
                        }
                    }
                    else
                    {
                        MessageBox.Show(StringTable.CachedText543(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show(StringTable.CachedText543(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }

                // Reached only when the block above returned an address without throwing.
                this.StartWorkerThreadDeferred();
            }
            else
            {
                // defaultFolderName is set to CachedString1 before either connection route is
                // tried.
                defaultFolderName = StringTable.CachedString1();
                // When TryConnectImap succeeds, connectionMode 1 is recorded and the direct login
                // below is skipped entirely, including the user name and password check.
                if (this.TryConnectImap())
                {
                    connectionMode = 1;
                    this.StartWorkerThreadDeferred();
                }
                else
                {
                    // connectionMode 0 marks the direct-login route. imapClientFrom is declared
                    // outside the try so that the fallback catch blocks can dispose the client
                    // from the previous attempt before creating a new one.
                    Aspose.Email.Clients.Imap.ImapClient imapClientFrom = null;
                    connectionMode = 0;
                    try
                    {
                        // User name and password must both be non-blank after trimming. The
                        // message depends on the mode, and a mode not listed gets an empty message
                        // text.
                        if (userNameBox.Text.Trim() == string.Empty || passwordBox.Text.Trim() == string.Empty)
                        {
                            string missingLoginMessage = string.Empty;
                            if (ConversionMode == 14)
                                missingLoginMessage = StringTable.CachedText544();
                            else if (ConversionMode == 15)
                                missingLoginMessage = StringTable.CachedText545();
                            else if (ConversionMode == 34)
                                missingLoginMessage = StringTable.CachedText546();
                            else if (ConversionMode == 35)
                                missingLoginMessage = StringTable.CachedText547();
                            else if (ConversionMode == 36)
                                missingLoginMessage = StringTable.CachedText548();
                            else if (ConversionMode == 37)
                                missingLoginMessage = StringTable.CachedText549();
                            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                            MessageBox.Show(missingLoginMessage, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                            ResetControls();
                            return;
                        }
                        // mailboxName starts as the output path text and names the folder that
                        // must exist on the server; it may gain the CachedText568 prefix below.
                        string mailboxName = outputPathTextBox.Text;
                        try
                        {
                            ReportProgress(-1);
                            
                            // Each listed mode sets an account suffix, a server and port 993, and
                            // mode 37 takes server and port from the text boxes. For any other
                            // mode accountSuffix stays empty, and imapServer and imapPort keep
                            // whatever values they already held.
                            string accountSuffix = string.Empty;
                            if (ConversionMode == 14 || ConversionMode == 34)
                            {
                                accountSuffix = StringTable.CachedText552();
                                imapServer = StringTable.CachedText553();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 15)
                            {
                                accountSuffix = StringTable.CachedText554();
                                imapServer = StringTable.CachedText555();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 35)
                            {
                                accountSuffix = StringTable.CachedString1();
                                imapServer = StringTable.CachedText556();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 36)
                            {
                                accountSuffix = StringTable.CachedString1();
                                imapServer = StringTable.CachedText557();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 37)
                            {
                                // Mode 37 needs both host and port. The host is checked first, so
                                // when both are blank the host message is shown.
                                if (hostTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                                {
                                    string messageIMAP = string.Empty;
                                    if (hostTextBox.Text.Trim() == string.Empty)
                                        messageIMAP = StringTable.CachedText558();
                                    else
                                        messageIMAP = StringTable.CachedText559();
                                    MessageBoxButtons mbIMAP = MessageBoxButtons.OK;
                                    MessageBox.Show(messageIMAP, messageCaption, mbIMAP, MessageBoxIcon.Exclamation);
                                    ResetControls();
                                    return;
                                }
                                accountSuffix = StringTable.CachedString1();
                                imapServer = hostTextBox.Text;
                                // TryParse sets imapPort to 0 when the port text is not a valid
                                // integer, and no message is shown in that case.
                                int.TryParse(portTextBox.Text, out imapPort);
                            }
                            imapUser = userNameBox.Text;
                            imapPassword = passwordBox.Text;
                            string loginName = imapUser; 

                            // The account suffix is added only when the typed name does not
                            // already contain it, compared lower-cased and trimmed. loginName follows
                            // the same rule, so the name stored later matches the one used to log
                            // in.
                            if (imapUser.ToLower().Trim().Contains(accountSuffix))
                                imapClientFrom = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, loginName, imapPassword);
                            else
                            {
                                imapClientFrom = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, loginName + accountSuffix, imapPassword);
                                loginName = loginName + accountSuffix;
                            }
                            // The first attempt gets a timeout of 40000, and each fallback attempt
                            // below uses 15000.
                            imapClientFrom.Timeout = 40000;

                            // The result of GetFolderInfo on CachedText573 is discarded; the call
                            // matters because a login or lookup failure here throws and sends
                            // control to the fallback catch.
                            imapClientFrom.GetFolderInfo(StringTable.CachedText573());

                            // A missing mailbox folder is created. If creating it throws, a second
                            // creation is tried with CachedText568 prepended, the new name is
                            // shown through SetFolderText, and folderCreated is set. An exception
                            // from that second creation also leads to the fallback catch.
                            if (!imapClientFrom.ExistFolder(mailboxName))
                            {
                                try
                                {
                                    imapClientFrom.CreateFolder(mailboxName);
                                }
                                catch
                                {
                                    mailboxName = StringTable.CachedText568() + mailboxName;
                                    imapClientFrom.CreateFolder(mailboxName);
                                    this.SetFolderText(mailboxName);
                                    folderCreated = true;
                                }
                            }

                            // imapUser takes loginName, including any added suffix, only after
                            // every step above succeeded. On failure imapUser still holds the name
                            // as typed, and the fallback attempts log in with that name.
                            imapClientFrom.Dispose();
                            imapUser = loginName;
                        }
                        catch (Exception)
                        {
                            // Modes 35 and 36 switch to a different server for the retry. Every
                            // other mode retries the same imapServer and imapPort.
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

                            try
                            {
                                // mailboxName is read again from the text box because the failed
                                // attempt may already have given it the CachedText568 prefix.
                                mailboxName = outputPathTextBox.Text;
                                imapClientFrom.Dispose();
                                // The retry repeats the probe, the folder check and the prefixed
                                // second creation from the first attempt. Only the timeout and the
                                // login name differ.
                                imapClientFrom = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, imapUser, imapPassword);
                                imapClientFrom.Timeout = 15000;
                                imapClientFrom.GetFolderInfo(StringTable.CachedText573());
                                if (!imapClientFrom.ExistFolder(mailboxName))
                                {
                                    try
                                    {
                                        imapClientFrom.CreateFolder(mailboxName);
                                    }
                                    catch
                                    {
                                        mailboxName = StringTable.CachedText568() + mailboxName;
                                        imapClientFrom.CreateFolder(mailboxName);
                                        this.SetFolderText(mailboxName);
                                        folderCreated = true;
                                    }
                                }
                                imapClientFrom.Dispose();
                            }
                            catch
                            {
                                // Only mode 36 gets a third attempt. Every other mode shows its
                                // failure message here and stops. After the message, modes 14/34
                                // and 15 also pass CachedText563 or CachedText565 to
                                // Process.Start.
                                if (!(ConversionMode == 36))
                                {
                                    MessageBoxButtons mbIMAP = MessageBoxButtons.OK;
                                    if (ConversionMode == 14 || ConversionMode == 34)
                                    {
                                        string messageIMAP = StringTable.CachedText562();
                                        MessageBox.Show(messageIMAP, messageCaption, mbIMAP, MessageBoxIcon.Exclamation);
                                        Process.Start(StringTable.CachedText563());
                                    }
                                    else if (ConversionMode == 15)
                                    {
                                        MessageBox.Show(StringTable.CachedText564(), messageCaption, mbIMAP, MessageBoxIcon.Exclamation);
                                        Process.Start(StringTable.CachedText565());
                                    }
                                    else if (ConversionMode == 35 || ConversionMode == 36 || ConversionMode == 37)
                                        MessageBox.Show(StringTable.CachedText566(), messageCaption, mbIMAP, MessageBoxIcon.Exclamation);
                                    ResetControls();
                                    return;
                                }

                                // Third attempt, for mode 36 only, against server CachedText561
                                // with port 993 and the same steps as the second attempt.
                                imapServer = StringTable.CachedText561();
                                imapPort = 993;

                                try
                                {
                                    mailboxName = outputPathTextBox.Text;
                                    imapClientFrom.Dispose();
                                    imapClientFrom = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, imapUser, imapPassword);
                                    imapClientFrom.Timeout = 15000;
                                    imapClientFrom.GetFolderInfo(StringTable.CachedText573());
                                    if (!imapClientFrom.ExistFolder(mailboxName))
                                    {
                                        try
                                        {
                                            imapClientFrom.CreateFolder(mailboxName);
                                        }
                                        catch
                                        {
                                            mailboxName = StringTable.CachedText568() + mailboxName;
                                            imapClientFrom.CreateFolder(mailboxName);
                                            this.SetFolderText(mailboxName);
                                            folderCreated = true;
                                        }
                                    }
                                    imapClientFrom.Dispose();
                                }
                                catch
                                {
                                    // The last failure for mode 36 ends here. It is handled like
                                    // the second failure of the other modes, so mode 36 shows
                                    // CachedText566 and nothing is launched.
                                    MessageBoxButtons mbIMAP = MessageBoxButtons.OK;
                                    if (ConversionMode == 14 || ConversionMode == 34)
                                    {
                                        string messageIMAP = StringTable.CachedText562();
                                        MessageBox.Show(messageIMAP, messageCaption, mbIMAP, MessageBoxIcon.Exclamation);
                                        Process.Start(StringTable.CachedText563());
                                    }
                                    else if (ConversionMode == 15)
                                    {
                                        MessageBox.Show(StringTable.CachedText564(), messageCaption, mbIMAP, MessageBoxIcon.Exclamation);
                                        Process.Start(StringTable.CachedText565());
                                    }
                                    else if (ConversionMode == 35 || ConversionMode == 36 || ConversionMode == 37)
                                        MessageBox.Show(StringTable.CachedText566(), messageCaption, mbIMAP, MessageBoxIcon.Exclamation);
                                    ResetControls();
                                    return;
                                }
                            }
                        }

                        // Reached only when one of the login attempts completed without an
                        // exception; every failed attempt path returns before this line.
                        this.StartWorkerThreadDeferred();
                    }
                    catch (Exception)
                    {
                        // Handles any exception the inner blocks did not catch with the generic
                        // CachedText543 message and a reset.
                        string failureMessage = StringTable.CachedText543();
                        MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                        MessageBox.Show(failureMessage, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                        ResetControls();
                    }
                }
            }
        }

        /// <summary>
        /// When contentPanel reports InvokeRequired, it moves itself onto the UI thread by calling
        /// Invoke with itself through StartWorkerDelegate, and that second call does the work. On
        /// the UI thread it creates a new thread running ExportToImap, changes startButton's text,
        /// disables the browse and login controls, and starts the thread. Any exception, including
        /// one raised through Invoke, calls ResetControls.
        /// </summary>
        private void StartWorkerThread()
        {
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    // startButton stays enabled while the export runs; only its text changes to
                    // CachedString41.
                    startButton.Enabled = true;
                    workerThread = new Thread(ExportToImap);
                    if (workerThread != null)
                    {
                        startButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        userNameBox.Enabled = false;
                        passwordBox.Enabled = false;
                        hostTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                    }
                    // The thread starts only after the browse and login controls are disabled, so
                    // they cannot be edited while the export begins.
                    workerThread.Start();
                    return;
                }
                StartWorkerDelegate method = StartWorkerThread;
                Invoke(method);
            }
            catch
            {
                ResetControls();
            }
        }

        /// <summary>
        /// Does the same steps as StartWorkerThread but re-invokes itself through
        /// StartConversionDelegate. GmailOption calls this method, so when GmailOption runs off the
        /// UI thread, Invoke runs the control changes and the thread start on the UI thread and
        /// blocks until they finish.
        /// </summary>
        private void StartWorkerThreadDeferred()
        {
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    startButton.Enabled = true;
                    workerThread = new Thread(ExportToImap);
                    if (workerThread != null)
                    {
                        startButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        userNameBox.Enabled = false;
                        passwordBox.Enabled = false;
                        hostTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                    }
                    workerThread.Start();
                    return;
                }
                StartConversionDelegate method = StartWorkerThreadDeferred;
                Invoke(method);
            }
            catch
            {
                ResetControls();
            }
        }

        /// <summary>
        /// Chooses the option method for the current ConversionMode. With its DoWorkEventArgs
        /// signature, it can run off the UI thread, which is why the start methods it reaches check
        /// InvokeRequired.
        /// </summary>
        private void RunSelectedConversion(object sender, DoWorkEventArgs e)
        {
            try
            {
                // For the six IMAP-style modes, pathCheckBox chooses between GmailOption when
                // unchecked and IMAPOption when checked.
                if (ConversionMode == 14 || ConversionMode == 15 || ConversionMode == 34 || ConversionMode == 35 || ConversionMode == 36 || ConversionMode == 37)
                {
                    if (!pathCheckBox.Checked)
                        GmailOption();
                    else
                        IMAPOption();
                }
                else
                {
                    // Modes 30–31 and 32–33 go to their own option methods. Any other mode does
                    // nothing.
                    if (ConversionMode == 30 || ConversionMode == 31)
                        Office365Option();
                    else if (ConversionMode == 32 || ConversionMode == 33)
                        ExchangeServerOption();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the output target from a dialog chosen by ConversionMode. Modes other than 0 and 23
        /// pick a folder, and modes 0 and 23 pick a file through outputFileDialog. In every case
        /// statusText is updated only when the dialog returns OK.
        /// </summary>
        private void OnBrowseOutputClick(object sender, EventArgs e)
        {
            if (ConversionMode != 0 && !(ConversionMode == 23))
            {
                if (folderBrowser.ShowDialog() == DialogResult.OK)
                {
                    // The timestamp, formatted with CachedString51, is used only when
                    // fileNamePrefix equals CachedString0, meaning no custom prefix is set.
                    string str = DateTime.Now.ToString(StringTable.CachedString51());
                    string text = folderBrowser.SelectedPath; 
                    // With a custom prefix P the result is selected path + CachedString16 + P.
                    // Without one it is selected path + CachedString16 + CachedString0 +
                    // CachedString93 + timestamp, so each browse without a prefix yields a fresh
                    // name.
                    if (fileNamePrefix != StringTable.CachedString0())
                        text = text + StringTable.CachedString16() + fileNamePrefix;
                    else
                        text = text + StringTable.CachedString16() + fileNamePrefix + StringTable.CachedString93() + str;
                    // Modes 26 and 27 discard the built name and use the chosen folder itself,
                    // also storing it in exportRootPath; no folder is created for them.
                    if (ConversionMode == 26 || ConversionMode == 27)
                    {
                        text = folderBrowser.SelectedPath;
                        outputPathTextBox.Text = text;
                        exportRootPath = text;
                    }
                    else
                    {
                        // Other modes create the subfolder as soon as the dialog closes, so it
                        // exists even if the export is never started. CreateDirectory leaves an
                        // existing folder as it is.
                        DirectoryInfo directoryInfo = Directory.CreateDirectory(text);
                        outputPathTextBox.Text = text;
                    }
                    statusText = StringTable.CachedString94();
                }
            }
            else if (ConversionMode == 0)
            {
                string mode0Timestamp = DateTime.Now.ToString(StringTable.CachedString51());
                string fileName = string.Empty;
                if (fileNamePrefix != StringTable.CachedString0())
                    fileName = fileNamePrefix;
                else
                    fileName = fileNamePrefix + StringTable.CachedString93() + mode0Timestamp;
                outputFileDialog.FileName = fileName;
                if (outputFileDialog.ShowDialog() == DialogResult.OK)
                {
                    outputPathTextBox.Text = outputFileDialog.FileName;
                    statusText = StringTable.CachedString100(); 
                    // After the chosen path is copied, FileName is set back to the suggested name
                    // so that the dialog again offers that name rather than the full chosen path
                    // next time.
                    outputFileDialog.FileName = fileName;
                    
                }
            }
            else if (ConversionMode == 23)
            {
                // Mode 23 uses its own timestamp format CachedText574 and sets the filter
                // CachedText480 on every click. Unlike mode 0, its FileName is not reset after the
                // dialog.
                string mode23Timestamp = DateTime.Now.ToString(StringTable.CachedText574());
                string fileName = string.Empty;
                if (fileNamePrefix != StringTable.CachedString0())
                    fileName = fileNamePrefix;
                else
                    fileName = fileNamePrefix + StringTable.CachedString93() + mode23Timestamp;
                outputFileDialog.FileName = fileName;
                outputFileDialog.Filter = StringTable.CachedText480();
                if (outputFileDialog.ShowDialog() == DialogResult.OK)
                {
                    outputPathTextBox.Text = outputFileDialog.FileName;
                    statusText = StringTable.CachedString100();
                }
            }
        }

        /// <summary>
        /// Returns the form to its starting state. It reads the custom prefix, resets both format
        /// combos, the naming mode and ConversionMode to 0, sets the output path to the desktop
        /// plus a suggested file name, and removes entries from formatComboBox. Any exception
        /// silently skips the remaining steps, and the method returns true in every case.
        /// </summary>
        private bool ResetControls2()
        {
            try
            {
                fileNamePrefix = StringTable.CachedString0();
                // fileNamePrefix takes customNameBox's text only when advancedCheck and
                // customNameCheck are both checked and the text is not empty. Otherwise it stays
                // CachedString0, which selects the timestamped name below.
                if (advancedCheck.Checked)
                {
                    if (customNameCheck.Checked)
                    {
                        if (customNameBox.Text.Length > 0)
                        {
                            fileNamePrefix = customNameBox.Text;
                        }
                    }
                }
                namingModeCombo.SelectedIndex = 0; 
                fileNamingMode = 0;
                formatCombo.SelectedIndex = 0;
                formatComboBox.SelectedIndex = 0;
                ConversionMode = 0;
                // formatCombo is disabled while ConversionMode is 0.
                formatCombo.Enabled = false; 
                outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); 
                // InitialDirectory is taken from the desktop path before the file name is
                // appended, so the save dialog opens in the desktop folder.
                outputFileDialog.InitialDirectory = outputPathTextBox.Text;
                statusText = StringTable.CachedString100();
                
                string name = DateTime.Now.ToString(StringTable.CachedString51());
                string fileName = string.Empty;
                if (fileNamePrefix != StringTable.CachedString0())
                    fileName = fileNamePrefix; 
                else
                    fileName = fileNamePrefix + StringTable.CachedString93() + name;
                outputFileDialog.FileName = fileName;
                // The output path becomes desktop + CachedString16 + fileName + CachedText461,
                // where fileName is the custom prefix or CachedString0 + CachedString93 +
                // timestamp.
                outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString16() + fileName + StringTable.CachedText461();

                // Each RemoveAt shifts the later items down by one, so seven calls at index 31
                // remove the items that started at positions 31 to 37. The list needs at least 38
                // items, or the first call past the end throws and the catch ends the method. When
                // useAdvancedProviders and isReadOnlyMode are both true, nothing is removed.
                if (useAdvancedProviders && !isReadOnlyMode)
                {
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                    formatComboBox.Items.RemoveAt(31);
                }
                else if (!useAdvancedProviders)
                {
                    // Seventeen calls at index 21 remove the items originally at positions 21 to
                    // 37. That range includes the seven removed in the other branch.
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                    formatComboBox.Items.RemoveAt(21);
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Builds a file name for one message from fileNamingMode. mapi supplies the submit time, mail
        /// the subject, sender and fallback date, itemNumber the index for mode 10, and originalPath the source path
        /// for mode 0. Any mode not listed gives an empty string.
        /// </summary>
        private string BuildOutputFileName(Aspose.Email.Mapi.MapiMessage mapi, Aspose.Email.MailMessage mail, int itemNumber, string originalPath)
        {
            // Every part starts empty, so a part that cannot be read shows up as an empty piece
            // between separators in the joined name.
            string text = string.Empty;
            string subject = string.Empty;
            string senderName = string.Empty;
            string day = string.Empty;
            string month = string.Empty;
            string year = string.Empty;
            string hour = string.Empty;
            string minute = string.Empty;
            string second = string.Empty;
            try
            {
                // Characters that Windows forbids in file names, plus tab and line breaks, become
                // underscores. A subject that throws when read leaves subject empty.
                if (mail.Subject.ToString().Length > 0)
                {
                    subject = mail.Subject.ToString();
                    subject.Trim();
                    subject = subject.Replace(':', '_');
                    subject = subject.Replace('*', '_');
                    subject = subject.Replace('?', '_');
                    subject = subject.Replace('>', '_');
                    subject = subject.Replace('<', '_');
                    subject = subject.Replace('|', '_');
                    subject = subject.Replace('\"', '_');
                    subject = subject.Replace('\\', '_');
                    subject = subject.Replace('/', '_');
                    subject = subject.Replace('\t', '_');
                    subject = subject.Replace('\n', '_');
                    subject = subject.Replace('\r', '_');
                }
            }
            catch
            {
            }

            try
            {
                // A null sender leaves senderName empty, so naming modes that use it start or end with
                // a bare separator.
                if (mail.From != null && mail.From.ToString().Length > 0)
                {
                    senderName = mail.From.ToString();
                    senderName.Trim();
                    senderName = senderName.Replace(':', '_');
                    senderName = senderName.Replace('*', '_');
                    senderName = senderName.Replace('?', '_');
                    senderName = senderName.Replace('>', '_');
                    senderName = senderName.Replace('<', '_');
                    senderName = senderName.Replace('|', '_');
                    senderName = senderName.Replace('\"', '_');
                    senderName = senderName.Replace('\\', '_');
                    senderName = senderName.Replace('/', '_');
                    senderName = senderName.Replace('\t', '_');
                    senderName = senderName.Replace('\n', '_');
                }
            }
            catch
            {
            }

            try
            {
                // Each date or time part with one digit gets CachedString142 in front. For
                // example, a submit time on day 3 of month 7 gives CachedString142 + "3" and
                // CachedString142 + "7", and the year is never padded.
                day = mapi.ClientSubmitTime.Day.ToString();
                month = mapi.ClientSubmitTime.Month.ToString();
                
                if (day.Length == 1) day = StringTable.CachedString142() + day;
                if (month.Length == 1) month = StringTable.CachedString142() + month;
                
                year = mapi.ClientSubmitTime.Year.ToString();
                hour = mapi.ClientSubmitTime.Hour.ToString();
                
                if (hour.Length == 1) hour = StringTable.CachedString142() + hour;
                
                minute = mapi.ClientSubmitTime.Minute.ToString();
                
                if (minute.Length == 1) minute = StringTable.CachedString142() + minute;
                
                second = mapi.ClientSubmitTime.Second.ToString();
                
                if (second.Length == 1) second = StringTable.CachedString142() + second;
            }
            catch
            {
                // Reached when reading ClientSubmitTime throws, for example when mapi is null. The
                // header date of mail is used instead, with the same padding.
                day = mail.Date.Day.ToString();
                month = mail.Date.Month.ToString();
                
                if (day.Length == 1) day = StringTable.CachedString142() + day;

                if (month.Length == 1) month = StringTable.CachedString142() + month;

                year = mail.Date.Year.ToString();
                hour = mail.Date.Hour.ToString();

                if (hour.Length == 1) hour = StringTable.CachedString142() + hour;
                
                minute = mail.Date.Minute.ToString();

                if (minute.Length == 1) minute = StringTable.CachedString142() + minute;

                second = mail.Date.Second.ToString();

                if (second.Length == 1) second = StringTable.CachedString142() + second;
            }
            // Mode 0 uses the source file name without its extension. For originalPath
            // "C:\in\a.b.eml", the part after the last backslash is "a.b.eml", and cutting at the
            // last '.' gives "a.b". A path with no backslash yields an empty name, and a name with
            // no dot is kept whole.
            if (fileNamingMode == 0)
            {
                string baseName = string.Empty;
                int num = originalPath.LastIndexOf('\\');
                if (num != -1)
                {
                    baseName = originalPath.Substring(num + 1); 
                    num = baseName.ToString().LastIndexOf('.');
                    if (num != -1)
                        baseName = baseName.ToString().Substring(0, num);
                }
                text = baseName;
            }
            else if (fileNamingMode == 1)
            {
                // Modes 1 to 9 join the same parts in different orders. CachedString93 goes
                // between fields and CachedString359 between date parts, so mode 1 is subject,
                // then day, month and year.
                text = subject + StringTable.CachedString93() + day + StringTable.CachedString359() + month + StringTable.CachedString359() + year;
            }
            else if (fileNamingMode == 2)
            {
                text = senderName + StringTable.CachedString93() + subject + StringTable.CachedString93() + year + StringTable.CachedString359() + month + StringTable.CachedString359() + day;
            }
            else if (fileNamingMode == 3)
            {
                text = senderName + StringTable.CachedString93() + subject + StringTable.CachedString93() + day + StringTable.CachedString359() + month + StringTable.CachedString359() + year;
            }
            else if (fileNamingMode == 4)
            {
                text = day + StringTable.CachedString359()+ month + StringTable.CachedString359() + year + StringTable.CachedString93() + senderName + StringTable.CachedString93() + subject;
            }
            else if (fileNamingMode == 5)
            {
                // Only mode 5 includes seconds; the time follows CachedString18, with its parts
                // joined by CachedString93.
                text = year + StringTable.CachedString359() + month + StringTable.CachedString359() + day + StringTable.CachedString18() + hour + StringTable.CachedString93() + minute + StringTable.CachedString93() + second + StringTable.CachedString93() + senderName + StringTable.CachedString93() + subject;
            }
            else if (fileNamingMode == 6)
            {
                // Modes 6 and 7 write hour and minute directly after each other with no separator,
                // so 9:05 appears as the padded hour followed by the padded minute.
                text = year + StringTable.CachedString359() + month + StringTable.CachedString359() + day + StringTable.CachedString359() + hour + minute;
            }
            else if (fileNamingMode == 7)
            {
                text = senderName + StringTable.CachedString93() + year + StringTable.CachedString359() + month + StringTable.CachedString359() + day + StringTable.CachedString359() + hour + minute;
            }
            else if (fileNamingMode == 8)
            {
                text = month + StringTable.CachedString359() + day + StringTable.CachedString359() + year + StringTable.CachedString93() + subject + StringTable.CachedString93() + senderName;
            }
            else if (fileNamingMode == 9)
            {
                text = year + StringTable.CachedString359() + month + StringTable.CachedString359() + day + StringTable.CachedString93() + senderName + StringTable.CachedString93() + subject;
            }
            else if (fileNamingMode == 10)
            {
                // Mode 10 ignores every message field and uses itemNumber as the whole name, so
                // uniqueness depends entirely on the numbers the caller passes.
                text = itemNumber.ToString();
            }

            return text;
        }

        /// <summary>
        /// Processes each file in srcMboxFiles in list order, stopping early once cancelRequested
        /// is set. For each file it recreates the folder path beneath the output folder and passes
        /// the file to ReadFolderStructure. An exception for one file is swallowed and the loop
        /// moves on to the next. Afterwards it writes the log lines, calls ResetControls, shows the
        /// finish message, and launches CachedText582 with the log file and the output folder when
        /// they exist.
        /// </summary>
        private void ExportMboxFolders()
        {
            try
            {
                // num holds the length of the source root, and the part of each file path after
                // position num is treated as relative to that root.
                int num = strSourceDirectory.Length; 
                string text = string.Empty;
                int folderFileNumber = 0;
                int fileIndex = 0;
                while (fileIndex < srcMboxFiles.Count)
                {
                    try
                    {
                        if (cancelRequested)
                            break;

                        try
                        {
                            // When rootPrefix is empty, the root is recomputed for every file. It
                            // runs up to the first CachedString16 found at or after index 3, or is
                            // the first three characters when none is found. Starting the search
                            // at index 3 ignores any match within the first three characters.
                            if (rootPrefix.Length == 0)
                            {
                                int rootEnd = srcMboxFiles[fileIndex].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (rootEnd != -1)
                                {
                                    string sourceRoot = srcMboxFiles[fileIndex].ToString().Substring(0, rootEnd);
                                    strSourceDirectory = sourceRoot;
                                    num = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // Substring(0, 3) throws for a path shorter than three
                                    // characters. The catch ignores that, and the root from the
                                    // previous file stays in place.
                                    strSourceDirectory = srcMboxFiles[fileIndex].ToString().Substring(0, 3);
                                    num = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fileName = string.Empty;
                        // currentFolderPath2 receives the file's parent folder for display. A
                        // folder path longer than 40 characters keeps only its last 40, prefixed
                        // with CachedString105.
                        int separatorIndex = srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            fileName = srcMboxFiles[fileIndex].ToString().Substring(separatorIndex + 1); 
                            currentFolderPath2 = srcMboxFiles[fileIndex].ToString().Substring(0, separatorIndex); 
                            string displayFolder = currentFolderPath2; 
                            if (displayFolder.Length > 40)
                            {
                                displayFolder = displayFolder.Remove(0, displayFolder.Length - 40);
                                displayFolder = StringTable.CachedString105() + displayFolder;
                            }
                            currentFolderPath2 = displayFolder;
                            separatorIndex = fileName.ToString().LastIndexOf('.');
                            if (separatorIndex != -1)
                                fileName = fileName.ToString().Substring(0, separatorIndex);
                        }
                        // targetFolder is the output folder plus the last backslash segment of the
                        // source root, created if missing, with creation errors ignored. If the
                        // root contains no backslash, files go straight into the output folder.
                        string targetFolder = string.Empty;
                        string rootName = string.Empty;
                        separatorIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            rootName = strSourceDirectory.ToString().Substring(separatorIndex + 1);
                            targetFolder = rootName;
                            try
                            {
                                targetFolder = outputPathTextBox.Text + StringTable.CachedString16() + targetFolder;
                                if (!Directory.Exists(targetFolder))
                                {
                                    DirectoryInfo directoryInfo = Directory.CreateDirectory(targetFolder);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            targetFolder = outputPathTextBox.Text;
                        }
                        // Consider a three-character root such as the fallback "C:\". num drops to
                        // 2 so that the relative part starts at index 3: for file "C:\a\x.mbox"
                        // this gives "a\x.mbox" rather than "\x.mbox".
                        if (num == 3)
                            num = 2;
                        // The folder walk is skipped when the file path is no longer than the root
                        // plus one character.
                        if (num + 1 < srcMboxFiles[fileIndex].ToString().Length)
                        {
                            string relativePath = srcMboxFiles[fileIndex].ToString().Substring(num + 1);
                            separatorIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (separatorIndex != -1)
                            {
                                // Walks the relative path one backslash-delimited segment at a
                                // time and builds the same chain of subfolders under targetFolder. For a
                                // relative part "a\b\x.mbox" this makes "a", then "b" inside it.
                                // The last segment, the file name, never becomes a folder, because
                                // the loop ends when no backslash is left.
                                while (separatorIndex != -1)
                                {
                                    separatorIndex = relativePath.IndexOf('\\');
                                    if (separatorIndex != -1)
                                    {
                                        string segment = relativePath.Substring(0, separatorIndex);
                                        if (!Directory.Exists(targetFolder + StringTable.CachedString16() + segment))
                                        {
                                            targetFolder = targetFolder + StringTable.CachedString16() + segment;
                                            DirectoryInfo segmentInfo = Directory.CreateDirectory(targetFolder);
                                        }
                                        else
                                            targetFolder = targetFolder + StringTable.CachedString16() + segment;
                                        relativePath = relativePath.Remove(0, separatorIndex + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string parentFolder = string.Empty;
                        int parentEnd = srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (parentEnd != -1)
                        {
                            parentFolder = srcMboxFiles[fileIndex].ToString().Substring(0, parentEnd);
                            // folderFileNumber counts files within the same parent folder and goes back to 1
                            // when the folder changes. For a path with no backslash, the loop
                            // index is used instead.
                            if (parentFolder == text || text.Length == 0)
                                folderFileNumber++;
                            else
                                folderFileNumber = 1;
                            text = parentFolder;
                        }
                        else
                            folderFileNumber = fileIndex;
                        // Each file is passed with its per-folder counter, its mirrored
                        // targetFolder and its full path. This call differs from the one in
                        // ExportMboxToTarGz only in the second argument, 25 here and 9 there.
                        ReadFolderStructure(folderFileNumber, 25, null, targetFolder, srcMboxFiles[fileIndex].ToString(), StringTable.CachedString1(), null,null,null,null);
                    }
                    catch
                    {
                    }
                    fileIndex++;
                }
                String finishMessage;
                // The finish message depends on cancelRequested and ends with CachedText577 plus
                // the trimmed output path.
                if (cancelRequested)
                    finishMessage = StringTable.CachedText575();
                else
                    finishMessage = StringTable.CachedText576();
                finishMessage = finishMessage + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    // The output path, lastMessage and a cancelled or completed line are logged in
                    // that order. Logging failures are ignored so that the finish message is still
                    // shown.
                    string logLine = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    AppendErrorLine(logLine);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                // The output path is read before ResetControls so that later changes to the text
                // box do not affect which folder is opened at the end.
                string maildirPath = outputPathTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(finishMessage, messageCaption);
                // showExtraMessage adds a second message box after the finish message.
                if (showExtraMessage)
                {
                    finishMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(finishMessage, messageCaption);
                }
                // The program named by CachedText582 is launched first with the log file path and
                // then with the output folder, each only if it exists.
                string logFilePath = outputDirectory + StringTable.CachedString50();
                if (File.Exists(logFilePath))
                    Process.Start(StringTable.CachedText582(), logFilePath);
                if (Directory.Exists(maildirPath))
                    Process.Start(StringTable.CachedText582(), maildirPath);
            }
            catch (Exception ex)
            {
                // Any exception outside the per-file catch, including one from Process.Start, is
                // shown as a bare message box. If it happens before ResetControls is reached, the
                // controls are not reset.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the same per-file walk as ExportMboxFolders, passing 9 to ReadFolderStructure,
        /// except that the root-name subfolder is skipped when flattenFoldersCheckBox is checked.
        /// After the loop it packs the output folder into archivePath as a tar.gz through
        /// Chilkat.Tar and deletes the output folder once the archive is written. Archive errors
        /// are swallowed, so the finish message and log lines follow either way.
        /// </summary>
        private void ExportMboxToTarGz()
        {
            try
            {
                int num = strSourceDirectory.Length; 
                string text = string.Empty;
                int folderFileNumber = 0;
                int fileIndex = 0;
                while (fileIndex < srcMboxFiles.Count)
                {
                    try
                    {
                        if (cancelRequested)
                            break;

                        try
                        {
                            if (rootPrefix.Length == 0)
                            {
                                int rootEnd = srcMboxFiles[fileIndex].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (rootEnd != -1)
                                {
                                    string sourceRoot = srcMboxFiles[fileIndex].ToString().Substring(0, rootEnd);
                                    strSourceDirectory = sourceRoot;
                                    num = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[fileIndex].ToString().Substring(0, 3);
                                    num = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fileName = string.Empty;
                        int separatorIndex = srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            fileName = srcMboxFiles[fileIndex].ToString().Substring(separatorIndex + 1);
                            currentFolderPath2 = srcMboxFiles[fileIndex].ToString().Substring(0, separatorIndex);
                            string displayFolder = currentFolderPath2;
                            if (displayFolder.Length > 40)
                            {
                                displayFolder = displayFolder.Remove(0, displayFolder.Length - 40);
                                displayFolder = StringTable.CachedString105() + displayFolder; 
                            }
                            currentFolderPath2 = displayFolder;
                            separatorIndex = fileName.ToString().LastIndexOf('.');
                            if (separatorIndex != -1)
                                fileName = fileName.ToString().Substring(0, separatorIndex);
                        }
                        string targetFolder = string.Empty;
                        string rootName = string.Empty;
                        separatorIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                        // With flattenFoldersCheckBox checked, targetFolder starts at the output
                        // folder itself. The segment walk below still runs, so the folders under
                        // the root are still recreated beneath it.
                        if (separatorIndex != -1 && !flattenFoldersCheckBox.Checked)
                        {
                            rootName = strSourceDirectory.ToString().Substring(separatorIndex + 1);
                            targetFolder = rootName;
                            try
                            {
                                targetFolder = outputPathTextBox.Text + StringTable.CachedString16() + targetFolder;
                                if (!Directory.Exists(targetFolder))
                                {
                                    DirectoryInfo directoryInfo = Directory.CreateDirectory(targetFolder);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            targetFolder = outputPathTextBox.Text;
                        }
                        if (num == 3)
                            num = 2;
                        if (num + 1 < srcMboxFiles[fileIndex].ToString().Length)
                        {
                            string relativePath = srcMboxFiles[fileIndex].ToString().Substring(num + 1);
                            separatorIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (separatorIndex != -1)
                            {
                                // Same segment walk as in ExportMboxFolders: each folder segment
                                // before the file name is created beneath targetFolder and appended to
                                // it.
                                while (separatorIndex != -1)
                                {
                                    separatorIndex = relativePath.IndexOf('\\');
                                    if (separatorIndex != -1)
                                    {
                                        string segment = relativePath.Substring(0, separatorIndex);
                                        if (!Directory.Exists(targetFolder + StringTable.CachedString16() + segment))
                                        {
                                            targetFolder = targetFolder + StringTable.CachedString16() + segment;
                                            DirectoryInfo segmentInfo = Directory.CreateDirectory(targetFolder);
                                        }
                                        else
                                            targetFolder = targetFolder + StringTable.CachedString16() + segment;
                                        relativePath = relativePath.Remove(0, separatorIndex + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string parentFolder = string.Empty;
                        int parentEnd = srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (parentEnd != -1)
                        {
                            parentFolder = srcMboxFiles[fileIndex].ToString().Substring(0, parentEnd);
                            if (parentFolder == text || text.Length == 0)
                                folderFileNumber++;
                            else
                                folderFileNumber = 1;
                            text = parentFolder;
                        }
                        else
                            folderFileNumber = fileIndex;
                        ReadFolderStructure(folderFileNumber, 9, null, targetFolder, srcMboxFiles[fileIndex].ToString(), StringTable.CachedString1(),null,null,null,null);
                    }
                    catch
                    {
                    }
                    fileIndex++;
                }
                try
                {
                    string outputFolder = outputPathTextBox.Text;
                    // UpdateProgressStatus is called with -1 before packing and with -2 only after
                    // the archive is written.
                    UpdateProgressStatus(-1);
                    Chilkat.Tar tar = new Chilkat.Tar();
                    // Each step runs only if the previous one returned true: unlocking with
                    // CachedText550, then setting WriteFormat to CachedText583, adding the output
                    // folder as the directory root, and writing archivePath.
                    bool success = tar.UnlockComponent(StringTable.CachedText550());
                    if (success)
                    {
                        tar.WriteFormat = StringTable.CachedText583();
                        success = tar.AddDirRoot(outputFolder);
                        if (success)
                        {
                            success = tar.WriteTarGz(archivePath);
                            if (success)
                            {
                                UpdateProgressStatus(-2);
                                // The output folder and everything in it are deleted only after
                                // WriteTarGz reports success. On any earlier failure they are left
                                // in place.
                                Directory.Delete(outputFolder, true);
                            }
                        }
                    }
                }
                catch
                {
                }
                String finishMessage;
                if (cancelRequested)
                    finishMessage = StringTable.CachedText575();
                else
                    finishMessage = StringTable.CachedText576();
                // Unlike ExportMboxFolders, the finish message names archivePath instead of the
                // output folder.
                finishMessage = finishMessage + StringTable.CachedText577() + archivePath;
                string resultFolder = string.Empty;
                // With no backslash in archivePath, resultFolder stays empty. The log line then
                // names no folder, and no folder is opened at the end because Directory.Exists
                // returns false for it.
                int archiveSlash = archivePath.LastIndexOf('\\');
                if (archiveSlash != -1)
                {
                    // resultFolder is the output path cut just after the position of the last backslash
                    // in archivePath. It is the folder written to the log and opened at the end.
                    resultFolder = outputPathTextBox.Text.Substring(0); 
                    // Remove throws when the output path is shorter than archiveSlash + 1
                    // characters. The outer catch then shows the exception message, and the
                    // remaining finish steps are skipped.
                    resultFolder = resultFolder.Remove(archiveSlash + 1);
                }
                try
                {
                    // The log gets resultFolder, lastMessage and a cancelled or completed line,
                    // and any logging failure is ignored.
                    string logLine = StringTable.CachedText578() + resultFolder;
                    AppendErrorLine(logLine);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                // ResetControls runs before the finish message, so the form is already usable
                // while the message box is open.
                ResetControls();
                TopMostMessageBox.Show(finishMessage, messageCaption);
                if (showExtraMessage)
                {
                    finishMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(finishMessage, messageCaption);
                }

                // As in ExportMboxFolders, CachedText582 is launched with the log file and then
                // with resultFolder, each only if it exists.
                string logFilePath = outputDirectory + StringTable.CachedString50();
                if (File.Exists(logFilePath))
                    Process.Start(StringTable.CachedText582(), logFilePath);
                if (Directory.Exists(resultFolder))
                    Process.Start(StringTable.CachedText582(), resultFolder);
            }
            catch (Exception ex)
            {
                // Exceptions not caught by the per-file or archive blocks end here as a bare
                // message box.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
