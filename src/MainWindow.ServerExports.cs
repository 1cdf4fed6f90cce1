/*
 * Exports a list of source mail files, held in srcMboxFiles, to one of three destinations: a Lotus
 * Notes database built from a template, an IMAP server, or an Exchange mailbox through an EWS
 * client. Each routine first sets up its destination and keeps the connection objects in form
 * fields such as notesSession, mailBeeImap, chilkatImap2, asposeImapClient2, Client, mailboxInfo
 * and currentFolder. It then derives a target folder name for each file from the file's path
 * relative to strSourceDirectory, fills shared display fields such as currentFolderPath2, and
 * passes the file to ReadFolderStructure with a destination-specific code. The loops check
 * cancelRequested between files. Afterwards each routine writes summary lines with
 * AppendErrorLine, calls ResetControls, shows completion message boxes, and starts a process on
 * the log file under outputDirectory if that file exists.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Domino;
using App.Text;

namespace EMLConverterWizard
{
	/// <summary>
	/// Converter Wizard Main Window
	/// </summary>
	public partial class MainWindow: System.Windows.Forms.Form
	{
        /// <summary>
        /// Opens a Notes session and derives a short version prefix from it. It then creates the
        /// target database at the path in outputPathTextBox from a template whose file name embeds
        /// that prefix, and hands every source file to ReadFolderStructure with code 10. A failure
        /// in session setup or database creation stops the export early with a message. Failures on
        /// individual files are skipped silently, and any other exception shows its raw message and
        /// resets the controls.
        /// </summary>
        private void ExportToNotes()
        {
            try
            {
                string strLotusVersion = string.Empty;
                Domino.NotesDatabase templateDB;

                try
                {
                    ReportProgress(-1);
                    // The session is kept in the notesSession field rather than a local, so it
                    // stays reachable until it is set back to null after the file loop.
                    notesSession = new Domino.NotesSessionClass();
                    notesSession.Initialize(StringTable.CachedString1());

                    // One substring is removed from the reported version before the first three
                    // characters are taken. If fewer than three characters remain, Substring
                    // throws and the catch below ends the export with the session error message.
                    string dominoVersion = notesSession.NotesVersion;
                    dominoVersion = dominoVersion.Replace(StringTable.CachedText584(), StringTable.CachedString1());
                    strLotusVersion = dominoVersion.Substring(0, 3);
                    if (strLotusVersion.Length > 0)
                    {
                        // Removing two more substrings can leave the prefix shorter than three
                        // characters; whatever remains is placed between the two fixed parts of
                        // the template file name.
                        strLotusVersion = strLotusVersion.Replace(StringTable.CachedText585(), StringTable.CachedString1());
                        strLotusVersion = strLotusVersion.Replace(StringTable.CachedString142(), StringTable.CachedString1());
                    }
                }
                catch (Exception)
                {
                    // Reached for any failure in creating the session or parsing its version. The
                    // user sees a message, the controls are reset, and the method returns before
                    // any database is opened or created.
                    string strErrorMessage = StringTable.CachedText586();
                    MainWindow.TopMostMessageBox.Show(strErrorMessage, messageCaption, MessageBoxButtons.OK);
                    ResetControls();
                    return;
                }
                templateDB = null;
                string strTargetFile = string.Empty;
                string strNsfFile = string.Empty;

                try
                {
                    // Both fields are cleared before the new database is created, so that a
                    // failure here does not leave them pointing at databases from an earlier run.
                    notesTemplateDatabase = null;
                    notesDatabase = null;
                    strTargetFile = this.outputPathTextBox.Text;
                    strNsfFile = StringTable.CachedText587() + strLotusVersion + StringTable.CachedText588();
                    // The template is looked up by the version-specific file name built above.
                    // CreateFromTemplate then writes the new database to the exact path the user
                    // typed.
                    templateDB = notesSession.GetDatabase(StringTable.CachedString1(), strNsfFile, true);
                    notesDatabase = templateDB.CreateFromTemplate(StringTable.CachedString1(), strTargetFile, true, 0);
                    // An ACL entry is granted reader level on the new database before any
                    // documents are written to it.
                    notesDatabase.GrantAccess(StringTable.CachedText589(), Domino.ACLLEVEL.ACLLEVEL_READER);
                }
                catch
                {
                    // A missing template, a failed creation or a failed ACL change all end here.
                    // The session stays in notesSession and no files are processed.
                    string strErrorMessage = StringTable.CachedText590();
                    MainWindow.TopMostMessageBox.Show(strErrorMessage, messageCaption, MessageBoxButtons.OK);
                    ResetControls();
                    return;
                }
                // blNsfURL is set only after the target database exists, and it stays set for the
                // rest of the export.
                blNsfURL = true;
                int startIndex = strSourceDirectory.Length;
                string strFirstDir = string.Empty;
                int index = 0;
                //Read folder structure
                for (int i = 0; i < srcMboxFiles.Count; i++) 
                {
                    try
                    {
                        // Cancel is checked at the top of each file, so the file already in
                        // progress finishes and the loop stops before the next one.
                        if (cancelRequested)
                        {
                            break;
                        }
                        string strFileName = string.Empty;
                        // Splits the path at its last backslash. For example, "C:\mail\a\b.mbox"
                        // gives the folder "C:\mail\a" for display and the name "b.mbox", which
                        // becomes "b" further down.
                        int pos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (pos != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(pos + 1);
                            //Display - Source directory
                            currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, pos);
                            string strDisplayPath = currentFolderPath2;
                            // Long folder paths are shortened for display to their last 40
                            // characters, with a fixed prefix in front. A 55-character path loses
                            // its first 15 characters.
                            if (strDisplayPath.Length > 40)
                            {
                                strDisplayPath = strDisplayPath.Remove(0, strDisplayPath.Length - 40);
                                strDisplayPath = StringTable.CachedString105() + strDisplayPath;
                            }
                            currentFolderPath2 = strDisplayPath;
                            // Only the text after the last dot is dropped, so "a.b.mbox" becomes
                            // "a.b". A name without a dot is kept whole.
                            pos = strFileName.ToString().LastIndexOf('.');
                            if (pos != -1)
                                strFileName = strFileName.ToString().Substring(0, pos);
                        }
                        try
                        {
                            // Builds the destination folder link relative to the parent of
                            // strSourceDirectory. With the source "C:\mail\src" and the file
                            // "C:\mail\src\x\y.mbox", startIndex moves from 11 to 7, the substring
                            // is "src\x\y.mbox", and the link becomes "src\x". A file directly
                            // inside the source folder yields "src".
                            string strDocLink = StringTable.CachedString1();
                            startIndex = strSourceDirectory.Length;
                            if (startIndex + 1 < srcMboxFiles[i].ToString().Length)
                            {
                                startIndex = strSourceDirectory.LastIndexOf('\\');
                                if (startIndex + 1 < srcMboxFiles[i].ToString().Length)
                                {
                                    strDocLink = srcMboxFiles[i].ToString().Substring(startIndex + 1);
                                    int pos1 = strDocLink.LastIndexOf('\\');
                                    if (pos1 != -1)
                                    {
                                        strDocLink = strDocLink.Substring(0, pos1);
                                    }
                                    else
                                    {
                                        strDocLink = StringTable.CachedString1();
                                    }
                                }
                            }
                            else
                            {
                                // Used when the file path is no longer than the source directory
                                // plus one character. In that case the file name without its
                                // extension stands in as the link.
                                strDocLink = strFileName;
                            }
                            string strDir = string.Empty;
                            // index counts consecutive files in the same directory, starting at 1.
                            // For the sequence a\1, a\2, b\1, a\3 it takes the values 1, 2, 1, 1,
                            // because returning to an earlier directory restarts the count. Paths
                            // without a backslash use the loop position instead.
                            int pos2 = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (pos2 != -1)
                            {
                                strDir = srcMboxFiles[i].ToString().Substring(0, pos2);
                                if (strDir == strFirstDir || strFirstDir.Length == 0)
                                    index++;
                                else
                                    index = 1;
                                strFirstDir = strDir;
                            }
                            else
                                index = i;

                            // Hands the file to ReadFolderStructure with code 10, the
                            // per-directory counter, the full source path and the relative link.
                            // The empty catches around this call mean that a file which throws is
                            // skipped silently and the loop moves on.
                            ReadFolderStructure(index, 10, null/*view*/, StringTable.CachedString1()/*foldername*/, srcMboxFiles[i].ToString()/*source url*/, strDocLink/*Destination NSF*/, null, null, null, null);
                        }
                        catch
                        {
                        }

                    }
                    catch
                    {
                    }
                }
                
                // The Notes references are dropped after the loop, whether it finished or was
                // cancelled. Nothing is explicitly closed here.
                try
                {
                    notesTemplateDatabase = null;
                    notesDatabase = null;
                    templateDB = null;
                    notesSession = null;
                }
                catch
                {
                }
                string strCompleteMessage;
                // The opening of the message depends on whether the run was cancelled. The output
                // path is then appended to it.
                if (cancelRequested)
                    strCompleteMessage = StringTable.CachedText575();
                else
                    strCompleteMessage = StringTable.CachedText576();

                string strDocURL = outputPathTextBox.Text.Trim();
                strCompleteMessage = strCompleteMessage + StringTable.CachedText577() + strDocURL;
                try
                {
                    // Writes three lines to the error log: the output path, lastMessage, and a
                    // cancelled or completed line. A failure while writing them does not stop the
                    // completion steps.
                    string strSummary = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    AppendErrorLine(strSummary);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                string strOutputFolder = string.Empty;
                // Keeps the output path up to and including its last backslash, so
                // "D:\out\mail.nsf" gives "D:\out\". Without a backslash the folder stays an empty
                // string, and the Directory.Exists check further down is then false.
                int slashPos = outputPathTextBox.Text.LastIndexOf('\\');
                if (slashPos != -1)
                {
                    strOutputFolder = outputPathTextBox.Text.Substring(0);
                    strOutputFolder = strOutputFolder.Remove(slashPos + 1);
                }
                // Controls are reset before the modal completion boxes are shown, so the reset
                // does not wait on the user closing them.
                ResetControls();
                MainWindow.TopMostMessageBox.Show(strCompleteMessage, messageCaption);
                if (showExtraMessage)
                {
                    strCompleteMessage = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strCompleteMessage, messageCaption);
                }
                // The log file sits at a fixed name under outputDirectory. A process is started
                // with its path only if the file exists, and the same is done for the output
                // folder.
                string strFile = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strFile))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), strFile);
                if (Directory.Exists(strOutputFolder))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), strOutputFolder);
            }
            catch (Exception ex)
            {
                // Catches anything not handled by the inner blocks, including failures during the
                // completion steps, and shows the raw exception message.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                ResetControls();
            }
        }
        /// <summary>
        /// Picks one of four IMAP setups from ConversionMode, anonymousCheckBox, pathCheckBox and
        /// connectionMode. The anonymous setup opens no connection, pathCheckBox uses Chilkat,
        /// connectionMode 0 uses Aspose, and any other value uses MailBee. The routine then
        /// computes a target folder path for each file and passes it to ReadFolderStructure with
        /// code 21 and the matching client.
        /// </summary>
        private void ExportToImap()
        {
            try
            {
                // Fixed for the whole loop at the length of strSourceDirectory. It marks where
                // each file's relative path begins.
                int startIndex = strSourceDirectory.Length;
                Chilkat.Imap imap = null;
                Aspose.Email.Clients.Imap.ImapClient sourceClient = null;

                // Created before any branch is chosen. The MailBee branch replaces it, while in
                // the Aspose branch this unconnected instance is still passed as the last argument
                // to ReadFolderStructure.
                MailBee.ImapMail.Imap impTargetClient = new MailBee.ImapMail.Imap();
                // This starts true and is changed only by the Chilkat connect and login below, so the
                // other branches never depend on it.
                bool isConnected = true;

                // In the anonymous setup no client is opened here; ReadFolderStructure later
                // receives null for every client.
                if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
                {
                }
                else if (pathCheckBox.Checked)
                {
                    try
                    {
                        // A failure to create or unlock the Chilkat component shows an error box
                        // and returns before any file is read.
                        imap = new Chilkat.Imap();
                        imap.UnlockComponent(StringTable.CachedText550());
                    }
                    catch
                    {
                        MessageBoxButtons messageBox = System.Windows.Forms.MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(StringTable.CachedText551(), messageCaption, messageBox, MessageBoxIcon.Error);
                        return;
                    }

                    imap.Ssl = true;
                    imap.Port = imapPort;

                    bool success;
                    // Login is attempted only after a successful Connect. If either step fails,
                    // isConnected ends false and every file in this setup is skipped without a
                    // message.
                    success = imap.Connect(imapServer);
                    isConnected = success;
                    if (success)
                    {
                        isConnected = imap.Login(imapUser, imapPassword);
                    }

                    if (isConnected)
                    {
                        try
                        {
                            // The server's hierarchy separator is copied into defaultFolderName.
                            // If reading it fails, the value from earlier is kept.
                            if (imap.SeparatorChar != null)
                            {
                                defaultFolderName = imap.SeparatorChar;
                            }
                        }
                        catch 
                        {
                        }
                    }
                }
                else
                {
                    if (connectionMode == 0)
                    {
                        // The Aspose client is built from the stored server, port and credentials.
                        // Its timeout is set to 400 * 1000 = 400,000 ms, which is 400 seconds.
                        sourceClient = new Aspose.Email.Clients.Imap.ImapClient(imapServer, imapPort, imapUser, imapPassword);
                        sourceClient.Timeout = 400 * 1000;
                        try
                        {
                            if (sourceClient.Delimiter != null)
                            {
                                defaultFolderName = sourceClient.Delimiter;
                            }
                        }
                        catch 
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // The client is published to mailBeeImap, and the delimiter and
                            // logging are set up, only when both Connect and Login succeed. All
                            // failures are swallowed, so the loop still runs with an unconnected
                            // client.
                            impTargetClient = new MailBee.ImapMail.Imap();

                            if (impTargetClient.Connect(imapServer, imapPort))
                            {
                                if (impTargetClient.Login(imapUser, imapPassword))
                                {
                                    mailBeeImap = impTargetClient;
                                    try
                                    {
                                        // The delimiter is taken from the first root folder
                                        // returned. An empty list leaves defaultFolderName
                                        // unchanged.
                                        var rootFolders = impTargetClient.DownloadFolders(false, string.Empty, string.Empty);
                                        if (rootFolders.Count > 0 && rootFolders[0].Delimiter != null)
                                        {
                                            defaultFolderName = rootFolders[0].Delimiter;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        // Logging is turned on only when enableImapLogging is set.
                                        // The log file goes under outputDirectory and is limited
                                        // to 5 * 1024 * 1024 = 5,242,880 bytes.
                                        if (enableImapLogging)
                                        {
                                            impTargetClient.Log.Enabled = true;
                                            impTargetClient.Log.Filename = outputDirectory + StringTable.CachedText591();
                                            impTargetClient.Log.MaxSize = 5 * 1024 * 1024;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                //Read folder structure
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        string strTargetLocation = string.Empty;
                        string strWorkingDir = string.Empty;
                        // pos refers to the source directory, but totalIndex refers to the file
                        // path. A file path without a backslash makes the Substring throw, and the
                        // catch at the end of the loop then ends the whole export.
                        int pos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (pos != -1)
                        {
                            strWorkingDir = strSourceDirectory.ToString().Substring(pos + 1);

                            int totalIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            //Display - Source directory
                            currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, totalIndex);
                            string strDisplayPath = currentFolderPath2;
                            if (strDisplayPath.Length > 40)
                            {
                                strDisplayPath = strDisplayPath.Remove(0, strDisplayPath.Length - 40);
                                strDisplayPath = StringTable.CachedString105() + strDisplayPath;
                            }
                            currentFolderPath2 = strDisplayPath;
                            strTargetLocation = strWorkingDir;
                            try
                            {
                                // The target starts as the output path, then a separator, then the
                                // last segment of the source directory; "C:\mail\src" contributes
                                // "src". If the last five characters match a fixed text, every
                                // occurrence of that text is removed, not only the one at the end.
                                strTargetLocation = outputPathTextBox.Text + StringTable.CachedString16() + strTargetLocation;
                                if (strTargetLocation.Length > 5)
                                {
                                    string str = strTargetLocation.Substring(strTargetLocation.Length - 5, 5);
                                    if (str == StringTable.CachedText592())
                                        strTargetLocation = strTargetLocation.Replace(StringTable.CachedText592(), StringTable.CachedString1());
                                }
                            }
                            catch 
                            {
                            }
                        }
                        else
                        {
                            // Without a backslash in the source directory, the target is the
                            // output path alone.
                            strTargetLocation = outputPathTextBox.Text;
                        }

                        // Flat layout discards the output path and source segment. The target is
                        // then built only from the subfolders below the source directory.
                        if (flatLayoutCheckBox.Checked)
                            strTargetLocation = string.Empty;

                        string strTemp = string.Empty;
                        try
                        {
                            // The file path after the source directory and its separator. The
                            // source "C:\mail\src" with the file "C:\mail\src\x\y\z.mbox" gives
                            // "x\y\z.mbox". If the slice is out of range, it becomes empty.
                            strTemp = srcMboxFiles[i].ToString().Substring(startIndex + 1);
                        }
                        catch
                        {
                            strTemp = string.Empty;
                        }
                        // Each directory segment, but not the file name, is appended to the target
                        // with the separator in between. Continuing the example, "x" and then "y"
                        // are added and "z.mbox" is left over. The loop ends at the first
                        // remainder without a backslash.
                        pos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (pos != -1)
                        {
                            while (pos != -1)
                            {
                                pos = strTemp.IndexOf('\\');
                                if (pos != -1)
                                {
                                    string temp2 = strTemp.Substring(0, pos);
                                    strTargetLocation = strTargetLocation + StringTable.CachedString16() + temp2;
                                    strTemp = strTemp.Remove(0, pos + 1);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        // Fallback for an empty target, which mostly happens with flat layout and
                        // a file at the top level. The last segment of the source directory is
                        // used, but only when that directory is longer than three characters.
                        if (strTargetLocation.Length == 0 && strSourceDirectory.Length > 3)
                        {
                            pos = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (pos != -1)
                            {
                                strTargetLocation = strSourceDirectory.Substring(pos + 1);
                            }
                        }
                        // The anonymous setup strips the fixed text from the target and passes
                        // null for every client. Unlike the two other branches, it does not check
                        // cancelRequested.
                        if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
                        {
                            strTargetLocation = strTargetLocation.Replace(StringTable.CachedText592(), StringTable.CachedString1());
                            ReadFolderStructure(i, 21/*2 is imap*/, null/*view*/, strTargetLocation/*foldername*/, srcMboxFiles[i].ToString()/*source url*/, StringTable.CachedString1()/*Destination NSF*/, currentFolder, null/*Imap Client*/, null, null);
                        }
                        else if (pathCheckBox.Checked)
                        {
                            // Files are processed only while the Chilkat login holds. The client
                            // is also stored in chilkatImap2 before each call.
                            if (isConnected)
                            {
                                if (cancelRequested)
                                {
                                    break;
                                }

                                if (isConnected)
                                {
                                    chilkatImap2 = imap;
                                    strTargetLocation = strTargetLocation.Replace(StringTable.CachedText592(), StringTable.CachedString1());
                                    ReadFolderStructure(i, 21/*2 is imap*/, null/*view*/, strTargetLocation/*foldername*/, srcMboxFiles[i].ToString()/*source url*/, StringTable.CachedString1()/*Destination NSF*/, currentFolder, null/*Imap Client*/, imap, null);
                                }
                            }
                        }
                        else
                        {
                            if (cancelRequested)
                            {
                                break;
                            }

                            // When layout is not flat, a root folder named by outputPathTextBox is
                            // checked and created if missing, once for every file. Aspose uses
                            // ExistFolder, while MailBee lists folders matching the name and
                            // creates one when the list is empty.
                            if (!flatLayoutCheckBox.Checked)
                            {
                                if (connectionMode == 0)
                                {
                                    try
                                    {
                                        if (!sourceClient.ExistFolder(outputPathTextBox.Text.ToString()))
                                        {
                                            sourceClient.CreateFolder(outputPathTextBox.Text.ToString());
                                        }
                                    }
                                    catch 
                                    { 
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        MailBee.ImapMail.FolderCollection rootFolder = impTargetClient.DownloadFolders(false, null, outputPathTextBox.Text.ToString());
                                        if (rootFolder.Count == 0)
                                        {
                                            impTargetClient.CreateFolder(outputPathTextBox.Text.ToString());
                                        }
                                    }
                                    catch 
                                    { 
                                    }
                                }
                            }
                            else
                            {
                                // With flat layout, the folder named by outputPathTextBox is
                                // deleted instead, once for every file; errors are ignored.
                                if (connectionMode == 0)
                                {
                                    try
                                    {
                                        sourceClient.DeleteFolder(outputPathTextBox.Text.ToString());
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        impTargetClient.DeleteFolder(outputPathTextBox.Text.ToString());
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // The Aspose client goes into asposeImapClient2 and is passed together
                            // with the MailBee client. One of the two is unconnected, depending on
                            // connectionMode.
                            asposeImapClient2 = sourceClient;
                            ReadFolderStructure(i, 21/*2 is imap*/, null/*view*/, strTargetLocation/*foldername*/, srcMboxFiles[i].ToString()/*source url*/, StringTable.CachedString1()/*Destination NSF*/, currentFolder, sourceClient/*Imap Client*/, null, impTargetClient);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike the per-step catches above, an exception anywhere in a file's
                        // processing ends the whole export here, after showing its message.
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                        ResetControls();
                        return;
                    }
                }
                // Logs a status line with the user name typed in userNameBox, before the
                // connections are closed.
                string strUserName = userNameBox.Text;
                string strMigrationStatus = StringTable.CachedText593() + StringTable.CachedText511() + strUserName;
                AppendErrorLine(strMigrationStatus);

                // The client that matches the chosen setup is closed. Errors while closing are
                // ignored, so completion reporting still runs.
                if (pathCheckBox.Checked)
                {
                    try
                    {
                        imap.Disconnect();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        if (connectionMode == 0)
                        {
                            if (sourceClient != null)
                                sourceClient.Dispose();
                        }
                        else
                            impTargetClient.Disconnect();
                    }
                    catch
                    {
                    }
                }

                // With flat layout, the folder part of the message is cleared. The suffix is
                // chosen only for ConversionMode 14, 15, 34, 35, 36 or 37; any other mode adds no
                // suffix.
                string strCompletedText;
                string strWorkingDir1 = outputPathTextBox.Text.Trim();
                if (flatLayoutCheckBox.Checked)
                {
                    strWorkingDir1 = StringTable.CachedString1();
                    if (cancelRequested)
                        strCompletedText = StringTable.CachedText575();
                    else
                        strCompletedText = StringTable.CachedText576();
                    if (ConversionMode == 14)
                        strCompletedText = strCompletedText + StringTable.CachedText594() + strWorkingDir1;
                    else if (ConversionMode == 15)
                        strCompletedText = strCompletedText + StringTable.CachedText595() + strWorkingDir1;
                    else if (ConversionMode == 34)
                        strCompletedText = strCompletedText + StringTable.CachedText596() + strWorkingDir1;
                    else if (ConversionMode == 35)
                        strCompletedText = strCompletedText + StringTable.CachedText597() + strWorkingDir1;
                    else if (ConversionMode == 36)
                        strCompletedText = strCompletedText + StringTable.CachedText598() + strWorkingDir1;
                    else if (ConversionMode == 37)
                        strCompletedText = strCompletedText + StringTable.CachedText599() + strWorkingDir1;
                }
                else
                {
                    if (cancelRequested)
                        strCompletedText = StringTable.CachedText575();
                    else
                        strCompletedText = StringTable.CachedText576();
                    if (ConversionMode == 14)
                        strCompletedText = strCompletedText + StringTable.CachedText600() + strWorkingDir1;
                    else if (ConversionMode == 15)
                        strCompletedText = strCompletedText + StringTable.CachedText601() + strWorkingDir1;
                    else if (ConversionMode == 34)
                        strCompletedText = strCompletedText + StringTable.CachedText602() + strWorkingDir1;
                    else if (ConversionMode == 35)
                        strCompletedText = strCompletedText + StringTable.CachedText603() + strWorkingDir1;
                    else if (ConversionMode == 36)
                        strCompletedText = strCompletedText + StringTable.CachedText604() + strWorkingDir1;
                    else if (ConversionMode == 37)
                        strCompletedText = strCompletedText + StringTable.CachedText605() + strWorkingDir1;

                }
                // The mode-specific log line stays an empty string for modes outside the six
                // listed, and is still appended.
                try
                {
                    string strtemp = string.Empty;
                    if (ConversionMode == 14)
                        strtemp = StringTable.CachedText606() + strWorkingDir1;
                    else if (ConversionMode == 15)
                        strtemp = StringTable.CachedText607() + strWorkingDir1;
                    else if (ConversionMode == 34)
                        strtemp = StringTable.CachedText608() + strWorkingDir1;
                    else if (ConversionMode == 35)
                        strtemp = StringTable.CachedText609() + strWorkingDir1;
                    else if (ConversionMode == 36)
                        strtemp = StringTable.CachedText610() + strWorkingDir1;
                    else if (ConversionMode == 37)
                        strtemp = StringTable.CachedText611() + strWorkingDir1;
                    AppendErrorLine(strtemp);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch { }

                // Unlike the Notes export, only the log file is opened here, not an output folder.
                ResetControls();
                MainWindow.TopMostMessageBox.Show(strCompletedText, messageCaption);
                if (showExtraMessage)
                {
                    strCompletedText = StringTable.CachedText612();
                    MainWindow.TopMostMessageBox.Show(strCompletedText, messageCaption);
                }
                string strFile = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strFile))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), strFile);
            }
            catch (Exception ex)
            {
                // Catches failures in setup or in the completion steps and shows the raw exception
                // message.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                ResetControls();
            }
        }
        /// <summary>
        /// Exports to Exchange through Client and mailboxInfo. In admin mode, the first path
        /// segment of each file picks a mailbox, which is impersonated or looked up. Each file is
        /// then mapped to a target folder: a well-known folder, a folder below the base folder, or
        /// one made by CreateFolderOut for online mailboxes. It is passed to ReadFolderStructure
        /// with code 11 and the resolved folder info.
        /// </summary>
        private void ExportToExchange()
        {
            try
            {
                // The base target is the output path, a separator and the last segment of the
                // source directory. It is kept in baseFolderName for the nested names built later.
                string strTargetLocation = outputPathTextBox.Text.ToString();
                string strWorkingDir = string.Empty;
                int nPos = strSourceDirectory.ToString().LastIndexOf('\\');
                if (nPos != -1)
                {
                    strWorkingDir = strSourceDirectory.ToString().Substring(nPos + 1);
                }
                strTargetLocation = strTargetLocation + StringTable.CachedText541() + strWorkingDir;
                baseFolderName = strTargetLocation;

                // Online mailboxes in modes 30 and 31 create nothing here. Without admin mode the
                // base folder is created once under the current root, while admin mode creates it
                // for each mailbox inside the loop.
                if ((ConversionMode == 30 || ConversionMode == 31) && onlineMailboxCheckBox.Checked)
                {
                }
                else if (!adminModeCheckBox.Checked)
                {
                    var client = Client;
                    var rootUri = mailboxInfo.RootUri;
                    currentFolder = client.CreateFolder(rootUri, strTargetLocation);
                }

                string strPrevDir = string.Empty;
                string strPrevResourceAccount = string.Empty;
                int startIndex = strSourceDirectory.Length;
                string strFirstDir = string.Empty;
                int index = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // Cleared for each file so that a mailbox id, label or output folder from the
                    // previous file does not carry over.
                    outputFolderResult = string.Empty;
                    currentMailboxId = string.Empty;
                    currentLabel = string.Empty;
                    if (adminModeCheckBox.Checked)
                    {
                        try
                        {
                            string strTempSourcePath = string.Empty;
                            string strCorrectedPath = srcMboxFiles[i].ToString();
                            strCorrectedPath = strCorrectedPath.Substring(strSourceDirectory.Length + 1);
                            int pos1 = strCorrectedPath.IndexOf('\\');
                            if (pos1 != -1)
                            {
                                strCorrectedPath = strCorrectedPath.Substring(0, pos1);
                            }
                            if (strCorrectedPath == StringTable.CachedString1())
                            {
                                continue;
                            }
                            // The first entry of mailboxPrefixes that the segment starts with,
                            // ignoring case, selects the entry at the same index in mailboxNames.
                            // The two lists must stay aligned.
                            for (int k = 0; k < mailboxPrefixes.Count; k++)
                            {
                                try
                                {
                                    if (strCorrectedPath.IndexOf(mailboxPrefixes[k], 0, strCorrectedPath.Length, System.StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        strTempSourcePath = mailboxNames[k];
                                        break;
                                    }
                                }
                                catch 
                                { 
                                }
                            }
                            // Files whose segment maps to no name, or to the fixed marker value,
                            // are skipped.
                            if (strTempSourcePath != StringTable.CachedString105() && strTempSourcePath.Length > 0)
                            {
                                try
                                {
                                    string strTempVal;
                                    if (!onlineMailboxCheckBox.Checked)
                                    {
                                        try
                                        {
                                            // If impersonation fails, a reconnect is made when the
                                            // message contains the first text, or contains the
                                            // second text in mode 31; the && binds only the second
                                            // test. Otherwise the code waits 5 seconds. Either way
                                            // there is one retry, and a second failure skips the
                                            // file through the catch below.
                                            Client.ImpersonateUser(ItemChoice.SmtpAddress, strTempSourcePath);
                                            impersonatedUser = strTempSourcePath;
                                        }
                                        catch (Exception ex)
                                        {
                                            if (ex.Message.IndexOf(StringTable.CachedText613(), 0) != -1 || ex.Message.IndexOf(StringTable.CachedText614(), 0) != -1 && ConversionMode == 31)
                                            {
                                                ConnectToExchange();
                                            }
                                            else
                                                Thread.Sleep(5000);

                                            Client.ImpersonateUser(ItemChoice.SmtpAddress, strTempSourcePath);
                                            impersonatedUser = strTempSourcePath;
                                        }
                                        // mailboxInfo is replaced by the impersonated mailbox's
                                        // info. From here on every folder URI resolves inside that
                                        // mailbox.
                                        ExchangeMailboxInfo mailboxInfo1 = Client.GetMailboxInfo(strTempSourcePath);
                                        mailboxInfo = mailboxInfo1;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            impersonatedUser = strTempSourcePath;
                                            if (strTempSourcePath.Length > 0)
                                            {
                                                // For online mailboxes the id comes from mailboxIds
                                                // at the index where the address sits in
                                                // mailboxAddresses, so these lists must be aligned.
                                                // An unknown address leaves the id empty.
                                                int pos2 = mailboxAddresses.IndexOf(strTempSourcePath);
                                                if (pos2 != -1)
                                                {
                                                    currentMailboxId = mailboxIds[pos2];
                                                }
                                            }
                                        }
                                        catch 
                                        { 
                                        }
                                    }

                                    //Display - User Email - From Email
                                    strTempVal = strTempSourcePath;
                                    // Header lines are logged only when the mailbox differs from
                                    // the previous file's. strPrevDir set here is later used as
                                    // currentRelativePath and stripped from online flat folder
                                    // names.
                                    if (strTempVal != strPrevResourceAccount)
                                    {
                                        if (strTempVal.Length > 0)
                                        {
                                            try
                                            {
                                                string strLine = string.Empty;
                                                strLine = StringTable.CachedText615() + StringTable.CachedText511() + strCorrectedPath;
                                                AppendErrorLine(strLine);
                                                strLine = StringTable.CachedText616() + StringTable.CachedText511() + strTempVal;
                                                AppendErrorLine(strLine);
                                            }
                                            catch 
                                            { 
                                            }
                                        }
                                        strPrevDir = strCorrectedPath;
                                        strPrevResourceAccount = strTempVal;
                                    }

                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                            }
                            else 
                            {
                                continue;
                            }


                            // For each admin-mode file that is not online, the folder is set to
                            // the mailbox root for flat layout. Otherwise the base folder is found
                            // or created under that mailbox.
                            if (!onlineMailboxCheckBox.Checked)
                            {
                                IEWSClient client = Client;
                                string rootUri = mailboxInfo.RootUri;

                                if (flatLayoutCheckBox.Checked)
                                {
                                    currentFolder = client.GetFolderInfo(rootUri);
                                }
                                else
                                {
                                    client.FolderExists(rootUri, strTargetLocation, out currentFolder);
                                    if (currentFolder == null)
                                        currentFolder = client.CreateFolder(rootUri, strTargetLocation);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Online without admin mode labels everything with the typed user name.
                    if (onlineMailboxCheckBox.Checked && !adminModeCheckBox.Checked)
                        currentLabel = userNameBox.Text;
               
                    try
                    {
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            // With no rootPrefix, strSourceDirectory itself is overwritten for
                            // each file. It becomes the path up to the first separator found from
                            // index 3 on, or the first three characters if there is none, and
                            // startIndex follows it.
                            if (rootPrefix.Length  == 0)
                            {
                                int pos = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (pos != -1)
                                {
                                    string strTempVal = srcMboxFiles[i].ToString().Substring(0, pos);
                                    strSourceDirectory = strTempVal;
                                    startIndex = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    startIndex = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        strWorkingDir = string.Empty;
                        nPos = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (nPos != -1)
                        {
                            strWorkingDir = strSourceDirectory.ToString().Substring(nPos + 1);
                        }
                        // currentFolderPath briefly holds the relative directory before the last
                        // separator and is overwritten further down. All three branches set the
                        // shortened display path in currentFolderPath2 in the same way.
                        currentFolderPath = string.Empty;
                        if ((startIndex + 1) < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempVal = srcMboxFiles[i].ToString().Substring(startIndex + 1);
                            int pos = strTempVal.LastIndexOf(StringTable.CachedString16());
                            if (pos != -1)
                            {
                                strTempVal = strTempVal.Substring(0, pos);
                                currentFolderPath = strTempVal;
                                int totalIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                                //Display - Source directory
                                currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, totalIndex);
                                string strDisplayPath = currentFolderPath2;
                                if (strDisplayPath.Length > 40)
                                {
                                    strDisplayPath = strDisplayPath.Remove(0, strDisplayPath.Length - 40);
                                    strDisplayPath = StringTable.CachedString105() + strDisplayPath;
                                }
                                currentFolderPath2 = strDisplayPath;
                            }
                            else
                            {
                                int totalIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                                //Display - Source directory
                                currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, totalIndex);
                                string strDisplayPath = currentFolderPath2;
                                if (strDisplayPath.Length > 40)
                                {
                                    strDisplayPath = strDisplayPath.Remove(0, strDisplayPath.Length - 40);
                                    strDisplayPath = StringTable.CachedString105() + strDisplayPath;
                                }
                                currentFolderPath2 = strDisplayPath;
                            }
                        }
                        else
                        {
                            int totalIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            //Display - Source directory
                            currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, totalIndex);
                            string strDisplayPath = currentFolderPath2;
                            if (strDisplayPath.Length > 40)
                            {
                                strDisplayPath = strDisplayPath.Remove(0, strDisplayPath.Length - 40);
                                strDisplayPath = StringTable.CachedString105() + strDisplayPath;
                            }
                            currentFolderPath2 = strDisplayPath;
                        }
                        string strSrcDir = string.Empty;
                        // The same per-directory counter as in the Notes export: it restarts at 1
                        // whenever the directory differs from the previous file's.
                        int pos3 = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (pos3 != -1)
                        {
                            strSrcDir = srcMboxFiles[i].ToString().Substring(0, pos3);
                            if (strSrcDir == strFirstDir || strFirstDir.Length == 0)
                                index++;
                            else
                                index = 1;
                            strFirstDir = strSrcDir;
                        }
                        else
                            index = i;

                        // Joins the directory segments below the source directory with the
                        // separator, without a leading one. The remainder "x\y\z.eml" gives "x", a
                        // separator, then "y". In admin mode the mailbox segment comes first.
                        string strTemp1 = string.Empty;
                        try
                        {
                            string strTemp = string.Empty;
                            strTemp = srcMboxFiles[i].ToString().Substring(startIndex + 1);
                            nPos = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (nPos != -1)
                            {                        
                                while (nPos != -1)
                                {
                                    nPos = strTemp.IndexOf('\\');
                                    if (nPos != -1)
                                    {
                                        string tempVal2 = strTemp.Substring(0, nPos);
                                        if (strTemp1.Length == 0)
                                        {
                                            strTemp1 = strTemp1 + tempVal2;
                                        }
                                        else
                                        {
                                            strTemp1 = strTemp1 + StringTable.CachedString16() + tempVal2;
                                        }
                                        strTemp = strTemp.Remove(0, nPos + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Same fallback as in the IMAP export: an empty folder name takes the last
                        // segment of a source directory longer than three characters.
                        if (strTemp1.Length == 0 && strSourceDirectory.Length > 3)
                        {
                            nPos = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (nPos != -1)
                            {
                                strTemp1 = strSourceDirectory.Substring(nPos + 1);
                            }
                        }
                        currentFolderPath = strTemp1;

                        // If no branch below assigns it, this empty folder info is what
                        // ReadFolderStructure receives.
                        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();

                        // Shared fields that other members read. The leaf is the joined relative
                        // folder, and the relative path is the last mailbox segment seen.
                        currentFolderLeaf = strTemp1;
                        currentRelativePath = strPrevDir;

                        try
                        {
                            string folderName = strTemp1;

                            if (onlineMailboxCheckBox.Checked == false)
                            {
                                // Flat layout maps folders onto the mailbox's well-known folders.
                                // The default names can be replaced by SetFolderNames when
                                // enableOptionCheck is set, but the EndsWith tests below compare
                                // against the fixed table texts, not the replaced names.
                                if (flatLayoutCheckBox.Checked)
                                {
                                    string strDeletedFolderName = StringTable.CachedText617();
                                    string strInboxFolderName = StringTable.CachedText573();
                                    string strOutboxFolderName = StringTable.CachedText618();
                                    string strDraftsFolderName = StringTable.CachedText619();
                                    string strSentFolderName = StringTable.CachedText620();
                                    string strJournalFolderName = StringTable.CachedText621();
                                    string strRootFolderName = StringTable.CachedText622();
                                    if (enableOptionCheck.Checked)
                                    {
                                        SetFolderNames(ref strDeletedFolderName, ref strInboxFolderName, ref strOutboxFolderName, ref strDraftsFolderName, ref strSentFolderName, ref strJournalFolderName, ref strRootFolderName);
                                    }

                                    try
                                    {
                                        string strTempFolderName = strTemp1;
                                        // A folder whose lowercased name ends in one of the
                                        // well-known names is written directly into that folder.
                                        // The first match in this order wins.
                                        if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText623()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.NotesUri);
                                        else if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText624()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.TasksUri);
                                        else if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText573()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.InboxUri);
                                        else if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText617()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                                        else if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText619()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.DraftsUri);
                                        else if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText620()) || strTempFolderName.ToLower().EndsWith(StringTable.CachedText625()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                                        else if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText618()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.OutboxUri);
                                        else if (strTempFolderName.ToLower().EndsWith(StringTable.CachedText626()))
                                            folderInfo = Client.GetFolderInfo(mailboxInfo.JournalUri);
                                        else if (folderName.IndexOf(StringTable.CachedText627(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // Nested folders under a well-known folder are found
                                            // or created inside it. Known prefixes are removed
                                            // first, separators are converted to the Exchange
                                            // separator, and an existing folder is reused before a
                                            // new one is created.
                                            folderName = folderName.Replace(StringTable.CachedText628(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.NotesUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.NotesUri, newName);
                                        }
                                        else if (folderName.IndexOf(StringTable.CachedText629(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folderName = folderName.Replace(StringTable.CachedText630(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.TasksUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.TasksUri, newName);
                                        }
                                        else if (folderName.IndexOf(StringTable.CachedText631(), StringComparison.OrdinalIgnoreCase) != -1 ||
                                            folderName.IndexOf(strInboxFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (folderName.IndexOf(strInboxFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderName = folderName.Replace(strInboxFolderName + StringTable.CachedString16(), StringTable.CachedString1());
                                            }

                                            folderName = folderName.Replace(StringTable.CachedText632(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.InboxUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.InboxUri, newName);
                                        }
                                        else if (folderName.IndexOf(StringTable.CachedText633(), StringComparison.OrdinalIgnoreCase) != -1 ||
                                            folderName.IndexOf(strDeletedFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (folderName.IndexOf(strDeletedFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderName = folderName.Replace(strDeletedFolderName + StringTable.CachedString16(), StringTable.CachedString1());
                                            }

                                            folderName = folderName.Replace(StringTable.CachedText634(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.DeletedItemsUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.DeletedItemsUri, newName);
                                        }
                                        else if (folderName.IndexOf(StringTable.CachedText635(), StringComparison.OrdinalIgnoreCase) != -1 ||
                                            folderName.IndexOf(strDraftsFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (folderName.IndexOf(strDraftsFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderName = folderName.Replace(strDraftsFolderName + StringTable.CachedString16(), StringTable.CachedString1());
                                            }

                                            folderName = folderName.Replace(StringTable.CachedText636(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.DraftsUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.DraftsUri, newName);
                                        }
                                        else if (folderName.IndexOf(StringTable.CachedText637(), StringComparison.OrdinalIgnoreCase) != -1
                                            || folderName.IndexOf(StringTable.CachedText638(), StringComparison.OrdinalIgnoreCase) != -1 ||
                                            folderName.IndexOf(strSentFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            if (folderName.IndexOf(strSentFolderName + StringTable.CachedString16(), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                folderName = folderName.Replace(strSentFolderName + StringTable.CachedString16(), StringTable.CachedString1());
                                            }

                                            folderName = folderName.Replace(StringTable.CachedText639(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.SentItemsUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.SentItemsUri, newName);
                                        }
                                        else if (folderName.IndexOf(StringTable.CachedText640(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folderName = folderName.Replace(StringTable.CachedText641(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.OutboxUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.OutboxUri, newName);
                                        }
                                        else if (folderName.IndexOf(StringTable.CachedText642(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folderName = folderName.Replace(StringTable.CachedText643(), StringTable.CachedString1());
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            Client.FolderExists(mailboxInfo.JournalUri, newName, out folderInfo);
                                            if (folderInfo == null)
                                                folderInfo = Client.CreateFolder(mailboxInfo.JournalUri, newName);
                                        }
                                        else
                                        {
                                            // Anything unmatched is found or created below the
                                            // mailbox root; a failure leaves folderInfo as it is.
                                            string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                            try
                                            {
                                                Client.FolderExists(mailboxInfo.RootUri, newName, out folderInfo);
                                                if (folderInfo == null)
                                                    folderInfo = Client.CreateFolder(mailboxInfo.RootUri, newName);
                                            }
                                            catch { }

                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // When layout is not flat, every folder is nested under
                                    // baseFolderName below the root. The relative name is
                                    // converted to the Exchange separator before lookup or
                                    // creation.
                                    string newName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                    string tempVal = baseFolderName + StringTable.CachedText541() + newName;
                                    Client.FolderExists(mailboxInfo.RootUri, tempVal, out folderInfo);
                                    if (folderInfo == null)
                                        folderInfo = Client.CreateFolder(mailboxInfo.RootUri, tempVal);
                                }
                            }
                            else
                            {
                                string strTargetDir = string.Empty;
                                if (flatLayoutCheckBox.Checked)
                                {
                                    // For online flat layout, the mailbox segment and its
                                    // separator are stripped. strTemp1 is updated too, so
                                    // ReadFolderStructure receives the shortened name.
                                    folderName = folderName.Replace(strPrevDir + StringTable.CachedString16(), StringTable.CachedString1());
                                    folderName = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                    strTemp1 = folderName;
                                    strTargetDir = strTemp1;
                                }
                                else
                                {
                                    string filePath = folderName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                                    filePath = baseFolderName + StringTable.CachedText541() + filePath;
                                    strTargetDir = filePath;
                                }
                                // For online mailboxes the folder is made by CreateFolderOut from
                                // the target path, basePath, mailbox id and label, and the result
                                // is kept in outputFolderResult.
                                outputFolderResult = CreateFolderOut(strTargetDir, basePath, currentMailboxId, currentLabel);
                            }
                           
                        }
                        catch
                        {
                        }
                        // Code 11 with the folder name and resolved folder info. Per-file
                        // exceptions are swallowed, so a failing file is skipped.
                        ReadFolderStructure(index, 11/*from mailcore: 4 is EWS, 2 is imap*/, null/*view*/, strTemp1/*foldername*/, srcMboxFiles[i].ToString()/*source url*/, StringTable.CachedString1()/*Destination NSF*/, folderInfo, null, null, null);
                    }
                    catch
                    {
                    }
                    
                }
                // Without admin mode, a single user line is logged at the end; mode 30 uses a
                // different label for it.
                if (!adminModeCheckBox.Checked)
                {
                    string strUserName = userNameBox.Text;
                    string strTempTitle = StringTable.CachedText616() + StringTable.CachedText511() + strUserName;
                    if (ConversionMode == 30)
                    {
                        strTempTitle = StringTable.CachedText644() + StringTable.CachedText511() + strUserName;
                    }
                    AppendErrorLine(strTempTitle);
                }

                string strCompletedText = string.Empty;
                if (cancelRequested)
                    strCompletedText = StringTable.CachedText575();
                else
                    strCompletedText = StringTable.CachedText576();
                strWorkingDir = outputPathTextBox.Text.Trim();

                // With flat layout, no folder name is shown in the completion message or in the
                // log.
                if (flatLayoutCheckBox.Checked)
                    strWorkingDir = string.Empty;
                strCompletedText = strCompletedText + StringTable.CachedText645() + strWorkingDir;

                try
                {
                    string strTemp = StringTable.CachedText646() + strWorkingDir;
                    AppendErrorLine(strTemp);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch { }

                // Controls are reset before the modal completion boxes, as in the other exports.
                ResetControls();
                MainWindow.TopMostMessageBox.Show(strCompletedText, messageCaption);
                if (showExtraMessage)
                {
                    strCompletedText = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strCompletedText, messageCaption);
                }

                string strLogFile = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strLogFile))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), strLogFile);

            }
            catch (Exception ex)
            {
                // Catches setup or completion failures outside the per-file handlers and shows the
                // raw exception message.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                ResetControls();
            }
        }
	}
}
