/*
 * Gathers e-mail addresses from a converted message into a shared list that drops duplicates,
 * finds a Gmail label id by name, renews the target Microsoft Graph access token, and creates a
 * mail folder path in the target mailbox one level at a time. ExtractAddresses and CreateFolderOut
 * read the form's check boxes to decide what to gather and whether to use a given user's mailbox
 * or the signed-in one. When a folder request fails with a token-related message, CreateFolderOut
 * calls RefreshAdminTargetTok or RefreshOTar. Both rebuild MainWindow.Constants.graphClientTarget,
 * and CreateFolderOut then retries once with the new client. State is shared through static
 * members of MainWindow.Constants and the collectedAddresses field, so each call sees what earlier
 * calls left there.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;

using Microsoft.Graph;
using Microsoft.Graph.Models;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds a string of newly seen addresses from the sender, the To, CC and Bcc lists and
        /// the body of one message, in that order, and records each one in collectedAddresses. Each
        /// source has its own check box and its own try block, so an exception in one source is
        /// swallowed and the next source is still read. collectedAddresses outlives the call, so an
        /// address gathered from an earlier message is not returned again.
        /// </summary>
        private string ExtractAddresses(Aspose.Email.Mapi.MapiMessage oMsg, Aspose.Email.MailMessage oMailMsg, string addrFieldsToMigrateAndBackup)
        {
            // ret stays string.Empty unless at least one candidate passes the filters and the
            // duplicate check; that is what callers get when extractEnabled is unchecked.
            string ret = string.Empty;
            string destSuffix;

            try
            {
                if (extractEnabled.Checked)
                {
                    // destSuffix is read once per call and written after every accepted address
                    // from every source, so the result is the addresses joined by it, with one
                    // more copy after the last address.
                    destSuffix = StringTable.CachedText781();

                    try
                    {
                        // The sender comes from the MAPI form of the message (oMsg), while the
                        // recipient lists below come from oMailMsg. A null sender address throws
                        // on the Replace and skips only the sender step.
                        if (contactsCheckBox.Checked)
                        {
                            string emaddr = oMsg.SenderEmailAddress;
                            // The same table replacement is applied to every candidate from every
                            // source before filtering, so the duplicate check always compares
                            // cleaned text.
                            emaddr = emaddr.Replace(StringTable.CachedText730(), StringTable.CachedString0());

                            // Candidates that are empty, or that end with any of the four table
                            // strings (compared ignoring case), are dropped without being
                            // recorded.
                            if (emaddr.Length > 0 &&
                               (!emaddr.EndsWith(StringTable.CachedText782(), StringComparison.OrdinalIgnoreCase)) &&
                               (!emaddr.EndsWith(StringTable.CachedText783(), StringComparison.OrdinalIgnoreCase)) &&
                               (!emaddr.EndsWith(StringTable.CachedText784(), StringComparison.OrdinalIgnoreCase)) &&
                               (!emaddr.EndsWith(StringTable.CachedText785(), StringComparison.OrdinalIgnoreCase)))
                            {
                                string emAddrUserName = string.Empty;
                                // Text before the first space is kept as a user name. When there
                                // is no space, emAddrUserName stays empty and only the full-string
                                // check below applies.
                                int intIndex = emaddr.IndexOf(' ');
                                if (intIndex != -1)
                                {
                                    emAddrUserName = emaddr.Substring(0, intIndex);

                                    // Replaced usernamne\nickname with nickname
                                    string strRemoveIt = StringTable.CachedText786() + emAddrUserName + StringTable.CachedText744();
                                    // strRemoveIt is the user name wrapped in two table strings;
                                    // only an occurrence of that exact combination, matched
                                    // ignoring case, is removed.
                                    if (emaddr.IndexOf(strRemoveIt, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Trim away the 'username\' part
                                        emaddr = emaddr.Replace(strRemoveIt, StringTable.CachedString0());
                                    }
                                }

                                bool bAddressIsAlreadyInList = false;
                                for (int i = 0; i < collectedAddresses.Count; i++)
                                {
                                    string strArrEmail = collectedAddresses[i];
                                    // Matching ignores case, so entries that differ only in letter
                                    // case count as the same address.
                                    if (strArrEmail.IndexOf(emaddr, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        bAddressIsAlreadyInList = true;
                                        break;
                                    }

                                    // username without service or server extension
                                    if (emAddrUserName.Length > 0)
                                    {
                                        if (strArrEmail.IndexOf(emAddrUserName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            bAddressIsAlreadyInList = true;
                                            break;
                                        }
                                    }
                                }
                                if (!bAddressIsAlreadyInList)
                                {
                                    // The address is added before it is appended, so a later
                                    // candidate from any source in the same call is checked
                                    // against it and not returned twice.
                                    collectedAddresses.Add(emaddr);

                                    ret = ret + emaddr + destSuffix.ToString();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        // The To list is read when calendarCheckBox is checked. Each recipient has
                        // its own try block, so one entry that throws leaves the rest of the list
                        // to be read.
                        if (calendarCheckBox.Checked)
                        {
                            string strTo = string.Empty;
                            for (int i = 0; i < oMailMsg.To.Count; i++)
                            {
                                try
                                {
                                    // The recipient text is whatever ToString on the address
                                    // object produces; that text is filtered, split at its first
                                    // space and stored.
                                    strTo = oMailMsg.To[i].ToString();
                                    strTo = strTo.Replace(StringTable.CachedText730(), StringTable.CachedString0());

                                    if (strTo.Length > 0 &&
                                       (!strTo.EndsWith(StringTable.CachedText782(), StringComparison.OrdinalIgnoreCase)) &&
                                       (!strTo.EndsWith(StringTable.CachedText783(), StringComparison.OrdinalIgnoreCase)) &&
                                       (!strTo.EndsWith(StringTable.CachedText784(), StringComparison.OrdinalIgnoreCase)) &&
                                       (!strTo.EndsWith(StringTable.CachedText785(), StringComparison.OrdinalIgnoreCase)))
                                    {
                                        string emAddrUserName = string.Empty;
                                        // Same user-name split and removal as in the sender step.
                                        int intIndex = strTo.IndexOf(' ');
                                        if (intIndex != -1)
                                        {
                                            emAddrUserName = strTo.Substring(0, intIndex);

                                            // Replaced usernamne\nickname with nickname
                                            string strRemoveIt = StringTable.CachedText786() + emAddrUserName + StringTable.CachedText744();
                                            if (strTo.IndexOf(strRemoveIt, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                // Trim away the 'username\' part
                                                strTo = strTo.Replace(strRemoveIt, StringTable.CachedString0());
                                            }
                                        }

                                        bool bAddressIsAlreadyInList = false;
                                        // Compared against everything collected so far, including
                                        // the sender and earlier To entries from this call.
                                        for (int j = 0; j < collectedAddresses.Count; j++)
                                        {
                                            string strArrEmail = collectedAddresses[j];
                                            if (strArrEmail.IndexOf(strTo, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                bAddressIsAlreadyInList = true;
                                                break;
                                            }

                                            // username without service or server extension
                                            if (emAddrUserName.Length > 0)
                                            {
                                                if (strArrEmail.IndexOf(emAddrUserName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    bAddressIsAlreadyInList = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!bAddressIsAlreadyInList)
                                        {
                                            collectedAddresses.Add(strTo);

                                            ret = ret + strTo + destSuffix.ToString();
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
                        // The CC list goes through the same cleaning, filtering and duplicate
                        // steps as To, gated by includeCc.
                        if (includeCc.Checked)
                        {
                            string strCC = string.Empty;
                            for (int i = 0; i < oMailMsg.CC.Count; i++)
                            {
                                try
                                {
                                    // A failure on one CC entry is caught by the per-entry block
                                    // and skips only that entry.
                                    strCC = oMailMsg.CC[i].ToString();
                                    strCC = strCC.Replace(StringTable.CachedText730(), StringTable.CachedString0());

                                    if (strCC.Length > 0 &&
                                        (!strCC.EndsWith(StringTable.CachedText782(), StringComparison.OrdinalIgnoreCase)) &&
                                        (!strCC.EndsWith(StringTable.CachedText783(), StringComparison.OrdinalIgnoreCase)) &&
                                        (!strCC.EndsWith(StringTable.CachedText784(), StringComparison.OrdinalIgnoreCase)) &&
                                        (!strCC.EndsWith(StringTable.CachedText785(), StringComparison.OrdinalIgnoreCase)))
                                    {
                                        string emAddrUserName = string.Empty;
                                        int intIndex = strCC.IndexOf(' ');
                                        if (intIndex != -1)
                                        {
                                            emAddrUserName = strCC.Substring(0, intIndex);

                                            // Replaced usernamne\nickname with nickname
                                            string strRemoveIt = StringTable.CachedText786() + emAddrUserName + StringTable.CachedText744();
                                            if (strCC.IndexOf(strRemoveIt, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                // Trim away the 'username\' part
                                                strCC = strCC.Replace(strRemoveIt, StringTable.CachedString0());
                                            }
                                        }

                                        bool bAddressIsAlreadyInList = false;
                                        for (int j = 0; j < collectedAddresses.Count; j++)
                                        {
                                            string strArrEmail = collectedAddresses[j];
                                            if (strArrEmail.IndexOf(strCC, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                bAddressIsAlreadyInList = true;
                                                break;
                                            }

                                            // username without service or server extension
                                            if (emAddrUserName.Length > 0)
                                            {
                                                if (strArrEmail.IndexOf(emAddrUserName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    bAddressIsAlreadyInList = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!bAddressIsAlreadyInList)
                                        {
                                            collectedAddresses.Add(strCC);

                                            ret = ret + strCC + destSuffix.ToString();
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
                        // The Bcc list goes through the same steps, gated by includeBcc.
                        if (includeBcc.Checked)
                        {
                            string strBCC = string.Empty;

                            for (int i = 0; i < oMailMsg.Bcc.Count; i++)
                            {
                                try
                                {
                                    strBCC = oMailMsg.Bcc[i].ToString();
                                    strBCC = strBCC.Replace(StringTable.CachedText730(), StringTable.CachedString0());

                                    if (strBCC.Length > 0 &&
                                       (!strBCC.EndsWith(StringTable.CachedText782(), StringComparison.OrdinalIgnoreCase)) &&
                                       (!strBCC.EndsWith(StringTable.CachedText783(), StringComparison.OrdinalIgnoreCase)) &&
                                       (!strBCC.EndsWith(StringTable.CachedText784(), StringComparison.OrdinalIgnoreCase)) &&
                                       (!strBCC.EndsWith(StringTable.CachedText785(), StringComparison.OrdinalIgnoreCase)))
                                    {
                                        string emAddrUserName = string.Empty;
                                        int intIndex = strBCC.IndexOf(' ');
                                        if (intIndex != -1)
                                        {
                                            emAddrUserName = strBCC.Substring(0, intIndex);

                                            // Replaced usernamne\nickname with nickname
                                            string strRemoveIt = StringTable.CachedText786() + emAddrUserName + StringTable.CachedText744();
                                            if (strBCC.IndexOf(strRemoveIt, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                // Trim away the 'username\' part
                                                strBCC = strBCC.Replace(strRemoveIt, StringTable.CachedString0());
                                            }
                                        }

                                        bool bAddressIsAlreadyInList = false;
                                        for (int j = 0; j < collectedAddresses.Count; j++)
                                        {
                                            string strArrEmail = collectedAddresses[j];
                                            if (strArrEmail.IndexOf(strBCC, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                bAddressIsAlreadyInList = true;
                                                break;
                                            }

                                            // username without service or server extension
                                            if (emAddrUserName.Length > 0)
                                            {
                                                if (strArrEmail.IndexOf(emAddrUserName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    bAddressIsAlreadyInList = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!bAddressIsAlreadyInList)
                                        {
                                            collectedAddresses.Add(strBCC);

                                            ret = ret + strBCC + destSuffix.ToString();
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

                    // Process the message body too
                    try
                    {
                        // Body scanning uses the MAPI body text. The table replacement is applied
                        // once to the whole body before ExtractEmails and again to each address it
                        // returns.
                        if (extractFromBody.Checked)
                        {
                            string strMsg = oMsg.Body;
                            strMsg = strMsg.Replace(StringTable.CachedText730(), StringTable.CachedString0());

                            try
                            {
                                // A failure inside ExtractEmails skips the whole body step, while
                                // a failure on one returned address skips only that address.
                                List<String> emailAddresses = ExtractEmails(strMsg);
                                for (int i = 0; i < emailAddresses.Count; i++)
                                {
                                    try
                                    {
                                        string emaddr = emailAddresses[i].ToString();
                                        emaddr = emaddr.Replace(StringTable.CachedText730(), StringTable.CachedString0());

                                        if (emaddr.Length > 0 &&
                                           (!emaddr.EndsWith(StringTable.CachedText782(), StringComparison.OrdinalIgnoreCase)) &&
                                           (!emaddr.EndsWith(StringTable.CachedText783(), StringComparison.OrdinalIgnoreCase)) &&
                                           (!emaddr.EndsWith(StringTable.CachedText784(), StringComparison.OrdinalIgnoreCase)) &&
                                           (!emaddr.EndsWith(StringTable.CachedText785(), StringComparison.OrdinalIgnoreCase)))
                                        {
                                            string emAddrUserName = string.Empty;
                                            int intIndex = emaddr.IndexOf(' ');
                                            if (intIndex != -1)
                                            {
                                                emAddrUserName = emaddr.Substring(0, intIndex);

                                                // Replaced usernamne\nickname with nickname
                                                string strRemoveIt = StringTable.CachedText786() + emAddrUserName + StringTable.CachedText744();
                                                if (emaddr.IndexOf(strRemoveIt, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    // Trim away the 'username\' part
                                                    emaddr = emaddr.Replace(strRemoveIt, StringTable.CachedString0());
                                                }
                                            }

                                            bool bAddressIsAlreadyInList = false;
                                            // Addresses found in the body are checked against the
                                            // header addresses gathered just above, so an address
                                            // already taken from the headers is not added a second
                                            // time.
                                            for (int j = 0; j < collectedAddresses.Count; j++)
                                            {
                                                string strArrEmail = collectedAddresses[j];
                                                if (strArrEmail.IndexOf(emaddr, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    bAddressIsAlreadyInList = true;
                                                    break;
                                                }

                                                // username without service or server extension
                                                if (emAddrUserName.Length > 0)
                                                {
                                                    if (strArrEmail.IndexOf(emAddrUserName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                    {
                                                        bAddressIsAlreadyInList = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!bAddressIsAlreadyInList)
                                            {
                                                collectedAddresses.Add(emaddr);

                                                ret = ret + emaddr + destSuffix.ToString();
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
            // Anything that escapes the sections is swallowed by the outer handler, so the caller
            // gets whatever was appended before it, and collectedAddresses keeps the additions
            // made so far.
            return (ret);
        }


        /// <summary>
        /// Lists the user's Gmail labels in one request and stores the id of the first label whose
        /// name equals gmlblnm after ToLower on both sides. Returns true only on a match. gmlblid
        /// is left as passed in otherwise, including when gmSvc is null or the request throws.
        /// </summary>
        private bool FindLabelId(GmailService gmSvc, string user, string gmlblnm, ref string gmlblid)
        {
            bool bRetFlag = false;

            try
            {
                if (gmSvc == null)
                    return (bRetFlag);

                // Execute runs synchronously, so the caller is blocked until the label list
                // arrives.
                var labelsListRequest = gmSvc.Users.Labels.List(user);
                ListLabelsResponse labelsListResponse = labelsListRequest.Execute();

                // A null Labels collection throws here; the outer handler catches it and the
                // method returns false.
                for (int i = 0; i < labelsListResponse.Labels.Count; ++i)
                {
                    // A label with a null name throws inside this block and is skipped, so the
                    // search goes on with the next label.
                    try
                    {
                        if (labelsListResponse.Labels[i].Name.ToLower() == gmlblnm.ToLower())
                        {
                            gmlblid = labelsListResponse.Labels[i].Id;
                            bRetFlag = true;

                            // Stops at the first match, so when two labels differ only in letter
                            // case, the one earlier in the response wins.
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
            return (bRetFlag);
        }

        // ***REFRESH (EXPIRED) ACCESS TOKENS **********************************
        // Returns T/F only to indicate if refresh was successful; Results are
        // placed into: MainWindow.Constants.resultTarget.AccessToken

        public bool RefreshAdminTargetTok()
        {
            // Starts the admin login on a pool thread, then polls the shared flag iAsyncThreadRet
            // every 100 ms for at most 50 rounds, about five seconds in all.
            try
            {
                // The flag is cleared first so that a value left by an earlier login cannot end
                // the wait at once.
                MainWindow.Constants.iAsyncThreadRet = 0;

                var tskLogin = Task.Run(() => Tab1ELogin1AdminTarget());
                int i = 0;
                while (MainWindow.Constants.iAsyncThreadRet == 0)
                    if (i < 50)
                    {
                        ++i; System.Threading.Thread.Sleep(100);
                    }
                    else
                        break;

                // Reading Result blocks until the login task finishes even if polling stopped at
                // its limit, so the total wait can exceed five seconds. An exception thrown during
                // login arrives here wrapped and sends control to the catch, which returns false.
                if (tskLogin.Result == 0) // Check if method succeeded....if yes, then create Service Client for Admin account.
                    return true;          // Continue to use the access token assigned to this public variable.

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Logs in the admin target client and rebuilds graphClientTarget around the new access
        /// token. Returns 0 on success, 1 when clientTarget is null and 2 when strTargetTenantId is
        /// null or empty. The work runs on a pool thread and sets iAsyncThreadRet to 1 when it ends
        /// normally, which stops the polling in RefreshAdminTargetTok. If the login throws, the
        /// flag is not set and the task faults.
        /// </summary>
        public async Task<int> Tab1ELogin1AdminTarget()
        {
            return await Task.Run(() =>
            {
            int intRetVal = -1; // Failed

            // The checks run in order, so a null client reports 1 even when the tenant id is also
            // empty.
            if (MainWindow.Constants.clientTarget == null)
                intRetVal = 1; // ERROR FAIL
            else if (string.IsNullOrEmpty(MainWindow.Constants.strTargetTenantId))
                intRetVal = 2; // ERROR FAIL

            if (intRetVal == -1)
            {
                // resultTarget is shared, so after this line every reader of
                // MainWindow.Constants.resultTarget.AccessToken sees the new token.
                MainWindow.Constants.resultTarget = MainWindow.Constants.clientTarget.Login();
                MainWindow.Constants.graphClientTarget = new GraphServiceClient(new AccessTokenCredential(MainWindow.Constants.resultTarget.AccessToken));

                if (MainWindow.Constants.resultTarget != null)
                {
                    intRetVal = 0; // SUCCESS LOGIN
                }
                else
                {
                    intRetVal = 3; // ERROR FAIL
                }
            }

            // The flag is set on every normal exit, including the failure codes, so the poller can
            // stop as soon as any outcome is known.
            MainWindow.Constants.iAsyncThreadRet = 1;
            return (intRetVal);
             });
        }

        
        /// <summary>
        /// Renews the token for the non-admin target, points clientTarget at strUserEmailAdd and
        /// rebuilds graphClientTarget from resultTarget.AccessToken. Returns true when none of
        /// these steps throws; any exception gives false.
        /// </summary>
        public bool RefreshOTar(string strUserEmailAdd)
        {
            try
            {

                // Need to call to refresh the 'grant' code using our already-cached-but-expired refresh token
                RefreshTargetAccessToken(strUserEmailAdd);

                // ResourceId selects the mailbox that the Aspose Graph client uses for the
                // ListFolders call that follows.
                MainWindow.Constants.clientTarget.ResourceId = strUserEmailAdd;

                Aspose.Email.Clients.Graph.FolderInfoCollection folders = MainWindow.Constants.clientTarget.ListFolders((Aspose.Email.Clients.Graph.ODataQueryBuilder)null);
                // The new Graph client wraps whatever token resultTarget holds at this point.
                // CreateFolderOut reads graphClientTarget again when it retries, so the retry uses
                // this client.
                MainWindow.Constants.graphClientTarget = new GraphServiceClient(new AccessTokenCredential(MainWindow.Constants.resultTarget.AccessToken));

                return true;
            }
            catch
            {
                // failed refresh of token
            }

            return false;
        }

        private void RefreshTargetAccessToken(string strUserEmailAdd)
        {
            // Exceptions from the provider call are swallowed here, so RefreshOTar goes on to its
            // folder listing even when this step fails.
            try
            {
                // The refresh is waited on before returning, so this catch also sees failures
                // of the refresh itself.
                MainWindow.Constants.tokenProviderTarget.GetRefreshAccessTokenAsync();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Walks the path dir and returns string.Empty on any failure it cannot recover from. The
        /// first segment is posted to the mailbox's top-level folders and each later one as a child
        /// of the folder made just before it; currentFolderId carries that parent id forward. When
        /// a folder already exists, its id comes from FindFolderOut or GetFolderID instead.
        /// adminModeCheckBox chooses between the mailbox of user id and Me. strReportPath and
        /// strUserEmailAdd are only passed on to the lookup and refresh helpers.
        /// </summary>
        public string CreateFolderOut(string dir, string strReportPath, string id, string strUserEmailAdd)
        {
            // Create each folder of the path in turn (root first, then children)
            // and return the id of the last one.
            int iNextIndex = 0;
            // strDir is consumed from the front, so after each intermediate segment it holds only
            // the rest of the path.
            string strDir = dir;
            // fldnam also serves as state. While it has zero length, the next segment goes to the
            // root branch; once a segment name is stored there, later segments use the child
            // branch.
            string fldnam = StringTable.CachedString0();
            string currentFolderId = StringTable.CachedString0();
            try
            {

                // Worked example: for a path of three segments, the first two passes find a
                // separator and create the first segment as a root folder and the second as its
                // child. The third pass finds none, creates the last segment under the second and
                // breaks, returning its id.
                while (iNextIndex != -1)
                {
                    // The separator comes from the string table. A dir with no separator goes
                    // straight to the final-segment branch and becomes a single root folder.
                    iNextIndex = strDir.IndexOf(StringTable.CachedText541());
                    if (iNextIndex != -1)
                    {
                        string subdir = strDir.Substring(0, iNextIndex);

                        // This block swallows anything not handled inside it, so the segment is
                        // still removed from strDir and the loop moves on with currentFolderId
                        // unchanged.
                        try
                        {
                            if (fldnam.Length <= 0)
                            {
                                fldnam = subdir;
                                // root folder creation
                                MailFolder mailfolder = new MailFolder { DisplayName = fldnam, IsHidden = false };
                                try
                                {
                                    // mfresult stays null unless the post, the existing-folder
                                    // lookup or the retry yields a folder.
                                    MailFolder mfresult = null;
                                    try
                                    {
                                        // The post runs synchronously through
                                        // GetAwaiter().GetResult(), so folders are created
                                        // strictly in order and each parent id is known before its
                                        // child is posted.
                                        if (adminModeCheckBox.Checked)
                                            mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                        else
                                            mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                    }
                                    catch (Exception ex)
                                    {
                                        // The exception text formatted through Constants.TWELVE is
                                        // what both pattern tests below search, so changing that
                                        // format string changes which errors are recognized.
                                        string strErr = string.Format(MainWindow.Constants.TWELVE, ex);
                                        // "ErrorCode: MailFolderExistsAtDestination" - returned ok 
                                        AppendLogLine(StringTable.CachedString18() + strErr + StringTable.CachedText787());

                                        // The already-exists pattern is tested first. For a root
                                        // segment, FindFolderOut gets a table string in the
                                        // parent-id position instead of a folder id.
                                        if (strErr.IndexOf(StringTable.CachedText788()) != -1)
                                        {
                                            // Folder already exists (typically older conversions)
                                            MailFolder sFldr = FindFolderOut(fldnam, StringTable.CachedString0(), strReportPath, id, strUserEmailAdd);
                                            if (sFldr != null)
                                            {
                                                mfresult = sFldr; // Needed as a return from !null so the code doesn't overwrite it with empty later.
                                            }
                                        }
                                        else
                                        {
                                            // Token has expired ErrorCode: 'UnknownError'- folder failure on B/D. however, the Exception is misleading 
                                            if ((strErr.IndexOf(
                                                StringTable.CachedText789(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText790(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText791(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText792(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText793(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText794(), 0) != -1) ||
                                                strErr.IndexOf(
                                                StringTable.CachedText795(), 0) != -1)
                                            {
                                                // refresh so we can proceed - then retry the creation       
                                                if (adminModeCheckBox.Checked)
                                                {
                                                    // When any of the seven token patterns matches,
                                                    // admin mode logs in again through
                                                    // RefreshAdminTargetTok, and other modes use
                                                    // RefreshOTar. If either refresh fails, the method
                                                    // logs it and ends the whole path with string.Empty.
                                                    if (!RefreshAdminTargetTok())
                                                    {
                                                        AppendLogLine(StringTable.CachedText796());
                                                        return (string.Empty);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!RefreshOTar(strUserEmailAdd))
                                                    {
                                                        AppendLogLine(StringTable.CachedText796());
                                                        return (string.Empty);
                                                    }
                                                }

                                                // The retry happens once and reads graphClientTarget
                                                // afresh, so it uses the client the refresh just
                                                // built. A second failure is only logged and leaves
                                                // mfresult null. Errors that match neither pattern
                                                // are not retried.
                                                try
                                                {
                                                    if (adminModeCheckBox.Checked)
                                                        mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                                    else
                                                        mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                                }
                                                catch (Exception ex2)
                                                {
                                                    string strErr2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                                    AppendLogLine(StringTable.CachedString18() + strErr2 + StringTable.CachedText797());
                                                }
                                            }
                                        }
                                    }
                                    // A null result here, from an unmatched error, a failed lookup
                                    // or a failed retry, ends the method with string.Empty so that
                                    // no child is posted under a missing parent.
                                    if (mfresult != null)
                                    {
                                        currentFolderId = mfresult.Id;
                                    }
                                    else
                                    {
                                        return (string.Empty);
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    // This handler sees exceptions from FindFolderOut, the refresh
                                    // calls or reading the result id, formatted with a different
                                    // table string than above. If the text has the exists marker,
                                    // GetFolderID supplies the id. Otherwise, or if that lookup
                                    // throws, the failure for this first segment is only logged
                                    // and the loop goes on with currentFolderId as it was.
                                    string strMsg = string.Format(StringTable.CachedText798(), ex1);
                                    AppendLogLine(StringTable.CachedString18() + strMsg + StringTable.CachedText799());

                                    if (strMsg.Contains(StringTable.CachedText788()))
                                    {
                                        try
                                        {
                                            currentFolderId = GetFolderID(fldnam, currentFolderId, strReportPath, id);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Child creation follows the root branch step for step but posts
                                // under currentFolderId, the folder made or found for the previous
                                // segment.
                                fldnam = subdir;
                                // child folder creation
                                MailFolder mailfolder = new MailFolder { DisplayName = fldnam, IsHidden = false };
                                try
                                {
                                    MailFolder mfresult = null;
                                    try
                                    {
                                        // In both modes the parent is addressed by id alone, so
                                        // currentFolderId must belong to the same mailbox that
                                        // this branch targets.
                                        if (adminModeCheckBox.Checked)
                                            mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                        else
                                            mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                    }
                                    catch (Exception ex)
                                    {
                                        // The same two pattern tests as the root branch decide
                                        // between lookup and refresh.
                                        string strErr = string.Format(MainWindow.Constants.TWELVE, ex);
                                        // "ErrorCode: MailFolderExistsAtDestination" - returned ok 
                                        AppendLogLine(StringTable.CachedString18() + strErr + StringTable.CachedText787());

                                        if (strErr.IndexOf(StringTable.CachedText788()) != -1)
                                        {
                                            // Folder already exists (typically older conversions)
                                            MailFolder sFldr = FindFolderOut(fldnam, currentFolderId, strReportPath, id, strUserEmailAdd);
                                            if (sFldr != null)
                                            {
                                                mfresult = sFldr; // Needed as a return from !null so the code doesn't overwrite it with empty later.
                                            }
                                        }
                                        else
                                        {
                                            // Token has expired ErrorCode: 'UnknownError'- folder failure on B/D. however, the Exception is misleading 
                                            if ((strErr.IndexOf(
                                                StringTable.CachedText789(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText790(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText791(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText792(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText793(), 0) != -1 ||
                                                strErr.IndexOf(
                                                StringTable.CachedText794(), 0) != -1) ||
                                                strErr.IndexOf(
                                                StringTable.CachedText795(), 0) != -1)
                                            {
                                                // refresh so we can proceed - then retry the creation       
                                                if (adminModeCheckBox.Checked)
                                                {
                                                    // Same refresh and abort as for a root segment,
                                                    // logged with a different table string.
                                                    if (!RefreshAdminTargetTok())
                                                    {
                                                        AppendLogLine(StringTable.CachedText800());
                                                        return (string.Empty);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!RefreshOTar(strUserEmailAdd))
                                                    {
                                                        AppendLogLine(StringTable.CachedText800());
                                                        return (string.Empty);
                                                    }
                                                }

                                                // A single retry under the same parent, using the
                                                // rebuilt client.
                                                try
                                                {
                                                    if (adminModeCheckBox.Checked)
                                                        mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                                    else
                                                        mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                                }
                                                catch (Exception ex2)
                                                {
                                                    string strErr2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                                    AppendLogLine(StringTable.CachedString18() + strErr2 + StringTable.CachedText797());
                                                }
                                            }
                                        }
                                    }
                                    // A null result aborts the method; otherwise the new id
                                    // becomes the parent for the next segment.
                                    if (mfresult != null)
                                    {
                                        currentFolderId = mfresult.Id;
                                    }
                                    else
                                    {
                                        return (string.Empty);
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    // Unlike the root branch, a child failure here returns
                                    // string.Empty unless GetFolderID resolves the existing
                                    // folder. Without that, currentFolderId would still hold the
                                    // parent's id and the next segment would be posted under the
                                    // wrong folder.
                                    string strMsg = string.Format(StringTable.CachedText798(), ex1);
                                    AppendLogLine(StringTable.CachedString18() + strMsg + StringTable.CachedText801());

                                    if (strMsg.Contains(StringTable.CachedText788()))
                                    {
                                        try
                                        {
                                            currentFolderId = GetFolderID(fldnam, currentFolderId, strReportPath, id);
                                        }
                                        catch
                                        {
                                            return (string.Empty);
                                        }
                                    }
                                    else
                                        return (string.Empty);
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Remove drops the segment plus one character at the separator position;
                        // the next IndexOf then searches the remaining path.
                        strDir = strDir.Remove(0, (iNextIndex + 1));
                    }
                    else // Final folder token in dir string
                    {
                        // Here fldnam has zero length only when dir had no separator, because each
                        // earlier pass stores its segment name before anything can throw.
                        if (fldnam.Length <= 0)
                        {
                            // The whole remaining string becomes the folder name, so a trailing
                            // separator in dir would give an empty final segment here.
                            fldnam = strDir;
                            // root folder creation
                            MailFolder mailfolder = new MailFolder { DisplayName = fldnam, IsHidden = false };
                            try
                            {
                                MailFolder mfresult = null;
                                try
                                {
                                    if (adminModeCheckBox.Checked)
                                        mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                    else
                                        mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                }
                                catch (Exception ex)
                                {
                                    string strErr = string.Format(MainWindow.Constants.TWELVE, ex);
                                    // "ErrorCode: MailFolderExistsAtDestination" - returned ok 
                                    AppendLogLine(StringTable.CachedString18() + strErr + StringTable.CachedText787());

                                    // Same exists lookup as the intermediate root branch; there is
                                    // no later segment, so the id found is what the method
                                    // returns.
                                    if (strErr.IndexOf(StringTable.CachedText788()) != -1)
                                    {
                                        // Folder already exists (typically older conversions)
                                        MailFolder sFldr = FindFolderOut(fldnam, StringTable.CachedString0(), strReportPath, id, strUserEmailAdd);
                                        if (sFldr != null)
                                        {
                                            mfresult = sFldr;
                                        }
                                    }
                                    else
                                    {
                                        // Token has expired ErrorCode: 'UnknownError'- folder failure on B/D. however, the Exception is misleading 
                                        if ((strErr.IndexOf(
                                            StringTable.CachedText789(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText790(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText791(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText792(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText793(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText794(), 0) != -1) ||
                                            strErr.IndexOf(
                                            StringTable.CachedText795(), 0) != -1)
                                        {
                                            // refresh so we can proceed - then retry the creation       
                                            if (adminModeCheckBox.Checked)
                                            {
                                                // Refresh failure on a single-segment path aborts
                                                // with string.Empty, logged with its own table
                                                // string.
                                                if (!RefreshAdminTargetTok())
                                                {
                                                    AppendLogLine(StringTable.CachedText802());
                                                    return (string.Empty);
                                                }
                                            }
                                            else
                                            {
                                                if (!RefreshOTar(strUserEmailAdd))
                                                {
                                                    AppendLogLine(StringTable.CachedText802());
                                                    return (string.Empty);
                                                }
                                            }

                                            try
                                            {
                                                if (adminModeCheckBox.Checked)
                                                    mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                                else
                                                    mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                            }
                                            catch (Exception ex2)
                                            {
                                                string strErr2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                                AppendLogLine(StringTable.CachedString18() + strErr2 + StringTable.CachedText797());
                                            }
                                        }
                                    }
                                }
                                // A null result returns string.Empty; otherwise this id is the
                                // value returned at the end.
                                if (mfresult != null)
                                {
                                    currentFolderId = mfresult.Id;
                                }
                                else
                                {
                                    return (string.Empty);
                                }
                            }
                            catch (Exception ex1)
                            {
                                // If the exists lookup throws here, the failure is swallowed and
                                // currentFolderId is returned unchanged.
                                string strMsg = string.Format(StringTable.CachedText798(), ex1);
                                AppendLogLine(StringTable.CachedString18() + strMsg + StringTable.CachedText803());

                                if (strMsg.Contains(StringTable.CachedText788()))
                                {
                                    try
                                    {
                                        currentFolderId = GetFolderID(fldnam, currentFolderId, strReportPath, id);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The final child's id becomes the method's result, since the loop
                            // ends right after this branch.
                            fldnam = strDir;
                            // child folder creation
                            MailFolder mailfolder = new MailFolder { DisplayName = fldnam, IsHidden = false };
                            try
                            {
                                MailFolder mfresult = null;
                                try
                                {
                                    if (adminModeCheckBox.Checked)
                                        mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                    else
                                        mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                }
                                catch (Exception ex)
                                {
                                    string strErr = string.Format(MainWindow.Constants.TWELVE, ex);
                                    // "ErrorCode: MailFolderExistsAtDestination" - returned ok 
                                    AppendLogLine(StringTable.CachedString18() + strErr + StringTable.CachedText787());

                                    // The exists lookup searches under the previous segment's
                                    // folder, so an existing final folder elsewhere in the mailbox
                                    // is not matched by this call.
                                    if (strErr.IndexOf(StringTable.CachedText788()) != -1)
                                    {
                                        // Folder already exists (typically older conversions)
                                        MailFolder sFldr = FindFolderOut(fldnam, currentFolderId, strReportPath, id, strUserEmailAdd);
                                        if (sFldr != null)
                                        {
                                            mfresult = sFldr;
                                        }
                                    }
                                    else
                                    {
                                        // Token has expired ErrorCode: 'UnknownError'- folder failure on B/D. however, the Exception is misleading 
                                        if ((strErr.IndexOf(
                                            StringTable.CachedText789(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText790(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText791(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText792(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText793(), 0) != -1 ||
                                            strErr.IndexOf(
                                            StringTable.CachedText794(), 0) != -1) ||
                                            strErr.IndexOf(
                                            StringTable.CachedText795(), 0) != -1)
                                        {
                                            // refresh so we can proceed - then retry the creation       
                                            if (adminModeCheckBox.Checked)
                                            {
                                                // Same refresh and abort rule as the other branches,
                                                // with its own log text.
                                                if (!RefreshAdminTargetTok())
                                                {
                                                    AppendLogLine(StringTable.CachedText804());
                                                    return (string.Empty);
                                                }
                                            }
                                            else
                                            {
                                                if (!RefreshOTar(strUserEmailAdd))
                                                {
                                                    AppendLogLine(StringTable.CachedText804());
                                                    return (string.Empty);
                                                }
                                            }

                                            // A single retry of the final child post with the
                                            // rebuilt client.
                                            try
                                            {
                                                if (adminModeCheckBox.Checked)
                                                    mfresult = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                                else
                                                    mfresult = MainWindow.Constants.graphClientTarget.Me.MailFolders[currentFolderId].ChildFolders.PostAsync(mailfolder).GetAwaiter().GetResult();
                                            }
                                            catch (Exception ex2)
                                            {
                                                string strErr2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                                AppendLogLine(StringTable.CachedString18() + strErr2 + StringTable.CachedText797());
                                            }
                                        }
                                    }
                                }
                                // A null result after all recovery paths returns string.Empty
                                // instead of the parent's id.
                                if (mfresult != null)
                                {
                                    currentFolderId = mfresult.Id;
                                }
                                else
                                {
                                    return (string.Empty);
                                }
                            }
                            catch (Exception ex1)
                            {
                                // As with intermediate children, a failure returns string.Empty
                                // unless GetFolderID finds the existing folder.
                                string strMsg = string.Format(StringTable.CachedText798(), ex1);
                                AppendLogLine(StringTable.CachedString18() + strMsg + StringTable.CachedText805());

                                if (strMsg.Contains(StringTable.CachedText788()))
                                {
                                    try
                                    {
                                        currentFolderId = GetFolderID(fldnam, currentFolderId, strReportPath, id);
                                    }
                                    catch
                                    {
                                        return (string.Empty);
                                    }
                                }
                                else
                                    return (string.Empty);
                            }
                        }
                        // Ends the loop after the final segment; iNextIndex is already -1 in this
                        // branch.
                        break;
                    }
                }
            }
            catch (Exception ex000)
            {
                // Catches failures outside the per-segment handlers, such as a null dir reaching
                // IndexOf, and reports them as string.Empty.
                string strMsg = string.Format(StringTable.CachedText798(), ex000);
                AppendLogLine(StringTable.CachedString18() + strMsg + StringTable.CachedText806());

                return (string.Empty);
            }
            // The id of the deepest folder created or found, which callers use as the destination
            // folder id.
            return (currentFolderId);
        }
    }
}
