/*
 * Runs the wizard's three server-side export passes: into a new Notes database, into IMAP folders,
 * and into Exchange folders. Each pass walks srcMboxFiles in list order and builds a target folder
 * name from the file's path relative to strSourceDirectory. It then resolves or creates that
 * target and hands the file to ReadFolderStructure with whatever client or folder object that pass
 * uses. Shared fields such as currentMboxDirectory, exchangeFolderInfo and the client fields are
 * set before each call, and cancelRequested ends a file loop early. Each pass closes by logging,
 * calling ResetInterface, showing a summary and opening the log file if it exists.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using App.Strings;

//for Lotus Notes Note objects
using Domino;

//for Exchange Server and Imap folders
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Imap;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shortens long directory paths for display. A path over 40 characters is cut to its last
        /// 40 characters with CachedString104 put in front, so a 55-character path loses its first
        /// 15 characters. Paths of 40 characters or fewer are returned unchanged, and a null
        /// argument throws on the Length check.
        /// </summary>
        private static string ShortenDirectory(string directory)
        {
            if (directory.Length > 40)
                directory = StringTable.CachedString104() + directory.Remove(0, directory.Length - 40);
            return directory;
        }

        /// <summary>
        /// Looks up folderName directly under parentUri through the shared Client and creates it
        /// only when FolderExists leaves the out value null. Repeated calls for the same name
        /// therefore reuse one server folder rather than making duplicates. Errors from the lookup
        /// or the creation are not caught here and reach the caller.
        /// </summary>
        private ExchangeFolderInfo FindOrCreateFolder(string parentUri, string folderName)
        {
            ExchangeFolderInfo folderInfo;
            // The boolean result is ignored; only whether the out folder info is null decides if a
            // folder is created.
            Client.FolderExists(parentUri, folderName, out folderInfo);
            if (folderInfo == null)
                folderInfo = Client.CreateFolder(parentUri, folderName);
            return folderInfo;
        }

        /// <summary>
        /// Exports every file in srcMboxFiles into one new Notes database at the path in
        /// outputPathTextBox. It opens a Notes session, derives a short version token, uses that
        /// token to pick a template, creates the target database from it, then converts the files
        /// one by one through ReadFolderStructure. If the session cannot be opened or the database
        /// cannot be created, a message is shown and the form is reset before any file is read.
        /// </summary>
        private void ConvertToNotes()
        {
            try
            {
                string notesVersion = string.Empty;
                try
                {
                    UpdateStatus(-1);
                    notesSession = new NotesSessionClass();
                    notesSession.Initialize(StringTable.CachedString1());
                    string version = notesSession.NotesVersion;
                    version = version.Replace(StringTable.GetString538(), StringTable.CachedString1());
                    // Keeps the first three characters of the cleaned version string. A string
                    // shorter than three characters throws here, and the catch below turns that
                    // into the session error message.
                    notesVersion = version.Substring(0, 3);
                    if (notesVersion.Length > 0)
                    {
                        // The three-character token, with two more substrings removed, becomes the
                        // middle part of the template name built below.
                        notesVersion = notesVersion.Replace(StringTable.GetString539(), StringTable.CachedString1());
                        notesVersion = notesVersion.Replace(StringTable.CachedString141(), StringTable.CachedString1());
                    }
                }
                catch (Exception)
                {
                    TopMostMessageBox.Show(StringTable.GetString540(), dialogTitle, MessageBoxButtons.OK);
                    ResetInterface();
                    return;
                }

                try
                {
                    // Both database fields are cleared before creation, so a failure in this block
                    // leaves neither field holding a database from an earlier run.
                    secondaryNotesDatabase = null;
                    notesDatabase = null;
                    string targetPath = outputPathTextBox.Text;
                    // The template name is GetString541, the version token and GetString542 joined
                    // in that order, so the template chosen follows the installed Notes version.
                    string templateName = StringTable.GetString541() + notesVersion + StringTable.GetString542();
                    NotesDatabase templateDatabase = notesSession.GetDatabase(StringTable.CachedString1(), templateName, true);
                    notesDatabase = templateDatabase.CreateFromTemplate(StringTable.CachedString1(), targetPath, true, 0);
                    // Grants reader-level access on the new database to the ACL entry named by
                    // GetString543.
                    notesDatabase.GrantAccess(StringTable.GetString543(), ACLLEVEL.ACLLEVEL_READER);
                }
                catch
                {
                    // A missing template or a failed creation or grant shows GetString544 and
                    // returns before any file is read.
                    TopMostMessageBox.Show(StringTable.GetString544(), dialogTitle, MessageBoxButtons.OK);
                    ResetInterface();
                    return;
                }

                blNsfURL = true;
                string previousDirectory = string.Empty;
                int fileIndexInDirectory = 0;
                // Files are processed in list order. A failing file is absorbed by the two empty
                // catch blocks below so the next file still runs, and only cancelRequested ends
                // the loop early.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (cancelRequested)
                            break;

                        string filePath = srcMboxFiles[i].ToString();
                        string fileName = string.Empty;
                        // fileName becomes the file name without its folder and its last
                        // extension, for example box.mbox gives box. A path with no backslash
                        // leaves fileName empty and currentMboxDirectory unchanged.
                        int separator = filePath.LastIndexOf('\\');
                        if (separator != -1)
                        {
                            fileName = filePath.Substring(separator + 1);
                            currentMboxDirectory = ShortenDirectory(filePath.Substring(0, separator));
                            int dot = fileName.LastIndexOf('.');
                            if (dot != -1)
                                fileName = fileName.Substring(0, dot);
                        }

                        try
                        {
                            string folderName = StringTable.CachedString1();
                            // The folder name keeps the source root's own last segment plus the
                            // file's subdirectories. For example, with strSourceDirectory
                            // C:\Mail\Src and file C:\Mail\Src\A\b.mbox, the root's last backslash
                            // is at index 7, so the text after it is Src\A\b.mbox; cutting that at
                            // its last backslash gives Src\A. When the file path is no longer than
                            // the root plus one character, the bare file name is used instead.
                            int rootLength = strSourceDirectory.Length;
                            if (rootLength + 1 < filePath.Length)
                            {
                                rootLength = strSourceDirectory.LastIndexOf('\\');
                                if (rootLength + 1 < filePath.Length)
                                {
                                    folderName = filePath.Substring(rootLength + 1);
                                    int last = folderName.LastIndexOf('\\');
                                    folderName = last != -1 ? folderName.Substring(0, last) : StringTable.CachedString1();
                                }
                            }
                            else
                            {
                                folderName = fileName;
                            }

                            // fileIndexInDirectory counts files within one directory and restarts
                            // at 1 when the directory changes, so files in D1, D1, D2, D2 get 1,
                            // 2, 1, 2. The first file starts from the empty previousDirectory and
                            // gets 1. A directory that reappears later in the list restarts at 1,
                            // and a path without any backslash takes the loop index instead.
                            int lastSeparator = filePath.LastIndexOf('\\');
                            if (lastSeparator != -1)
                            {
                                string directory = filePath.Substring(0, lastSeparator);
                                if (directory == previousDirectory || previousDirectory.Length == 0)
                                    fileIndexInDirectory++;
                                else
                                    fileIndexInDirectory = 1;
                                previousDirectory = directory;
                            }
                            else
                            {
                                fileIndexInDirectory = i;
                            }

                            // Passes the per-directory index, the constant 10, the file path and
                            // the derived folder name; every other argument is null or
                            // CachedString1.
                            ReadFolderStructure(fileIndexInDirectory, 10, null, StringTable.CachedString1(), filePath, folderName, null, null, null, null);
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                }

                // The session and database fields are cleared after the loop, whether it finished
                // or was cancelled.
                secondaryNotesDatabase = null;
                notesDatabase = null;
                notesSession = null;

                // The summary starts with the cancelled or completed text, chosen by
                // cancelRequested, and ends with GetString531 and the trimmed output path.
                string message = cancelRequested ? StringTable.GetString529() : StringTable.GetString530();
                string target = outputPathTextBox.Text.Trim();
                message = message + StringTable.GetString531() + target;
                // Errors while writing the log are ignored, so the summary and the reset below
                // still happen.
                try
                {
                    AppendLineToLog(StringTable.GetString532() + outputPathTextBox.Text.Trim());
                    AppendLineToLog(cancelRequested ? StringTable.GetString533() : StringTable.GetString534());
                }
                catch
                {
                }

                // outputDirectory is the output path up to and including its last backslash, so
                // C:\Out\box.nsf gives C:\Out\. With no backslash it stays empty, the
                // Directory.Exists check below fails, and no folder is opened.
                string outputDirectory = string.Empty;
                int lastIndex = outputPathTextBox.Text.LastIndexOf('\\');
                if (lastIndex != -1)
                    outputDirectory = outputPathTextBox.Text.Remove(lastIndex + 1);

                // The form is reset before the blocking message boxes are shown.
                ResetInterface();
                TopMostMessageBox.Show(message, dialogTitle);
                if (showCompletionNotice)
                    TopMostMessageBox.Show(StringTable.GetString535(), dialogTitle);

                // The log file (LogFolder plus CachedString50) and the output directory are each
                // opened with the program named by GetString536, and only when they exist on disk.
                string logFile = LogFolder + StringTable.CachedString50();
                if (System.IO.File.Exists(logFile))
                    Process.Start(StringTable.GetString536(), logFile);
                if (System.IO.Directory.Exists(outputDirectory))
                    Process.Start(StringTable.GetString536(), outputDirectory);
            }
            catch (Exception ex)
            {
                // Any error outside the per-file catches, including in the summary or
                // Process.Start calls, shows its message and resets the form.
                MessageBox.Show(ex.Message);
                ResetInterface();
            }
        }

        /// <summary>
        /// Uploads every file in srcMboxFiles to an IMAP server through one of three libraries
        /// chosen by the form: Chilkat when skipCheckBox is checked, Aspose ImapClient when
        /// connectionMode is 0, and MailBee otherwise. For format indices 14 and 34 with
        /// exchangeSourceCheckBox checked, no connection is opened and each file goes to
        /// ReadFolderStructure with exchangeFolderInfo instead. Each file's target folder is built
        /// from the output folder, the source root's name and the file's subdirectories. The client
        /// in use is closed after the loop.
        /// </summary>
        private void ConvertToImap()
        {
            try
            {
                // rootLength is taken once, before the loop, and is used to cut each file's path
                // relative to the source root.
                int rootLength = strSourceDirectory.Length;
                Chilkat.Imap chilkat = null;
                ImapClient imapClient = null;
                MailBee.ImapMail.Imap mailBeeImap = new MailBee.ImapMail.Imap();
                // loggedIn starts true and is replaced by the Login result only when Connect
                // succeeds; the Chilkat upload branch below runs only while it is true.
                bool loggedIn = true;

                // The whole connection block is skipped for format indices 14 and 34 with
                // exchangeSourceCheckBox checked, because those files are routed with
                // exchangeFolderInfo rather than an IMAP client.
                if (!((formatIndex == 14 || formatIndex == 34) && exchangeSourceCheckBox.Checked))
                {
                    if (skipCheckBox.Checked)
                    {
                        try
                        {
                            chilkat = new Chilkat.Imap();
                            // The Chilkat component must be unlocked before use; if creating or
                            // unlocking it throws, an error box is shown and the method returns
                            // before any file is touched.
                            chilkat.UnlockComponent(StringTable.GetString504());
                        }
                        catch
                        {
                            MessageBox.Show(StringTable.GetString505(), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        // The Chilkat session uses SSL on imapPort, and Login is attempted only
                        // when Connect returns true.
                        chilkat.Ssl = true;
                        chilkat.Port = imapPort;
                        if (chilkat.Connect(currentServer))
                            loggedIn = chilkat.Login(currentAccount, currentPassword);
                        if (loggedIn)
                        {
                            try
                            {
                                // The server's hierarchy separator replaces folderDelimiter only
                                // when the client reports one; an error while reading it leaves
                                // the previous delimiter in place.
                                if (chilkat.SeparatorChar != null)
                                    folderDelimiter = chilkat.SeparatorChar;
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (connectionMode == 0)
                    {
                        // The Aspose client takes the server, port and credentials in its
                        // constructor, and its Timeout is set to 400000 milliseconds (400 seconds)
                        // before any folder work.
                        imapClient = new ImapClient(currentServer, imapPort, currentAccount, currentPassword);
                        imapClient.Timeout = 400000;
                        try
                        {
                            if (imapClient.Delimiter != null)
                                folderDelimiter = imapClient.Delimiter;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            mailBeeImap = new MailBee.ImapMail.Imap();
                            // Login runs only after Connect succeeds; when either returns false,
                            // the delimiter and logging steps are skipped.
                            if (mailBeeImap.Connect(currentServer, imapPort) && mailBeeImap.Login(currentAccount, currentPassword))
                            {
                                try
                                {
                                    // The delimiter is taken from the first folder in the full
                                    // folder list, so a server that returns no folders leaves
                                    // folderDelimiter unchanged.
                                    MailBee.ImapMail.FolderCollection folders = mailBeeImap.DownloadFolders(false, string.Empty, string.Empty);
                                    if (folders.Count > 0 && folders[0].Delimiter != null)
                                        folderDelimiter = folders[0].Delimiter;
                                }
                                catch
                                {
                                }
                                try
                                {
                                    // With logEnabled set, MailBee logging goes to LogFolder plus
                                    // GetString545, with MaxSize set to 5242880, which is 5 × 1024
                                    // × 1024.
                                    if (logEnabled)
                                    {
                                        mailBeeImap.Log.Enabled = true;
                                        mailBeeImap.Log.Filename = LogFolder + StringTable.GetString545();
                                        mailBeeImap.Log.MaxSize = 5242880;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // An exception while handling a file shows its message, resets the form and
                // returns at once, so the disconnect and summary steps below do not run for that
                // pass.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        string filePath = srcMboxFiles[i].ToString();
                        string targetFolder = string.Empty;
                        int separator = strSourceDirectory.LastIndexOf('\\');
                        if (separator != -1)
                        {
                            // The target starts as the output folder text, CachedString15 and the
                            // source root's last segment; for example, output Out and root
                            // C:\Mail\Src give Out, CachedString15, Src. If the last five
                            // characters equal GetString546, every occurrence of GetString546 is
                            // removed, not only the trailing one.
                            string sourceFolderName = strSourceDirectory.Substring(separator + 1);
                            int fileSeparator = filePath.LastIndexOf('\\');
                            // A file path without a backslash makes this Substring throw, and the
                            // per-file catch reports it.
                            currentMboxDirectory = ShortenDirectory(filePath.Substring(0, fileSeparator));
                            targetFolder = sourceFolderName;
                            try
                            {
                                targetFolder = outputPathTextBox.Text + StringTable.CachedString15() + targetFolder;
                                if (targetFolder.Length > 5)
                                {
                                    string ending = targetFolder.Substring(targetFolder.Length - 5, 5);
                                    if (ending == StringTable.GetString546())
                                        targetFolder = targetFolder.Replace(StringTable.GetString546(), StringTable.CachedString1());
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // A source root without a backslash uses the output folder text
                            // unchanged as the target.
                            targetFolder = outputPathTextBox.Text;
                        }

                        // In delete mode the target is emptied, so the path built below starts
                        // from the file's first subdirectory instead of the output folder.
                        if (deleteFoldersCheckBox.Checked)
                            targetFolder = string.Empty;

                        string relativePath;
                        // relativePath is the file path after the root and one separator. A file
                        // path shorter than that throws here and leaves relativePath empty, which
                        // adds no subfolders.
                        try
                        {
                            relativePath = filePath.Substring(rootLength + 1);
                        }
                        catch
                        {
                            relativePath = string.Empty;
                        }

                        // Each directory segment of relativePath is appended to targetFolder with
                        // CachedString15 before it, so A\B\x.mbox adds A and then B. The file name
                        // left over at the end is not used.
                        if (strSourceDirectory.LastIndexOf('\\') != -1)
                        {
                            int next;
                            while ((next = relativePath.IndexOf('\\')) != -1)
                            {
                                targetFolder = targetFolder + StringTable.CachedString15() + relativePath.Substring(0, next);
                                relativePath = relativePath.Remove(0, next + 1);
                            }
                        }

                        // An empty target, as in delete mode for a file directly under the root,
                        // falls back to the root's last segment. Roots of three characters or
                        // fewer, such as C:\, are skipped and leave the target empty.
                        if (targetFolder.Length == 0 && strSourceDirectory.Length > 3)
                        {
                            separator = strSourceDirectory.LastIndexOf('\\');
                            if (separator != -1)
                                targetFolder = strSourceDirectory.Substring(separator + 1);
                        }

                        if ((formatIndex == 14 || formatIndex == 34) && exchangeSourceCheckBox.Checked)
                        {
                            targetFolder = targetFolder.Replace(StringTable.GetString546(), StringTable.CachedString1());
                            // Passes the loop index, the constant 21, the target with GetString546
                            // removed and exchangeFolderInfo; no IMAP client is given.
                            ReadFolderStructure(i, 21, null, targetFolder, filePath, StringTable.CachedString1(), exchangeFolderInfo, null, null, null);
                        }
                        else if (skipCheckBox.Checked)
                        {
                            if (loggedIn)
                            {
                                if (cancelRequested)
                                    break;
                                // The Chilkat session is also stored in the chilkatImap field
                                // before the call, and is passed as an argument as well.
                                chilkatImap = chilkat;
                                targetFolder = targetFolder.Replace(StringTable.GetString546(), StringTable.CachedString1());
                                ReadFolderStructure(i, 21, null, targetFolder, filePath, StringTable.CachedString1(), exchangeFolderInfo, null, chilkat, null);
                            }
                        }
                        else
                        {
                            if (cancelRequested)
                                break;

                            // Before each file, the output folder itself is created if it is
                            // missing or, in delete mode, deleted. This runs for every file, not
                            // once per pass, and folder errors are ignored so the upload still
                            // proceeds.
                            string outputFolder = outputPathTextBox.Text;
                            if (!deleteFoldersCheckBox.Checked)
                            {
                                if (connectionMode == 0)
                                {
                                    try
                                    {
                                        if (!imapClient.ExistFolder(outputFolder))
                                            imapClient.CreateFolder(outputFolder);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Lists the folders matching outputFolder; an empty result
                                        // is taken to mean the folder does not exist.
                                        MailBee.ImapMail.FolderCollection existing = mailBeeImap.DownloadFolders(false, null, outputFolder);
                                        if (existing.Count == 0)
                                            mailBeeImap.CreateFolder(outputFolder);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else if (connectionMode == 0)
                            {
                                try
                                {
                                    imapClient.DeleteFolder(outputFolder);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                try
                                {
                                    mailBeeImap.DeleteFolder(outputFolder);
                                }
                                catch
                                {
                                }
                            }

                            // aspImapClient receives the same Aspose client, which is null when
                            // the MailBee path is in use.
                            aspImapClient = imapClient;
                            ReadFolderStructure(i, 21, null, targetFolder, filePath, StringTable.CachedString1(), exchangeFolderInfo, imapClient, null, mailBeeImap);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        ResetInterface();
                        return;
                    }
                }

                // Only the library chosen above is closed: Chilkat is disconnected, the Aspose
                // client is disposed, or the MailBee session is disconnected. Errors here are
                // ignored.
                if (skipCheckBox.Checked)
                {
                    try
                    {
                        chilkat.Disconnect();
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
                            imapClient.Dispose();
                        else
                            mailBeeImap.Disconnect();
                    }
                    catch
                    {
                    }
                }

                string target = outputPathTextBox.Text.Trim();
                string message = cancelRequested ? StringTable.GetString529() : StringTable.GetString530();
                // In delete mode the shown target becomes CachedString1, and each of format
                // indices 14, 15, 34, 35, 36 and 37 picks its own phrase. Any other index leaves
                // the message as just the cancelled or completed text.
                if (deleteFoldersCheckBox.Checked)
                {
                    target = StringTable.CachedString1();
                    switch (formatIndex)
                    {
                        case 14: message = message + StringTable.GetString547() + target; break;
                        case 15: message = message + StringTable.GetString548() + target; break;
                        case 34: message = message + StringTable.GetString549() + target; break;
                        case 35: message = message + StringTable.GetString550() + target; break;
                        case 36: message = message + StringTable.GetString551() + target; break;
                        case 37: message = message + StringTable.GetString552() + target; break;
                    }
                }
                else
                {
                    switch (formatIndex)
                    {
                        case 14: message = message + StringTable.GetString553() + target; break;
                        case 15: message = message + StringTable.GetString554() + target; break;
                        case 34: message = message + StringTable.GetString555() + target; break;
                        case 35: message = message + StringTable.GetString556() + target; break;
                        case 36: message = message + StringTable.GetString557() + target; break;
                        case 37: message = message + StringTable.GetString558() + target; break;
                    }
                }

                try
                {
                    // For a formatIndex outside the six listed cases, logLine stays the empty
                    // string, and that empty line is still written before the completion line.
                    string logLine = string.Empty;
                    switch (formatIndex)
                    {
                        case 14: logLine = StringTable.GetString559() + target; break;
                        case 15: logLine = StringTable.GetString560() + target; break;
                        case 34: logLine = StringTable.GetString561() + target; break;
                        case 35: logLine = StringTable.GetString562() + target; break;
                        case 36: logLine = StringTable.GetString563() + target; break;
                        case 37: logLine = StringTable.GetString564() + target; break;
                    }
                    AppendLineToLog(logLine);
                    AppendLineToLog(cancelRequested ? StringTable.GetString533() : StringTable.GetString534());
                }
                catch
                {
                }

                ResetInterface();
                TopMostMessageBox.Show(message, dialogTitle);
                if (showCompletionNotice)
                    TopMostMessageBox.Show(StringTable.GetString565(), dialogTitle);

                // Only the log file is opened here; no output folder is opened.
                string logFile = LogFolder + StringTable.CachedString50();
                if (System.IO.File.Exists(logFile))
                    Process.Start(StringTable.GetString536(), logFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                ResetInterface();
            }
        }

        /// <summary>
        /// Exports every file in srcMboxFiles to Exchange folders through the shared Client. A run
        /// root folder is created first unless a mailbox mapping or impersonation mode applies. For
        /// each file, it may switch to the mailbox mapped from the file's first subfolder, then
        /// resolves or creates the target folder and calls ReadFolderStructure with the resulting
        /// ExchangeFolderInfo. MailboxInfo, exchangeFolderInfo, createdFolderPath and the
        /// current-folder fields are set here for each file.
        /// </summary>
        private void ConvertToExchange()
        {
            try
            {
                string rootFolderName = outputPathTextBox.Text;
                string sourceFolderName = string.Empty;
                int separator = strSourceDirectory.LastIndexOf('\\');
                if (separator != -1)
                    sourceFolderName = strSourceDirectory.Substring(separator + 1);
                // rootFolderName is the output text, GetString495 and the source root's last
                // segment; a root without a backslash leaves that segment empty. It is kept in
                // targetRootName for the per-file folder paths.
                rootFolderName = rootFolderName + StringTable.GetString495() + sourceFolderName;
                targetRootName = rootFolderName;

                // The run root is created with CreateFolder under the mailbox root, without first
                // checking whether it exists. This is skipped for format indices 30 and 31 with
                // impersonateUserCheckBox checked, and whenever mailboxCheckBox is checked.
                if (!((formatIndex == 30 || formatIndex == 31) && impersonateUserCheckBox.Checked) && !mailboxCheckBox.Checked)
                    exchangeFolderInfo = Client.CreateFolder(MailboxInfo.RootUri, rootFolderName);

                // The previous mailbox pair carries over between iterations, so the mapping is
                // logged only when the target changes. previousSourceMailbox also becomes
                // previousFolderPath and is the prefix stripped in impersonation delete mode.
                string previousSourceMailbox = string.Empty;
                string previousTargetMailbox = string.Empty;
                int rootLength = strSourceDirectory.Length;
                string previousDirectory = string.Empty;
                int fileIndexInDirectory = 0;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // These per-file fields are reset so a value from the previous file is not
                    // reused.
                    createdFolderPath = string.Empty;
                    mailboxFolderId = string.Empty;
                    subfolderName = string.Empty;

                    if (mailboxCheckBox.Checked)
                    {
                        try
                        {
                            string targetMailbox = string.Empty;
                            // The source mailbox is the first path segment below
                            // strSourceDirectory, so C:\Mail\Src\box1\Inbox\x.mbox gives box1. A
                            // file directly under the root yields its file name instead.
                            string sourceMailbox = srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length + 1);
                            int slash = sourceMailbox.IndexOf('\\');
                            if (slash != -1)
                                sourceMailbox = sourceMailbox.Substring(0, slash);
                            if (sourceMailbox == StringTable.CachedString1())
                                continue;

                            // The first name in mailboxNames that the source mailbox starts with,
                            // ignoring case, selects the address at the same index in
                            // mailboxAddresses, so the two lists must stay parallel. An earlier,
                            // shorter name wins: with box before box1 in the list, source box1
                            // maps to the address for box.
                            for (int m = 0; m < mailboxNames.Count; m++)
                            {
                                try
                                {
                                    if (sourceMailbox.IndexOf(mailboxNames[m], 0, sourceMailbox.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        targetMailbox = mailboxAddresses[m];
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // A source mailbox with no usable mapped address is skipped entirely.
                            if (targetMailbox == StringTable.CachedString1() || targetMailbox == StringTable.CachedString104())
                                continue;

                            try
                            {
                                // Without impersonateUserCheckBox, the shared Client impersonates
                                // the mapped address, and MailboxInfo is then switched to that
                                // mailbox.
                                if (!impersonateUserCheckBox.Checked)
                                {
                                    try
                                    {
                                        Client.ImpersonateUser(ItemChoice.SmtpAddress, targetMailbox);
                                        impersonatedUser = targetMailbox;
                                    }
                                    catch (Exception ex)
                                    {
                                        // On an impersonation error, the code reconnects when the
                                        // message contains GetString566, or GetString567 with
                                        // format index 31; otherwise it waits 5 seconds. It then
                                        // retries once, and a second failure reaches the catch
                                        // below and skips the file.
                                        if (ex.Message.IndexOf(StringTable.GetString566(), 0) != -1 || (ex.Message.IndexOf(StringTable.GetString567(), 0) != -1 && formatIndex == 31))
                                            Connect();
                                        else
                                            Thread.Sleep(5000);
                                        Client.ImpersonateUser(ItemChoice.SmtpAddress, targetMailbox);
                                        impersonatedUser = targetMailbox;
                                    }
                                    // MailboxInfo now describes the impersonated mailbox, so the
                                    // RootUri and special-folder URIs used below point into it.
                                    MailboxInfo = Client.GetMailboxInfo(targetMailbox);
                                }
                                else
                                {
                                    try
                                    {
                                        // In impersonation mode only a folder id is looked up: the
                                        // address's position in mailboxNames2 picks the entry in
                                        // mailboxFolderIds. An address that is not found leaves
                                        // mailboxFolderId empty from the reset above.
                                        impersonatedUser = targetMailbox;
                                        if (targetMailbox.Length > 0)
                                        {
                                            int index = mailboxNames2.IndexOf(targetMailbox);
                                            if (index != -1)
                                                mailboxFolderId = mailboxFolderIds[index];
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                if (targetMailbox != previousTargetMailbox)
                                {
                                    if (targetMailbox.Length > 0)
                                    {
                                        try
                                        {
                                            AppendLineToLog(StringTable.GetString568() + StringTable.GetString467() + sourceMailbox);
                                            AppendLineToLog(StringTable.GetString569() + StringTable.GetString467() + targetMailbox);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    previousSourceMailbox = sourceMailbox;
                                    previousTargetMailbox = targetMailbox;
                                }
                            }
                            catch (Exception)
                            {
                                // Any failure while switching mailboxes skips this file rather
                                // than writing it to the previously selected mailbox.
                                continue;
                            }

                            // In delete mode the file goes straight under the mailbox root.
                            // Otherwise the run's root folder is found or created inside this
                            // mailbox, so each mailbox gets its own copy of it.
                            if (!impersonateUserCheckBox.Checked)
                            {
                                if (deleteFoldersCheckBox.Checked)
                                    exchangeFolderInfo = Client.GetFolderInfo(MailboxInfo.RootUri);
                                else
                                    exchangeFolderInfo = FindOrCreateFolder(MailboxInfo.RootUri, rootFolderName);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // subfolderName is taken from UserNameBox only when impersonating without a
                    // mailbox mapping; it is later passed to CreateFolderOut.
                    if (impersonateUserCheckBox.Checked && !mailboxCheckBox.Checked)
                        subfolderName = UserNameBox.Text;

                    try
                    {
                        if (cancelRequested)
                            break;

                        try
                        {
                            // With no sourceRootPrefix, strSourceDirectory is recomputed from each
                            // file as everything before the first CachedString15 found at or after
                            // index 3, or the first three characters if there is none. The field
                            // itself changes, so rootLength and later iterations use the new root.
                            if (sourceRootPrefix.Length == 0)
                            {
                                string path = srcMboxFiles[i].ToString();
                                int next = path.IndexOf(StringTable.CachedString15(), 3);
                                strSourceDirectory = next != -1 ? path.Substring(0, next) : path.Substring(0, 3);
                                rootLength = strSourceDirectory.Length;
                            }
                        }
                        catch
                        {
                        }

                        string filePath = srcMboxFiles[i].ToString();
                        currentFolderName = string.Empty;
                        // currentFolderName here is the relative directory part of the path; it is
                        // replaced by folderPath further down.
                        if (rootLength + 1 < filePath.Length)
                        {
                            string relative = filePath.Substring(rootLength + 1);
                            int last = relative.LastIndexOf(StringTable.CachedString15());
                            if (last != -1)
                                currentFolderName = relative.Substring(0, last);
                        }
                        // A file path without a backslash makes this Substring throw, and the file
                        // is skipped by the outer per-file catch.
                        currentMboxDirectory = ShortenDirectory(filePath.Substring(0, filePath.LastIndexOf('\\')));

                        int lastSeparator = filePath.LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            string directory = filePath.Substring(0, lastSeparator);
                            // The per-directory counter follows the same rule as the Notes pass:
                            // it increments within one directory and resets to 1 when the
                            // directory changes.
                            if (directory == previousDirectory || previousDirectory.Length == 0)
                                fileIndexInDirectory++;
                            else
                                fileIndexInDirectory = 1;
                            previousDirectory = directory;
                        }
                        else
                        {
                            fileIndexInDirectory = i;
                        }

                        // folderPath joins the directory segments below the root with
                        // CachedString15 and no leading separator, so A\B\x.mbox gives A,
                        // CachedString15, B. A file directly in the root, or a Substring failure,
                        // leaves it empty.
                        string folderPath = string.Empty;
                        try
                        {
                            string relative = filePath.Substring(rootLength + 1);
                            if (strSourceDirectory.LastIndexOf('\\') != -1)
                            {
                                int next;
                                while ((next = relative.IndexOf('\\')) != -1)
                                {
                                    string part = relative.Substring(0, next);
                                    if (folderPath.Length == 0)
                                        folderPath += part;
                                    else
                                        folderPath = folderPath + StringTable.CachedString15() + part;
                                    relative = relative.Remove(0, next + 1);
                                }
                            }
                        }
                        catch
                        {
                        }

                        // An empty folderPath falls back to the root's last segment, except for
                        // roots of three characters or fewer.
                        if (folderPath.Length == 0 && strSourceDirectory.Length > 3)
                        {
                            separator = strSourceDirectory.LastIndexOf('\\');
                            if (separator != -1)
                                folderPath = strSourceDirectory.Substring(separator + 1);
                        }

                        currentFolderName = folderPath;
                        // folderInfo starts as a new empty ExchangeFolderInfo and keeps that value
                        // if no branch assigns it or a lookup throws; it is what
                        // ReadFolderStructure receives.
                        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
                        currentFolderPath = folderPath;
                        previousFolderPath = previousSourceMailbox;

                        try
                        {
                            string folder = folderPath;
                            if (!impersonateUserCheckBox.Checked)
                            {
                                if (deleteFoldersCheckBox.Checked)
                                {
                                    // In delete mode, source folders are mapped onto the mailbox's
                                    // well-known folders. When applyFolderMappingCheckBox is
                                    // checked, ApplyFolderNameMapping may replace the seven names
                                    // used in the containment tests below.
                                    string deletedItemsName = StringTable.GetString570();
                                    string inboxName = StringTable.GetString527();
                                    string outboxName = StringTable.GetString571();
                                    string draftsName = StringTable.GetString572();
                                    string sentItemsName = StringTable.GetString573();
                                    string additionalName1 = StringTable.GetString574();
                                    string additionalName2 = StringTable.GetString575();
                                    if (applyFolderMappingCheckBox.Checked)
                                        ApplyFolderNameMapping(ref deletedItemsName, ref inboxName, ref outboxName, ref draftsName, ref sentItemsName, ref additionalName1, ref additionalName2);

                                    string separatorText = StringTable.CachedString15();
                                    try
                                    {
                                        // Order matters. The EndsWith tests on the lowercased path
                                        // come first and map a path ending in a well-known name to
                                        // that folder itself, so one ending in GetString527
                                        // resolves to InboxUri. The IndexOf tests then place paths
                                        // containing such a name in a subfolder beneath it, and
                                        // anything else is found or created under the mailbox
                                        // root.
                                        string lowerPath = folderPath.ToLower();
                                        if (lowerPath.EndsWith(StringTable.GetString576()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.NotesUri);
                                        else if (lowerPath.EndsWith(StringTable.GetString577()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.TasksUri);
                                        else if (lowerPath.EndsWith(StringTable.GetString527()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.InboxUri);
                                        else if (lowerPath.EndsWith(StringTable.GetString570()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.DeletedItemsUri);
                                        else if (lowerPath.EndsWith(StringTable.GetString572()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.DraftsUri);
                                        else if (lowerPath.EndsWith(StringTable.GetString573()) || lowerPath.EndsWith(StringTable.GetString578()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.SentItemsUri);
                                        else if (lowerPath.EndsWith(StringTable.GetString571()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.OutboxUri);
                                        else if (lowerPath.EndsWith(StringTable.GetString579()))
                                            folderInfo = Client.GetFolderInfo(MailboxInfo.JournalUri);
                                        else if (folder.IndexOf(StringTable.GetString580(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // The matched prefix is removed and the remaining
                                            // CachedString15 separators become GetString495, so
                                            // the rest of the path becomes one folder name under
                                            // the special folder; each branch below follows the
                                            // same pattern.
                                            folder = folder.Replace(StringTable.GetString581(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.NotesUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else if (folder.IndexOf(StringTable.GetString582(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folder = folder.Replace(StringTable.GetString583(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.TasksUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else if (folder.IndexOf(StringTable.GetString584(), StringComparison.OrdinalIgnoreCase) != -1
                                            || folder.IndexOf(inboxName + separatorText, StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // Both the possibly remapped inboxName with its
                                            // separator and GetString585 are stripped, so either
                                            // spelling of the prefix leaves only the subpath.
                                            folder = folder.Replace(inboxName + separatorText, StringTable.CachedString1());
                                            folder = folder.Replace(StringTable.GetString585(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.InboxUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else if (folder.IndexOf(StringTable.GetString586(), StringComparison.OrdinalIgnoreCase) != -1
                                            || folder.IndexOf(deletedItemsName + separatorText, StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folder = folder.Replace(deletedItemsName + separatorText, StringTable.CachedString1());
                                            folder = folder.Replace(StringTable.GetString587(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.DeletedItemsUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else if (folder.IndexOf(StringTable.GetString588(), StringComparison.OrdinalIgnoreCase) != -1
                                            || folder.IndexOf(draftsName + separatorText, StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folder = folder.Replace(draftsName + separatorText, StringTable.CachedString1());
                                            folder = folder.Replace(StringTable.GetString589(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.DraftsUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else if (folder.IndexOf(StringTable.GetString590(), StringComparison.OrdinalIgnoreCase) != -1
                                            || folder.IndexOf(StringTable.GetString591(), StringComparison.OrdinalIgnoreCase) != -1
                                            || folder.IndexOf(sentItemsName + separatorText, StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folder = folder.Replace(sentItemsName + separatorText, StringTable.CachedString1());
                                            folder = folder.Replace(StringTable.GetString592(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.SentItemsUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else if (folder.IndexOf(StringTable.GetString593(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folder = folder.Replace(StringTable.GetString594(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.OutboxUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else if (folder.IndexOf(StringTable.GetString595(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            folder = folder.Replace(StringTable.GetString596(), StringTable.CachedString1());
                                            folderInfo = FindOrCreateFolder(MailboxInfo.JournalUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                        else
                                        {
                                            // A path matching no well-known name becomes a single
                                            // folder under the mailbox root, named by the path
                                            // with GetString495 between its segments.
                                            folderInfo = FindOrCreateFolder(MailboxInfo.RootUri, folder.Replace(separatorText, StringTable.GetString495()));
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // Separators in the relative path become GetString495, so the
                                    // whole path forms one folder name appended to targetRootName.
                                    string subFolder = folder.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    // Without deleteFoldersCheckBox, the folder is found or
                                    // created under the run's root folder.
                                    folderInfo = FindOrCreateFolder(MailboxInfo.RootUri, targetRootName + StringTable.GetString495() + subFolder);
                                }
                            }
                            else
                            {
                                // In impersonation mode no ExchangeFolderInfo is resolved.
                                // CreateFolderOut receives the output folder, folderNameTemplate,
                                // mailboxFolderId and subfolderName, and its result is kept in
                                // createdFolderPath.
                                string outputFolder = string.Empty;
                                if (deleteFoldersCheckBox.Checked)
                                {
                                    // In delete mode the source mailbox prefix is stripped and
                                    // folderPath itself is rewritten, so ReadFolderStructure also
                                    // gets the stripped path. With no previous source mailbox,
                                    // outputFolder stays empty.
                                    if (previousSourceMailbox.Length > 0)
                                    {
                                        folder = folder.Replace(previousSourceMailbox + StringTable.CachedString15(), StringTable.CachedString1());
                                        folder = folder.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                        folderPath = folder;
                                        outputFolder = folderPath;
                                    }
                                }
                                else
                                {
                                    // Without delete mode, the output folder sits under
                                    // targetRootName, with the relative path's separators turned
                                    // into GetString495.
                                    outputFolder = targetRootName + StringTable.GetString495() + folder.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                }
                                createdFolderPath = CreateFolderOut(outputFolder, folderNameTemplate, mailboxFolderId, subfolderName);
                            }
                        }
                        catch
                        {
                        }

                        // Passes the per-directory index, the constant 11, the possibly rewritten
                        // folderPath and the resolved folderInfo; the empty catch below lets the
                        // next file run if this one fails.
                        ReadFolderStructure(fileIndexInDirectory, 11, null, folderPath, filePath, StringTable.CachedString1(), folderInfo, null, null, null);
                    }
                    catch
                    {
                    }
                }

                string message = cancelRequested ? StringTable.GetString529() : StringTable.GetString530();
                string target = outputPathTextBox.Text.Trim();
                // In delete mode the summary and the log show no target path after GetString597
                // and GetString598.
                if (deleteFoldersCheckBox.Checked)
                    target = string.Empty;
                message = message + StringTable.GetString597() + target;
                try
                {
                    AppendLineToLog(StringTable.GetString598() + target);
                    AppendLineToLog(cancelRequested ? StringTable.GetString533() : StringTable.GetString534());
                }
                catch
                {
                }

                ResetInterface();
                TopMostMessageBox.Show(message, dialogTitle);
                if (showCompletionNotice)
                    TopMostMessageBox.Show(StringTable.GetString535(), dialogTitle);

                // Only the log file is opened at the end of this pass; no output folder is opened.
                string logFile = LogFolder + StringTable.CachedString50();
                if (System.IO.File.Exists(logFile))
                    Process.Start(StringTable.GetString536(), logFile);
            }
            catch (Exception ex)
            {
                // Errors outside the per-file catch, such as a failure creating the run root, show
                // their message and reset the form.
                MessageBox.Show(ex.Message);
                ResetInterface();
            }
        }
    }
}
