/*
 * Validates the account typed into the form, checks that the mail server accepts it and that the
 * target folder exists or can be created, and then starts the export on a new worker thread.
 * Alongside that it handles the output-path dialog, the form's initial defaults, the per-message
 * file-name builder, and two loops that walk local mailbox files into mirrored folders or a tar.gz
 * archive. The DoWork handler OnExportDoWork picks a route by formatIndex, and GmailOption
 * prepares the connection before StartProcessing runs ConvertToImap on workerThread, marshalling
 * to the UI thread when needed. State is shared through fields: formatIndex, currentAccount,
 * currentServer, imapPort, connectionMode, folderCreatedFallback and outputPathTextBox are written
 * here, while baseFileName from InitializeDefaults and fileNameMode steer OnBrowseOutputClick and
 * BuildOutputFileName. Both mailbox loops stop before the next file once cancelRequested is set,
 * and they call finish before showing their report.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using App.Strings;

namespace EMLConverterWizard
{
    /// <summary>
    /// This partial class contains main functions.
    /// </summary>
    public partial class MainWindow : Form
    {
        #region Public_Methods
        #region NetworkBasedOutlookProfile
        /// <summary>
        /// Validates the account for the chosen format and proves the server can be reached and the
        /// target folder made, then calls StartProcessing; every user-facing failure shows a
        /// message, calls finish and returns without starting the worker. Formats 14 and 34 with
        /// exchangeSourceCheckBox checked go through the service factory and need only a user name.
        /// Every other case either starts in connectionMode 1 when chkmtrequirment returns true, or
        /// logs in over IMAP with user name and password in connectionMode 0.
        /// </summary>
        public void GmailOption()
        {
            if ((formatIndex == 14 || formatIndex == 34) && exchangeSourceCheckBox.Checked)
            {
                try
                {

                    // Cleared first so a repeated run does not keep accounts from an earlier
                    // attempt; at most one entry is added below.
                    createdAccounts.Clear();

                    // Only the user name is required on this route; a blank name after trimming
                    // ends the run, with the message chosen by format 14 or 34.
                    if (UserNameBox.Text.Trim() == string.Empty)
                    {
                        string sMsg = string.Empty;
                        if (formatIndex == 14) sMsg = StringTable.GetString498();
                        else if (formatIndex == 34) sMsg = StringTable.GetString525();
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(sMsg, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                        finish();
                        return;
                    }
                    UpdateStatus(-1);
                    string sPST_Path = string.Empty;
                    // The log subfolder path is passed to the factory as its last argument, so the
                    // folder is made to exist before the call.
                    if (!System.IO.Directory.Exists(LogFolder + StringTable.GetString528()))
                    {
                        System.IO.Directory.CreateDirectory(LogFolder + StringTable.GetString528());
                    }
                    // The factory writes back through the ref arguments sPST_Path and
                    // gmailCredential. Only a non-empty sPST_Path leads to an account being
                    // registered below, and that same text is also kept in authError.
                    gmailService = global::A.GmailServiceFactory.CreateService(clientId, clientSecret, applicationName, scopeName, UserNameBox.Text, folderNameTemplate, gmailFolderFilter, ref sPST_Path, ref gmailCredential, LogFolder + StringTable.GetString528());
                    if (sPST_Path.Length > 0)
                    {
                        authError = sPST_Path;
                        string FolderNameUseAsAccountName = UserNameBox.Text;
                        // A name without '@' gets the GetString506 suffix, the same suffix the
                        // IMAP route uses as the domain for formats 14 and 34. This way both
                        // routes record a full address in currentAccount and createdAccounts; a
                        // name that already holds '@' is stored unchanged.
                        if (FolderNameUseAsAccountName.IndexOf('@') == -1)
                        {
                            createdAccounts.Add(UserNameBox.Text + StringTable.GetString506());
                            currentAccount = UserNameBox.Text + StringTable.GetString506();
                        }
                        else
                        {
                            createdAccounts.Add(UserNameBox.Text);
                            currentAccount = UserNameBox.Text;
                        }
                    }
                }
                catch
                {
                }
                // Any exception above is swallowed, so StartProcessing runs even when the factory
                // call failed and createdAccounts is empty.
                StartProcessing();
            }
            else
            {
                // folderDelimiter is set for every non-factory route before the chkmtrequirment
                // branch, so both connection modes see the same value.
                folderDelimiter = StringTable.CachedString1();
                // When chkmtrequirment returns true, no credentials are checked and no server is
                // contacted here: connectionMode 1 is set and processing starts directly.
                if (chkmtrequirment())
                {
                    connectionMode = 1;
                    StartProcessing();
                    return;
                }

                ImapClient IMAPclient = null;
                // connectionMode 0 marks this IMAP login route; the server, port, account and
                // password chosen below stay in fields after this method returns.
                connectionMode = 0;

                try
                {
                    // Both user name and password must be non-blank after trimming. The message is
                    // picked per format, and a format outside 14, 15 and 34 to 37 would show an
                    // empty message text.
                    if (UserNameBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
                    {
                        string sMessage = string.Empty;
                        if (formatIndex == 14) sMessage = StringTable.GetString498();
                        else if (formatIndex == 15) sMessage = StringTable.GetString499();
                        else if (formatIndex == 34) sMessage = StringTable.GetString500();
                        else if (formatIndex == 35) sMessage = StringTable.GetString501();
                        else if (formatIndex == 36) sMessage = StringTable.GetString502();
                        else if (formatIndex == 37) sMessage = StringTable.GetString503();
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(sMessage, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                        finish();
                        return;
                    }
                    // The output path text also serves as the name of the IMAP folder to check or
                    // create on the server.
                    string folderName = outputPathTextBox.Text;
                    try
                    {
                        UpdateStatus(-1);
                        string usernameDomain = string.Empty;
                        // Each known format fixes a server, port 993 and a domain suffix, while
                        // format 37 takes server and port from the form instead.
                        if (formatIndex == 14 || formatIndex == 34)
                        {
                            usernameDomain = StringTable.GetString506();
                            currentServer = StringTable.GetString507();
                            imapPort = 993;
                        }
                        else if (formatIndex == 15)
                        {
                            usernameDomain = StringTable.GetString508();
                            currentServer = StringTable.GetString509();
                            imapPort = 993;
                        }
                        else if (formatIndex == 35)
                        {
                            usernameDomain = StringTable.CachedString1();
                            currentServer = StringTable.GetString510();
                            imapPort = 993;
                        }
                        else if (formatIndex == 36)
                        {
                            usernameDomain = StringTable.CachedString1();
                            currentServer = StringTable.GetString511();
                            imapPort = 993;
                        }
                        else if (formatIndex == 37)
                        {
                            // Format 37 needs both a server and a port; when both are blank, the
                            // missing server is the one reported.
                            if (optionTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                            {
                                string sMsg = string.Empty;
                                if (optionTextBox.Text.Trim() == string.Empty) sMsg = StringTable.GetString512();
                                else sMsg = StringTable.GetString513();
                                MessageBoxButtons buttons = MessageBoxButtons.OK;
                                MessageBox.Show(sMsg, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                finish();
                                return;
                            }
                            usernameDomain = StringTable.CachedString1();
                            currentServer = optionTextBox.Text;
                            // The TryParse result is not checked: text that is not a number leaves
                            // imapPort at 0, and that value is then used for the connection.
                            Int32.TryParse(portTextBox.Text, out imapPort);
                        }

                        // currentAccount holds the name as typed until the login succeeds. Only
                        // then is it replaced by the full address, so the fallback handler below
                        // retries with the typed name.
                        currentAccount = UserNameBox.Text;
                        currentPassword = passwordTextBox.Text;
                        string geatdomain = currentAccount;
                        // The typed name is lower-cased and trimmed only for this test. If it
                        // already contains the domain suffix, it is used unchanged; otherwise the
                        // suffix is appended both for the login and in geatdomain, so a typed
                        // "user" becomes "user" plus the suffix.
                        if (currentAccount.ToLower().Trim().Contains(usernameDomain)) IMAPclient = new ImapClient(currentServer, imapPort, geatdomain, currentPassword);
                        else
                        {
                            IMAPclient = new ImapClient(currentServer, imapPort, geatdomain + usernameDomain, currentPassword);
                            geatdomain += usernameDomain;
                        }
                        // Timeout is in milliseconds: 40 seconds for this first attempt, against
                        // 15 seconds for each retry below.
                        IMAPclient.Timeout = 40000;

                        // Any exception from this request or from the folder steps below leaves
                        // the first attempt and jumps to the fallback handler.
                        IMAPclient.GetFolderInfo(StringTable.GetString527());

                        // If the folder cannot be created under its plain name, the GetString522
                        // prefix is prepended and creation is tried again. That prefixed name is
                        // then passed to write_created_folderintofile and folderCreatedFallback is
                        // set. A second failure propagates to the handler below.
                        if (!IMAPclient.ExistFolder(folderName))
                        {
                            try
                            {
                                IMAPclient.CreateFolder(folderName);
                            }
                            catch
                            {
                                folderName = StringTable.GetString522() + folderName;
                                IMAPclient.CreateFolder(folderName);
                                write_created_folderintofile(folderName);
                                folderCreatedFallback = true;
                            }
                        }
                        IMAPclient.Dispose();
                        // Reached only after full success, so the address with the appended suffix
                        // is stored only when the login with it worked.
                        currentAccount = geatdomain;
                    }
                    catch (Exception)
                    {
                        // Formats 35 and 36 switch to an alternate server before the retry; every
                        // other format retries the same server and port.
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

                        try
                        {
                            // folderName is reset because the first attempt may already have
                            // prefixed it before failing.
                            folderName = outputPathTextBox.Text;
                            IMAPclient.Dispose();
                            // The retry logs in with currentAccount as typed, without the domain
                            // suffix the first attempt appended.
                            IMAPclient = new ImapClient(currentServer, imapPort, currentAccount, currentPassword);
                            IMAPclient.Timeout = 15000;

                            IMAPclient.GetFolderInfo(StringTable.GetString527());

                            if (!IMAPclient.ExistFolder(folderName))
                            {
                                try
                                {
                                    IMAPclient.CreateFolder(folderName);
                                }
                                catch
                                {
                                    folderName = StringTable.GetString522() + folderName;
                                    IMAPclient.CreateFolder(folderName);
                                    write_created_folderintofile(folderName);
                                    folderCreatedFallback = true;
                                }
                            }
                            IMAPclient.Dispose();
                        }
                        catch
                        {
                            // When the retry fails, every format except 36 gives up. Formats 14,
                            // 34 and 15 show a message and start the process named by a table
                            // entry, 35 and 37 show a shared message, and then the run ends via
                            // finish. Format 36 instead gets a third server.
                            if (formatIndex != 36)
                            {
                                MessageBoxButtons buttons = MessageBoxButtons.OK;
                                if (formatIndex == 14 || formatIndex == 34)
                                {
                                    string Msg = StringTable.GetString516();
                                    MessageBox.Show(Msg, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString517()));
                                }
                                else if (formatIndex == 15)
                                {
                                    MessageBox.Show(StringTable.GetString518(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                    System.Diagnostics.Process.Start(StringTable.GetString519());
                                }
                                else if (formatIndex == 35 || formatIndex == 36 || formatIndex == 37)
                                    MessageBox.Show(StringTable.GetString520(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                finish();
                                return;
                            }
                            else
                            {
                                // Third attempt, for format 36 only, with the same typed account,
                                // the folder name reset, and the 15-second timeout.
                                currentServer = StringTable.GetString515();
                                imapPort = 993;

                                try
                                {
                                    folderName = outputPathTextBox.Text;
                                    IMAPclient.Dispose();
                                    IMAPclient = new ImapClient(currentServer, imapPort, currentAccount, currentPassword);
                                    IMAPclient.Timeout = 15000;

                                    IMAPclient.GetFolderInfo(StringTable.GetString527());

                                    if (!IMAPclient.ExistFolder(folderName))
                                    {
                                        try
                                        {
                                            IMAPclient.CreateFolder(folderName);
                                        }
                                        catch
                                        {
                                            folderName = StringTable.GetString522() + folderName;
                                            IMAPclient.CreateFolder(folderName);
                                            write_created_folderintofile(folderName);
                                            folderCreatedFallback = true;
                                        }
                                    }
                                    IMAPclient.Dispose();
                                }
                                catch
                                {
                                    // Format 36 ends here with the shared failure message and
                                    // finish, without starting the worker.
                                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                                    if (formatIndex == 14 || formatIndex == 34)
                                    {
                                        string Msg = StringTable.GetString516();
                                        MessageBox.Show(Msg, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString517()));
                                    }
                                    else if (formatIndex == 15)
                                    {
                                        MessageBox.Show(StringTable.GetString518(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                        System.Diagnostics.Process.Start(StringTable.GetString519());
                                    }
                                    else if (formatIndex == 35 || formatIndex == 36 || formatIndex == 37)
                                        MessageBox.Show(StringTable.GetString520(), dialogTitle, buttons, MessageBoxIcon.Exclamation);
                                    finish();
                                    return;
                                }
                            }
                        }
                    }
                    // Reached after any of the attempts succeeds; on this route the worker is
                    // started only here.
                    StartProcessing();
                }
                catch (Exception)
                {
                    // Any exception not handled by the nested handlers ends the run with a general
                    // message and finish, without starting the worker.
                    string sMessage = StringTable.GetString497();
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(sMessage, dialogTitle, buttons, MessageBoxIcon.Exclamation);
                    finish();
                    return;
                }
            }
        }

        /// <summary>
        /// Follows the same steps as StartProcessing, with its own delegate type StartWorkerAction
        /// for the cross-thread call. On the UI thread it locks the input controls and starts
        /// ConvertToImap on a new thread; off the UI thread it re-invokes itself there.
        /// </summary>
        private void DispatchProcessing()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    workerThread = new System.Threading.Thread(ConvertToImap);
                    if (workerThread != null)
                    {
                        actionButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        UserNameBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                        optionTextBox.Enabled = false;
                    }
                    workerThread.Start();
                }
                else
                {
                    StartWorkerAction d = new StartWorkerAction(DispatchProcessing);
                    // Invoke is synchronous, so the calling thread waits until the UI thread has
                    // locked the controls and started the worker.
                    this.Invoke(d, new object[] { });
                }
            }
            catch
            {
                finish();
            }
        }

        /// <summary>
        /// Control changes must happen on the UI thread, so a call from another thread, such as the
        /// DoWork handler below reaching here through GmailOption, re-invokes this method through
        /// Invoke. On the UI thread it stores a new thread running ConvertToImap in workerThread,
        /// disables the inputs and starts it; any failure calls finish.
        /// </summary>
        private void StartProcessing()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    workerThread = new System.Threading.Thread(ConvertToImap);
                    // A constructor never returns null, so these control changes always run; the
                    // action button shows the CachedString41 text while the inputs are locked.
                    if (workerThread != null)
                    {
                        actionButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        UserNameBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                        optionTextBox.Enabled = false;
                    }
                    // Start is called only after the inputs are disabled, so the user cannot edit
                    // credentials or paths while the thread runs.
                    workerThread.Start();
                }
                else
                {
                    StartProcessingAction d = new StartProcessingAction(StartProcessing);
                    this.Invoke(d, new object[] { });
                }
            }
            catch
            {
                finish();
            }
        }

        /// <summary>
        /// This DoWork handler runs off the UI thread. Formats 14, 15 and 34 to 37 go to
        /// GmailOption, or to IMAPOption when skipCheckBox is checked; 30/31 and 32/33 go to their
        /// own options, and any other format does nothing. Exceptions are swallowed, so the work
        /// ends without reporting an error.
        /// </summary>
        private void OnExportDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (formatIndex == 14 || formatIndex == 15 || formatIndex == 34 || formatIndex == 35 || formatIndex == 36 || formatIndex == 37)
                {
                    if (!skipCheckBox.Checked)
                        GmailOption();
                    else
                        IMAPOption();
                }
                else
                {
                    if (formatIndex == 30 || formatIndex == 31)
                    {
                        Office365Option();
                    }
                    else if (formatIndex == 32 || formatIndex == 33)
                        ExchangeServerOption();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the output location: formats 0 and 23 ask for a file through the save dialog,
        /// and every other format asks for a folder.
        /// </summary>
        private void OnBrowseOutputClick(object sender, System.EventArgs e)
        {
            if (formatIndex != 0 && formatIndex != 23)
            {
                if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The date stamp is appended only while baseFileName still equals the default
                    // CachedString0 set by InitializeDefaults; a custom name is used without it.
                    string strCurrDate = System.DateTime.Now.ToString(StringTable.CachedString51());
                    string strSelectedPath = folderBrowser.SelectedPath;

                    if (baseFileName != StringTable.CachedString0())
                        strSelectedPath = strSelectedPath + StringTable.CachedString15() + baseFileName;
                    else
                        strSelectedPath = strSelectedPath + StringTable.CachedString15() + baseFileName + StringTable.CachedString92() + strCurrDate;

                    // Formats 26 and 27 use the chosen folder itself and also store it in
                    // exportRoot. Other formats get a new subfolder created at once, before any
                    // export runs.
                    if (formatIndex == 26 || formatIndex == 27)
                    {
                        strSelectedPath = folderBrowser.SelectedPath;
                        outputPathTextBox.Text = strSelectedPath;
                        exportRoot = strSelectedPath;
                    }
                    else
                    {
                        System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(strSelectedPath);
                        outputPathTextBox.Text = strSelectedPath;
                    }

                    // outputMode gets CachedString93 after a folder choice, while both file
                    // branches below set CachedString99.
                    outputMode = StringTable.CachedString93();
                }
            }
            else if (formatIndex == 0)
            {
                string dt = System.DateTime.Now.ToString(StringTable.CachedString51());
                string strFileNameTemp = string.Empty;
                if (baseFileName != StringTable.CachedString0())
                    strFileNameTemp = baseFileName;
                else
                    strFileNameTemp = baseFileName + StringTable.CachedString92() + dt;
                saveDialog.FileName = strFileNameTemp;
                if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    outputPathTextBox.Text = saveDialog.FileName;
                    outputMode = StringTable.CachedString99();
                    // FileName is put back to the suggested name so the next opening of the dialog
                    // starts from it again; the format 23 branch does not do this.
                    saveDialog.FileName = strFileNameTemp;
                }
            }
            else if (formatIndex == 23)
            {
                // Format 23 builds its date stamp with a different format string, GetString526,
                // and sets its own filter before showing the dialog.
                string dt = System.DateTime.Now.ToString(StringTable.GetString526());
                string strFileNameTemp = string.Empty;
                if (baseFileName != StringTable.CachedString0())
                    strFileNameTemp = baseFileName;
                else
                    strFileNameTemp = baseFileName + StringTable.CachedString92() + dt;

                saveDialog.FileName = strFileNameTemp;
                saveDialog.Filter = StringTable.CachedString445();

                if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    outputPathTextBox.Text = saveDialog.FileName;
                    outputMode = StringTable.CachedString99();
                }
            }
        }

        #region Utilty_Methods
        /// <summary>
        /// Resets the form to format 0, with a file on the desktop as output, and trims the format
        /// list. It always returns true, because any exception is swallowed and simply leaves the
        /// remaining steps undone.
        /// </summary>
        private bool InitializeDefaults()
        {
            try
            {
                // baseFileName keeps the default CachedString0 unless both custom-folder boxes are
                // checked and the text is non-empty; OnBrowseOutputClick compares against the same
                // default to decide whether to add a date stamp.
                baseFileName = StringTable.CachedString0();
                if (customFolderCheckBox.Checked)
                {
                    if (customFolderCheckBox2.Checked)
                    {
                        if (customFolderTextBox.Text.Length > 0)
                        {
                            baseFileName = customFolderTextBox.Text;
                        }
                    }
                }
                // Index 0 is selected in each combo box, and formatIndex and fileNameMode are both
                // set to 0, so the form begins in format 0 and file-name mode 0 with the format
                // choice disabled.
                filterComboBox.SelectedIndex = 0;
                fileNameMode = 0;
                formatComboBox.SelectedIndex = 0;
                fileFormatComboBox.SelectedIndex = 0;
                formatIndex = 0;
                formatComboBox.Enabled = false;
                outputPathTextBox.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveDialog.InitialDirectory = outputPathTextBox.Text;
                outputMode = StringTable.CachedString99();
                string strCurrDate = System.DateTime.Now.ToString(StringTable.CachedString51());
                string strFileNameTemp = string.Empty;
                if (baseFileName != StringTable.CachedString0())
                    strFileNameTemp = baseFileName;
                else
                    strFileNameTemp = baseFileName + StringTable.CachedString92() + strCurrDate;
                saveDialog.FileName = strFileNameTemp;
                // Initial output path: the desktop folder, CachedString15, the suggested file name
                // and the CachedString426 suffix.
                outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString15() + strFileNameTemp + StringTable.CachedString426();
                // Each RemoveAt shifts later items down, so repeating one index removes a run:
                // seven removals at 31 drop the items first at 31 to 37, and seventeen at 21 drop
                // those first at 21 to 37. With both flags true nothing is removed. The list must
                // hold at least 38 items, or the first out-of-range removal throws and the rest is
                // skipped.
                if (isAdvancedFormats == true && isFormatLimited == false)
                {
                    fileFormatComboBox.Items.RemoveAt(31);
                    fileFormatComboBox.Items.RemoveAt(31);
                    fileFormatComboBox.Items.RemoveAt(31);
                    fileFormatComboBox.Items.RemoveAt(31);
                    fileFormatComboBox.Items.RemoveAt(31);
                    fileFormatComboBox.Items.RemoveAt(31);
                    fileFormatComboBox.Items.RemoveAt(31);
                }
                else if (isAdvancedFormats == false)
                {
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                    fileFormatComboBox.Items.RemoveAt(21);
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Builds an output file name for one message from the template selected by fileNameMode.
        /// msg supplies the submit time; message supplies subject, sender and the fallback date;
        /// FullFileName serves mode 0; totalCount serves mode 10. Any fileNameMode outside 0 to 10
        /// returns an empty string.
        /// </summary>
        private string BuildOutputFileName(MapiMessage msg, MailMessage message, int totalCount, string FullFileName)
        {
            string filename = string.Empty;
            string strSubject = string.Empty;
            string strFrom = string.Empty;
            string strDay = string.Empty;
            string strMonth = string.Empty;
            string strYear = string.Empty;
            string strHour = string.Empty;
            string strMinute = string.Empty;
            string strSecond = string.Empty;
            #region get Subject
            try
            {
                // A null subject throws inside the try and leaves strSubject empty. Otherwise,
                // characters not allowed in Windows file names, plus tab and line breaks, become
                // underscores; for example, "Re: a/b" becomes "Re_ a_b".
                if (message.Subject.ToString().Length > 0)
                {
                    strSubject = message.Subject.ToString();
                    strSubject.Trim();
                    strSubject = strSubject.Replace(':', '_');
                    strSubject = strSubject.Replace('*', '_');
                    strSubject = strSubject.Replace('?', '_');
                    strSubject = strSubject.Replace('>', '_');
                    strSubject = strSubject.Replace('<', '_');
                    strSubject = strSubject.Replace('|', '_');
                    strSubject = strSubject.Replace('"', '_');
                    strSubject = strSubject.Replace('\\', '_');
                    strSubject = strSubject.Replace('/', '_');
                    strSubject = strSubject.Replace('\t', '_');
                    strSubject = strSubject.Replace('\n', '_');
                    strSubject = strSubject.Replace('\r', '_');
                }
            }
            catch
            {
            }
            #endregion
            #region get From
            try
            {
                // The sender's text form gets the same kind of character replacements, and a null
                // From leaves strFrom empty.
                if ((message.From).ToString().Length > 0)
                {
                    strFrom = (message.From).ToString();
                    strFrom.Trim();
                    strFrom = strFrom.Replace(':', '_');
                    strFrom = strFrom.Replace('*', '_');
                    strFrom = strFrom.Replace('?', '_');
                    strFrom = strFrom.Replace('>', '_');
                    strFrom = strFrom.Replace('<', '_');
                    strFrom = strFrom.Replace('|', '_');
                    strFrom = strFrom.Replace('"', '_');
                    strFrom = strFrom.Replace('\\', '_');
                    strFrom = strFrom.Replace('/', '_');
                    strFrom = strFrom.Replace('\t', '_');
                    strFrom = strFrom.Replace('\n', '_');
                }
            }
            catch
            {
            }
            #endregion
            #region Date/Time Concatenation
            try
            {
                // Each date part is turned into text, and one-digit day, month, hour, minute and
                // second values get the CachedString141 prefix; the year is used as is. If reading
                // msg throws, for example when msg is null, the same parts come from message.Date
                // instead, and an exception there escapes the method.
                strDay = msg.ClientSubmitTime.Day.ToString();
                strMonth = msg.ClientSubmitTime.Month.ToString();
                if (strDay.Length == 1)
                    strDay = StringTable.CachedString141() + strDay;
                if (strMonth.Length == 1)
                    strMonth = StringTable.CachedString141() + strMonth;
                strYear = msg.ClientSubmitTime.Year.ToString();
                strHour = msg.ClientSubmitTime.Hour.ToString();
                if (strHour.Length == 1)
                    strHour = StringTable.CachedString141() + strHour;
                strMinute = msg.ClientSubmitTime.Minute.ToString();
                if (strMinute.Length == 1)
                    strMinute = StringTable.CachedString141() + strMinute;
                strSecond = msg.ClientSubmitTime.Second.ToString();
                if (strSecond.Length == 1)
                    strSecond = StringTable.CachedString141() + strSecond;
            }
            catch
            {
                strDay = message.Date.Day.ToString();
                strMonth = message.Date.Month.ToString();
                if (strDay.Length == 1)
                    strDay = StringTable.CachedString141() + strDay;
                if (strMonth.Length == 1)
                    strMonth = StringTable.CachedString141() + strMonth;
                strYear = message.Date.Year.ToString();
                strHour = message.Date.Hour.ToString();
                if (strHour.Length == 1)
                    strHour = StringTable.CachedString141() + strHour;
                strMinute = message.Date.Minute.ToString();
                if (strMinute.Length == 1)
                    strMinute = StringTable.CachedString141() + strMinute;
                strSecond = message.Date.Second.ToString();
                if (strSecond.Length == 1)
                    strSecond = StringTable.CachedString141() + strSecond;
            }
            #endregion

            #region Filename Template

            if (fileNameMode == 0)
            {
                string sEmailFileName = string.Empty;
                // Mode 0 reuses the source file name without its last extension, while a path with
                // no backslash gives an empty name; for example, "C:\in\mail.001.eml" yields
                // "mail.001".
                int delimiter = FullFileName.LastIndexOf('\\');
                if (delimiter != -1)
                {
                    sEmailFileName = FullFileName.Substring(delimiter + 1);
                    delimiter = sEmailFileName.ToString().LastIndexOf('.');
                    if (delimiter != -1)
                        sEmailFileName = sEmailFileName.ToString().Substring(0, delimiter);
                }
                filename = sEmailFileName;
            }
            else if (fileNameMode == 1)
            {
                // Modes 1 to 9 join subject, sender and date parts in different orders, using the
                // separators CachedString92 and CachedString352. Mode 5 puts CachedString18
                // between date and time, and modes 6 and 7 write hour and minute back to back with
                // no separator.
                filename = strSubject + StringTable.CachedString92() + strDay + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strYear;
            }
            else if (fileNameMode == 2)
            {
                filename = strFrom + StringTable.CachedString92() + strSubject + StringTable.CachedString92() + strYear + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strDay;
            }
            else if (fileNameMode == 3)
            {
                filename = strFrom + StringTable.CachedString92() + strSubject + StringTable.CachedString92() + strDay + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strYear;
            }
            else if (fileNameMode == 4)
            {
                filename = strDay + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strYear + StringTable.CachedString92() + strFrom + StringTable.CachedString92() + strSubject;
            }
            else if (fileNameMode == 5)
            {
                filename = strYear + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strDay + StringTable.CachedString18() + strHour + StringTable.CachedString92() + strMinute + StringTable.CachedString92() + strSecond + StringTable.CachedString92() + strFrom + StringTable.CachedString92() + strSubject;
            }
            else if (fileNameMode == 6)
            {
                filename = strYear + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strDay + StringTable.CachedString352() + strHour + strMinute;
            }
            else if (fileNameMode == 7)
            {
                filename = strFrom + StringTable.CachedString92() + strYear + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strDay + StringTable.CachedString352() + strHour + strMinute;
            }
            else if (fileNameMode == 8)
            {
                filename = strMonth + StringTable.CachedString352() + strDay + StringTable.CachedString352() + strYear + StringTable.CachedString92() + strSubject + StringTable.CachedString92() + strFrom;
            }
            else if (fileNameMode == 9)
            {
                filename = strYear + StringTable.CachedString352() + strMonth + StringTable.CachedString352() + strDay + StringTable.CachedString92() + strFrom + StringTable.CachedString92() + strSubject;
            }
            else if (fileNameMode == 10)
            {
                // Mode 10 names the file by totalCount alone, so distinct names depend on the
                // caller passing distinct counts.
                filename = totalCount.ToString();
            }
            #endregion
            return filename;
        }

        #region Export_Processes
        /// <summary>
        /// For each source file in srcMboxFiles, builds a destination folder that mirrors its path
        /// under the output folder and hands the file to ReadFolderStructure. Afterwards it logs,
        /// calls finish, shows the report, and opens the log file and the output folder. A failure
        /// on one file is swallowed and the loop moves on, while cancelRequested stops it before
        /// the next file.
        /// </summary>
        private void ExportMboxFilesToFolders()
        {
            try
            {
                // iSourceFolderLength starts from the shared strSourceDirectory and is recomputed
                // for each file when sourceRootPrefix is empty.
                int iSourceFolderLength = strSourceDirectory.Length;
                string streml = string.Empty;
                int emlcount = 0;
                for (int o = 0; o < srcMboxFiles.Count; o++)
                {

                    try
                    {
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            // With no sourceRootPrefix, each file picks its own root: the text up
                            // to the first CachedString15 found from index 3 on, or the first
                            // three characters if none is found.
                            if (sourceRootPrefix.Length == 0)
                            {
                                int DelimeterPosition = srcMboxFiles[o].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (DelimeterPosition != -1)
                                {
                                    string strRoot = srcMboxFiles[o].ToString().Substring(0, DelimeterPosition);
                                    strSourceDirectory = strRoot;
                                    iSourceFolderLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[o].ToString().Substring(0, 3);
                                    iSourceFolderLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {

                        }

                        string strFileName = string.Empty;
                        // currentMboxDirectory receives the file's folder, cut to its last 40
                        // characters with the CachedString104 prefix when longer; for example, a
                        // 55-character folder loses its first 15 characters.
                        int delimiter = srcMboxFiles[o].ToString().LastIndexOf('\\');
                        if (delimiter != -1)
                        {
                            strFileName = srcMboxFiles[o].ToString().Substring(delimiter + 1);
                            currentMboxDirectory = srcMboxFiles[o].ToString().Substring(0, delimiter);
                            string szamDirectory = currentMboxDirectory;
                            if (szamDirectory.Length > 40)
                            {
                                szamDirectory = szamDirectory.Remove(0, szamDirectory.Length - 40);
                                szamDirectory = StringTable.CachedString104() + szamDirectory;
                            }
                            currentMboxDirectory = szamDirectory;
                            delimiter = strFileName.ToString().LastIndexOf('.');
                            if (delimiter != -1)
                                strFileName = strFileName.ToString().Substring(0, delimiter);
                        }
                        string strCurrSourceDirWithDestFolder = string.Empty;
                        string strSourceFolderName = string.Empty;
                        // The destination starts as the output folder plus the last segment of the
                        // root, and a root without a backslash uses the output folder itself. A
                        // failure creating that folder is ignored.
                        delimiter = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (delimiter != -1)
                        {
                            strSourceFolderName = strSourceDirectory.ToString().Substring(delimiter + 1);
                            strCurrSourceDirWithDestFolder = strSourceFolderName;
                            try
                            {
                                strCurrSourceDirWithDestFolder = outputPathTextBox.Text + StringTable.CachedString15() + strCurrSourceDirWithDestFolder;
                                if (!System.IO.Directory.Exists(strCurrSourceDirWithDestFolder))
                                {
                                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(strCurrSourceDirWithDestFolder);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strCurrSourceDirWithDestFolder = outputPathTextBox.Text;
                        }

                        // A three-character root gives Substring(3), which starts at the first
                        // character after the root. A longer root of length n gives Substring(n +
                        // 1), skipping the root and the one separator after it.
                        if (iSourceFolderLength == 3)
                            iSourceFolderLength = 2;
                        if (iSourceFolderLength + 1 < srcMboxFiles[o].ToString().Length)
                        {
                            string sDirectoryStructure = srcMboxFiles[o].ToString().Substring(iSourceFolderLength + 1);
                            delimiter = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (delimiter != -1)
                            {
                                // Each segment before a backslash in the relative path becomes a
                                // subfolder, created when missing and appended to the destination,
                                // while the part after the last backslash is left out. For
                                // example, "x\y\f.mbox" yields folders x and x\y under the
                                // destination. The loop runs only when the root itself contains a
                                // backslash.
                                while (delimiter != -1)
                                {
                                    delimiter = sDirectoryStructure.IndexOf('\\');
                                    if (delimiter != -1)
                                    {
                                        string ssDirName = sDirectoryStructure.Substring(0, delimiter);
                                        if (!System.IO.Directory.Exists(strCurrSourceDirWithDestFolder + StringTable.CachedString15() + ssDirName))
                                        {
                                            strCurrSourceDirWithDestFolder = strCurrSourceDirWithDestFolder + StringTable.CachedString15() + ssDirName;
                                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(strCurrSourceDirWithDestFolder);
                                        }
                                        else
                                            strCurrSourceDirWithDestFolder = strCurrSourceDirWithDestFolder + StringTable.CachedString15() + ssDirName;

                                        sDirectoryStructure = sDirectoryStructure.Remove(0, (delimiter + 1));
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // emlcount counts files in the same source folder: it rises by one while
                        // consecutive files share a folder and restarts at 1 when the folder
                        // changes. For example, a\1, a\2, b\3 give 1, 2, 1. A path without a
                        // backslash uses the loop index o instead.
                        string prveFolder = string.Empty;
                        delimiter = srcMboxFiles[o].ToString().LastIndexOf('\\');
                        if (delimiter != -1)
                        {
                            prveFolder = srcMboxFiles[o].ToString().Substring(0, delimiter);
                            if (prveFolder == streml || streml.Length == 0)
                                emlcount = emlcount + 1;
                            else
                                emlcount = 1;
                            streml = prveFolder;
                        }
                        else
                            emlcount = o;
                        // The running count, the destination folder and the full source path go to
                        // ReadFolderStructure, with 25 as the second argument; the tar variant
                        // below passes 9.
                        ReadFolderStructure(emlcount, 25, null, strCurrSourceDirWithDestFolder, srcMboxFiles[o].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch
                    {
                    }
                }

                // The report text and the log lines depend on whether the loop ended through
                // cancelRequested.
                string str;
                if (cancelRequested)
                    str = StringTable.GetString529();
                else
                    str = StringTable.GetString530();
                str = str + StringTable.GetString531() + outputPathTextBox.Text.Trim();

                try
                {
                    string strDetailsJsonFilePath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strDetailsJsonFilePath);

                    if (cancelRequested)
                        AppendLineToLog(StringTable.GetString533());
                    else
                        AppendLineToLog(StringTable.GetString534());
                }
                catch
                {

                }

                string strMove = outputPathTextBox.Text;

                // finish runs before the message boxes, which block until dismissed. Only then are
                // the log file and the output folder passed as the argument to Process.Start with
                // GetString536 as the program, each only if it exists.
                finish();
                MainWindow.TopMostMessageBox.Show(str, dialogTitle);
                if (showCompletionNotice)
                {
                    str = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(str, dialogTitle);
                }

                string fileName = LogFolder + StringTable.CachedString50();
                if (File.Exists(fileName))
                    System.Diagnostics.Process.Start(StringTable.GetString536(), fileName);
                if (Directory.Exists(strMove))
                    System.Diagnostics.Process.Start(StringTable.GetString536(), strMove);
            }
            catch (Exception ex)
            {
                // Any exception outside the per-file and log handlers is shown by its message
                // text.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Follows the same walk as ExportMboxFilesToFolders, then packs the output folder into a
        /// gzip-compressed tar at archivePath and deletes the folder after a successful write. It
        /// differs in two places: flatOutputCheckBox drops the root-named subfolder, and
        /// ReadFolderStructure receives 9 as its second argument.
        /// </summary>
        private void ArchiveMboxFilesToTarGz()
        {
            try
            {
                int iSourceFolderLength = strSourceDirectory.Length;
                string streml = string.Empty;
                int emlcount = 0;
                for (int o = 0; o < srcMboxFiles.Count; o++)
                {
                    try
                    {
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            if (sourceRootPrefix.Length == 0)
                            {
                                int DelimeterPosition = srcMboxFiles[o].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (DelimeterPosition != -1)
                                {
                                    string str = srcMboxFiles[o].ToString().Substring(0, DelimeterPosition);
                                    strSourceDirectory = str;
                                    iSourceFolderLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[o].ToString().Substring(0, 3);
                                    iSourceFolderLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {

                        }

                        string strFileName = string.Empty;
                        int delimiter = srcMboxFiles[o].ToString().LastIndexOf('\\');
                        if (delimiter != -1)
                        {
                            strFileName = srcMboxFiles[o].ToString().Substring(delimiter + 1);
                            currentMboxDirectory = srcMboxFiles[o].ToString().Substring(0, delimiter);
                            string szamDirectory = currentMboxDirectory;
                            if (szamDirectory.Length > 40)
                            {
                                szamDirectory = szamDirectory.Remove(0, szamDirectory.Length - 40);
                                szamDirectory = StringTable.CachedString104() + szamDirectory;
                            }
                            currentMboxDirectory = szamDirectory;
                            delimiter = strFileName.ToString().LastIndexOf('.');
                            if (delimiter != -1)
                                strFileName = strFileName.ToString().Substring(0, delimiter);
                        }
                        string strCurrSourceDirWithDestFolder = string.Empty;
                        string strSourceFolderName = string.Empty;
                        delimiter = strSourceDirectory.ToString().LastIndexOf('\\');
                        // With flatOutputCheckBox checked, files go straight under the output
                        // folder instead of a subfolder named after the root, although the
                        // relative subfolders below are still created.
                        if (delimiter != -1 && !flatOutputCheckBox.Checked)
                        {
                            strSourceFolderName = strSourceDirectory.ToString().Substring(delimiter + 1);
                            strCurrSourceDirWithDestFolder = strSourceFolderName;
                            try
                            {
                                strCurrSourceDirWithDestFolder = outputPathTextBox.Text + StringTable.CachedString15() + strCurrSourceDirWithDestFolder;
                                if (!System.IO.Directory.Exists(strCurrSourceDirWithDestFolder))
                                {
                                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(strCurrSourceDirWithDestFolder);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            strCurrSourceDirWithDestFolder = outputPathTextBox.Text;
                        }

                        if (iSourceFolderLength == 3)
                            iSourceFolderLength = 2;
                        if (iSourceFolderLength + 1 < srcMboxFiles[o].ToString().Length)
                        {
                            string sDirectoryStructure = srcMboxFiles[o].ToString().Substring(iSourceFolderLength + 1);
                            delimiter = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (delimiter != -1)
                            {
                                while (delimiter != -1)
                                {
                                    delimiter = sDirectoryStructure.IndexOf('\\');
                                    if (delimiter != -1)
                                    {
                                        string ssDirName = sDirectoryStructure.Substring(0, delimiter);
                                        if (!System.IO.Directory.Exists(strCurrSourceDirWithDestFolder + StringTable.CachedString15() + ssDirName))
                                        {
                                            strCurrSourceDirWithDestFolder = strCurrSourceDirWithDestFolder + StringTable.CachedString15() + ssDirName;
                                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(strCurrSourceDirWithDestFolder);
                                        }
                                        else
                                            strCurrSourceDirWithDestFolder = strCurrSourceDirWithDestFolder + StringTable.CachedString15() + ssDirName;

                                        sDirectoryStructure = sDirectoryStructure.Remove(0, (delimiter + 1));
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string prveFolder = string.Empty;
                        delimiter = srcMboxFiles[o].ToString().LastIndexOf('\\');
                        if (delimiter != -1)
                        {
                            prveFolder = srcMboxFiles[o].ToString().Substring(0, delimiter);
                            if (prveFolder == streml || streml.Length == 0)
                                emlcount = emlcount + 1;
                            else
                                emlcount = 1;
                            streml = prveFolder;
                        }
                        else
                            emlcount = o;
                        ReadFolderStructure(emlcount, 9, null, strCurrSourceDirWithDestFolder, srcMboxFiles[o].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch
                    {

                    }
                }
                // Each Chilkat call returns a success flag, and a failure stops the chain without
                // a message. UpdateArchiveStatus gets -1 before packing and -2 after a successful
                // write.
                try
                {
                    string sTarFolderPath = outputPathTextBox.Text;
                    UpdateArchiveStatus(-1);
                    Chilkat.Tar tar = new Chilkat.Tar();
                    bool success = tar.UnlockComponent(StringTable.GetString504());

                    if (success)
                    {
                        tar.WriteFormat = StringTable.GetString537();
                        success = tar.AddDirRoot(sTarFolderPath);
                        if (success)
                        {
                            success = tar.WriteTarGz(archivePath);
                            if (success)
                            {
                                UpdateArchiveStatus(-2);
                                // The output folder is deleted recursively only after WriteTarGz
                                // succeeds, so on any earlier failure the loose files stay in
                                // place.
                                System.IO.Directory.Delete(sTarFolderPath, true);
                            }
                        }
                    }
                }
                catch
                {

                }

                string strStatusMsg;
                if (cancelRequested)
                    strStatusMsg = StringTable.GetString529();
                else
                    strStatusMsg = StringTable.GetString530();
                strStatusMsg = strStatusMsg + StringTable.GetString531() + archivePath;
                string strStatus = string.Empty;
                // strStatus keeps the output path text up to the position just past the last
                // backslash in archivePath. With no backslash in archivePath it stays empty, so
                // the log line carries an empty path and opening the folder is skipped.
                int zipFileFound = archivePath.LastIndexOf('\\');
                if (zipFileFound != -1)
                {
                    strStatus = outputPathTextBox.Text.Substring(0);
                    strStatus = strStatus.Remove(zipFileFound + 1);
                }

                try
                {
                    string strDirectoryDetailsFilePath = StringTable.GetString532() + strStatus;
                    AppendLineToLog(strDirectoryDetailsFilePath);

                    if (cancelRequested)
                        AppendLineToLog(StringTable.GetString533());
                    else
                        AppendLineToLog(StringTable.GetString534());
                }
                catch
                {

                }

                // As in the folder export, finish runs first, then the blocking message boxes, and
                // then the log file and the folder in strStatus are opened when they exist.
                finish();
                MainWindow.TopMostMessageBox.Show(strStatusMsg, dialogTitle);
                if (showCompletionNotice)
                {
                    strStatusMsg = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strStatusMsg, dialogTitle);
                }

                string sFileName = LogFolder + StringTable.CachedString50();
                if (File.Exists(sFileName))
                    System.Diagnostics.Process.Start(StringTable.GetString536(), sFileName);
                if (System.IO.Directory.Exists(strStatus))
                    System.Diagnostics.Process.Start(StringTable.GetString536(), strStatus);
            }
            catch (Exception ex)
            {
                // Any exception outside the per-file, archive and log handlers is shown by its
                // message text.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
