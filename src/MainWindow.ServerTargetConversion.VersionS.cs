/*
 * Copies a list of source mailbox files into folders on an Exchange server through an Aspose EWS
 * client, then reports how the run ended. StartConversion walks srcMboxFiles in order. For each
 * file it may first switch the impersonated mailbox, when mailboxCheckBox is checked. It then
 * takes a relative folder path from where the file sits under strSourceDirectory, finds or creates
 * the matching Exchange folder, and passes the file and that folder to ReadFolderStructure. With
 * deleteFoldersCheckBox checked, source folders are mapped onto the mailbox's well-known folders,
 * whose names LocalizeFolderNames can replace according to conversionMode; otherwise the source
 * tree is rebuilt under a new root folder. The steps share state through form fields such as
 * Client, MailboxInfo, targetRootName, currentFolderName and cancelRequested.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using App.Strings;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs the whole conversion in one pass over srcMboxFiles and ends by logging, showing
        /// message boxes and opening the log file. Client and MailboxInfo are used before any
        /// check, so they must already be set up when this is called.
        /// </summary>
        private void StartConversion()
        {
            // An exception that escapes the per-file handlers, such as one from the first
            // CreateFolder below, skips the summary entirely and only shows its message and resets
            // the controls.
            try
            {
                // The output text box supplies the first part of the destination root folder name.
                string subFolderName = outputPathTextBox.Text.ToString();

                string srcFolderName = string.Empty;
                // Takes the last path segment of the source directory. For example,
                // "C:\Mail\Archive" gives a LastIndexOf of 7, so srcFolderName is "Archive". A
                // path with no backslash leaves srcFolderName empty.
                int len = strSourceDirectory.ToString().LastIndexOf('\\');
                if (len != -1)
                {
                    srcFolderName = strSourceDirectory.ToString().Substring((len + 1));
                }
                // The root folder name is the output text, the StringTable separator from
                // GetString495, then the source folder name. It is kept in targetRootName so the
                // non-mapping branch further down can build full paths under it.
                subFolderName = subFolderName + StringTable.GetString495() + srcFolderName;
                targetRootName = subFolderName;

                // Without per-mailbox mode, the root folder is created once, in the mailbox
                // MailboxInfo already points to. In per-mailbox mode it is looked up or created
                // inside the loop instead, after each impersonation.
                if (!mailboxCheckBox.Checked)
                {
                    exchangeFolderInfo = Client.CreateFolder(this.MailboxInfo.RootUri, subFolderName);
                }

                // These remember the source folder and mailbox of the last logged switch, so the
                // switch is written to the log only when the target mailbox changes.
                string fromMailboxName = string.Empty;
                string toMailboxName = string.Empty;

                // origSrcPathIndex is the length of the source root. Adding 1 cuts the root and
                // one separator character off each file path. It is recomputed per file when
                // sourceRootPrefix is empty.
                int origSrcPathIndex = strSourceDirectory.Length;
                string prevSrcPathLevel = string.Empty;
                // Counts consecutive files that share a directory; the count is passed to
                // ReadFolderStructure as its first argument.
                int countForFoldersWithSameName = 0;

                // Files are handled strictly in list order. Both the same-directory counter and
                // the mailbox-change logging depend on that order.
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    // In per-mailbox mode the first path segment under the source root chooses the
                    // mailbox that receives the file.
                    if (mailboxCheckBox.Checked)
                    {
                        try
                        {
                            string toEmail = string.Empty;
                            // Any exception in this block is swallowed by the empty catch after
                            // it. The file is then still converted, using whatever Client
                            // impersonation and MailboxInfo were in effect before.
                            string filePath = srcMboxFiles[i].ToString();
                            filePath = filePath.Substring(strSourceDirectory.Length + 1);
                            int firstFolderLen = filePath.IndexOf('\\');
                            if (firstFolderLen != -1)
                            {
                                filePath = filePath.Substring(0, firstFolderLen);
                            }

                            // This continue skips the whole file, including its conversion, not
                            // just the mailbox switch.
                            if (filePath == StringTable.CachedString1())
                                continue;

                            // The first mailboxNames entry that is a case-insensitive prefix of
                            // the segment wins, so list order matters. With entries "user" then
                            // "userA", the segment "userA" matches "user". mailboxAddresses must
                            // be index-aligned with mailboxNames.
                            for (int emailIndex = 0; emailIndex < mailboxNames.Count; emailIndex++)
                            {
                                try
                                {
                                    if (filePath.IndexOf(mailboxNames[emailIndex], 0, filePath.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        toEmail = mailboxAddresses[emailIndex];
                                        break;
                                    }
                                }
                                catch { }
                            }

                            // A segment with no matching mailbox, or whose address equals the
                            // CachedString104 entry, skips the file entirely.
                            if (toEmail == StringTable.CachedString104() || toEmail.Length == 0)
                                continue;

                            try
                            {
                                // Impersonation is tried twice at most. After the first failure,
                                // the error text decides between calling Connect and waiting 5
                                // seconds. A failure of the second attempt reaches the catch
                                // further down, which skips the file.
                                try
                                {
                                    Client.ImpersonateUser(ItemChoice.SmtpAddress, toEmail);
                                    impersonatedUser = toEmail;
                                }
                                catch (Exception ex)
                                {
                                    // By C# precedence this reads as: the message contains the
                                    // GetString566 text, or it contains the GetString567 text
                                    // while formatIndex is 31.
                                    if (ex.Message.IndexOf(StringTable.GetString566(), 0) != -1 || ex.Message.IndexOf(StringTable.GetString567(), 0) != -1 && formatIndex == 31)
                                        Connect();
                                    else
                                        Thread.Sleep(5000);
                                    Client.ImpersonateUser(ItemChoice.SmtpAddress, toEmail);
                                    impersonatedUser = toEmail;
                                }

                                // MailboxInfo is replaced with the impersonated mailbox's info.
                                // Every later URI (RootUri, InboxUri and the rest) therefore
                                // points into that mailbox until the next switch.
                                MailboxInfo = Client.GetMailboxInfo(toEmail);
                                string activeMailbox = toEmail;
                                // Logs the source folder and the target address only when the
                                // mailbox differs from the last one logged, so a run of files for
                                // one mailbox is logged once.
                                if (activeMailbox != toMailboxName)
                                {
                                    if (activeMailbox.Length > 0)
                                    {
                                        try
                                        {
                                            string logLine = string.Empty;
                                            logLine = StringTable.GetString568() + StringTable.GetString467() + filePath;
                                            AppendLineToLog(logLine);
                                            logLine = StringTable.GetString599() + StringTable.GetString467() + activeMailbox;
                                            AppendLineToLog(logLine);
                                        }
                                        catch { }
                                    }
                                    // fromMailboxName later becomes previousFolderPath for every
                                    // file converted in this mailbox.
                                    fromMailboxName = filePath;
                                    toMailboxName = activeMailbox;
                                }
                            }
                            catch (Exception) { continue; }

                            // Mapping mode targets the mailbox root folder itself. Otherwise the
                            // named root folder is reused if FolderExists finds it (its out value
                            // is null when absent) and is created only if missing.
                            IEWSClient client = Client;
                            string rootUri = MailboxInfo.RootUri;
                            if (deleteFoldersCheckBox.Checked)
                            {
                                exchangeFolderInfo = client.GetFolderInfo(rootUri);
                            }
                            else
                            {
                                client.FolderExists(rootUri, subFolderName, out exchangeFolderInfo);
                                if (exchangeFolderInfo == null)
                                    exchangeFolderInfo = client.CreateFolder(rootUri, subFolderName);
                            }
                        }
                        catch { }
                    }

                    try
                    {
                        // Cancellation is checked only here, between files. A file whose
                        // conversion has already started is not cut short by this method.
                        if (cancelRequested)
                            break;

                        try
                        {
                            // With no source root prefix, the root is worked out again for each
                            // file. It is the file path up to the first CachedString15 separator
                            // found from index 3 onward, or the first three characters if there is
                            // none. origSrcPathIndex follows it.
                            if (sourceRootPrefix.Length == 0)
                            {
                                int firstDelimPos = (srcMboxFiles[i].ToString()).IndexOf(StringTable.CachedString15(), 3);
                                if (firstDelimPos != -1)
                                {
                                    string obtPath = (srcMboxFiles[i].ToString()).Substring(0, firstDelimPos);
                                    strSourceDirectory = obtPath;
                                    origSrcPathIndex = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = (srcMboxFiles[i].ToString()).Substring(0, 3);
                                    origSrcPathIndex = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        // a. remove file name from the path
                        // b. the remaining path is the source folder to create on exchange mailbox
                        currentFolderName = string.Empty;
                        // Only paths longer than the root plus one character have a relative part.
                        // The three branches below set currentMboxDirectory the same way, from the
                        // file's directory.
                        if ((origSrcPathIndex + 1) < srcMboxFiles[i].ToString().Length)
                        {
                            string srcFileName = srcMboxFiles[i].ToString().Substring(origSrcPathIndex + 1);
                            int startpath = srcFileName.LastIndexOf(StringTable.CachedString15());
                            if (startpath != -1)
                            {
                                srcFileName = srcFileName.Substring(0, startpath);
                                currentFolderName = srcFileName;
                                int lastslash = srcMboxFiles[i].ToString().LastIndexOf('\\');
                                currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastslash);
                                string lastFolderNameTag = currentMboxDirectory;
                                // Long directories keep only their last 40 characters, prefixed
                                // with the CachedString104 entry. A 55-character directory has its
                                // first 15 characters removed.
                                if (lastFolderNameTag.Length > 40)
                                {
                                    lastFolderNameTag = lastFolderNameTag.Remove(0, lastFolderNameTag.Length - 40);
                                    lastFolderNameTag = StringTable.CachedString104() + lastFolderNameTag;
                                }
                                currentMboxDirectory = lastFolderNameTag;
                            }
                            else
                            {
                                // The relative path has no CachedString15 separator, so only the
                                // directory tag is set.
                                int lastslash = srcMboxFiles[i].ToString().LastIndexOf('\\');
                                currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastslash);
                                string lastFolderNameTag = currentMboxDirectory;
                                if (lastFolderNameTag.Length > 40)
                                {
                                    lastFolderNameTag = lastFolderNameTag.Remove(0, lastFolderNameTag.Length - 40);
                                    lastFolderNameTag = StringTable.CachedString104() + lastFolderNameTag;
                                }
                                currentMboxDirectory = lastFolderNameTag;
                            }
                        }
                        else
                        {
                            // A file path with no backslash makes LastIndexOf return -1 and
                            // Substring throw. The catch at the end of the loop body then skips
                            // that file.
                            int lastslash = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastslash);
                            string lastFolderNameTag = currentMboxDirectory;
                            if (lastFolderNameTag.Length > 40)
                            {
                                lastFolderNameTag = lastFolderNameTag.Remove(0, lastFolderNameTag.Length - 40);
                                lastFolderNameTag = StringTable.CachedString104() + lastFolderNameTag;
                            }
                            currentMboxDirectory = lastFolderNameTag;
                        }

                        string prevSrcPath = string.Empty;
                        // Tracks runs of files in one directory. Files in directories A, A, B give
                        // counts 1, 2, 1, because an empty prevSrcPathLevel counts as the same
                        // directory. A path with no backslash sets the count to the loop index
                        // instead.
                        int found = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (found != -1)
                        {
                            prevSrcPath = srcMboxFiles[i].ToString().Substring(0, found);

                            if ((prevSrcPath == prevSrcPathLevel) || (prevSrcPathLevel.Length == 0))
                                countForFoldersWithSameName++;
                            else
                                countForFoldersWithSameName = 1;

                            prevSrcPathLevel = prevSrcPath;
                        }
                        else
                            countForFoldersWithSameName = i;

                        string subLevelName = string.Empty;

                        // Builds subLevelName from the directory segments after the root, joined
                        // with CachedString15, and drops the file name. "Inbox\Sub\mail.mbox"
                        // gives Inbox, the separator, then Sub. The loop runs only when
                        // strSourceDirectory contains a backslash, and len doubles as its stop
                        // condition.
                        try
                        {
                            string pathName = string.Empty;
                            pathName = srcMboxFiles[i].ToString().Substring(origSrcPathIndex + 1);
                            len = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (len != -1)
                            {
                                while (len != -1)
                                {
                                    len = pathName.IndexOf('\\');
                                    if (len != -1)
                                    {
                                        string folderName = pathName.Substring(0, len);
                                        if (subLevelName.Length == 0)
                                        {
                                            subLevelName += folderName;
                                        }
                                        else
                                        {
                                            subLevelName += (StringTable.CachedString15() + folderName);
                                        }
                                        pathName = pathName.Remove(0, (len + 1));
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch { }
                        // A file sitting directly in the root has no segments. It falls back to
                        // the root's own last segment, but only when the root is longer than three
                        // characters.
                        if ((subLevelName.Length == 0) && (strSourceDirectory.Length > 3))
                        {
                            len = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (len != -1)
                                subLevelName = strSourceDirectory.Substring((len + 1));
                        }
                        // currentFolderName and currentFolderPath both end up as the relative
                        // directory path, whichever branch set them before.
                        currentFolderName = subLevelName;
                        // targetFolder starts as a new, empty ExchangeFolderInfo. If every lookup
                        // below throws and is swallowed, ReadFolderStructure receives this empty
                        // object.
                        ExchangeFolderInfo targetFolder = new ExchangeFolderInfo();
                        currentFolderPath = subLevelName;
                        // Outside per-mailbox mode fromMailboxName stays empty, so
                        // previousFolderPath is empty too.
                        previousFolderPath = fromMailboxName;
                        try
                        {
                            string sub_name = subLevelName;
                            // Mapping mode: source folders are placed in the mailbox's well-known
                            // folders rather than under a new root.
                            if (deleteFoldersCheckBox.Checked)
                            {
                                string tFolder_Trash = StringTable.GetString570();
                                string tFolder_Inbox = StringTable.GetString527();
                                string tFolder_Outbox = StringTable.GetString571();
                                string tFolder_Drafts = StringTable.GetString572();
                                string tFolder_Sent = StringTable.GetString573();
                                string tFolder_Junk = StringTable.GetString574();
                                string tFolder_Journal = StringTable.GetString575();

                                // LocalizeFolderNames may replace these defaults. Of the seven,
                                // only the Inbox, Trash, Drafts and Sent names feed the
                                // name-plus-separator tests below; the EndsWith tests use fixed
                                // StringTable entries.
                                if (applyFolderMappingCheckBox.Checked)
                                {
                                    LocalizeFolderNames(ref tFolder_Trash, ref tFolder_Inbox, ref tFolder_Outbox, ref tFolder_Drafts, ref tFolder_Sent, ref tFolder_Junk, ref tFolder_Journal);
                                }

                                try
                                {
                                    string srcFolder = subLevelName;
                                    // First pass: a path ending in a known name goes straight to
                                    // that well-known folder and creates nothing. Only the path is
                                    // lowercased, so each entry is compared as stored. The first
                                    // match in this order wins.
                                    if (srcFolder.ToLower().EndsWith(StringTable.GetString576()))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.NotesUri);
                                    else if (srcFolder.ToLower().EndsWith(StringTable.GetString577()))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.TasksUri);
                                    else if (srcFolder.ToLower().EndsWith(StringTable.GetString527()))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.InboxUri);
                                    else if (srcFolder.ToLower().EndsWith(StringTable.GetString570()))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.DeletedItemsUri);
                                    else if (srcFolder.ToLower().EndsWith(StringTable.GetString572()))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.DraftsUri);
                                    else if ((srcFolder.ToLower().EndsWith(StringTable.GetString573())) || (srcFolder.ToLower().EndsWith(StringTable.GetString578())))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.SentItemsUri);
                                    else if (srcFolder.ToLower().EndsWith(StringTable.GetString571()))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.OutboxUri);
                                    else if (srcFolder.ToLower().EndsWith(StringTable.GetString579()))
                                         targetFolder = Client.GetFolderInfo(MailboxInfo.JournalUri);
                                    else
                                    {
                                        // Common Folder Mapping
                                        if (sub_name.IndexOf(StringTable.GetString580(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // Removes the GetString581 text and turns
                                            // CachedString15 separators into GetString495, so "A"
                                            // + CachedString15 + "B" becomes "A" + GetString495 +
                                            // "B". The result is reused or created under NotesUri.
                                            sub_name = sub_name.Replace(StringTable.GetString581(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.NotesUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.NotesUri, new_sub_name);
                                        }
                                        else if (sub_name.IndexOf(StringTable.GetString582(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // Same steps as the branch above, with the
                                            // GetString583 text removed and the folder placed
                                            // under TasksUri.
                                            sub_name = sub_name.Replace(StringTable.GetString583(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.TasksUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.TasksUri, new_sub_name);
                                        }
                                        else if ((sub_name.IndexOf(StringTable.GetString584(), StringComparison.OrdinalIgnoreCase) != -1) ||
                                                  (sub_name.IndexOf((tFolder_Inbox + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            // A path containing the localized Inbox name plus a
                                            // separator has that prefix removed first. The
                                            // GetString585 text is then removed, and the remainder
                                            // becomes a subfolder path under InboxUri.
                                            if (sub_name.IndexOf((tFolder_Inbox + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                sub_name = sub_name.Replace((tFolder_Inbox + StringTable.CachedString15()), StringTable.CachedString1());
                                            }
                                            sub_name = sub_name.Replace(StringTable.GetString585(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.InboxUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.InboxUri, new_sub_name);
                                        }
                                        else if ((sub_name.IndexOf(StringTable.GetString586(), StringComparison.OrdinalIgnoreCase) != -1) ||
                                                  (sub_name.IndexOf((tFolder_Trash + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            // As with Inbox: the localized Trash prefix, then the
                                            // GetString587 text, are removed before the folder is
                                            // placed under DeletedItemsUri.
                                            if (sub_name.IndexOf((tFolder_Trash + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                sub_name = sub_name.Replace((tFolder_Trash + StringTable.CachedString15()), StringTable.CachedString1());
                                            }
                                            sub_name = sub_name.Replace(StringTable.GetString587(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.DeletedItemsUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.DeletedItemsUri, new_sub_name);
                                        }
                                        else if ((sub_name.IndexOf(StringTable.GetString588(), StringComparison.OrdinalIgnoreCase) != -1) ||
                                                  (sub_name.IndexOf((tFolder_Drafts + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            // The localized Drafts prefix, then the GetString589
                                            // text, are removed; the remainder goes under
                                            // DraftsUri.
                                            if (sub_name.IndexOf((tFolder_Drafts + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                sub_name = sub_name.Replace((tFolder_Drafts + StringTable.CachedString15()), StringTable.CachedString1());
                                            }
                                            sub_name = sub_name.Replace(StringTable.GetString589(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.DraftsUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.DraftsUri, new_sub_name);
                                        }
                                        else if ((sub_name.IndexOf(StringTable.GetString590(), StringComparison.OrdinalIgnoreCase) != -1) ||
                                                 (sub_name.IndexOf(StringTable.GetString591(), StringComparison.OrdinalIgnoreCase) != -1) ||
                                                  (sub_name.IndexOf((tFolder_Sent + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1))
                                        {
                                            // Any one of three tests selects Sent Items. Only the
                                            // localized Sent prefix and the GetString592 text are
                                            // removed before the folder is placed under
                                            // SentItemsUri.
                                            if (sub_name.IndexOf((tFolder_Sent + StringTable.CachedString15()), StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                sub_name = sub_name.Replace((tFolder_Sent + StringTable.CachedString15()), StringTable.CachedString1());
                                            }

                                            sub_name = sub_name.Replace(StringTable.GetString592(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.SentItemsUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.SentItemsUri, new_sub_name);
                                        }
                                        else if (sub_name.IndexOf(StringTable.GetString593(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // The GetString594 text is removed, and the folder is
                                            // reused or created under OutboxUri.
                                            sub_name = sub_name.Replace(StringTable.GetString594(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.OutboxUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.OutboxUri, new_sub_name);
                                        }
                                        else if (sub_name.IndexOf(StringTable.GetString595(), StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            // The GetString596 text is removed, and the folder is
                                            // reused or created under JournalUri.
                                            sub_name = sub_name.Replace(StringTable.GetString596(), StringTable.CachedString1());
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            Client.FolderExists(MailboxInfo.JournalUri, new_sub_name, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(MailboxInfo.JournalUri, new_sub_name);
                                        }
                                        else
                                        {
                                            // create subfolder under root
                                            string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                            // No well-known name matched, so the path is rebuilt
                                            // under the mailbox root. Errors here are swallowed
                                            // and targetFolder keeps its earlier value.
                                            try
                                            {
                                                Client.FolderExists(MailboxInfo.RootUri, new_sub_name, out targetFolder);
                                                if (targetFolder == null)
                                                    targetFolder = Client.CreateFolder(MailboxInfo.RootUri, new_sub_name);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // recreate original folder structure within the destination folder
                                string new_sub_name = sub_name.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                // The full name nests the relative path under targetRootName.
                                // Output "Imported", source folder "Archive" and relative path
                                // Inbox/Sub give Imported, Archive, Inbox, Sub, joined with
                                // GetString495.
                                string fullFolderName = targetRootName + StringTable.GetString495() + new_sub_name;
                                Client.FolderExists(MailboxInfo.RootUri, fullFolderName, out targetFolder);
                                if (targetFolder == null)
                                    targetFolder = Client.CreateFolder(MailboxInfo.RootUri, fullFolderName);
                            }
                        }
                        catch { }

                        // Hands over the run counter, the file path and the resolved folder; the
                        // constant 24 and the null and CachedString1 arguments are fixed for every
                        // file. An exception in conversion is swallowed by the catch below, and
                        // the loop moves on to the next file.
                        ReadFolderStructure(countForFoldersWithSameName, 24, null, StringTable.CachedString1(), srcMboxFiles[i].ToString(), StringTable.CachedString1(), targetFolder, null, null, null);
                    }
                    catch
                    {
                    }
                }

                // The summary message differs for a cancelled run and a finished run.
                string msgString = string.Empty;
                if (cancelRequested)
                    msgString = StringTable.GetString529();
                else
                    msgString = StringTable.GetString530();
                string addedFolderName = outputPathTextBox.Text.Trim();
                // In mapping mode nothing is added under a new root folder, so the summary and log
                // show an empty folder name.
                if (deleteFoldersCheckBox.Checked)
                    addedFolderName = string.Empty;
                msgString = msgString + StringTable.GetString600() + addedFolderName;
                try
                {
                    // The folder line and the cancelled-or-finished line go to the log before the
                    // message boxes. A logging failure is ignored, so the user still sees the
                    // summary.
                    string strMessage = StringTable.GetString601() + addedFolderName;
                    AppendLineToLog(strMessage);
                    if (cancelRequested)
                        AppendLineToLog(StringTable.GetString533());
                    else
                        AppendLineToLog(StringTable.GetString534());
                }
                catch { }
                // Controls are reset before the summary boxes appear.
                ResetControls();
                MainWindow.TopMostMessageBox.Show(msgString, dialogTitle);
                // showCompletionNotice adds a second message box after the summary.
                if (showCompletionNotice)
                {
                    msgString = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(msgString, dialogTitle);
                }

                // The log file is opened with the program named by GetString536, and only if the
                // file exists.
                string logFileName = LogFolder + StringTable.CachedString50();
                if (File.Exists(logFileName))
                    Process.Start(StringTable.GetString536(), logFileName);
            }
            catch (System.Exception ex)
            {
                // The outer catch shows the raw exception message and resets the controls, so the
                // form can be used again after a failed run.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                ResetControls();
            }
        }
        /// <summary>
        /// Overwrites the default folder names through the ref parameters, according to
        /// conversionMode 1 to 8. Any other mode leaves all seven names as passed in. Only mode 1
        /// assigns tFolder_Sent, so in modes 2 to 8 Sent keeps the caller's value.
        /// </summary>
        private void LocalizeFolderNames(ref string tFolder_Trash, ref string tFolder_Inbox, ref string tFolder_Outbox, ref string tFolder_Drafts, ref string tFolder_Sent, ref string tFolder_Junk, ref string tFolder_Journal)
        {
            if (conversionMode == 1)
            {
                // Mode 1 is the only branch that sets all seven names, Sent included.
                tFolder_Trash = StringTable.GetString602();
                tFolder_Inbox = StringTable.GetString603();
                tFolder_Outbox = StringTable.GetString604();
                tFolder_Drafts = StringTable.GetString605();
                tFolder_Sent = StringTable.GetString606();
                tFolder_Junk = StringTable.GetString607();
                tFolder_Journal = StringTable.GetString608();
            }
            else if (conversionMode == 2)
            {
                // Modes 2 to 8 set six names each. Some entries are shared between modes: Junk
                // uses GetString618 in modes 3, 5 and 6 and GetString624 in modes 4 and 7, and
                // Journal uses GetString630 in modes 5 and 6.
                tFolder_Trash = StringTable.GetString609();
                tFolder_Inbox = StringTable.GetString610();
                tFolder_Outbox = StringTable.GetString611();
                tFolder_Drafts = StringTable.GetString612();
                tFolder_Junk = StringTable.GetString613();
                tFolder_Journal = StringTable.CachedString324();
            }
            else if (conversionMode == 3)
            {
                tFolder_Trash = StringTable.GetString614();
                tFolder_Inbox = StringTable.GetString615();
                tFolder_Outbox = StringTable.GetString616();
                tFolder_Drafts = StringTable.GetString617();
                tFolder_Junk = StringTable.GetString618();
                tFolder_Journal = StringTable.GetString619();
            }
            else if (conversionMode == 4)
            {
                tFolder_Trash = StringTable.GetString620();
                tFolder_Inbox = StringTable.GetString621();
                tFolder_Outbox = StringTable.GetString622();
                tFolder_Drafts = StringTable.GetString623();
                tFolder_Junk = StringTable.GetString624();
                tFolder_Journal = StringTable.GetString625();
            }
            else if (conversionMode == 5)
            {
                // Mode 5 differs from mode 6 only in its Trash, Inbox, Outbox and Drafts names.
                tFolder_Trash = StringTable.GetString626();
                tFolder_Inbox = StringTable.GetString627();
                tFolder_Outbox = StringTable.GetString628();
                tFolder_Drafts = StringTable.GetString629();
                tFolder_Junk = StringTable.GetString618();
                tFolder_Journal = StringTable.GetString630();
            }
            else if (conversionMode == 6)
            {
                tFolder_Trash = StringTable.GetString631();
                tFolder_Inbox = StringTable.GetString632();
                tFolder_Outbox = StringTable.GetString633();
                tFolder_Drafts = StringTable.GetString634();
                tFolder_Junk = StringTable.GetString618();
                tFolder_Journal = StringTable.GetString630();
            }
            else if (conversionMode == 7)
            {
                tFolder_Trash = StringTable.GetString635();
                tFolder_Inbox = StringTable.GetString636();
                tFolder_Outbox = StringTable.GetString637();
                tFolder_Drafts = StringTable.GetString638();
                tFolder_Junk = StringTable.GetString624();
                tFolder_Journal = StringTable.GetString639();
            }
            else if (conversionMode == 8)
            {
                tFolder_Trash = StringTable.GetString640();
                tFolder_Inbox = StringTable.GetString641();
                tFolder_Outbox = StringTable.GetString642();
                tFolder_Drafts = StringTable.GetString643();
                tFolder_Junk = StringTable.GetString644();
                tFolder_Journal = StringTable.GetString645();
            }
        }
    }
}
