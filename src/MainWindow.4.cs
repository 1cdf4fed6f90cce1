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
        public void GmailOption()
        {
            // Modes 14 and 34 with anonymousCheckBox checked take the GmailAuthorizer path and
            // never ask for a password. Every other case goes through IMAP login checks.
            if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
            {
                try
                {
                    // Cleared first so that a failed run leaves no account from an earlier
                    // attempt.
                    addedAccounts.Clear();
                    
                    if (userNameBox.Text.Trim() == string.Empty)
                    {
                        string message = string.Empty;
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
                    // The folder passed as the last argument below must exist before the call.
                    if (!Directory.Exists(outputDirectory + StringTable.CachedText572()))
                    {
                        Directory.CreateDirectory(outputDirectory + StringTable.CachedText572());
                    }
                    gmailService = GmailAuthorizer.A(officeResource, clientId, clientSecret, applicationName, userNameBox.Text, basePath, gmailDomain, ref emailAddress, ref gmailCredential, outputDirectory + StringTable.CachedText572());
                    // The account is recorded only when emailAddress comes back non-empty.
                    if (emailAddress.Length > 0)
                    {
                        lastError = emailAddress;
                        string emailAddressEntered = userNameBox.Text;
                        // A name without '@' gets the same suffix that the IMAP path uses for
                        // modes 14 and 34.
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
                defaultFolderName = StringTable.CachedString1();
                // When TryConnectImap succeeds, connectionMode 1 is set and none of the checks
                // below run.
                if (this.TryConnectImap())
                {
                    connectionMode = 1;
                    this.StartWorkerThreadDeferred();
                }
                else
                {
                    Aspose.Email.Clients.Imap.ImapClient imapClientFrom = null;
                    connectionMode = 0;
                    try
                    {
                        if (userNameBox.Text.Trim() == string.Empty || passwordBox.Text.Trim() == string.Empty)
                        {
                            string message2 = string.Empty;
                            if (ConversionMode == 14)
                                message2 = StringTable.CachedText544();
                            else if (ConversionMode == 15)
                                message2 = StringTable.CachedText545();
                            else if (ConversionMode == 34)
                                message2 = StringTable.CachedText546();
                            else if (ConversionMode == 35)
                                message2 = StringTable.CachedText547();
                            else if (ConversionMode == 36)
                                message2 = StringTable.CachedText548();
                            else if (ConversionMode == 37)
                                message2 = StringTable.CachedText549();
                            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                            MessageBox.Show(message2, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                            ResetControls();
                            return;
                        }
                        // The folder to create on the server is whatever the output path box
                        // holds.
                        string mailboxName = outputPathTextBox.Text;
                        try
                        {
                            ReportProgress(-1);
                            
                            string str2 = string.Empty;
                            if (ConversionMode == 14 || ConversionMode == 34)
                            {
                                str2 = StringTable.CachedText552();
                                imapServer = StringTable.CachedText553();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 15)
                            {
                                str2 = StringTable.CachedText554();
                                imapServer = StringTable.CachedText555();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 35)
                            {
                                str2 = StringTable.CachedString1();
                                imapServer = StringTable.CachedText556();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 36)
                            {
                                str2 = StringTable.CachedString1();
                                imapServer = StringTable.CachedText557();
                                imapPort = 993;
                            }
                            else if (ConversionMode == 37)
                            {
                                // Custom IMAP needs both host and port. The message names the host
                                // when it is blank, otherwise the port.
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
                                str2 = StringTable.CachedString1();
                                imapServer = hostTextBox.Text;
                                // A port that does not parse leaves imapPort at 0, because
                                // int.TryParse writes 0 on failure.
                                int.TryParse(portTextBox.Text, out imapPort);
                            }
                            imapUser = userNameBox.Text;
                            imapPassword = passwordBox.Text;
                            string str3 = imapUser; 

                            // The account suffix is added only when the typed name does not
                            // already contain it, compared lower-cased and trimmed. str3 follows
                            // the same rule, so the name stored later matches the one used to log
                            // in.
                            if (imapUser.ToLower().Trim().Contains(str2))
                                imapClientFrom = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, str3, imapPassword);
                            else
                            {
                                imapClientFrom = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, str3 + str2, imapPassword);
                                str3 = str3 + str2;
                            }
                            // 40 seconds for the first server. The fallback attempts use 15
                            // seconds.
                            imapClientFrom.Timeout = 40000;

                            // First request made on the new client. A login or connection failure
                            // throws here before any folder is touched, which sends control to the
                            // fallback servers below.
                            imapClientFrom.GetFolderInfo(StringTable.CachedText573());

                            if (!imapClientFrom.ExistFolder(mailboxName))
                            {
                                try
                                {
                                    // If the plain name cannot be created, the CachedText568
                                    // prefix is tried once. If that also fails, the exception
                                    // reaches the enclosing catch and the next server is tried.
                                    imapClientFrom.CreateFolder(mailboxName);
                                }
                                catch
                                {
                                    mailboxName = StringTable.CachedText568() + mailboxName;
                                    imapClientFrom.CreateFolder(mailboxName);
                                    // Puts the prefixed name in the folder field and marks
                                    // folderCreated, so the name shown matches what now exists on
                                    // the server.
                                    this.SetFolderText(mailboxName);
                                    folderCreated = true;
                                }
                            }

                            imapClientFrom.Dispose();
                            // imapUser keeps the suffixed name only after the folder step
                            // succeeded. In every fallback attempt below it is still the name as
                            // typed, set from userNameBox at the start.
                            imapUser = str3;
                        }
                        catch (Exception)
                        {
                            // Fallback: modes 35 and 36 switch to another server. Every other mode
                            // retries the same server with the shorter 15-second timeout.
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
                                // Starts again from the typed folder name, because the failed
                                // attempt may already have added the prefix.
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
                                // Only mode 36 gets a third server. The other modes report the
                                // failure, and for 14, 34 and 15 also open a page, then stop
                                // without starting the worker.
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

                        this.StartWorkerThreadDeferred();
                    }
                    catch (Exception)
                    {
                        string message3 = StringTable.CachedText543();
                        MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                        MessageBox.Show(message3, messageCaption, messageBoxButtons, MessageBoxIcon.Exclamation);
                        ResetControls();
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as StartWorkerThreadDeferred. Only the delegate type used for Invoke differs.
        /// </summary>
        private void StartWorkerThread()
        {
            try
            {
                // WinForms controls may only be touched on the thread that created them. When
                // called from the background worker, the call re-enters itself through Invoke.
                if (!contentPanel.InvokeRequired)
                {
                    startButton.Enabled = true;
                    workerThread = new Thread(ExportToImap);
                    if (workerThread != null)
                    {
                        // Input fields are locked before the thread starts, so login and host
                        // values cannot change while the export reads them.
                        startButton.Text = StringTable.CachedString41();
                        browseButton.Enabled = false;
                        userNameBox.Enabled = false;
                        passwordBox.Enabled = false;
                        hostTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                    }
                    // A new Thread is a foreground thread by default, so the process stays alive
                    // until ExportToImap returns.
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

        private void StartWorkerThreadDeferred()
        {
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    startButton.Enabled = true;
                    // The thread runs ExportToImap, which reads imapServer, imapPort and imapUser
                    // as they were left by GmailOption.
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
        /// BackgroundWorker DoWork handler, so it runs off the UI thread. The modes it does not
        /// list do nothing, and any exception is dropped.
        /// </summary>
        private void RunSelectedConversion(object ae, DoWorkEventArgs af)
        {
            try
            {
                if (ConversionMode == 14 || ConversionMode == 15 || ConversionMode == 34 || ConversionMode == 35 || ConversionMode == 36 || ConversionMode == 37)
                {
                    // pathCheckBox chooses between the IMAP route and GmailOption for the webmail
                    // and IMAP modes.
                    if (!pathCheckBox.Checked)
                        GmailOption();
                    else
                        IMAPOption();
                }
                else
                {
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

        private void OnBrowseOutputClick(object ae, EventArgs af)
        {
            // Mode 0 and mode 23 pick a single output file. Every other non-zero mode picks a
            // folder.
            if (ConversionMode != 0 && !(ConversionMode == 23))
            {
                if (folderBrowser.ShowDialog() == DialogResult.OK)
                {
                    string str = DateTime.Now.ToString(StringTable.CachedString51());
                    string text = folderBrowser.SelectedPath; 
                    // A custom prefix is used as the name alone. The default prefix gets a
                    // separator and a timestamp, so repeated runs get distinct names.
                    if (fileNamePrefix != StringTable.CachedString0())
                        text = text + StringTable.CachedString16() + fileNamePrefix;
                    else
                        text = text + StringTable.CachedString16() + fileNamePrefix + StringTable.CachedString93() + str;
                    // Modes 26 and 27 write straight into the chosen folder, create no subfolder,
                    // and also set exportRootPath.
                    if (ConversionMode == 26 || ConversionMode == 27)
                    {
                        text = folderBrowser.SelectedPath;
                        outputPathTextBox.Text = text;
                        exportRootPath = text;
                    }
                    else
                    {
                        // Other folder modes create the named subfolder at once, so it exists
                        // before the export starts.
                        DirectoryInfo directoryInfo = Directory.CreateDirectory(text);
                        outputPathTextBox.Text = text;
                    }
                    statusText = StringTable.CachedString94();
                }
            }
            else if (ConversionMode == 0)
            {
                string str2 = DateTime.Now.ToString(StringTable.CachedString51());
                string fileName = string.Empty;
                if (fileNamePrefix != StringTable.CachedString0())
                    fileName = fileNamePrefix;
                else
                    fileName = fileNamePrefix + StringTable.CachedString93() + str2;
                outputFileDialog.FileName = fileName;
                if (outputFileDialog.ShowDialog() == DialogResult.OK)
                {
                    outputPathTextBox.Text = outputFileDialog.FileName;
                    statusText = StringTable.CachedString100(); 
                    // The dialog name is reset to the generated default so the next open proposes
                    // it again.
                    outputFileDialog.FileName = fileName;
                    
                }
            }
            else if (ConversionMode == 23)
            {
                // Mode 23 stamps the name with a different format and restricts the dialog with
                // its own filter.
                string str3 = DateTime.Now.ToString(StringTable.CachedText574());
                string fileName = string.Empty;
                if (fileNamePrefix != StringTable.CachedString0())
                    fileName = fileNamePrefix;
                else
                    fileName = fileNamePrefix + StringTable.CachedString93() + str3;
                outputFileDialog.FileName = fileName;
                outputFileDialog.Filter = StringTable.CachedText480();
                if (outputFileDialog.ShowDialog() == DialogResult.OK)
                {
                    outputPathTextBox.Text = outputFileDialog.FileName;
                    statusText = StringTable.CachedString100();
                }
            }
        }

        private bool ResetControls2()
        {
            try
            {
                // The prefix stays at the default unless advanced options, custom naming and a
                // non-empty custom name are all set.
                fileNamePrefix = StringTable.CachedString0();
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
                formatCombo.Enabled = false; 
                outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); 
                outputFileDialog.InitialDirectory = outputPathTextBox.Text;
                statusText = StringTable.CachedString100();
                
                string name = DateTime.Now.ToString(StringTable.CachedString51());
                string fileName = string.Empty;
                if (fileNamePrefix != StringTable.CachedString0())
                    fileName = fileNamePrefix; 
                else
                    fileName = fileNamePrefix + StringTable.CachedString93() + name;
                outputFileDialog.FileName = fileName;
                // The default output file is the desktop path, a separator, the generated name and
                // the CachedText461 ending.
                outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString16() + fileName + StringTable.CachedText461();

                if (useAdvancedProviders && !isReadOnlyMode)
                {
                    // Each RemoveAt(31) shifts the next item down into index 31, so these seven
                    // calls drop the items originally at indices 31 to 37. The list must hold at
                    // least 38 items; with fewer, the exception lands in the empty catch and the
                    // rest of the removals are skipped.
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
                    // The seventeen RemoveAt(21) calls drop the items originally at indices 21 to
                    // 37. When useAdvancedProviders and isReadOnlyMode are both set, neither
                    // branch runs and the list stays whole. Running this method a second time
                    // would remove different items, because the indices now point at what moved
                    // down.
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
            // Always returns true, even when a step above threw.
            return true;
        }

        /// <summary>
        /// Builds a file name for one message from fileNamingMode. ae supplies the submit time, af
        /// the subject, sender and fallback date, ag the index for mode 10, and ah the source path
        /// for mode 0. Any mode not listed gives an empty string.
        /// </summary>
        private string BuildOutputFileName(Aspose.Email.Mapi.MapiMessage ae, Aspose.Email.MailMessage af, int ag, string ah)
        {
            string text = string.Empty;
            string text2 = string.Empty;
            string text3 = string.Empty;
            string text4 = string.Empty;
            string text5 = string.Empty;
            string text6 = string.Empty;
            string text7 = string.Empty;
            string text8 = string.Empty;
            string text9 = string.Empty;
            try
            {
                // Characters that Windows forbids in file names, plus tab and line breaks, become
                // underscores. A subject that throws when read leaves text2 empty.
                if (af.Subject.ToString().Length > 0)
                {
                    text2 = af.Subject.ToString();
                    text2.Trim();
                    text2 = text2.Replace(':', '_');
                    text2 = text2.Replace('*', '_');
                    text2 = text2.Replace('?', '_');
                    text2 = text2.Replace('>', '_');
                    text2 = text2.Replace('<', '_');
                    text2 = text2.Replace('|', '_');
                    text2 = text2.Replace('\"', '_');
                    text2 = text2.Replace('\\', '_');
                    text2 = text2.Replace('/', '_');
                    text2 = text2.Replace('\t', '_');
                    text2 = text2.Replace('\n', '_');
                    text2 = text2.Replace('\r', '_');
                }
            }
            catch
            {
            }

            try
            {
                // A null sender leaves text3 empty, so naming modes that use it start or end with
                // a bare separator.
                if (af.From != null && af.From.ToString().Length > 0)
                {
                    text3 = af.From.ToString();
                    text3.Trim();
                    text3 = text3.Replace(':', '_');
                    text3 = text3.Replace('*', '_');
                    text3 = text3.Replace('?', '_');
                    text3 = text3.Replace('>', '_');
                    text3 = text3.Replace('<', '_');
                    text3 = text3.Replace('|', '_');
                    text3 = text3.Replace('\"', '_');
                    text3 = text3.Replace('\\', '_');
                    text3 = text3.Replace('/', '_');
                    text3 = text3.Replace('\t', '_');
                    text3 = text3.Replace('\n', '_');
                }
            }
            catch
            {
            }

            try
            {
                // Single-digit day, month, hour, minute and second get the CachedString142 prefix.
                // The year is left as is.
                text4 = ae.ClientSubmitTime.Day.ToString();
                text5 = ae.ClientSubmitTime.Month.ToString();
                
                if (text4.Length == 1) text4 = StringTable.CachedString142() + text4;
                if (text5.Length == 1) text5 = StringTable.CachedString142() + text5;
                
                text6 = ae.ClientSubmitTime.Year.ToString();
                text7 = ae.ClientSubmitTime.Hour.ToString();
                
                if (text7.Length == 1) text7 = StringTable.CachedString142() + text7;
                
                text8 = ae.ClientSubmitTime.Minute.ToString();
                
                if (text8.Length == 1) text8 = StringTable.CachedString142() + text8;
                
                text9 = ae.ClientSubmitTime.Second.ToString();
                
                if (text9.Length == 1) text9 = StringTable.CachedString142() + text9;
            }
            catch
            {
                // Reached when reading ClientSubmitTime throws, for example when ae is null. The
                // header date of af is used instead, with the same padding.
                text4 = af.Date.Day.ToString();
                text5 = af.Date.Month.ToString();
                
                if (text4.Length == 1) text4 = StringTable.CachedString142() + text4;

                if (text5.Length == 1) text5 = StringTable.CachedString142() + text5;

                text6 = af.Date.Year.ToString();
                text7 = af.Date.Hour.ToString();

                if (text7.Length == 1) text7 = StringTable.CachedString142() + text7;
                
                text8 = af.Date.Minute.ToString();

                if (text8.Length == 1) text8 = StringTable.CachedString142() + text8;

                text9 = af.Date.Second.ToString();

                if (text9.Length == 1) text9 = StringTable.CachedString142() + text9;
            }
            if (fileNamingMode == 0)
            {
                string text10 = string.Empty;
                // Mode 0 keeps the source file's base name. For "C:\mail\inbox\msg1.eml" this
                // gives "msg1". A path with no backslash gives an empty name.
                int num = ah.LastIndexOf('\\');
                if (num != -1)
                {
                    text10 = ah.Substring(num + 1); 
                    num = text10.ToString().LastIndexOf('.');
                    if (num != -1)
                        text10 = text10.ToString().Substring(0, num);
                }
                text = text10;
            }
            else if (fileNamingMode == 1)
            {
                text = text2 + StringTable.CachedString93() + text4 + StringTable.CachedString359() + text5 + StringTable.CachedString359() + text6;
            }
            else if (fileNamingMode == 2)
            {
                text = text3 + StringTable.CachedString93() + text2 + StringTable.CachedString93() + text6 + StringTable.CachedString359() + text5 + StringTable.CachedString359() + text4;
            }
            else if (fileNamingMode == 3)
            {
                text = text3 + StringTable.CachedString93() + text2 + StringTable.CachedString93() + text4 + StringTable.CachedString359() + text5 + StringTable.CachedString359() + text6;
            }
            else if (fileNamingMode == 4)
            {
                text = text4 + StringTable.CachedString359()+ text5 + StringTable.CachedString359() + text6 + StringTable.CachedString93() + text3 + StringTable.CachedString93() + text2;
            }
            else if (fileNamingMode == 5)
            {
                // Year-first layouts such as this one, 6 and 9 sort by date when names are listed
                // alphabetically.
                text = text6 + StringTable.CachedString359() + text5 + StringTable.CachedString359() + text4 + StringTable.CachedString18() + text7 + StringTable.CachedString93() + text8 + StringTable.CachedString93() + text9 + StringTable.CachedString93() + text3 + StringTable.CachedString93() + text2;
            }
            else if (fileNamingMode == 6)
            {
                // Hour and minute are joined with no separator between them.
                text = text6 + StringTable.CachedString359() + text5 + StringTable.CachedString359() + text4 + StringTable.CachedString359() + text7 + text8;
            }
            else if (fileNamingMode == 7)
            {
                text = text3 + StringTable.CachedString93() + text6 + StringTable.CachedString359() + text5 + StringTable.CachedString359() + text4 + StringTable.CachedString359() + text7 + text8;
            }
            else if (fileNamingMode == 8)
            {
                text = text5 + StringTable.CachedString359() + text4 + StringTable.CachedString359() + text6 + StringTable.CachedString93() + text2 + StringTable.CachedString93() + text3;
            }
            else if (fileNamingMode == 9)
            {
                text = text6 + StringTable.CachedString359() + text5 + StringTable.CachedString359() + text4 + StringTable.CachedString93() + text3 + StringTable.CachedString93() + text2;
            }
            else if (fileNamingMode == 10)
            {
                text = ag.ToString();
            }

            return text;
        }

        /// <summary>
        /// Exports each source mbox file into a folder tree under the output path that mirrors its
        /// source folders. It stops early when cancelRequested is set, then logs, reports and opens
        /// the results.
        /// </summary>
        private void ExportMboxFolders()
        {
            try
            {
                int num = strSourceDirectory.Length; 
                string text = string.Empty;
                int num2 = 0;
                int num3 = 0;
                while (num3 < srcMboxFiles.Count)
                {
                    try
                    {
                        if (cancelRequested)
                            break;

                        try
                        {
                            if (rootPrefix.Length == 0)
                            {
                                // With no fixed root prefix, the source root is worked out again
                                // for every file. The search starts at index 3, so the first three
                                // characters are never taken as the cut point. The root is the
                                // path up to the next separator after that.
                                int num4 = srcMboxFiles[num3].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (num4 != -1)
                                {
                                    string text2 = srcMboxFiles[num3].ToString().Substring(0, num4);
                                    strSourceDirectory = text2;
                                    num = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // No separator after index 3: the first three characters are
                                    // used as the source root.
                                    strSourceDirectory = srcMboxFiles[num3].ToString().Substring(0, 3);
                                    num = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string text3 = string.Empty;
                        int num5 = srcMboxFiles[num3].ToString().LastIndexOf('\\');
                        if (num5 != -1)
                        {
                            text3 = srcMboxFiles[num3].ToString().Substring(num5 + 1); 
                            currentFolderPath2 = srcMboxFiles[num3].ToString().Substring(0, num5); 
                            string text4 = currentFolderPath2; 
                            // The folder shown for progress keeps only its last 40 characters
                            // behind the CachedString105 marker. A 55-character path loses its
                            // first 15.
                            if (text4.Length > 40)
                            {
                                text4 = text4.Remove(0, text4.Length - 40);
                                text4 = StringTable.CachedString105() + text4;
                            }
                            currentFolderPath2 = text4;
                            num5 = text3.ToString().LastIndexOf('.');
                            if (num5 != -1)
                                text3 = text3.ToString().Substring(0, num5);
                        }
                        string text5 = string.Empty;
                        string text6 = string.Empty;
                        num5 = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (num5 != -1)
                        {
                            text6 = strSourceDirectory.ToString().Substring(num5 + 1);
                            text5 = text6;
                            try
                            {
                                // A folder named after the last part of the source root is created
                                // under the output path. If the root has no backslash, files go to
                                // the output path itself.
                                text5 = outputPathTextBox.Text + StringTable.CachedString16() + text5;
                                if (!Directory.Exists(text5))
                                {
                                    DirectoryInfo directoryInfo = Directory.CreateDirectory(text5);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            text5 = outputPathTextBox.Text;
                        }
                        // A source directory three characters long is a root with its separator
                        // already included. Dropping num to 2 makes Substring(num + 1) start at
                        // index 3 instead of skipping one more character. For example, a length of
                        // 3 starts the relative part at index 3, and a length of 10 starts it at
                        // index 11.
                        if (num == 3)
                            num = 2;
                        if (num + 1 < srcMboxFiles[num3].ToString().Length)
                        {
                            string text7 = srcMboxFiles[num3].ToString().Substring(num + 1);
                            num5 = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (num5 != -1)
                            {
                                // Walks the relative path one backslash-delimited segment at a
                                // time and builds the same chain of subfolders under text5. For a
                                // relative part "a\b\x.mbox" this makes "a", then "b" inside it.
                                // The last segment, the file name, never becomes a folder, because
                                // the loop ends when no backslash is left.
                                while (num5 != -1)
                                {
                                    num5 = text7.IndexOf('\\');
                                    if (num5 != -1)
                                    {
                                        string text8 = text7.Substring(0, num5);
                                        if (!Directory.Exists(text5 + StringTable.CachedString16() + text8))
                                        {
                                            text5 = text5 + StringTable.CachedString16() + text8;
                                            DirectoryInfo directoryInfo2 = Directory.CreateDirectory(text5);
                                        }
                                        else
                                            text5 = text5 + StringTable.CachedString16() + text8;
                                        text7 = text7.Remove(0, num5 + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string text9 = string.Empty;
                        int num6 = srcMboxFiles[num3].ToString().LastIndexOf('\\');
                        if (num6 != -1)
                        {
                            text9 = srcMboxFiles[num3].ToString().Substring(0, num6);
                            // num2 counts files within the same parent folder and goes back to 1
                            // when the folder changes. For a path with no backslash, the loop
                            // index is used instead.
                            if (text9 == text || text.Length == 0)
                                num2++;
                            else
                                num2 = 1;
                            text = text9;
                        }
                        else
                            num2 = num3;
                        // The second argument is 25 here and 9 in the tar.gz export, while the
                        // other arguments are built the same way.
                        ReadFolderStructure(num2, 25, null, text5, srcMboxFiles[num3].ToString(), StringTable.CachedString1(), null,null,null,null);
                    }
                    catch
                    {
                    }
                    // Advances even after a failed file, because the catch above swallows it, so
                    // one bad file does not stop the rest.
                    num3++;
                }
                String str5;
                if (cancelRequested)
                    str5 = StringTable.CachedText575();
                else
                    str5 = StringTable.CachedText576();
                str5 = str5 + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    string text10 = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    AppendErrorLine(text10);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                // Read before ResetControls, so the folder opened at the end does not depend on
                // what the reset leaves in the text box.
                string maildirPath = outputPathTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(str5, messageCaption);
                if (showExtraMessage)
                {
                    str5 = StringTable.CachedText581();
                    TopMostMessageBox.Show(str5, messageCaption);
                }
                string text11 = outputDirectory + StringTable.CachedString50();
                // The log file and the output folder are each opened only if they exist.
                if (File.Exists(text11))
                    Process.Start(StringTable.CachedText582(), text11);
                if (Directory.Exists(maildirPath))
                    Process.Start(StringTable.CachedText582(), maildirPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same folder export as ExportMboxFolders, then the output folder is packed into
        /// archivePath as a tar.gz archive.
        /// </summary>
        private void ExportMboxToTarGz()
        {
            try
            {
                int num = strSourceDirectory.Length; 
                string text = string.Empty;
                int num2 = 0;
                int num3 = 0;
                while (num3 < srcMboxFiles.Count)
                {
                    try
                    {
                        if (cancelRequested)
                            break;

                        try
                        {
                            if (rootPrefix.Length == 0)
                            {
                                int num4 = srcMboxFiles[num3].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (num4 != -1)
                                {
                                    string text2 = srcMboxFiles[num3].ToString().Substring(0, num4);
                                    strSourceDirectory = text2;
                                    num = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[num3].ToString().Substring(0, 3);
                                    num = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string text3 = string.Empty;
                        int num5 = srcMboxFiles[num3].ToString().LastIndexOf('\\');
                        if (num5 != -1)
                        {
                            text3 = srcMboxFiles[num3].ToString().Substring(num5 + 1);
                            currentFolderPath2 = srcMboxFiles[num3].ToString().Substring(0, num5);
                            string text4 = currentFolderPath2;
                            if (text4.Length > 40)
                            {
                                text4 = text4.Remove(0, text4.Length - 40);
                                text4 = StringTable.CachedString105() + text4; 
                            }
                            currentFolderPath2 = text4;
                            num5 = text3.ToString().LastIndexOf('.');
                            if (num5 != -1)
                                text3 = text3.ToString().Substring(0, num5);
                        }
                        string text5 = string.Empty;
                        string text6 = string.Empty;
                        num5 = strSourceDirectory.ToString().LastIndexOf('\\');
                        // With flattenFoldersCheckBox checked, no folder named after the source
                        // root is made, and files go straight under the output path.
                        if (num5 != -1 && !flattenFoldersCheckBox.Checked)
                        {
                            text6 = strSourceDirectory.ToString().Substring(num5 + 1);
                            text5 = text6;
                            try
                            {
                                text5 = outputPathTextBox.Text + StringTable.CachedString16() + text5;
                                if (!Directory.Exists(text5))
                                {
                                    DirectoryInfo directoryInfo = Directory.CreateDirectory(text5);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            text5 = outputPathTextBox.Text;
                        }
                        if (num == 3)
                            num = 2;
                        if (num + 1 < srcMboxFiles[num3].ToString().Length)
                        {
                            string text7 = srcMboxFiles[num3].ToString().Substring(num + 1);
                            num5 = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (num5 != -1)
                            {
                                // Same segment walk as in ExportMboxFolders: each folder segment
                                // before the file name is created beneath text5 and appended to
                                // it.
                                while (num5 != -1)
                                {
                                    num5 = text7.IndexOf('\\');
                                    if (num5 != -1)
                                    {
                                        string text8 = text7.Substring(0, num5);
                                        if (!Directory.Exists(text5 + StringTable.CachedString16() + text8))
                                        {
                                            text5 = text5 + StringTable.CachedString16() + text8;
                                            DirectoryInfo directoryInfo2 = Directory.CreateDirectory(text5);
                                        }
                                        else
                                            text5 = text5 + StringTable.CachedString16() + text8;
                                        text7 = text7.Remove(0, num5 + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string text9 = string.Empty;
                        int num6 = srcMboxFiles[num3].ToString().LastIndexOf('\\');
                        if (num6 != -1)
                        {
                            text9 = srcMboxFiles[num3].ToString().Substring(0, num6);
                            if (text9 == text || text.Length == 0)
                                num2++;
                            else
                                num2 = 1;
                            text = text9;
                        }
                        else
                            num2 = num3;
                        ReadFolderStructure(num2, 9, null, text5, srcMboxFiles[num3].ToString(), StringTable.CachedString1(),null,null,null,null);
                    }
                    catch
                    {
                    }
                    num3++;
                }
                try
                {
                    string text10 = outputPathTextBox.Text;
                    UpdateProgressStatus(-1);
                    Chilkat.Tar tar = new Chilkat.Tar();
                    // Every tar step depends on the one before it succeeding. A failed unlock
                    // skips archiving, and any exception is swallowed, so the finish message below
                    // still shows.
                    bool success = tar.UnlockComponent(StringTable.CachedText550());
                    if (success)
                    {
                        tar.WriteFormat = StringTable.CachedText583();
                        success = tar.AddDirRoot(text10);
                        if (success)
                        {
                            success = tar.WriteTarGz(archivePath);
                            if (success)
                            {
                                UpdateProgressStatus(-2);
                                // The output folder is deleted recursively only after the archive
                                // was written. If any step of unlock, add or write fails, the
                                // files stay in place. Everything under that folder goes, not only
                                // what this run wrote.
                                Directory.Delete(text10, true);
                            }
                        }
                    }
                }
                catch
                {
                }
                String text11;
                if (cancelRequested)
                    text11 = StringTable.CachedText575();
                else
                    text11 = StringTable.CachedText576();
                text11 = text11 + StringTable.CachedText577() + archivePath;
                string text12 = string.Empty;
                int num7 = archivePath.LastIndexOf('\\');
                if (num7 != -1)
                {
                    // text12 is the output path cut just after the position of the last backslash
                    // in archivePath. It is the folder written to the log and opened at the end.
                    text12 = outputPathTextBox.Text.Substring(0); 
                    text12 = text12.Remove(num7 + 1);
                }
                try
                {
                    string text13 = StringTable.CachedText578() + text12;
                    AppendErrorLine(text13);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                ResetControls();
                // The finish message reports archivePath, even when archiving failed above.
                TopMostMessageBox.Show(text11, messageCaption);
                if (showExtraMessage)
                {
                    text11 = StringTable.CachedText581();
                    TopMostMessageBox.Show(text11, messageCaption);
                }

                string text14 = outputDirectory + StringTable.CachedString50();
                if (File.Exists(text14))
                    Process.Start(StringTable.CachedText582(), text14);
                if (Directory.Exists(text12))
                    Process.Start(StringTable.CachedText582(), text12);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
