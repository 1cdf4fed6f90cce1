/*
 * Partial MainWindow helpers for an email conversion run. They connect to an Exchange Web Services
 * mailbox with a freshly refreshed OAuth token and resolve or create the destination folder, write
 * MAPI attachments and copied source files under outputDirectory, and gather sender, recipient and
 * body addresses into the shared collectedAddresses list. ResolveTargetFolder replaces the Client,
 * Credential and MailboxInfo fields, so any folder work that reads them must run after it.
 * CollectMessageAddresses appends to collectedAddresses and reports only entries not already
 * there, so its duplicate filter spans every message handled while that list lives. Gmail label
 * lookup and target-token refresh for Graph and a background login are also here, and every method
 * but ExtractEmails catches its own exceptions.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;

using System.Text.RegularExpressions;

using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Graph;

using Aspose.Email.Clients.Exchange.WebService;

using Aspose.Email.Mapi;
using Aspose.Email;

using System.Threading.Tasks;

using Microsoft.Identity.Client;

using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;

using Microsoft.Graph;

using App.Strings;

#endregion

namespace EMLConverterWizard
{


    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reconnects the EWS client with a freshly refreshed token and may switch MailboxInfo to
        /// an impersonated mailbox. It then sets rExchFolder to the destination folder, creating
        /// that folder when needed. Every stage swallows its exceptions. Whenever a step throws
        /// before rExchFolder is assigned, the caller keeps the value it passed in. A failed
        /// reconnect is logged and leaves Client null.
        /// </summary>
        private void ResolveTargetFolder(int iEWS1Imp2Auto3Pop, string sExchImpUserName,
            ref ExchangeFolderInfo rExchFolder, string sExchDestOrgFolderName, string sExchDestTargFolderName,
            bool bOutLocINBOX, bool bOutLocCALENDAR, bool bOutLocCONTACTS, bool bOutLocJOURNAL,
            bool bOutLocNOTES, bool bOutLocTASKS)
        {
            // Any failure from token acquisition, client creation or the first GetMailboxInfo call
            // lands in the catch at the bottom, which nulls Client and logs the message; later
            // folder failures are caught further in and leave Client alone.
            try
            {
                // The previous client is disposed before it is replaced, and a failing Dispose is
                // ignored so that it cannot block the reconnect.
                try
                {
                    this.Client?.Dispose();
                }
                catch
                {
                }
                // The scope array holds a single entry taken from the string table, and the silent
                // token request below uses it.
                string[] scopes = new string[] { StringTable.GetString731() };
                // Blocking on .Result turns the async MSAL call into a synchronous one on the
                // calling thread. Only the first cached account is used; with none cached, null
                // goes to AcquireTokenSilent, the silent request fails, and control ends in the
                // outer catch.
                var accounts = ClientApplication.GetAccountsAsync().Result;
                // WithForceRefresh(true) skips any cached access token and asks the token endpoint
                // for a new one, so the EWS client is always built with a fresh token.
                var authenticationResult = ClientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault())
                    .WithForceRefresh(true)
                    .ExecuteAsync()
                    .Result;
                String access_token = authenticationResult.AccessToken;
                Credential = new OAuthNetworkCredential(access_token);

                if (Credential != null)
                    Client = EWSClient.GetEWSClient(ServerUrl, Credential);
                else
                    Client = EWSClient.GetEWSClient(ServerUrl, UserNameBox.Text, passwordTextBox.Text);

                // With this set, the library treats '/' in folder paths as the level separator,
                // which governs how the multi-level folder names built below are split into nested
                // folders.
                Client.UseSlashAsFolderSeparator = true;
                // The login user's mailbox info supplies the well-known folder URIs that every
                // branch below resolves against, unless impersonation replaces it next.
                MailboxInfo = Client.GetMailboxInfo(UserNameBox.Text);
                // Impersonation is attempted only when mailboxCheckBox is checked, the mode value
                // is 11 or 23, and the impersonated name differs from CachedString104.
                if (mailboxCheckBox.Checked)
                {
                    if (iEWS1Imp2Auto3Pop == 11 || iEWS1Imp2Auto3Pop == 23)
                    {
                        if (sExchImpUserName != StringTable.CachedString104())
                        {
                            try
                            {
                                ExchangeMailboxInfo tMBInfoy;
                                try
                                {
                                    // A failed ImpersonateUser call is ignored, and the
                                    // GetMailboxInfo call below still runs for the requested user.
                                    Client.ImpersonateUser(ItemChoice.SmtpAddress, sExchImpUserName);
                                }
                                catch (Exception)
                                {

                                }
                                {
                                    // If this throws, the surrounding catch skips the assignment
                                    // below, so MailboxInfo stays the login user's and folders
                                    // resolve in that mailbox.
                                    tMBInfoy = Client.GetMailboxInfo(sExchImpUserName);
                                }
                                MailboxInfo = tMBInfoy;

                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // Failures from here on leave rExchFolder at whatever it held when the exception
                // struck, and unlike the outer catch they keep Client intact.
                try
                {
                    // A working copy has markers and prefixes stripped from it below, while the
                    // parameter keeps the caller's full name.
                    string sExchDestOrgFolderName_Relative = sExchDestOrgFolderName;
                    // When checked, the name is mapped onto a well-known folder or a subfolder of
                    // one. Otherwise the name is looked up under targetRootName at the mailbox
                    // root, and nothing is created there.
                    if (deleteFoldersCheckBox.Checked)
                    {
                        // These defaults come from the string table. The INBOX, DELETED_ITEMS,
                        // DRAFTS and SENT_ITEMS values are matched below as a "name plus
                        // CachedString15" prefix.
                        string sOutLoc_DELETED_ITEMS = StringTable.GetString570();
                        string sOutLoc_INBOX = StringTable.GetString527();
                        string sOutLoc_OUTBOX = StringTable.GetString571();
                        string sOutLoc_DRAFTS = StringTable.GetString572();
                        string sOutLoc_SENT_ITEMS = StringTable.GetString573();
                        string sOutLoc_OTHER1 = StringTable.GetString574();
                        string sOutLoc_OTHER2 = StringTable.GetString575();
                        if (applyFolderMappingCheckBox.Checked)
                        {
                            // LocalizeFolderNames rewrites all seven names through ref parameters,
                            // so the prefix tests below use the mapped names rather than the table
                            // defaults.
                            LocalizeFolderNames(ref sOutLoc_DELETED_ITEMS, ref sOutLoc_INBOX, ref sOutLoc_OUTBOX, ref sOutLoc_DRAFTS,
                                ref sOutLoc_SENT_ITEMS, ref sOutLoc_OTHER1, ref sOutLoc_OTHER2);
                        }
                        try
                        {
                            // The first chain picks the well-known folder itself when the name
                            // ends with a marker, and creates nothing. The first match wins in the
                            // order notes, tasks, inbox, deleted, drafts, sent (two markers),
                            // outbox, journal. Because the name is lower-cased before EndsWith, a
                            // marker with any upper-case letter can never match.
                            if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString576()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.NotesUri);
                            else if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString577()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.TasksUri);
                            else if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString527()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.InboxUri);
                            else if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString570()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.DeletedItemsUri);
                            else if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString572()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.DraftsUri);
                            else if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString573()) || sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString578()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.SentItemsUri);
                            else if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString571()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.OutboxUri);
                            else if (sExchDestOrgFolderName_Relative.ToLower().EndsWith(StringTable.GetString579()))
                                rExchFolder = Client.GetFolderInfo(MailboxInfo.JournalUri);
                            else
                            {
                                // If no suffix matched, a case-insensitive search for a marker
                                // anywhere in the name chooses the parent well-known folder, and
                                // the remaining text becomes a subfolder path that is created
                                // under it when missing.
                                if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString580(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // The marker searched for is GetString580, but the text
                                    // stripped is GetString581. String.Replace is ordinal and
                                    // case-sensitive while the test above ignores case, so only
                                    // exact-case occurrences are removed, and every one of them
                                    // is.
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString581(), StringTable.CachedString1());
                                    // Each CachedString15 separator is rewritten to GetString495,
                                    // so a multi-level relative name becomes one path string that
                                    // FolderExists and CreateFolder split into levels.
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    // FolderExists writes rExchFolder through its out parameter
                                    // whatever it returns. When it returns false, CreateFolder
                                    // overwrites that value with the new folder.
                                    if (Client.FolderExists(MailboxInfo.NotesUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.NotesUri, folderName);
                                }
                                else if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString582(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString583(), StringTable.CachedString1());
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    if (Client.FolderExists(MailboxInfo.TasksUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.TasksUri, folderName);
                                }
                                else if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString584(), System.StringComparison.OrdinalIgnoreCase) != -1 ||
                                        (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_INBOX + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1))
                                {
                                    // Accepting the localized inbox name plus separator as a
                                    // prefix lets paths produced with folder mapping land under
                                    // the inbox as well. For a name L+S+A+S+B, where L is
                                    // sOutLoc_INBOX and S is CachedString15, stripping leaves
                                    // A+S+B, which then becomes the nested path A then B.
                                    if (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_INBOX + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(sOutLoc_INBOX + StringTable.CachedString15(), StringTable.CachedString1());
                                    }
                                    // The inbox marker is removed after the localized prefix. A
                                    // name that matched only through that prefix passes through
                                    // this Replace unchanged unless the marker also occurs in it.
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString585(), StringTable.CachedString1());
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    if (Client.FolderExists(MailboxInfo.InboxUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.InboxUri, folderName);
                                }
                                else if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString586(), System.StringComparison.OrdinalIgnoreCase) != -1 ||
                                        (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_DELETED_ITEMS + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1))
                                {
                                    // The deleted-items branch follows the same order as the inbox
                                    // branch: drop the localized prefix if present, drop the
                                    // marker, convert separators, then find or create under
                                    // DeletedItemsUri.
                                    if (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_DELETED_ITEMS + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(sOutLoc_DELETED_ITEMS + StringTable.CachedString15(), StringTable.CachedString1());
                                    }
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString587(), StringTable.CachedString1());
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    if (Client.FolderExists(MailboxInfo.DeletedItemsUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.DeletedItemsUri, folderName);
                                }
                                else if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString588(), System.StringComparison.OrdinalIgnoreCase) != -1 ||
                                            (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_DRAFTS + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1))
                                {
                                    // The drafts branch strips the localized drafts prefix first,
                                    // then GetString589, and resolves the result under DraftsUri.
                                    if (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_DRAFTS + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(sOutLoc_DRAFTS + StringTable.CachedString15(), StringTable.CachedString1());
                                    }
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString589(), StringTable.CachedString1());
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    if (Client.FolderExists(MailboxInfo.DraftsUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.DraftsUri, folderName);

                                }
                                else if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString590(), System.StringComparison.OrdinalIgnoreCase) != -1 ||
                                         sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString591(), System.StringComparison.OrdinalIgnoreCase) != -1 ||
                                        (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_SENT_ITEMS + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1))
                                {
                                    if (sExchDestOrgFolderName_Relative.IndexOf(sOutLoc_SENT_ITEMS + StringTable.CachedString15(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(sOutLoc_SENT_ITEMS + StringTable.CachedString15(), StringTable.CachedString1());
                                    }
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString592(), StringTable.CachedString1());
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    if (Client.FolderExists(MailboxInfo.SentItemsUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.SentItemsUri, folderName);
                                }
                                else if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString593(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString594(), StringTable.CachedString1());
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    if (Client.FolderExists(MailboxInfo.OutboxUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.OutboxUri, folderName);
                                }
                                else if (sExchDestOrgFolderName_Relative.IndexOf(StringTable.GetString595(), System.StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    sExchDestOrgFolderName_Relative = sExchDestOrgFolderName_Relative.Replace(StringTable.GetString596(), StringTable.CachedString1());
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    if (Client.FolderExists(MailboxInfo.JournalUri, folderName, out rExchFolder) == false)
                                        rExchFolder = Client.CreateFolder(MailboxInfo.JournalUri, folderName);
                                }
                                else
                                {
                                    // A name with no marker at all becomes a folder path under the
                                    // mailbox root. Its own try means a create failure here is
                                    // swallowed without skipping anything else.
                                    String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                                    try
                                    {
                                        if (Client.FolderExists(MailboxInfo.RootUri, folderName, out rExchFolder) == false)
                                            rExchFolder = Client.CreateFolder(MailboxInfo.RootUri, folderName);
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
                    else
                    {
                        // Without folder mapping, the path is targetRootName plus GetString495
                        // plus the converted name. The FolderExists result is ignored, so
                        // rExchFolder receives whatever the call writes out, and a missing folder
                        // is not created.
                        String folderName = sExchDestOrgFolderName_Relative.Replace(StringTable.CachedString15(), StringTable.GetString495());
                        String sTarPath = targetRootName + StringTable.GetString495() + folderName;
                        Client.FolderExists(MailboxInfo.RootUri, sTarPath, out rExchFolder);
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // A null Client signals the failed reconnect to later code, while the message goes
                // to the log.
                Client = null;
                AppendLineToLog(ex.Message);
            }
        }

        /// <summary>
        /// Saves every attachment of message into outputDirectory + CachedString15 +
        /// sEmlSubSavePath + GetString732 + cleaned subject. Each attachment has its own try, so
        /// one bad attachment does not stop the rest.
        /// </summary>
        private void SaveAttachments(MapiMessage message, string sMsgSubject, String sEmlSubSavePath)
        {

            try
            {
                try
                {
                    // A null subject throws on Length, the inner catch absorbs it, and the null
                    // later concatenates into the folder path as an empty string.
                    if (sMsgSubject.Length > 0)
                    {
                        sMsgSubject.Trim();
                        // Characters that Windows forbids in file names, plus tab and newline,
                        // become '_' so the subject can serve as a folder name. For example, "Re:
                        // a/b?" becomes "Re_ a_b_".
                        sMsgSubject = sMsgSubject.Replace(':', '_');
                        sMsgSubject = sMsgSubject.Replace('*', '_');
                        sMsgSubject = sMsgSubject.Replace('?', '_');
                        sMsgSubject = sMsgSubject.Replace('>', '_');
                        sMsgSubject = sMsgSubject.Replace('<', '_');
                        sMsgSubject = sMsgSubject.Replace('|', '_');
                        sMsgSubject = sMsgSubject.Replace('\"', '_');
                        sMsgSubject = sMsgSubject.Replace('\\', '_');
                        sMsgSubject = sMsgSubject.Replace('/', '_');
                        sMsgSubject = sMsgSubject.Replace('\t', '_');
                        sMsgSubject = sMsgSubject.Replace('\n', '_');
                    }
                }
                catch
                {
                }

                foreach (MapiAttachment item in message.Attachments)
                {
                    try
                    {
                        // The name is chosen in the order LongFileName, DisplayName, FileName,
                        // taking the first that is non-null. If all three are null it stays empty,
                        // and the save path then ends in the separator alone.
                        String strAttFileName = string.Empty;
                        if (item.LongFileName != null)
                            strAttFileName = item.LongFileName;
                        else if (item.DisplayName != null)
                            strAttFileName = item.DisplayName;
                        else if (item.FileName != null)
                            strAttFileName = item.FileName;
                        // GetFileName keeps only the text after the last directory separator, so a
                        // name carrying folder parts cannot direct the file into another
                        // directory.
                        strAttFileName = System.IO.Path.GetFileName(strAttFileName);

                        //Extract all attachments to windows folder
                        string sSnatchFolder = outputDirectory + StringTable.CachedString15() + sEmlSubSavePath + StringTable.GetString732() + sMsgSubject;
                        // If the subject-based folder cannot be created (for instance a path that
                        // is too long or a character not replaced above), the catch falls back to
                        // a fixed GetString733 folder under sEmlSubSavePath. If creating that
                        // folder fails too, this attachment is skipped.
                        try
                        {
                            if (!System.IO.Directory.Exists(sSnatchFolder))
                                System.IO.Directory.CreateDirectory(sSnatchFolder);
                        }
                        catch
                        {
                            sSnatchFolder = outputDirectory + StringTable.CachedString15() + sEmlSubSavePath + StringTable.CachedString15() + StringTable.GetString733();
                            if (!System.IO.Directory.Exists(sSnatchFolder))
                                System.IO.Directory.CreateDirectory(sSnatchFolder);
                        }
                        // An existing file is never overwritten, so when two attachments share a
                        // name in the same folder only the first is written, including across
                        // messages with the same subject.
                        string attachmentFilePath = sSnatchFolder + StringTable.CachedString15() + strAttFileName;
                        if (System.IO.File.Exists(attachmentFilePath) == false)
                        {
                            item.Save(attachmentFilePath);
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




        /// <summary>
        /// Copies the file at sInEmlPath into outputDirectory + CachedString15 + sInEmlSubPathName
        /// under its own file name, creating the folder when needed and overwriting an existing
        /// copy. Any failure is swallowed.
        /// </summary>
        private void CopyFileToFolder(string sInEmlSubPathName, String sInEmlPath)
        {
            try
            {
                string sSnatchFolder = outputDirectory + StringTable.CachedString15() + sInEmlSubPathName;
                if (!System.IO.Directory.Exists(sSnatchFolder))
                    System.IO.Directory.CreateDirectory(sSnatchFolder);
                // This re-check after creation means the copy is attempted only when the folder
                // really exists.
                if (System.IO.Directory.Exists(sSnatchFolder))
                {
                    String sLastThree = string.Empty;
                    var dataFileName = sInEmlPath;
                    // Only a backslash counts as a separator. For "C:\in\a.eml" the name becomes
                    // "a.eml", but a path without a backslash leaves the name empty, the
                    // destination becomes the folder path plus a separator, and the copy fails
                    // inside the try.
                    int ifLastSlashDataFile = dataFileName.LastIndexOf('\\');
                    if (!(ifLastSlashDataFile == -1))
                    {
                        sLastThree = sInEmlPath.Substring(ifLastSlashDataFile + 1);
                    }
                    sSnatchFolder = sSnatchFolder + StringTable.CachedString15() + sLastThree;
                    // Passing true as the overwrite argument lets repeat runs replace earlier
                    // copies instead of throwing.
                    System.IO.File.Copy(sInEmlPath, sSnatchFolder, true);
                }
            }
            catch
            {
            }
        }





        /// <summary>
        /// Returns the matches of the GetString734 pattern in text order, each kept once. Matching
        /// ignores case, but List.Contains is case-sensitive, so two matches differing only in case
        /// are both kept. A null argument makes Regex.Match throw, and the exception reaches the
        /// caller.
        /// </summary>
        public List<string> ExtractEmails(string textToScrape)
        {
            Regex matcherObj = new Regex(StringTable.GetString734(), RegexOptions.IgnoreCase);
            Match match;
            List<string> Emails = new List<string>();
            // NextMatch resumes after the previous match, so overlapping matches are never
            // returned.
            for (match = matcherObj.Match(textToScrape); match.Success; match = match.NextMatch())
            {
                if (!Emails.Contains(match.Value))
                    Emails.Add(match.Value);
            }
            return Emails;
        }

        /// <summary>
        /// Builds the list of addresses from this message that are new to collectedAddresses. Each
        /// address is added to that field and to the returned text, followed by sEoln. Sender, To,
        /// CC, Bcc and body addresses are each gated by their own checkbox and wrapped in their own
        /// try, and everything is skipped unless mailCheckBox is checked. The result is empty when
        /// nothing new is found.
        /// </summary>
        private string CollectMessageAddresses(MapiMessage message, MailMessage oMessageMailMsg, string sEmlSubSavePath)
        {
            string sConString = string.Empty;
            try
            {
                if (mailCheckBox.Checked)
                {
                    // The terminator is added after every appended address, so the returned text
                    // ends with it whenever it is non-empty.
                    string sEoln = StringTable.GetString735();
                    try
                    {
                        if (journalCheckBox.Checked)
                        {
                            string sNewEmail = message.SenderEmailAddress;
                            // Every occurrence of GetString682 is removed before testing, so input
                            // made up only of that text yields an empty string and is skipped.
                            sNewEmail = sNewEmail.Replace(StringTable.GetString682(), StringTable.CachedString1());
                            if (sNewEmail.Length > 0)
                            {
                                // Addresses ending with any of four table suffixes, compared
                                // without regard to case, are excluded from collection entirely.
                                if (!(sNewEmail.EndsWith(StringTable.GetString736(), System.StringComparison.OrdinalIgnoreCase) ||
                                    sNewEmail.EndsWith(StringTable.GetString737(), System.StringComparison.OrdinalIgnoreCase) ||
                                    sNewEmail.EndsWith(StringTable.GetString738(), System.StringComparison.OrdinalIgnoreCase) ||
                                    sNewEmail.EndsWith(StringTable.GetString739(), System.StringComparison.OrdinalIgnoreCase)))
                                {
                                    // When the text contains a space, whatever comes before the
                                    // first space is taken as sName. The string GetString740 +
                                    // sName + GetString696 is then removed so that only the
                                    // remaining address text is stored.
                                    string sName = string.Empty;
                                    int ifNameEmailSeperator = sNewEmail.IndexOf(' ');
                                    if (!(ifNameEmailSeperator == -1))
                                    {
                                        sName = sNewEmail.Substring(0, ifNameEmailSeperator);
                                        string sRemoveCommName = StringTable.GetString740() + sName + StringTable.GetString696();
                                        if (!(sNewEmail.IndexOf(sRemoveCommName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                        {
                                            sNewEmail = sNewEmail.Replace(sRemoveCommName, StringTable.CachedString1());
                                        }
                                    }
                                    // Duplicates are judged by case-insensitive containment, not
                                    // equality. A stored entry "xyz" rejects a new "yz" because
                                    // "xyz" contains it, and any stored entry containing sName
                                    // also rejects the new value. This filter can therefore drop
                                    // distinct addresses.
                                    bool bValueExists = false;
                                    for (int iPos = 0; iPos < collectedAddresses.Count; iPos++)
                                    {
                                        String pEmail = collectedAddresses[iPos];
                                        if (!(pEmail.IndexOf(sNewEmail, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                        {
                                            bValueExists = true;
                                            break;
                                        }
                                        else
                                        {
                                            if (sName.Length > 0)
                                            {
                                                if (!(pEmail.IndexOf(sName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                {
                                                    bValueExists = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // The scan is linear over collectedAddresses for every
                                    // candidate, so the cost grows with the square of the number
                                    // of addresses gathered during a run.
                                    if (bValueExists == false)
                                    {
                                        collectedAddresses.Add(sNewEmail);
                                        sConString = sConString + sNewEmail + sEoln.ToString();
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    
                    try
                    {
                        if (tasksCheckBox.Checked)
                        {
                            string sToEmail = string.Empty;
                            // Each To recipient is handled inside its own try, so a failure on one
                            // recipient does not skip the recipients after it.
                            for (int innerEmailTo = 0; innerEmailTo < oMessageMailMsg.To.Count; innerEmailTo++)
                            {
                                try
                                {
                                    // The recipient's ToString text, not a parsed address field,
                                    // goes through the same strip, suffix, name and duplicate
                                    // steps used for the sender.
                                    sToEmail = oMessageMailMsg.To[innerEmailTo].ToString();
                                    sToEmail = sToEmail.Replace(StringTable.GetString682(), StringTable.CachedString1());
                                    if (sToEmail.Length > 0)
                                    {
                                        if (!(sToEmail.EndsWith(StringTable.GetString736(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sToEmail.EndsWith(StringTable.GetString737(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sToEmail.EndsWith(StringTable.GetString738(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sToEmail.EndsWith(StringTable.GetString739(), System.StringComparison.OrdinalIgnoreCase)))
                                        {
                                            string sName = string.Empty;
                                            int ifNameEmailSeperator = sToEmail.IndexOf(' ');
                                            if (!(ifNameEmailSeperator == -1))
                                            {
                                                sName = sToEmail.Substring(0, ifNameEmailSeperator);
                                                string sRemoveCommName = StringTable.GetString740() + sName + StringTable.GetString696();
                                                if (!(sToEmail.IndexOf(sRemoveCommName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                {
                                                    sToEmail = sToEmail.Replace(sRemoveCommName, StringTable.CachedString1());
                                                }
                                            }


                                            bool bValueExists = false;
                                            for (int iPos = 0; iPos < collectedAddresses.Count; iPos++)
                                            {
                                                String pEmail = collectedAddresses[iPos];
                                                if (!(pEmail.IndexOf(sToEmail, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                {
                                                    bValueExists = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    if (sName.Length > 0)
                                                    {
                                                        if (!(pEmail.IndexOf(sName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                        {
                                                            bValueExists = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (bValueExists == false)
                                            {
                                                collectedAddresses.Add(sToEmail);
                                                sConString = sConString + sToEmail + sEoln.ToString();
                                            }
                                        }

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


                    try
                    {
                        if (notesCheckBox.Checked)
                        {
                            string sCCEmail = string.Empty;
                            // CC recipients go through the same per-recipient pipeline as To.
                            // Because collectedAddresses is shared, an address already taken from
                            // To or the sender is not reported again here.
                            for (int innerEmailCC = 0; innerEmailCC < oMessageMailMsg.CC.Count; innerEmailCC++)
                            {
                                try
                                {
                                    sCCEmail = oMessageMailMsg.CC[innerEmailCC].ToString();
                                    sCCEmail = sCCEmail.Replace(StringTable.GetString682(), StringTable.CachedString1());
                                    if (sCCEmail.Length > 0)
                                    {
                                        if (!(sCCEmail.EndsWith(StringTable.GetString736(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sCCEmail.EndsWith(StringTable.GetString737(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sCCEmail.EndsWith(StringTable.GetString738(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sCCEmail.EndsWith(StringTable.GetString739(), System.StringComparison.OrdinalIgnoreCase)))
                                        {
                                            string sName = string.Empty;
                                            int ifNameEmailSeperator = sCCEmail.IndexOf(' ');
                                            if (!(ifNameEmailSeperator == -1))
                                            {
                                                sName = sCCEmail.Substring(0, ifNameEmailSeperator);
                                                string sRemoveCommName = StringTable.GetString740() + sName + StringTable.GetString696();
                                                if (!(sCCEmail.IndexOf(sRemoveCommName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                {
                                                    sCCEmail = sCCEmail.Replace(sRemoveCommName, StringTable.CachedString1());
                                                }
                                            }

                                            bool bValueExists = false;
                                            for (int iPos = 0; iPos < collectedAddresses.Count; iPos++)
                                            {
                                                String pEmail = collectedAddresses[iPos];
                                                if (!(pEmail.IndexOf(sCCEmail, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                {
                                                    bValueExists = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    if (sName.Length > 0)
                                                    {
                                                        if (!(pEmail.IndexOf(sName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                        {
                                                            bValueExists = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (bValueExists == false)
                                            {
                                                collectedAddresses.Add(sCCEmail);
                                                sConString = sConString + sCCEmail + sEoln.ToString();
                                            }

                                        }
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


                    try
                    {
                        if (calendarCheckBox.Checked)
                        {
                            string sBCCEmail = string.Empty;
                            // Bcc recipients are handled last among the headers, and they share
                            // the same duplicate list and the same returned text.
                            for (int innerEmailBcc = 0; innerEmailBcc < oMessageMailMsg.Bcc.Count; innerEmailBcc++)
                            {
                                try
                                {
                                    sBCCEmail = oMessageMailMsg.Bcc[innerEmailBcc].ToString();
                                    sBCCEmail = sBCCEmail.Replace(StringTable.GetString682(), StringTable.CachedString1());
                                    if (sBCCEmail.Length > 0)
                                    {
                                        if (!(sBCCEmail.EndsWith(StringTable.GetString736(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sBCCEmail.EndsWith(StringTable.GetString737(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sBCCEmail.EndsWith(StringTable.GetString738(), System.StringComparison.OrdinalIgnoreCase) ||
                                            sBCCEmail.EndsWith(StringTable.GetString739(), System.StringComparison.OrdinalIgnoreCase)))
                                        {
                                            string sName = string.Empty;
                                            int ifNameEmailSeperator = sBCCEmail.IndexOf(' ');
                                            if (!(ifNameEmailSeperator == -1))
                                            {
                                                sName = sBCCEmail.Substring(0, ifNameEmailSeperator);
                                                string sRemoveCommName = StringTable.GetString740() + sName + StringTable.GetString696();
                                                if (!(sBCCEmail.IndexOf(sRemoveCommName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                {
                                                    sBCCEmail = sBCCEmail.Replace(sRemoveCommName, StringTable.CachedString1());
                                                }
                                            }

                                            bool bValueExists = false;
                                            for (int iPos = 0; iPos < collectedAddresses.Count; iPos++)
                                            {
                                                String pEmail = collectedAddresses[iPos];
                                                if (!(pEmail.IndexOf(sBCCEmail, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                {
                                                    bValueExists = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    if (sName.Length > 0)
                                                    {
                                                        if (!(pEmail.IndexOf(sName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                        {
                                                            bValueExists = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (bValueExists == false)
                                            {
                                                collectedAddresses.Add(sBCCEmail);
                                                sConString = sConString + sBCCEmail + sEoln.ToString();
                                            }
                                        }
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



                    try
                    {
                        if (contactsCheckBox.Checked)
                        {
                            // A null Body makes Replace throw, and the catch around this block
                            // skips body scanning for the message.
                            string sBodyEmail = message.Body;
                            sBodyEmail = sBodyEmail.Replace(StringTable.GetString682(), StringTable.CachedString1());
                            try
                            {
                                // ExtractEmails already removes exact repeats within the body. The
                                // containment check below also filters values that overlap earlier
                                // entries.
                                List<string> Emails = ExtractEmails(sBodyEmail);
                                for (int iEmailPos = 0; iEmailPos < Emails.Count; iEmailPos++)
                                {
                                    try
                                    {
                                        String sNewEmail = Emails[iEmailPos].ToString();
                                        sNewEmail = sNewEmail.Replace(StringTable.GetString682(), StringTable.CachedString1());
                                        if (sNewEmail.Length > 0)
                                        {
                                            if (!(sNewEmail.EndsWith(StringTable.GetString736(), System.StringComparison.OrdinalIgnoreCase) ||
                                                sNewEmail.EndsWith(StringTable.GetString737(), System.StringComparison.OrdinalIgnoreCase) ||
                                                sNewEmail.EndsWith(StringTable.GetString738(), System.StringComparison.OrdinalIgnoreCase) ||
                                                sNewEmail.EndsWith(StringTable.GetString739(), System.StringComparison.OrdinalIgnoreCase)))
                                            {
                                                string sName = string.Empty;
                                                int ifNameEmailSeperator = sNewEmail.IndexOf(' ');
                                                if (!(ifNameEmailSeperator == -1))
                                                {
                                                    sName = sNewEmail.Substring(0, ifNameEmailSeperator);
                                                    string sRemoveCommName = StringTable.GetString740() + sName + StringTable.GetString696();
                                                    if (!(sNewEmail.IndexOf(sRemoveCommName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                    {
                                                        sNewEmail = sNewEmail.Replace(sRemoveCommName, StringTable.CachedString1());
                                                    }
                                                }

                                                bool bValueExists = false;
                                                for (int iPos = 0; iPos < collectedAddresses.Count; iPos++)
                                                {
                                                    String pEmail = collectedAddresses[iPos];
                                                    if (!(pEmail.IndexOf(sNewEmail, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                    {
                                                        bValueExists = true;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        if (sName.Length > 0)
                                                        {
                                                            if (!(pEmail.IndexOf(sName, 0, System.StringComparison.OrdinalIgnoreCase) == -1))
                                                            {
                                                                bValueExists = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                if (bValueExists == false)
                                                {
                                                    collectedAddresses.Add(sNewEmail);
                                                    sConString = sConString + sNewEmail + sEoln.ToString();
                                                }
                                            }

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
                    catch
                    {
                    }

                }
            }
            catch
            {
            }
            // Exceptions inside any block only end that block. The text built by earlier blocks is
            // still returned.
            return sConString;

        }

        #region Google
        #region Gmail

        /// <summary>
        /// Lists every label of sUser and writes the Id of the first label whose name matches
        /// sDestLabel, ignoring case, into sLabel. It returns true only when a match is found. When
        /// there is no match or the request fails, sLabel keeps its incoming value and false is
        /// returned.
        /// </summary>
        private bool FindLabelId(GmailService oService, string sUser, string sDestLabel, ref string sLabel)
        {
            bool bFound = false;
            try
            {
                UsersResource.LabelsResource.ListRequest request = oService.Users.Labels.List(sUser);
                ListLabelsResponse response = request.Execute();
                // A label whose Name is null throws inside the per-label try and is skipped. A
                // null Labels collection throws here instead and is caught below, giving false.
                for (int x = 0; x < response.Labels.Count; ++x)
                {
                    try
                    {
                        if (response.Labels[x].Name.ToLower() == sDestLabel.ToLower())
                        {
                            sLabel = response.Labels[x].Id;
                            bFound = true;
                            break;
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
            return bFound;
        }
        #endregion
        #endregion

        /// <summary>
        /// Resets the shared Constants.iAsyncThreadRet flag, runs Tab1ELogin1AdminTarget on the
        /// thread pool, and returns true only when that task's result is 0. Any exception,
        /// including a faulted task, yields false.
        /// </summary>
        public bool RefreshAdminTargetTok()
        {
            try
            {
                Constants.iAsyncThreadRet = 0;
                var tas = Task.Run(() => (Tab1ELogin1AdminTarget()));
                int iLoopWait1 = 0;
                // Polling stops once the flag turns non-zero or after 50 rounds of 100 ms, about
                // five seconds. tas.Result below still blocks until the task finishes, so the poll
                // does not cap the total wait.
                while (Constants.iAsyncThreadRet == 0)
                {
                    if (iLoopWait1 >= 50)
                        break;
                    iLoopWait1++;
                    System.Threading.Thread.Sleep(100);
                }
                if (tas.Result == 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #region MSGraphAD

        /// <summary>
        /// Refreshes the target token, points Constants.clientTarget at the given mailbox, lists
        /// its folders so that a failing connection throws, and rebuilds
        /// Constants.graphClientTarget. It returns true only when every step succeeds.
        /// </summary>
        public bool RefreshOTar(String strUserEmailAdd)
        {
            try
            {
                RefreshAccessToken(strUserEmailAdd);
                // Setting ResourceId before ListFolders makes the listing run against
                // strUserEmailAdd's mailbox, and the listing serves only as a check that may
                // throw.
                Constants.clientTarget.ResourceId = strUserEmailAdd;
                FolderInfoCollection folders = Constants.clientTarget.ListFolders();
                // The Graph client is built from the token held in Constants.resultTarget, which
                // this method does not assign.
                Constants.graphClientTarget = new GraphServiceClient(new AccessTokenCredential(Constants.resultTarget.AccessToken), null);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Starts a token refresh on Constants.tokenProviderTarget. The returned task is not
        /// awaited, so this returns as soon as the refresh begins, and errors raised later inside
        /// that task never reach this catch.
        /// </summary>
        private void RefreshAccessToken(String strUserEmailAdd)
        {
            try
            {
                Constants.tokenProviderTarget.GetRefreshAccessTokenAsync();
            }
            catch
            {
            }
        }
        #endregion

    }
}
