/*
 * Walks a separator-delimited folder path and creates each segment as a mail folder in the target
 * mailbox through the Microsoft Graph client. It returns the id of the deepest folder, or an empty
 * string when a level can be neither created nor found. Each level is posted either at the mailbox
 * root or as a child of the id from the level before, so folder ids chain from left to right
 * through one shared variable. mailboxCheckBox decides whether requests go to Users[id] or to Me,
 * and the same choice picks which token refresh runs. A failed create is sorted by text in the
 * formatted exception: not-found and name-clash messages fall back to FindFolderOut, while
 * authorization-style messages get one token refresh and one retry.
 */
using System;
using System.Windows.Forms;
using Microsoft.Graph.Models;
using App.Strings;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns the Graph id of the last segment of dir. For dir "A&lt;sep&gt;B&lt;sep&gt;C",
        /// the loop creates A at the root and B under A's id, and the tail after the loop creates C
        /// under B's id, so C's id is returned. id is used only when mailboxCheckBox is checked.
        /// strUserEmailAdd goes to RefreshOTar and FindFolderOut. Each failure is appended to the
        /// report at strReportPath before the method carries on or gives up.
        /// </summary>
        public string CreateFolderOut(string dir, string strReportPath, String id, String strUserEmailAdd)
        {
            // Position of the next separator within tempDir2, reassigned by the loop condition on
            // every pass.
            int nIndex = 0;
            // Shrinks as each handled segment is removed, so after the loop it holds only the text
            // after the last separator.
            string tempDir2 = dir;
            // Name of the most recently handled segment. Its length decides whether the next
            // folder is posted at the root or under sIdParent. It starts as FAL, the same value
            // FindFolderOut receives for root-level lookups.
            var parent = MainWindow.Constants.FAL;
            // Id of the folder just created or found. It is the parent for the next ChildFolders
            // post and is the value finally returned.
            String sIdParent = "";

            // Anything that escapes the per-level handlers lands in the outer catch, which logs it
            // and returns an empty string.
            try
            {
                // Runs once per separator found. A path with no separator skips the loop, and the
                // whole of dir is handled by the code after it.
                while ((nIndex = tempDir2.IndexOf(StringTable.GetString495())) > -1)
                {
                    int nParentIndex = nIndex;

                    // Text before the separator. It is empty when dir starts with the separator or
                    // holds two separators in a row.
                    string sParentString = tempDir2.Substring(0, nParentIndex);

                    // The root branch is taken while parent has zero length. Once a non-empty
                    // segment name is stored there, later passes use the child branch. An empty
                    // segment leaves parent empty, so the segment after it is posted at the root
                    // again.
                    if (parent.Length == 0)
                    {
                        parent = sParentString;

                        // The segment text becomes the display name of the new folder, and
                        // IsHidden false asks for a visible folder.
                        var o365folder = new MailFolder
                        {
                            DisplayName = parent,
                            IsHidden = false
                        };

                        // This outer try catches what the inner catch lets through, such as
                        // exceptions thrown by FindFolderOut, by the refresh calls or by
                        // AppendLineToFile.
                        try
                        {
                            // Stays null unless the post, the retry or the lookup succeeds. Null
                            // ends the whole method with an empty string at the check below.
                            MailFolder messageNewFol = null;
                            try
                            {
                                // GetAwaiter().GetResult() blocks until the Graph request
                                // completes and rethrows the request's own exception, not an
                                // AggregateException, so its message is what the matching below
                                // sees.
                                if (mailboxCheckBox.Checked)
                                    messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                else
                                    messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                            }
                            catch (Exception ex)
                            {
                                var strMsg = string.Format(MainWindow.Constants.TWELVE, ex);
                                // The error is logged before any recovery is tried, so the report
                                // shows the first failure even when the lookup or retry later
                                // succeeds.
                                AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg + MainWindow.Constants.ERRMSG_ERR, strReportPath);

                                // Errors are told apart only by substrings of the formatted
                                // exception text. A change to Constants.TWELVE or to the service
                                // wording therefore changes which path runs. These messages lead to
                                // a lookup of a folder with the same name at the root, passed here
                                // as FAL.
                                if (strMsg.IndexOf("The specified object was not found in the store") != -1 || strMsg.IndexOf("A folder with the specified name already exists") != -1)
                                {// try to find existing folder
                                    // When FindFolderOut returns null, messageNewFol stays null
                                    // and the method ends with an empty string. This path never
                                    // retries the post itself.
                                    MailFolder messageFolder = FindFolderOut(parent, MainWindow.Constants.FAL, strReportPath, id, strUserEmailAdd);
                                    if (messageFolder != null)
                                    {
                                        messageNewFol = messageFolder; // found it
                                    }
                                }
                                else if (strMsg.IndexOf("Authorization_IdentityNotFound", 0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 404 (Not Found)",0) != -1 || 
                                    strMsg.IndexOf("Response status code does not indicate success: 403 (Forbidden).",0) != -1 || strMsg.IndexOf("The user account does not exist in DirectoryAccessActor cache.",0) != -1 ||
                                    strMsg.IndexOf("Response status code does not indicate success: 400 (Bad Request).",0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 401 (Forbidden)",0) != -1
                                    || strMsg.IndexOf("is not owned by requesting principal",0) != -1)
                                {
                                    // Authorization-style messages refresh the token that matches
                                    // the mailbox choice: RefreshAdminTargetTok for Users[id] and
                                    // RefreshOTar for Me.
                                    if(mailboxCheckBox.Checked)
                                    {
                                        if (!RefreshAdminTargetTok()) // could be a token issue; refresh and try again
                                        {
                                            AppendLineToFile(StringTable.GetString750(), strReportPath);
                                            // Here a failed refresh returns sIdParent, the id
                                            // reached so far, while the child and final levels
                                            // return string.Empty. On the first segment sIdParent
                                            // still holds its initial value.
                                            return sIdParent;
                                        }
                                    }
                                    else
                                    {
                                        if(!RefreshOTar(strUserEmailAdd))
                                        {
                                            AppendLineToFile(StringTable.GetString750(), strReportPath);
                                            return sIdParent;
                                        }
                                    }
                                    // Only one retry is made. A second failure is logged with the
                                    // GetString751 suffix and leaves messageNewFol null.
                                    try
                                    {
                                        if(mailboxCheckBox.Checked)
                                            messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                        else
                                            messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                    }
                                    catch (Exception ex2)
                                    {
                                        var strMsg2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                        AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg2 + StringTable.GetString751(), strReportPath);
                                    }
                                }
                            }
                            // Messages that match neither list also leave messageNewFol null and
                            // end the method here.
                            if (messageNewFol != null)
                            {
                                // This id becomes the parent for the next segment's ChildFolders
                                // post.
                                sIdParent = messageNewFol.Id;
                            }
                            else
                            {
                                return string.Empty;
                            }
                        }
                        catch (Exception ex)
                        {
                            // This handler formats with SIX, not TWELVE, and uses the ERRMSG_COLL
                            // suffix, which sets root-level failures apart in the report from the
                            // ERRMSG_CORR child-level ones.
                            string strException = string.Format(MainWindow.Constants.SIX, ex);
                            AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strException + MainWindow.Constants.ERRMSG_COLL, strReportPath);
                            // Contains is an ordinal match, while IndexOf(string) in the inner
                            // catch is culture-sensitive. If the text does not match, sIdParent
                            // keeps its previous value and the loop goes on.
                            if (strException.Contains("The specified object was not found in the store"))
                            {
                                try
                                {
                                    // The GetFolderID result is stored even when it is empty, and
                                    // any exception from it is swallowed. Unlike the child branch,
                                    // a failed lookup here does not stop the method.
                                    sIdParent = GetFolderID(parent, sIdParent, strReportPath, id);
                                }
                                catch
                                { }
                            }
                        }
                    }
                    else
                    {
                        // parent now holds the current segment, while sIdParent still holds the id
                        // of the level above, which is where the new folder is posted.
                        parent = sParentString;
                        var o365folder = new MailFolder
                        {
                            DisplayName = parent,
                            IsHidden = false
                        };

                        try
                        {
                            MailFolder messageNewFol = null;
                            try
                            {
                                // Same mailbox choice as the root branch, but the folder is posted
                                // to ChildFolders of sIdParent.
                                if(mailboxCheckBox.Checked)
                                    messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                else
                                    messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                            }
                            catch (Exception ex)
                            {
                                var strMsg = string.Format(MainWindow.Constants.TWELVE, ex);
                                AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg + MainWindow.Constants.ERRMSG_ERR, strReportPath);

                                if (strMsg.IndexOf("The specified object was not found in the store") != -1 || strMsg.IndexOf("A folder with the specified name already exists") != -1)
                                {// try to find existing folder
                                    // The lookup is scoped to sIdParent, so only a folder of this
                                    // name directly under the previous level is found.
                                    MailFolder messageFolder = FindFolderOut(parent, sIdParent, strReportPath, id, strUserEmailAdd);
                                    if (messageFolder != null)
                                    {
                                        messageNewFol = messageFolder; // found it
                                    }
                                }
                                else if (strMsg.IndexOf("Authorization_IdentityNotFound", 0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 404 (Not Found)", 0) != -1 ||
                                    strMsg.IndexOf("Response status code does not indicate success: 403 (Forbidden).", 0) != -1 || strMsg.IndexOf("The user account does not exist in DirectoryAccessActor cache.", 0) != -1 ||
                                    strMsg.IndexOf("Response status code does not indicate success: 400 (Bad Request).", 0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 401 (Forbidden)", 0) != -1
                                    || strMsg.IndexOf("is not owned by requesting principal", 0) != -1)
                                {
                                    if(mailboxCheckBox.Checked)
                                    {
                                        if (!RefreshAdminTargetTok()) // could be a token issue; refresh and try again
                                        {
                                            // A failed refresh at a child level is logged with
                                            // GetString754 and abandons the whole path.
                                            AppendLineToFile(StringTable.GetString754(), strReportPath);
                                            return string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        if (!RefreshOTar(strUserEmailAdd))
                                        {
                                            AppendLineToFile(StringTable.GetString754(), strReportPath);
                                            return string.Empty;
                                        }
                                    }
                                    try
                                    {
                                        if(mailboxCheckBox.Checked)
                                            messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                        else
                                            messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                    }
                                    catch (Exception ex2)
                                    {
                                        var strMsg2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                        AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg2 + StringTable.GetString751(), strReportPath);
                                    }
                                }
                            }
                            // A null folder at any middle level stops the method, so no deeper
                            // segment is created under a missing parent.
                            if (messageNewFol != null)
                            {
                                sIdParent = messageNewFol.Id;
                            }
                            else
                            {
                                return string.Empty;
                            }
                        }
                        catch (Exception ex)
                        {
                            // ERRMSG_CORR marks this as a child-level failure in the report.
                            string strException = string.Format(MainWindow.Constants.SIX, ex);
                            AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strException + MainWindow.Constants.ERRMSG_CORR, strReportPath);
                            // Stays empty unless GetFolderID returns an id, so any other exception
                            // text leads to the empty return below.
                            string sIdLevel = string.Empty;
                            if (strException.Contains("The specified object was not found in the store"))
                            {
                                try
                                {
                                    sIdLevel = GetFolderID(parent, sIdParent, strReportPath, id);
                                }
                                catch
                                { }
                            }
                            // An empty id would make the next ChildFolders post target no parent,
                            // so the method returns an empty string instead.
                            if (string.IsNullOrEmpty(sIdLevel))
                            {
                                return string.Empty;
                            }
                            // The recovered id takes the place of a created one, and the loop
                            // moves on to the next segment.
                            sIdParent = sIdLevel;
                        }
                    }

                    // Drops the segment and the single character after it, so the next IndexOf
                    // starts at the next segment. With a 5-character segment at 0..4 and the
                    // separator at 5, Remove(0, 6) leaves the text that began at index 6.
                    tempDir2 = tempDir2.Remove(0, nParentIndex + 1);
                }

                // now create the last directory
                if (parent.Length == 0)
                {
                    // The root branch runs here when dir had no separator or when the last loop
                    // segment was empty. tempDir2 is then either all of dir or the text after the
                    // last separator.
                    parent = tempDir2;
                    var o365folder = new MailFolder
                    {
                        DisplayName = parent,
                        IsHidden = false
                    };

                    // Same create-or-recover sequence as the root branch in the loop, but every
                    // failure now returns string.Empty instead of continuing.
                    try
                    {
                        MailFolder messageNewFol = null;
                        try
                        {
                            if (mailboxCheckBox.Checked)
                                messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                            else
                                messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                        }
                        catch (Exception ex)
                        {
                            var strMsg = string.Format(MainWindow.Constants.TWELVE, ex);
                            AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg + MainWindow.Constants.ERRMSG_ERR, strReportPath);

                            if (strMsg.IndexOf("The specified object was not found in the store") != -1 || strMsg.IndexOf("A folder with the specified name already exists") != -1)
                            {// try to find existing folder
                                // As in the loop, an existing top-level folder of this name is
                                // looked up when the service reports the not-found or exists message.
                                MailFolder messageFolder = FindFolderOut(parent, MainWindow.Constants.FAL, strReportPath, id, strUserEmailAdd);
                                if (messageFolder != null)
                                {
                                    messageNewFol = messageFolder; // found it
                                }
                            }
                            else if (strMsg.IndexOf("Authorization_IdentityNotFound", 0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 404 (Not Found)",0) != -1 ||
                                    strMsg.IndexOf("Response status code does not indicate success: 403 (Forbidden).", 0) != -1 || strMsg.IndexOf("The user account does not exist in DirectoryAccessActor cache.", 0) != -1 ||
                                    strMsg.IndexOf("Response status code does not indicate success: 400 (Bad Request).", 0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 401 (Forbidden)", 0) != -1
                                    || strMsg.IndexOf("is not owned by requesting principal", 0) != -1)
                            {
                                if(mailboxCheckBox.Checked)
                                {
                                    if (!RefreshAdminTargetTok()) // could be a token issue; refresh and try again
                                    {
                                        // A failed refresh for the last, root-level folder is
                                        // logged with GetString756.
                                        AppendLineToFile(StringTable.GetString756(), strReportPath);
                                        return string.Empty;
                                    }
                                }
                                else
                                {
                                    if (!RefreshOTar(strUserEmailAdd))
                                    {
                                        AppendLineToFile(StringTable.GetString756(), strReportPath);
                                        return string.Empty;
                                    }
                                }
                                try
                                {
                                    if(mailboxCheckBox.Checked)
                                        messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                    else
                                        messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                }
                                catch (Exception ex2)
                                {
                                    var strMsg2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                    AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg2 + StringTable.GetString751(), strReportPath);
                                }
                            }
                        }
                        if (messageNewFol != null)
                        {
                            sIdParent = messageNewFol.Id;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                    catch (Exception ex)
                    {
                        string strException = string.Format(MainWindow.Constants.SIX, ex);
                        // GetString757 marks a failure of the last, root-level folder.
                        AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strException + StringTable.GetString757(), strReportPath);
                        // If the text matches, sIdParent becomes the GetFolderID result even when
                        // it is empty. Otherwise sIdParent keeps its earlier value, and that value
                        // is returned.
                        if (strException.Contains("The specified object was not found in the store"))
                        {
                            try
                            {
                                sIdParent = GetFolderID(parent, sIdParent, strReportPath, id);
                            }
                            catch
                            { }
                        }
                    }
                }
                else
                {
                    // The last segment is posted under the id produced by the final loop pass.
                    parent = tempDir2;
                    var o365folder = new MailFolder
                    {
                        DisplayName = parent,
                        IsHidden = false
                    };

                    try
                    {
                        MailFolder messageNewFol = null;
                        try
                        {
                            if (mailboxCheckBox.Checked)
                                messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                            else
                                messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                        }
                        catch (Exception ex)
                        {
                            var strMsg = string.Format(MainWindow.Constants.TWELVE, ex);
                            AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg + MainWindow.Constants.ERRMSG_ERR, strReportPath);
                            if (strMsg.IndexOf("The specified object was not found in the store") != -1 || strMsg.IndexOf("A folder with the specified name already exists") != -1)
                            {// try to find existing folder
                                // As in the loop, a folder that already exists under sIdParent is
                                // reused through FindFolderOut.
                                MailFolder messageFolder = FindFolderOut(parent, sIdParent, strReportPath, id, strUserEmailAdd);
                                if (messageFolder != null)
                                {
                                    messageNewFol = messageFolder; // found it
                                }
                            }
                            else if (strMsg.IndexOf("Authorization_IdentityNotFound", 0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 404 (Not Found)",0) != -1 ||
                                    strMsg.IndexOf("Response status code does not indicate success: 403 (Forbidden).", 0) != -1 || strMsg.IndexOf("The user account does not exist in DirectoryAccessActor cache.", 0) != -1 ||
                                    strMsg.IndexOf("Response status code does not indicate success: 400 (Bad Request).", 0) != -1 || strMsg.IndexOf("Response status code does not indicate success: 401 (Forbidden)", 0) != -1
                                    || strMsg.IndexOf("is not owned by requesting principal", 0) != -1)
                            {
                                if(mailboxCheckBox.Checked)
                                {
                                    if (!RefreshAdminTargetTok()) // could be a token issue; refresh and try again
                                    {
                                        // GetString758 marks a refresh failure for the last folder
                                        // at a child level.
                                        AppendLineToFile(StringTable.GetString758(), strReportPath);
                                        return string.Empty;
                                    }
                                }
                                else
                                {
                                    if (!RefreshOTar(strUserEmailAdd))
                                    {
                                        AppendLineToFile(StringTable.GetString758(), strReportPath);
                                        return string.Empty;
                                    }
                                }
                                try
                                {
                                    if(mailboxCheckBox.Checked)
                                        messageNewFol = MainWindow.Constants.graphClientTarget.Users[id].MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                    else
                                        messageNewFol = MainWindow.Constants.graphClientTarget.Me.MailFolders[sIdParent].ChildFolders.PostAsync(o365folder).GetAwaiter().GetResult();
                                }
                                catch (Exception ex2)
                                {
                                    var strMsg2 = string.Format(MainWindow.Constants.TWELVE, ex2);
                                    AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg2 + StringTable.GetString751(), strReportPath);
                                }
                            }
                        }
                        if (messageNewFol != null)
                        {
                            // The deepest folder's id, returned at the end of the method.
                            sIdParent = messageNewFol.Id;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                    catch (Exception ex)
                    {
                        string strException = string.Format(MainWindow.Constants.SIX, ex);
                        // GetString759 marks an escaped exception while creating the last child
                        // folder.
                        AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strException + StringTable.GetString759(), strReportPath);
                        // Empty unless the not-found text matches and GetFolderID returns an id.
                        string sIdLevel = string.Empty;
                        if (strException.Contains("The specified object was not found in the store"))
                        {
                            try
                            {
                                sIdLevel = GetFolderID(parent, sIdParent, strReportPath, id);
                            }
                            catch
                            { }
                        }
                        sIdParent = sIdLevel;
                    }
                }
            }
            catch (Exception ex)
            {
                // Formatted with SIX, and the GetString760 suffix marks a failure outside the
                // per-level handlers.
                var strMsg = string.Format(MainWindow.Constants.SIX, ex);
                AppendLineToFile(MainWindow.Constants.ERRMSG_SEEN + strMsg + StringTable.GetString760(), strReportPath);
                // Any exception caught here, such as from Substring or from the logging, discards
                // the ids reached so far.
                return string.Empty;
            }
            // Normally the id of the last segment. After a root-level catch it is whatever those
            // handlers left in sIdParent.
            return sIdParent;
        }
    }
}
