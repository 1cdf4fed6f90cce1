using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using NReco.PdfGenerator;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Printing;
using Aspose.Email.Storage.Mbox;
using iTextSharp.text.pdf;

using App.Strings;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Converts the message files under strTreePath into the output chosen by iSavingType. For
        /// iSavingType 21 it first walks folderPath one level at a time and creates the matching
        /// target folders or Gmail labels. It then handles each file, retries failed uploads in up
        /// to six more passes, and logs a summary. All exceptions are swallowed.
        /// </summary>
        public void ReadFolderStructure(int num , int iSavingType , Aspose.Email.Storage.Pst.FolderInfo folderInfo_Write , string folderPath , string strTreePath , string strCurrentFolder ,
                                        Aspose.Email.Clients.Exchange.ExchangeFolderInfo parentOffice365Folder , Aspose.Email.Clients.Imap.ImapClient clientImapTarget , Chilkat.Imap clientImapTargetChilkat , MailBee.ImapMail.Imap clientImapTargetX)
        {
            // Failures outside the inner try, such as in the mbox setup, land here and skip the
            // rest of the call, including the SetInfoMessage reset at the end.
            try
            {
                // This copy is passed by ref to ManageOffice365Access after failed appends, so
                // later appends in this call go to whatever folder it hands back. The caller's
                // parentOffice365Folder is left untouched.
                Aspose.Email.Clients.Exchange.ExchangeFolderInfo new_parentOffice365Folder = parentOffice365Folder;

                // ggserviceA, userIdInput and loblA stay empty unless the Gmail condition below
                // holds. The listing and import further down use them only under that same
                // condition.
                Google.Apis.Gmail.v1.GmailService ggserviceA = null;
                string userIdInput = string.Empty;
                // Receives the id of the label that imported messages are filed under.
                string loblA = string.Empty;

                // Target folders are created only for iSavingType 21; every other type writes
                // straight into folderPath as given.
                if (iSavingType == 21)
                {
                    // An account name without '@' gets StringTable.GetString506() appended, so
                    // every Gmail call below uses a full address.
                    if ( (formatIndex == 14 || formatIndex == 34) && exchangeSourceCheckBox.Checked)
                    {
                        ggserviceA = gmailService;
                        userIdInput = UserNameBox.Text;
                        if (userIdInput.IndexOf('@') == -1)
                            userIdInput = UserNameBox.Text + StringTable.GetString506();
                        else
                            userIdInput = UserNameBox.Text;
                    }

                    // Each backslash-separated segment of folderPath becomes one label level.
                    // folderPath is rebuilt as the label name during the walk and restored at the
                    // end.
                    if ((formatIndex == 14 || formatIndex == 34) && exchangeSourceCheckBox.Checked)
                    {
                        ggserviceA = gmailService;

                        // Kept so that folderPath can be put back after the walk, because the
                        // labels are built in folderPath meanwhile.
                        string strFolderPath = folderPath;
                        string strRest = folderPath;
                        folderPath = string.Empty;
                        // Any value other than -1 enters the loop; the real position is read at
                        // the top of each round.
                        int iPos = 1;
                        while (iPos != -1)
                        {
                            // A segment followed by a backslash is an intermediate level. The last
                            // segment has none and is handled in the else branch, which ends the
                            // loop.
                            iPos = strRest.IndexOf('\\');
                            if (iPos != -1)
                            {
                                string strNew = strRest.Substring(0, iPos);

                                // Everything from the first '!' on is dropped from the segment
                                // name.
                                int iPosA = strNew.IndexOf('!', 0);
                                if (iPosA != -1)
                                {
                                    strNew = strNew.Remove(iPosA, strNew.Length - iPosA);
                                }
                                try
                                {
                                    // When GetString461() does not occur, LastIndexOf returns -1
                                    // and Substring throws. The empty catch then leaves the name
                                    // unchanged.
                                    strNew = strNew.Substring(0, strNew.LastIndexOf(StringTable.GetString461()));
                                }
                                catch
                                { }
                                strNew = strNew.Trim();

                                // Only the first pattern found is replaced, and the search ignores
                                // case.
                                if (deleteFoldersCheckBox.Checked && (formatIndex == 14 || formatIndex == 34))
                                {
                                    if (strNew.IndexOf(StringTable.GetString767(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strNew = strNew.Replace(StringTable.GetString767(), StringTable.GetString768());
                                    }
                                    else if (strNew.IndexOf(StringTable.GetString769(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strNew = strNew.Replace(StringTable.GetString769(), StringTable.GetString768());
                                    }
                                    else if (strNew.IndexOf(StringTable.GetString770(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strNew = strNew.Replace(StringTable.GetString770(), StringTable.GetString768());
                                    }
                                    else if (strNew.IndexOf(StringTable.GetString771(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strNew = strNew.Replace(StringTable.GetString771(), StringTable.GetString772());
                                    }
                                    else if (strNew.IndexOf(StringTable.GetString773(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strNew = strNew.Replace(StringTable.GetString773(), StringTable.GetString774());
                                    }
                                }
                                // Once folderCreatedFallback is set, dots in names become
                                // underscores.
                                if (folderCreatedFallback)
                                {
                                    strNew = strNew.Replace('.', '_');
                                }
                                string strTempName = string.Empty;
                                if (applyFolderMappingCheckBox.Checked)
                                {
                                    // ConvertToEnglishChars takes the name by ref. A non-empty
                                    // return value replaces the name; an empty one keeps it.
                                    strTempName = ConvertToEnglishChars(ref strNew);
                                }
                                
                                string chkNew = strNew;
                                if (strTempName.Length > 0)
                                    strNew = strTempName;

                                string strTreeSubFolder = string.Empty;

                                // The first level is used bare. Deeper levels get a separator
                                // prefix chosen by folderCreatedFallback and formatIndex.
                                if (folderPath.Length == 0)
                                    strTreeSubFolder = strNew;
                                else
                                {
                                    if (folderCreatedFallback)
                                    {
                                        strTreeSubFolder = StringTable.GetString539() + strNew;
                                    }
                                    else
                                    {
                                        if (formatIndex == 32)
                                            strTreeSubFolder = StringTable.CachedString15() + strNew;
                                        else
                                            strTreeSubFolder = StringTable.GetString495() + strNew;
                                    }
                                }

                                try
                                {
                                    // The lookup uses the full accumulated path, so a level is
                                    // searched for under its parent's name.
                                    if (!ExistsFolder(ggserviceA, userIdInput, folderPath + strTreeSubFolder,ref loblA))
                                    {
                                        string folderPathS = folderPath;
                                        folderPath += strTreeSubFolder;

                                        try
                                        {
                                            folderPath = folderPath.Trim();

                                            var newLabel = new Google.Apis.Gmail.v1.Data.Label();
                                            if (folderPath.Length > 0)
                                            {
                                                // The label name is the full accumulated path, so
                                                // nesting comes from the name itself.
                                                newLabel.Name = folderPath;
                                                var request65 = ggserviceA.Users.Labels.Create(newLabel, userIdInput);
                                                // The id of a label created for an intermediate
                                                // level is not kept. Only the last level stores its
                                                // id in loblA.
                                                request65.Execute();
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                        }
                                        
                                    }
                                    else
                                        folderPath += strTreeSubFolder;
                                }
                                catch
                                {
                                    // On any error the path still advances, so deeper levels are
                                    // tried under the intended name.
                                    folderPath += strTreeSubFolder;
                                }
                                // Drops the consumed segment and its backslash.
                                strRest = strRest.Remove(0, iPos + 1);
                            }
                            else
                            {
                                // The last segment gets the same cleanup and naming as the
                                // intermediate ones, then the loop ends.
                                int iPosA = strRest.IndexOf('!', 0);
                                if (iPosA != -1)
                                {
                                    strRest = strRest.Remove(iPosA, strRest.Length - iPosA);
                                }

                                string strNew = strRest;
                                try
                                {
                                    strNew = strNew.Substring(0, strNew.LastIndexOf(StringTable.GetString461()));
                                }
                                catch
                                { }
                                strNew = strNew.Trim();

                                if (deleteFoldersCheckBox.Checked && (formatIndex == 14 || formatIndex == 34))
                                {

                                    if (strNew.IndexOf(StringTable.GetString767(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        strNew = strNew.Replace(StringTable.GetString767(), StringTable.GetString768());

                                    }
                                    else if (strNew.IndexOf(StringTable.GetString769(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {

                                        strNew = strNew.Replace(StringTable.GetString769(), StringTable.GetString768());

                                    }
                                    else if (strNew.IndexOf(StringTable.GetString770(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {

                                        strNew = strNew.Replace(StringTable.GetString770(), StringTable.GetString768());

                                    }
                                    else if (strNew.IndexOf(StringTable.GetString771(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {

                                        strNew = strNew.Replace(StringTable.GetString771(), StringTable.GetString772());

                                    }
                                    else if (strNew.IndexOf(StringTable.GetString773(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {

                                        strNew = strNew.Replace(StringTable.GetString773(), StringTable.GetString774());

                                    }
                                }
                                if (folderCreatedFallback)
                                {
                                    strNew = strNew.Replace('.', '_');
                                }
                                string strTempName = string.Empty;
                                if (applyFolderMappingCheckBox.Checked)
                                {
                                    strTempName = ConvertToEnglishChars(ref strNew);
                                }

                                string strNewN = strNew;
                                if (strTempName.Length > 0)
                                    strNew = strTempName;

                                string strTreeSubFolder = string.Empty;

                                if (folderPath.Length == 0)
                                    strTreeSubFolder = strNew;
                                else
                                {
                                    if (folderCreatedFallback)
                                    {
                                        strTreeSubFolder = StringTable.GetString539() + strNew;
                                    }
                                    else
                                    {
                                        if (formatIndex == 32)
                                            strTreeSubFolder = StringTable.CachedString15() + strNew;
                                        else
                                            strTreeSubFolder = StringTable.GetString495() + strNew;
                                    }
                                }

                                try
                                {
                                    if (!ExistsFolder(ggserviceA, userIdInput, folderPath + strTreeSubFolder, ref loblA))
                                    {
                                        string folderPathS = folderPath;
                                        folderPath += strTreeSubFolder;
                                        try
                                        {
                                            folderPath = folderPath.Trim();

                                            folderPath = folderPath.Trim();
                                            
                                            var newLabel = new Google.Apis.Gmail.v1.Data.Label();
                                            if (folderPath.Length > 0)
                                            {
                                                newLabel.Name = folderPath;
                                                var request65 = ggserviceA.Users.Labels.Create(newLabel, userIdInput);
                                                var createdLabel = request65.Execute();
                                                // loblA now holds the id of the deepest label. The
                                                // message listing and the Gmail import below file
                                                // messages under it.
                                                loblA = createdLabel.Id;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                        }
                                        
                                    }
                                    else
                                        folderPath += strTreeSubFolder;
                                }
                                catch
                                {
                                    // As with intermediate levels, the path advances even when the
                                    // lookup or creation failed.
                                    folderPath += strTreeSubFolder;
                                }
                                // The last segment has been handled, so the walk stops here.
                                break;
                            }
                        }
                        // The label walk does not change the local output path. folderPath goes
                        // back to its input value, with CachedString15() swapped for
                        // GetString495().
                        folderPath = strFolderPath;
                        folderPath = folderPath.Replace(StringTable.CachedString15(), StringTable.GetString495());
                    }
                    else
                    {
                        // For non-Gmail targets, folderPath is rebuilt level by level as the IMAP
                        // folder path while the levels are created.
                        string strSN = folderPath;
                        int iPos = 1;
                        folderPath = string.Empty;

                        // skipCheckBox selects the Chilkat client. Otherwise connectionMode picks
                        // the Aspose or the MailBee client.
                        if (skipCheckBox.Checked)
                        {
                            while (iPos != -1)
                            {
                                iPos = strSN.IndexOf('\\');
                                if (iPos != -1)
                                {
                                    string strNew = strSN.Substring(0, iPos);

                                    int iPosA = strNew.IndexOf('!', 0);
                                    if (iPosA != -1)
                                    {
                                        strNew = strNew.Remove(iPosA, strNew.Length - iPosA);
                                    }
                                    try
                                    {
                                        strNew = strNew.Substring(0, strNew.LastIndexOf(StringTable.GetString461()));
                                    }
                                    catch
                                    { }
                                    strNew = strNew.Trim();
                                    string strTreeSubFolder = string.Empty;

                                    if (folderPath.Length == 0)
                                        strTreeSubFolder = strNew;
                                    else
                                    {
                                        // A custom folderDelimiter turns dots into '_' in the name
                                        // and is used as the separator. Otherwise the separator
                                        // depends on folderCreatedFallback.
                                        if (folderDelimiter != StringTable.CachedString1())
                                        {
                                            strNew = strNew.Replace('.', '_');
                                            strTreeSubFolder = folderDelimiter + strNew;
                                        }
                                        else
                                        {
                                            if (folderCreatedFallback)
                                                strTreeSubFolder = StringTable.GetString539() + strNew;
                                            else
                                                strTreeSubFolder = StringTable.GetString495() + strNew;
                                        }
                                    }

                                    try
                                    {
                                        // Lists mailboxes that match the candidate path with the
                                        // GetString674() pattern. A null result makes Count throw,
                                        // and the outer catch then only appends the segment.
                                        Chilkat.Mailboxes mailboxesCheck = clientImapTargetChilkat.ListMailboxes(folderPath + strTreeSubFolder, StringTable.GetString674());
                                        bool blnFolderAlreadyPresent = false;
                                        if (mailboxesCheck.Count > 0)
                                        {
                                            try
                                            {
                                                // Chilkat reports the server's hierarchy separator.
                                                // Listed names are split on it and rejoined with
                                                // GetString495() for the comparison.
                                                char[] szSep = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                for (int iIndexMailboxes = 0; iIndexMailboxes < mailboxesCheck.Count; iIndexMailboxes++)
                                                {
                                                    try
                                                    {
                                                        string[] names = mailboxesCheck.GetName(iIndexMailboxes).Split(szSep);
                                                        string strTemp = names[0];
                                                        for (int jNames = 1; jNames < names.Length; jNames++)
                                                        {
                                                            strTemp = strTemp + StringTable.GetString495() + names[jNames];
                                                        }

                                                        // The comparison ignores case, so a folder that
                                                        // differs only in case counts as present.
                                                        if (String.Compare(strTemp, folderPath + strTreeSubFolder, true) == 0)
                                                        {
                                                            blnFolderAlreadyPresent = true;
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
                                        }

                                        // A folder is created only when no listed name matches the
                                        // full path.
                                        if (!blnFolderAlreadyPresent)
                                        {
                                            string folderPathS = folderPath;
                                            folderPath += strTreeSubFolder;

                                            try
                                            {
                                                folderPath = folderPath.Trim();
                                                // CreateMailbox reports success through its return
                                                // value.
                                                bool blnCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                if (!blnCreated)
                                                {
                                                    try
                                                    {
                                                        // The retry starts again from the parent path and
                                                        // joins the segment with a different separator,
                                                        // GetString522() or CachedString92(), instead of
                                                        // nesting it.
                                                        folderPath = folderPathS;
                                                        if (folderCreatedFallback)
                                                            folderPath = folderPath + StringTable.GetString522() + strNew;
                                                        else
                                                            folderPath = folderPath + StringTable.CachedString92() + strNew;
                                                        folderPath = folderPath.Trim();

                                                        // The joined name is looked up first, so an existing
                                                        // folder is not created twice.
                                                        mailboxesCheck = clientImapTargetChilkat.ListMailboxes(folderPath, StringTable.GetString674());
                                                        blnFolderAlreadyPresent = false;
                                                        if (mailboxesCheck.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                char[] szSep = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                                for (int iIndexMailboxes = 0; iIndexMailboxes < mailboxesCheck.Count; iIndexMailboxes++)
                                                                {
                                                                    try
                                                                    {
                                                                        string[] names = mailboxesCheck.GetName(iIndexMailboxes).Split(szSep);
                                                                        string strTemp = names[0];
                                                                        for (int jNames = 1; jNames < names.Length; jNames++)
                                                                        {
                                                                            // Here listed names are rebuilt with the same
                                                                            // separator rules used for folderPath, so the
                                                                            // comparison matches how the path was built.
                                                                            if (folderDelimiter != StringTable.CachedString1())
                                                                            {
                                                                                names[jNames] = names[jNames].Replace('.', '_');
                                                                                strTemp = strTemp + folderDelimiter + names[jNames];
                                                                            }
                                                                            else
                                                                            {
                                                                                if (folderCreatedFallback)
                                                                                    strTemp = strTemp + StringTable.GetString539() + names[jNames];
                                                                                else
                                                                                    strTemp = strTemp + StringTable.GetString495() + names[jNames];
                                                                            }
                                                                        }

                                                                        if (String.Compare(strTemp, folderPath, true) == 0)
                                                                        {
                                                                            blnFolderAlreadyPresent = true;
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
                                                        }
                                                        if (!blnFolderAlreadyPresent)
                                                            blnCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                            folderPath += strTreeSubFolder;
                                    }
                                    catch
                                    {
                                        folderPath += strTreeSubFolder;
                                    }
                                    // Drops the consumed segment and its backslash before the next
                                    // round.
                                    strSN = strSN.Remove(0, iPos + 1);
                                }
                                else
                                {
                                    // The last segment repeats the steps above, with one more
                                    // fallback: reconnect and try a single joined name.
                                    int iPosA = strSN.IndexOf('!', 0);
                                    if (iPosA != -1)
                                    {
                                        strSN = strSN.Remove(iPosA, strSN.Length - iPosA);
                                    }
                                    string strNew = strSN;
                                    try
                                    {
                                        strNew = strNew.Substring(0, strNew.LastIndexOf(StringTable.GetString461()));
                                    }
                                    catch
                                    { }
                                    strNew = strNew.Trim();
                                    string strTreeSubFolder = string.Empty;

                                    if (folderPath.Length == 0)
                                        strTreeSubFolder = strNew;
                                    else
                                    {
                                        if (folderDelimiter != StringTable.CachedString1())
                                        {
                                            strNew = strNew.Replace('.', '_');
                                            strTreeSubFolder = folderDelimiter + strNew;
                                        }
                                        else
                                        {
                                            if (folderCreatedFallback)
                                                strTreeSubFolder = StringTable.GetString539() + strNew;
                                            else
                                                strTreeSubFolder = StringTable.GetString495() + strNew;
                                        }
                                    }

                                    try
                                    {
                                        Chilkat.Mailboxes mailboxesCheck = clientImapTargetChilkat.ListMailboxes(folderPath + strTreeSubFolder, StringTable.GetString674());
                                        bool isPresent = false;
                                        if (mailboxesCheck.Count > 0)
                                        {
                                            try
                                            {
                                                char[] szSep = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                for (int iIndexMailboxes = 0; iIndexMailboxes < mailboxesCheck.Count; iIndexMailboxes++)
                                                {
                                                    try
                                                    {
                                                        string[] names = mailboxesCheck.GetName(iIndexMailboxes).Split(szSep);
                                                        string strTemp = names[0];
                                                        for (int jNames = 1; jNames < names.Length; jNames++)
                                                        {
                                                            if (folderDelimiter != StringTable.CachedString1())
                                                            {
                                                                names[jNames] = names[jNames].Replace('.', '_');
                                                                strTemp = strTemp + folderDelimiter + names[jNames];
                                                            }
                                                            else
                                                            {
                                                                if (folderCreatedFallback)
                                                                    strTemp = strTemp + StringTable.GetString539() + names[jNames];
                                                                else
                                                                    strTemp = strTemp + StringTable.GetString495() + names[jNames];
                                                            }
                                                        }

                                                        if (String.Compare(strTemp, folderPath + strTreeSubFolder, true) == 0)
                                                        {
                                                            isPresent = true;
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
                                        }

                                        if (!isPresent)
                                        {
                                            string folderPathS = folderPath;
                                            folderPath += strTreeSubFolder;

                                            try
                                            {
                                                folderPath = folderPath.Trim();
                                                bool blnCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                if (!blnCreated)
                                                {
                                                    try
                                                    {
                                                        folderPath = folderPathS;
                                                        if (folderCreatedFallback)
                                                            folderPath = folderPath + StringTable.GetString522() + strNew;
                                                        else
                                                            folderPath = folderPath + StringTable.CachedString92() + strNew;
                                                        folderPath = folderPath.Trim();

                                                        mailboxesCheck = clientImapTargetChilkat.ListMailboxes(folderPath, StringTable.GetString674());
                                                        isPresent = false;
                                                        if (mailboxesCheck != null && mailboxesCheck.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                char[] szSep = clientImapTargetChilkat.SeparatorChar.ToCharArray();

                                                                for (int iIndexMailboxes = 0; iIndexMailboxes < mailboxesCheck.Count; iIndexMailboxes++)
                                                                {
                                                                    try
                                                                    {
                                                                        string[] names = mailboxesCheck.GetName(iIndexMailboxes).Split(szSep);
                                                                        string strTemp = names[0];
                                                                        for (int jNames = 1; jNames < names.Length; jNames++)
                                                                        {
                                                                            if (folderDelimiter != StringTable.CachedString1())
                                                                            {
                                                                                names[jNames] = names[jNames].Replace('.', '_');
                                                                                strTemp = strTemp + folderDelimiter + names[jNames];
                                                                            }
                                                                            else
                                                                            {
                                                                                if (folderCreatedFallback)
                                                                                    strTemp = strTemp + StringTable.GetString539() + names[jNames];
                                                                                else
                                                                                    strTemp = strTemp + StringTable.GetString495() + names[jNames];
                                                                            }
                                                                        }

                                                                        if (String.Compare(strTemp, folderPath, true) == 0)
                                                                        {
                                                                            isPresent = true;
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
                                                        }

                                                        if (!isPresent)
                                                        {
                                                            blnCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                            // After both names fail, the client reconnects with
                                                            // the stored credentials and tries once more.
                                                            if (!blnCreated)
                                                            {
                                                                try
                                                                {
                                                                    // Disconnect failures are ignored, so the reconnect
                                                                    // is always attempted.
                                                                    clientImapTargetChilkat.Disconnect();
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                try
                                                                {
                                                                    bool success4 = clientImapTargetChilkat.Connect(currentServer);
                                                                    bool success5 = true;
                                                                    if (success4)
                                                                    {
                                                                        // Login runs only when Connect succeeded.
                                                                        success5 = clientImapTargetChilkat.Login(currentAccount, currentPassword);
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                // All GetString495() separators become
                                                                // CachedString92() and the first character is
                                                                // removed. This gives one joined name for the last
                                                                // attempt.
                                                                folderPath = folderPath.Replace(StringTable.GetString495(), StringTable.CachedString92());
                                                                folderPath = folderPath.Remove(0, 1);
                                                                blnCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                            }
                                                        }
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                            folderPath += strTreeSubFolder;
                                    }
                                    catch
                                    {
                                        folderPath += strTreeSubFolder;
                                    }
                                    // The last segment is done, so the walk ends.
                                    break;
                                }
                            }

                        }
                        else
                        {
                            // The MailBee client is reconnected before the walk if it dropped.
                            // Assigning a new instance changes only this call's parameter, not the
                            // caller's client.
                            if (connectionMode == 1)
                            {
                                try
                                {
                                    if (clientImapTargetX.IsConnected == false)
                                    {
                                        try
                                        {
                                            clientImapTargetX = new MailBee.ImapMail.Imap();
                                            if (clientImapTargetX.Connect(currentServer, imapPort))
                                            {
                                                if (clientImapTargetX.Login(currentAccount, currentPassword))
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
                            while (iPos != -1)
                            {
                                iPos = strSN.IndexOf('\\');
                                if (iPos != -1)
                                {
                                    string strNew = strSN.Substring(0, iPos);

                                    int iPosA = strNew.IndexOf('!', 0);
                                    if (iPosA != -1)
                                    {
                                        strNew = strNew.Remove(iPosA, strNew.Length - iPosA);
                                    }
                                    try
                                    {
                                        strNew = strNew.Substring(0, strNew.LastIndexOf(StringTable.GetString461()));
                                    }
                                    catch
                                    { }
                                    strNew = strNew.Trim();
                                    string strTempName = string.Empty;
                                    if (applyFolderMappingCheckBox.Checked)
                                    {
                                        // Here the name mapping runs before the delete-folder
                                        // replacements, the reverse of the Gmail branch.
                                        strTempName = ConvertToEnglishChars(ref strNew);
                                    }
                                    string strNewT = strNew;
                                    if (strTempName.Length > 0)
                                        strNew = strTempName;

                                    if (deleteFoldersCheckBox.Checked && (formatIndex == 14 || formatIndex == 34))
                                    {

                                        // IndexOf(string, int) uses the current culture and is
                                        // case-sensitive, unlike the ignore-case search in the
                                        // Gmail branch.
                                        if (strNew.IndexOf(StringTable.GetString770(), 0) != -1)
                                        {

                                            strNew = strNew.Replace(StringTable.GetString770(), StringTable.GetString775());

                                        }
                                        else if (strNew.IndexOf(StringTable.GetString776(), 0) != -1)
                                        {

                                            strNew = strNew.Replace(StringTable.GetString776(), StringTable.GetString777());

                                        }
                                    }


                                    string strTreeSubFolder = string.Empty;

                                    if (folderPath.Length == 0)
                                        strTreeSubFolder = strNew;
                                    else
                                    {
                                        if (folderDelimiter != StringTable.CachedString1())
                                        {
                                            strNew = strNew.Replace('.', '_');
                                            strTreeSubFolder = folderDelimiter + strNew;
                                        }
                                        else
                                        {
                                            if (folderCreatedFallback)
                                            {
                                                strTreeSubFolder = StringTable.GetString539() + strNew;
                                            }
                                            else
                                            {
                                                strTreeSubFolder = StringTable.GetString495() + strNew;
                                            }
                                        }
                                    }

                                    try
                                    {

                                        // connectionMode 0 uses the Aspose ImapClient; any other
                                        // value uses the MailBee client.
                                        if (connectionMode == 0)
                                        {

                                            // ExistFolder is given the full path. Errors from
                                            // CreateFolder arrive as exceptions and are handled in
                                            // the catch below.
                                            if (!clientImapTarget.ExistFolder(folderPath + strTreeSubFolder))
                                            {
                                                string folderPathS = folderPath;
                                                folderPath += strTreeSubFolder;
                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    clientImapTarget.CreateFolder(folderPath);
                                                }
                                                catch (Exception exc)
                                                {
                                                    if (deleteFoldersCheckBox.Checked)
                                                    {
                                                        // The switch happens only when the delete-folder
                                                        // option is on and the error text contains
                                                        // GetString523().
                                                        if (exc.Message.IndexOf(StringTable.GetString523(), 0) != -1)
                                                        {
                                                            // folderCreatedFallback is not a local, so its value
                                                            // outlives this call. It changes the separators and
                                                            // name cleanup used above.
                                                            folderCreatedFallback = true;
                                                            // The whole path, not just the segment, gets the
                                                            // GetString522() prefix.
                                                            folderPath = StringTable.GetString522() + folderPath;
                                                            if(!clientImapTarget.ExistFolder(folderPath))
                                                            clientImapTarget.CreateFolder(folderPath);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                                folderPath += strTreeSubFolder;
                                        }
                                        else
                                        {

                                            // DownloadFolders is filtered to the exact path, so an
                                            // empty collection means the folder does not exist.
                                            MailBee.ImapMail.FolderCollection folderColl = clientImapTargetX.DownloadFolders(false, null, folderPath + strTreeSubFolder);

                                            if (folderColl.Count == 0)
                                            {
                                                string folderPathS = folderPath;
                                                folderPath += strTreeSubFolder;

                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    clientImapTargetX.CreateFolder(folderPath);
                                                }
                                                catch (Exception exc)
                                                {
                                                    if (deleteFoldersCheckBox.Checked)
                                                    {
                                                        if (exc.Message.IndexOf(StringTable.GetString523(), 0) != -1)
                                                        {
                                                            folderCreatedFallback = true;
                                                            folderPath = StringTable.GetString522() + folderPath;
                                                            folderColl = clientImapTargetX.DownloadFolders(false, null, folderPath);
                                                            if (folderColl.Count == 0)
                                                                clientImapTargetX.CreateFolder(folderPath);
                                                        }
                                                    }
                                                    // An error containing GetString778() leads to one
                                                    // more attempt, with '@' replaced and three
                                                    // fragments replaced by CachedString1().
                                                    if (exc.Message.IndexOf(StringTable.GetString778()) != -1)
                                                    {
                                                        folderPath = folderPath.Replace('@', '_');
                                                        folderPath = folderPath.Replace(StringTable.GetString726(), StringTable.CachedString1());
                                                        folderPath = folderPath.Replace(StringTable.GetString715(), StringTable.CachedString1());
                                                        folderPath = folderPath.Replace(StringTable.GetString779(), StringTable.CachedString1());
                                                        clientImapTargetX.CreateFolder(folderPath);
                                                    }
                                                }

                                            }
                                            else
                                                folderPath += strTreeSubFolder;
                                        }
                                    }
                                    catch
                                    {
                                        folderPath += strTreeSubFolder;
                                    }
                                    // Drops the consumed segment and its backslash before the next
                                    // round.
                                    strSN = strSN.Remove(0, iPos + 1);
                                }
                                else
                                {
                                    int iPosA = strSN.IndexOf('!', 0);
                                    if (iPosA != -1)
                                    {
                                        strSN = strSN.Remove(iPosA, strSN.Length - iPosA);
                                    }
                                    string strNew = strSN;
                                    try
                                    {
                                        strNew = strNew.Substring(0, strNew.LastIndexOf(StringTable.GetString461()));
                                    }
                                    catch
                                    { }
                                    strNew = strNew.Trim();
                                    string strTempName = string.Empty;
                                    if (applyFolderMappingCheckBox.Checked)
                                    {
                                        strTempName = ConvertToEnglishChars(ref strNew);
                                    }
                                    string strNewT = strNew;
                                    if (strTempName.Length > 0)
                                        strNew = strTempName;

                                    if (deleteFoldersCheckBox.Checked && (formatIndex == 14 || formatIndex == 34))
                                    {

                                        if (strNew.IndexOf(StringTable.GetString770(), 0) != -1)
                                        {
                                            strNew = strNew.Replace(StringTable.GetString770(), StringTable.GetString775());
                                        }
                                        else if (strNew.IndexOf(StringTable.GetString776(), 0) != -1)
                                        {
                                            strNew = strNew.Replace(StringTable.GetString776(), StringTable.GetString777());
                                        }
                                    }

                                    string strTreeSubFolder = string.Empty;

                                    if (folderPath.Length == 0)
                                        strTreeSubFolder = strNew;
                                    else
                                    {
                                        if (folderDelimiter != StringTable.CachedString1())
                                        {
                                            strNew = strNew.Replace('.', '_');
                                            strTreeSubFolder = folderDelimiter + strNew;
                                        }
                                        else
                                        {
                                            if (folderCreatedFallback)
                                            {
                                                strTreeSubFolder = StringTable.GetString539() + strNew;
                                            }
                                            else
                                            {
                                                strTreeSubFolder = StringTable.GetString495() + strNew;
                                            }
                                        }
                                    }

                                    try
                                    {
                                        if (connectionMode == 0)
                                        {

                                            if (!clientImapTarget.ExistFolder(folderPath + strTreeSubFolder))
                                            {
                                                string folderPathS = folderPath;
                                                folderPath += strTreeSubFolder;
                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    clientImapTarget.CreateFolder(folderPath);
                                                }
                                                catch (Exception exc)
                                                {
                                                    if (deleteFoldersCheckBox.Checked)
                                                    {
                                                        if (exc.Message.IndexOf(StringTable.GetString523(), 0) != -1)
                                                        {
                                                            folderCreatedFallback = true;
                                                            folderPath = StringTable.GetString522() + folderPath;
                                                            if(!clientImapTarget.ExistFolder(folderPath))
                                                            clientImapTarget.CreateFolder(folderPath);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                                folderPath += strTreeSubFolder;
                                        }
                                        else
                                        {

                                            MailBee.ImapMail.FolderCollection folderColl = clientImapTargetX.DownloadFolders(false, null, folderPath + strTreeSubFolder);

                                            if (folderColl.Count == 0)
                                            {
                                                string folderPathS = folderPath;
                                                folderPath += strTreeSubFolder;
                                                try
                                                {
                                                    folderPath = folderPath.Trim();
                                                    clientImapTargetX.CreateFolder(folderPath);
                                                }
                                                catch (Exception exc)
                                                {
                                                    if (deleteFoldersCheckBox.Checked)
                                                    {
                                                        if (exc.Message.IndexOf(StringTable.GetString523(), 0) != -1)
                                                        {
                                                            folderCreatedFallback = true;
                                                            folderPath = StringTable.GetString522() + folderPath;
                                                            folderColl = clientImapTargetX.DownloadFolders(false, null, folderPath);
                                                            if (folderColl.Count == 0)
                                                                clientImapTargetX.CreateFolder(folderPath);
                                                        }
                                                    }
                                                    if (exc.Message.IndexOf(StringTable.GetString778()) != -1)
                                                    {
                                                        folderPath = folderPath.Replace('@', '_');
                                                        folderPath = folderPath.Replace(StringTable.GetString726(), StringTable.CachedString1());
                                                        folderPath = folderPath.Replace(StringTable.GetString715(), StringTable.CachedString1());
                                                        folderPath = folderPath.Replace(StringTable.GetString779(), StringTable.CachedString1());
                                                        clientImapTargetX.CreateFolder(folderPath);
                                                    }
                                                    // Only the last level gets this extra retry.
                                                    // GetString495() separators become CachedString92()
                                                    // and creation is tried once more.
                                                    if (exc.Message.IndexOf(StringTable.GetString780(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                    {
                                                        folderPath = folderPath.Replace(StringTable.GetString495(), StringTable.CachedString92());
                                                        try
                                                        {
                                                            folderPath = folderPath.Trim();
                                                            clientImapTargetX.CreateFolder(folderPath);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }

                                            }
                                            else
                                                folderPath += strTreeSubFolder;
                                        }
                                    }
                                    catch
                                    {
                                        folderPath += strTreeSubFolder;
                                    }
                                    // The last segment is done, so the walk ends.
                                    break;
                                }
                            }
                        }
                    }
                }

                // requestL is set only in the Gmail case, and the Gmail import reads
                // requestL.UserId under the same condition.
                Google.Apis.Gmail.v1.UsersResource.MessagesResource.ListRequest requestL = null;

                if ((formatIndex == 14 || formatIndex == 34) && exchangeSourceCheckBox.Checked)
                {
                    // The listing is scoped to loblA and leaves out spam and trash.
                    requestL = ggserviceA.Users.Messages.List(userIdInput);
                    requestL.LabelIds = loblA;
                    requestL.IncludeSpamTrash = false;
                    var responseL = requestL.Execute();
                }

                // Types 22 and 4 write to an mbox file named after the last folder level, placed
                // inside that folder.
                if (iSavingType == 22 || iSavingType == 4)
                {
                    string strP = string.Empty;
                    // Without a backslash, strP stays empty and the file name is only the
                    // GetString781() part.
                    int iP = folderPath.LastIndexOf('\\');
                    if (iP != -1)
                    {
                        strP = folderPath.Substring(iP + 1);
                    }

                    if (iSavingType == 22)
                    {
                        // For type 22 only OpimMarkers.WriteOPIM is called for the mbox path here.
                        // Its messages are appended one file at a time in the loop.
                        OpimMarkers.WriteOPIM(folderPath + StringTable.CachedString15() + strP + StringTable.GetString781(), OPIMType.MBox);
                    }

                    else
                    {
                        string strM = folderPath + StringTable.CachedString15() + strP + StringTable.GetString781();
                        // A new writer is opened only when the file is absent. If the file exists,
                        // the current writer, if any, keeps receiving messages.
                        if (!File.Exists(strM))
                        {
                            if (mbox != null)
                            {
                                // The previous writer is disposed before the new file is opened.
                                mbox.Dispose();
                                mbox = null;
                            }

                            mbox = new MboxrdStorageWriter(strM, false);
                        }
                    }
                }
                else if (iSavingType == 12)
                {
                    string strP = string.Empty;
                    int iP = folderPath.LastIndexOf('\\');
                    if (iP != -1)
                    {
                        strP = folderPath.Substring(iP + 1);
                        strP = strP.Replace(StringTable.CachedString98(), StringTable.CachedString1());
                    }

                    int i = folderPath.ToString().LastIndexOf('\\');
                    string rebuiltFolderPath = folderPath.Substring(0, i);

                    rebuiltFolderPath = rebuiltFolderPath + StringTable.CachedString15() + strP;
                }

                try
                {
                    // Cleared on each call. Its count is what the type 26 summary reports.
                    lstReadFailByApp.Clear();
                    // iIndex counts candidate files for the summary; jIndex counts messages
                    // written.
                    int iIndex = 0;
                    int jIndex = 0;
                    string strTreePathOrig = strTreePath.ToString();
                    // A missing strTreePath throws here. The catch below swallows it, and no
                    // summary is logged.
                    FileAttributes attr = File.GetAttributes(strTreePathOrig);
                    string[] strFolderX;
                    bool folderPathSubFolder = false;
                    // The equality only matches attributes that are exactly Directory. Other
                    // combinations depend on the text test with GetString782().
                    if (attr.ToString().IndexOf(StringTable.GetString782()) != -1 || attr == FileAttributes.Directory)
                    {
                        // Only files directly in the folder are read; subfolders are not walked
                        // here.
                        strFolderX = Directory.GetFiles(strTreePathOrig, StringTable.CachedString105(), SearchOption.TopDirectoryOnly);
                        // Numbering restarts at 0 for each folder, so the caller's num only
                        // matters for a single file.
                        num = 0;
                        folderPathSubFolder = true;
                        for (int i = 0; i < strFolderX.Length; i++)
                        {
                            // treeLoaded stops the count early. It affects only iIndex, not which
                            // files are processed.
                            if (treeLoaded)
                            {
                                break;
                            }
                            string strThisFile = strFolderX[i];
                            string sFileExt = strThisFile;
                            // Counting uses GetString783() to GetString785(), while processing
                            // filters on GetString788() to GetString790(). The summary total
                            // follows the counting set.
                            if ((sFileExt.ToLower().EndsWith(StringTable.GetString783()) ||
                                sFileExt.ToLower().EndsWith(StringTable.GetString784())) || sFileExt.ToLower().EndsWith(StringTable.GetString785()))
                            {
                                iIndex++;
                            }
                        }
                    }
                    else
                    {
                        // A single file is counted once, whatever its extension.
                        strFolderX = new string[1];
                        strFolderX[0] = strTreePath;
                        iIndex++;
                    }

                    // This becomes true after the first pass. From then on, successes remove their
                    // index from lstRegularFail and failures are not added again.
                    bool blnAlreadyTriedFailed = false;
                    // Position in lstRegularFail of the file being retried, used to remove it
                    // after a successful retry.
                    int nRegularFailureIndex = -1;
                    // Indexes into strFolderX of files whose upload failed in the first pass.
                    List<int> lstRegularFail = new List<int>();
                    List<string> lstRegularFailStr = new List<string>();
                    int iLenFolderFiles = strFolderX.Length;
                    int j = 0;
                    // At most seven passes run. The first handles every file; later ones handle
                    // only the indexes in lstRegularFail.
                    while (j < 7)
                    {
                        // Built from j before it is incremented, so the second pass reports 1.
                        string strFilenameOnly = StringTable.GetString786() + j.ToString() + StringTable.GetString787();

                        // The first pass shows no message.
                        if (j > 0)
                            SetInfoMessage(strFilenameOnly, false);

                        // j is incremented before the files are handled, so inside the loop it is
                        // 1 on the first pass. The size limits below depend on this.
                        j++;

                        for (int i = 0; i < strFolderX.Length; i++)
                        {
                            try
                            {
                                if (j > 1)
                                {
                                    // With nothing left to retry, later passes stop at once.
                                    if (lstRegularFail.Count == 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        bool blnAlreadyAttemptedRetry = false;
                                        // A linear search; files not in the list are skipped on
                                        // retry passes.
                                        for (int k = 0; k < lstRegularFail.Count; k++)
                                        {
                                            if (i == lstRegularFail[k])
                                            {
                                                nRegularFailureIndex = k;
                                                blnAlreadyAttemptedRetry = true;
                                                break;
                                            }
                                        }
                                        if (!blnAlreadyAttemptedRetry)
                                            continue;
                                    }
                                }
                                // strTreePath ends up holding the last file handled, which the
                                // summary below uses.
                                strTreePath = strFolderX[i];

                                string sFileExt = strTreePath;

                                // Files without one of these extensions are skipped silently.
                                if ((sFileExt.ToLower().EndsWith(StringTable.GetString788()) ||
                                    sFileExt.ToLower().EndsWith(StringTable.GetString789())) || sFileExt.ToLower().EndsWith(StringTable.GetString790()))
                                {
                                    // Cancelling ends this pass. A further pass, if any, stops at
                                    // its first matching file the same way.
                                    if (cancelRequested)
                                    {
                                        break;
                                    }
                                    else
                                        if (showCompletionNotice && (num >= 25))
                                        {
                                            break;
                                        }

                                    // Retry passes do not advance num, so retried files get the
                                    // num value left from the first pass.
                                    if (j > 1)
                                    {
                                        UpdateStatus(num);
                                        string strLog = StringTable.GetString791() + i.ToString() + StringTable.GetString792() + (j - 1).ToString() + StringTable.GetString793();
                                        SetInfoMessage(strLog, false);
                                    }
                                    else
                                    {
                                        UpdateStatus(num);
                                        num++;
                                    }

                                    // The loaded message is disposed when this block ends, and
                                    // every output is written inside it.
                                    using (MailMessage emlOriginalContext = MailMessage.Load(strTreePath))
                                    {
                                        MapiMessage item = MapiMessage.FromMailMessage(emlOriginalContext, MapiConversionOptions.UnicodeFormat);
                                        try
                                        {
                                            // Outputs that print item.DeliveryTime therefore show
                                            // the client submit time.
                                            item.DeliveryTime = item.ClientSubmitTime;
                                        }
                                        catch
                                        {
                                        }

                                        // This is the same object as emlOriginalContext, so
                                        // clearing its attachments changes the loaded message.
                                        MailMessage message = emlOriginalContext;
                                        bool blnAllowMsgContinue = true;
                                        if (customFolderCheckBox.Checked)
                                        {
                                            try
                                            {
                                                // A filter error, such as a missing sender, lets the
                                                // message through.
                                                blnAllowMsgContinue = MatchesFilters(item, message.From.ToString(), message.Date);
                                            }
                                            catch
                                            {
                                                blnAllowMsgContinue = true;
                                            }
                                        }
                                        if (blnAllowMsgContinue)
                                        {
                                            if (iSavingType == 0)
                                            {
                                                // Type 0 adds the MAPI form of the message to the
                                                // PST folder given by the caller.
                                                folderInfo_Write.AddMessage(item);
                                                jIndex++;
                                            }
                                            else
                                            if (iSavingType == 1)
                                            {
                                                string strFilenamePick_ext = string.Empty;
                                                string strTry = string.Empty;

                                                // The name comes from BuildOutputFileName; the
                                                // extension is added here.
                                                strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString794();

                                                // If the file already exists, CachedString92() plus
                                                // num is inserted before the extension.
                                                if (File.Exists(strTry))
                                                {
                                                    strTry = string.Empty;

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString794();
                                                }
                                                try
                                                {
                                                    // This is a probe. The outer File.Create creates the
                                                    // file. The inner call runs while that handle is
                                                    // still open, and because File.Create shares nothing
                                                    // it throws, and the empty catch swallows it.
                                                    // Whether the file now exists shows if the name is
                                                    // usable.
                                                    using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                }
                                                catch { }

                                                if (File.Exists(strTry))
                                                {
                                                    // The probe file is removed so that the save below
                                                    // creates it fresh.
                                                    File.Delete(strTry);
                                                }
                                                else
                                                {
                                                    // A name the file system refused is replaced by num
                                                    // plus the extension.
                                                    strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString794();
                                                }

                                                MsgSaveOptions messageSave = new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
                                                // Keeps the original dates in the saved MSG.
                                                messageSave.PreserveOriginalDates = true;
                                                message.Save(strTry, messageSave);
                                                jIndex++;

                                            }
                                            else
                                             if (iSavingType == 3)
                                            {
                                                // formatIndex 7 saves MHTML directly. Other values
                                                // build an HTML file with a header table.
                                                if (formatIndex == 7)
                                                {
                                                    string strFilenamePick_ext = string.Empty;
                                                    string strTry = string.Empty;

                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString795();

                                                    if (File.Exists(strTry))
                                                    {
                                                        strTry = string.Empty;

                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString795();
                                                    }
                                                    try
                                                    {
                                                        // Same probe as in the MSG branch; the fallback here
                                                        // is num plus GetString795().
                                                        using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strTry))
                                                    {
                                                        File.Delete(strTry);
                                                    }
                                                    else
                                                    {
                                                        strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString795();
                                                    }

                                                    message.Save(strTry, SaveOptions.DefaultMhtml);
                                                    jIndex++;
                                                }
                                                else
                                                {
                                                    string strFilename = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString794();

                                                    try
                                                    {
                                                        // Set before the HTML save, and the bytes read back
                                                        // below are decoded as UTF-8.
                                                        message.BodyEncoding = System.Text.Encoding.UTF8;
                                                    }
                                                    catch { }
                                                    try
                                                    {
                                                        string strFilenamePick_ext = string.Empty;
                                                        string strTry = string.Empty;

                                                        strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                        // The HTML is saved under the probed name and then
                                                        // rewritten in place with the header.
                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString797();

                                                        if (File.Exists(strTry))
                                                        {
                                                            strTry = string.Empty;

                                                            strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString797();
                                                        }
                                                        try
                                                        {
                                                            using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                        }
                                                        catch { }

                                                        if (File.Exists(strTry))
                                                        {
                                                            File.Delete(strTry);
                                                        }
                                                        else
                                                        {
                                                            strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString797();
                                                        }

                                                        var htmlAbsPath = strTry;

                                                        // message.Save writes the body as HTML. It is read
                                                        // back so that a header can be put in front.
                                                        message.Save(htmlAbsPath, SaveOptions.DefaultHtml);

                                                        if (File.Exists(strFilename))
                                                            File.Delete(strFilename);

                                                        byte[] contents = File.ReadAllBytes(htmlAbsPath);

                                                        // A second MAPI conversion, used only to list the
                                                        // attachment names.
                                                        MapiMessage textMessage = MapiMessage.FromMailMessage(message, MapiConversionOptions.UnicodeFormat);

                                                        string strSentON = string.Empty;
                                                        try
                                                        {
                                                            strSentON = item.DeliveryTime.ToString();
                                                        }
                                                        catch
                                                        {
                                                            strSentON = message.Date.ToString();
                                                        }

                                                        string strCC = string.Empty;
                                                        try
                                                        {
                                                            if (message.CC.Count > 0)
                                                                strCC = message.CC.ToString();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        string strAttachmentsNames = string.Empty;

                                                        foreach (MapiAttachment attach in textMessage.Attachments)
                                                        {
                                                            try
                                                            {
                                                                string attachName = string.Empty;
                                                                // LongFileName is preferred, then DisplayName, then
                                                                // FileName. An attachment with none of them is left
                                                                // out of the list.
                                                                if (attach.LongFileName != null)
                                                                    attachName = attach.LongFileName;
                                                                else if (attach.DisplayName != null)
                                                                    attachName = attach.DisplayName;
                                                                else if (attach.FileName != null)
                                                                    attachName = attach.FileName;

                                                                if (attachName.Length > 0)
                                                                {
                                                                    strAttachmentsNames += attachName;
                                                                    // The separator follows every name, including the
                                                                    // last.
                                                                    strAttachmentsNames += StringTable.GetString727();
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }

                                                        string strHeader = string.Empty;
                                                        string strHeaderA = string.Empty;
                                                        string strHeaderB = string.Empty;

                                                        try
                                                        {
                                                            strHeaderA = StringTable.GetString798();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The header opens with GetString799(), the
                                                        // GetString798() text and GetString800(). Each field
                                                        // below is added only when it has content.
                                                        strHeader = StringTable.GetString799() + strHeaderA + StringTable.GetString800();
                                                        try
                                                        {

                                                            // item.DeliveryTime holds the submit time copied in
                                                            // above.
                                                            if (item.DeliveryTime.ToString().Length > 0)
                                                                strHeader = strHeader + StringTable.GetString801() + item.DeliveryTime.ToString() + StringTable.GetString802();
                                                            else
                                                                if (message.Date.ToString().Length > 0)
                                                                strHeader = strHeader + StringTable.GetString801() + message.Date.ToString() + StringTable.GetString802();

                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            if (message.From.ToString().Length > 0)
                                                            {
                                                                string strValue_n = message.From.ToString();
                                                                // Two StringTable fragments are removed from the
                                                                // address text before it goes into the header.
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString803() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            if (message.To.ToString().Length > 0)
                                                            {
                                                                string strValue_n = message.To.ToString();
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString804() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }


                                                        try
                                                        {
                                                            if (message.CC.Count > 0)
                                                            {
                                                                string strValue_n = message.CC.ToString();
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString805() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            if (message.Bcc.Count > 0)
                                                            {
                                                                string strValue_n = message.Bcc.ToString();
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString806() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            if (message.Subject.ToString().Length > 0)
                                                            {
                                                                // Each field sits in its own try, so one failing
                                                                // property does not drop the rest of the header.
                                                                strHeader = strHeader + StringTable.GetString807() + message.Subject.ToString() + StringTable.GetString802();
                                                                strHeaderB = message.Subject.ToString();
                                                                strHeaderB.Trim();
                                                                strHeaderB = strHeaderB.Replace(':', '_');
                                                                strHeaderB = strHeaderB.Replace('*', '_');
                                                                strHeaderB = strHeaderB.Replace('?', '_');
                                                                strHeaderB = strHeaderB.Replace('>', '_');
                                                                strHeaderB = strHeaderB.Replace('<', '_');
                                                                strHeaderB = strHeaderB.Replace('|', '_');
                                                                strHeaderB = strHeaderB.Replace('"', '_');
                                                                strHeaderB = strHeaderB.Replace('\\', '_');
                                                                strHeaderB = strHeaderB.Replace('/', '_');
                                                                strHeaderB = strHeaderB.Replace('\t', '_');
                                                                strHeaderB = strHeaderB.Replace('\n', '_');
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The attachment row appears only when at least one
                                                        // name was collected.
                                                        if (strAttachmentsNames.Length > 0)
                                                            strHeader = strHeader + StringTable.GetString808() + strAttachmentsNames.ToString() + StringTable.GetString802();

                                                        // Header, original HTML and closing text are joined
                                                        // and written back over the same file as UTF-8.
                                                        strHeader += StringTable.GetString735();
                                                        // The saved HTML is decoded as UTF-8.
                                                        strHeader += Encoding.UTF8.GetString(contents);
                                                        strHeader += StringTable.GetString809();

                                                        File.WriteAllBytes(htmlAbsPath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                                        // Counted only after the rewrite succeeded. Any
                                                        // failure in this branch is swallowed without a log
                                                        // entry.
                                                        jIndex++;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }

                                            }
                                            else
                                                 if (iSavingType == 2)
                                            {
                                                string strFilenamePick_ext = string.Empty;
                                                string strTry = string.Empty;

                                                strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString783();

                                                if (File.Exists(strTry))
                                                {
                                                    strTry = string.Empty;

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString783();
                                                }
                                                try
                                                {
                                                    using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                }
                                                catch { }

                                                if (File.Exists(strTry))
                                                {
                                                    File.Delete(strTry);
                                                }
                                                else
                                                {
                                                    strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString783();
                                                }
                                                // For formatIndex 3 a further suffix is added after
                                                // the probe, so the saved name is not the one
                                                // probed.
                                                if (formatIndex == 3)
                                                {
                                                    strTry += StringTable.GetString810();
                                                }
                                                message.Save(strTry, SaveOptions.DefaultEml);
                                                jIndex++;
                                            }
                                            else
                                            if (iSavingType == 4)
                                            {
                                                // Type 4 writes into the shared mbox writer opened
                                                // above for this folder.
                                                mbox.WriteMessage(message);
                                                jIndex++;
                                            }
                                            else
                                            if (iSavingType == 5)
                                            {

                                                // Type 5 builds the same header HTML and renders it
                                                // to PDF, with the attachments embedded in the PDF.
                                                string strFilename = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString794();


                                                try
                                                {
                                                    message.BodyEncoding = System.Text.Encoding.UTF8;
                                                }
                                                catch { }
                                                try
                                                {
                                                    // The temporary HTML name is folderPath plus
                                                    // GetString796(), num and GetString797(). It is
                                                    // deleted once the PDF is done.
                                                    string htmlAbsPath = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString797();
                                                    message.Save(htmlAbsPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strFilename))
                                                        File.Delete(strFilename);

                                                    byte[] contents = File.ReadAllBytes(htmlAbsPath);

                                                    MapiMessage textMessage = MapiMessage.FromMailMessage(message, MapiConversionOptions.UnicodeFormat);

                                                    string strSentOn = string.Empty;
                                                    try
                                                    {
                                                        strSentOn = item.DeliveryTime.ToString();
                                                    }
                                                    catch
                                                    {
                                                        strSentOn = message.Date.ToString();
                                                    }

                                                    string strCC = string.Empty;
                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                            strCC = message.CC.ToString();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    string strAttachmentsNames = string.Empty;
                                                    foreach (MapiAttachment attach in textMessage.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string attachName = string.Empty;
                                                            if (attach.LongFileName != null)
                                                                attachName = attach.LongFileName;
                                                            else if (attach.DisplayName != null)
                                                                attachName = attach.DisplayName;
                                                            else if (attach.FileName != null)
                                                                attachName = attach.FileName;

                                                            if (attachName.Length > 0)
                                                            {
                                                                strAttachmentsNames += attachName;
                                                                strAttachmentsNames += StringTable.GetString727();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strHeader = string.Empty;
                                                    string strHeaderA = string.Empty;
                                                    string strHeaderB = string.Empty;

                                                    try
                                                    {
                                                        strHeaderA = StringTable.GetString798();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    strHeader = StringTable.GetString799() + strHeaderA + StringTable.GetString800();
                                                    try
                                                    {
                                                        if (!attachmentsCheckBox.Checked)
                                                        {
                                                            if (item.DeliveryTime.ToString().Length > 0)
                                                                strHeader = strHeader + StringTable.GetString801() + item.DeliveryTime.ToString() + StringTable.GetString802();
                                                            else
                                                                if (message.Date.ToString().Length > 0)
                                                                strHeader = strHeader + StringTable.GetString801() + message.Date.ToString() + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (!journalCheckBox.Checked)
                                                        {
                                                            if (message.From.ToString().Length > 0)
                                                            {
                                                                string strValue_n = message.From.ToString();
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString803() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (!tasksCheckBox.Checked)
                                                        {
                                                            if (message.To.ToString().Length > 0)
                                                            {
                                                                string strValue_n = message.To.ToString();
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString804() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }


                                                    try
                                                    {
                                                        if (!notesCheckBox.Checked)
                                                        {
                                                            if (message.CC.Count > 0)
                                                            {
                                                                string strValue_n = message.CC.ToString();
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString805() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (!calendarCheckBox.Checked)
                                                        {
                                                            if (message.Bcc.Count > 0)
                                                            {
                                                                string strValue_n = message.Bcc.ToString();
                                                                strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                                strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                                strHeader = strHeader + StringTable.GetString806() + strValue_n + StringTable.GetString802();
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (!contactsCheckBox.Checked)
                                                        {
                                                            if (message.Subject.ToString().Length > 0)
                                                            {
                                                                strHeader = strHeader + StringTable.GetString807() + message.Subject.ToString() + StringTable.GetString802();
                                                                strHeaderB = message.Subject.ToString();
                                                                strHeaderB.Trim();
                                                                strHeaderB = strHeaderB.Replace(':', '_');
                                                                strHeaderB = strHeaderB.Replace('*', '_');
                                                                strHeaderB = strHeaderB.Replace('?', '_');
                                                                strHeaderB = strHeaderB.Replace('>', '_');
                                                                strHeaderB = strHeaderB.Replace('<', '_');
                                                                strHeaderB = strHeaderB.Replace('|', '_');
                                                                strHeaderB = strHeaderB.Replace('"', '_');
                                                                strHeaderB = strHeaderB.Replace('\\', '_');
                                                                strHeaderB = strHeaderB.Replace('/', '_');
                                                                strHeaderB = strHeaderB.Replace('\t', '_');
                                                                strHeaderB = strHeaderB.Replace('\n', '_');
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsNames.Length > 0)
                                                        strHeader = strHeader + StringTable.GetString808() + strAttachmentsNames.ToString() + StringTable.GetString802();

                                                    strHeader += StringTable.GetString735();
                                                    strHeader += Encoding.UTF8.GetString(contents);
                                                    strHeader += StringTable.GetString809();

                                                    File.WriteAllBytes(htmlAbsPath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                                    string strFilenamePick_ext = string.Empty;
                                                    string strTry = string.Empty;

                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString811();


                                                    if (File.Exists(strTry))
                                                    {
                                                        strTry = string.Empty;

                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString811();
                                                    }
                                                    try
                                                    {
                                                        using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strTry))
                                                    {
                                                        File.Delete(strTry);
                                                    }
                                                    else
                                                    {
                                                        strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString811();
                                                    }

                                                    string strPDF = strTry;

                                                    // With attachments, the PDF is first rendered under
                                                    // a fixed name and then stamped into a second fixed
                                                    // file that carries the embedded attachments.
                                                    if (textMessage.Attachments.Count > 0)
                                                        strPDF = folderPath + StringTable.CachedString15() + StringTable.GetString812() + StringTable.GetString811();

                                                    HtmlToPdfConverter htmlToPdf = new HtmlToPdfConverter();
                                                    // archiveCheckBox picks the order. When checked,
                                                    // HtmlToPdfConverter runs first with Aspose.Pdf on
                                                    // error; when clear, the reverse.
                                                    if (archiveCheckBox.Checked)
                                                    {
                                                        try
                                                        {
                                                            htmlToPdf.GeneratePdfFromFile(htmlAbsPath, null, strPDF);
                                                        }
                                                        catch
                                                        {
                                                            using (FileStream stream = new FileStream(htmlAbsPath, FileMode.Open))
                                                            {
                                                                Aspose.Pdf.HtmlLoadOptions options = new Aspose.Pdf.HtmlLoadOptions
                                                                    (htmlAbsPath);
                                                                // Pages are laid out in portrait.
                                                                options.PageInfo.IsLandscape = false;
                                                                Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(stream, options);
                                                                pdfDoc.Save(strPDF);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        try
                                                        {
                                                            using (FileStream stream = new FileStream(htmlAbsPath, FileMode.Open))
                                                            {
                                                                Aspose.Pdf.HtmlLoadOptions options = new Aspose.Pdf.HtmlLoadOptions
                                                                    (htmlAbsPath);
                                                                options.PageInfo.IsLandscape = false;
                                                                Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(stream, options);
                                                                pdfDoc.Save(strPDF);
                                                            }
                                                        }
                                                        catch
                                                        {
                                                            htmlToPdf.GeneratePdfFromFile(htmlAbsPath, null, strPDF);
                                                        }
                                                    }

                                                    // If neither converter wrote the PDF, the HTML is
                                                    // copied to tempDirectory under fixed names and
                                                    // converted there once more.
                                                    if (!File.Exists(strPDF))
                                                    {
                                                        string strTempA = tempDirectory;
                                                        string strTempB = tempDirectory;
                                                        strTempB = strTempB + StringTable.GetString812() + StringTable.GetString811();
                                                        strTempA = strTempA + StringTable.GetString812() + StringTable.GetString797();

                                                        if (File.Exists(htmlAbsPath))
                                                        {
                                                            File.Copy(htmlAbsPath, strTempA, true);
                                                        }
                                                        htmlToPdf.GeneratePdfFromFile(strTempA, null, strTempB);
                                                        if (File.Exists(strTempB))
                                                        {
                                                            File.Copy(strTempB, strPDF, true);
                                                        }
                                                        // The temporary copies are always deleted. The
                                                        // result reaches strPDF only if that conversion
                                                        // wrote strTempB.
                                                        File.Delete(strTempA);
                                                        File.Delete(strTempB);
                                                    }

                                                    string strPDF1 = folderPath + StringTable.CachedString15() + StringTable.GetString813() + StringTable.GetString811();

                                                    // The stamper reads strPDF and writes a new copy to
                                                    // strPDF1; strPDF itself is not changed.
                                                    PdfReader reader = new PdfReader(strPDF);
                                                    FileStream fileStream = new FileStream(strPDF1, FileMode.Create);
                                                    PdfStamper stamper1 = new PdfStamper(reader, fileStream);
                                                    PdfWriter writer = stamper1.Writer;

                                                    foreach (MapiAttachment attachment in textMessage.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string attachName = string.Empty;
                                                            if (attachment.LongFileName != null)
                                                                attachName = attachment.LongFileName;
                                                            else if (attachment.DisplayName != null)
                                                                attachName = attachment.DisplayName;
                                                            else if (attachment.FileName != null)
                                                                attachName = attachment.FileName;
                                                            try
                                                            {
                                                                if (attachName != null)
                                                                {
                                                                    // GetFileName drops any directory part of the
                                                                    // attachment name before it is joined to folderPath.
                                                                    attachName = Path.GetFileName(attachName);
                                                                    attachment.Save(folderPath + StringTable.CachedString15() + attachName);

                                                                    string attachPath = folderPath + StringTable.CachedString15() + attachName;

                                                                    // The attachment is embedded from the file on disk,
                                                                    // and the temporary copy is deleted afterwards.
                                                                    PdfFileSpecification pdfSpecification = PdfFileSpecification.FileEmbedded(writer, attachPath, attachPath, null);
                                                                    writer.AddFileAttachment(attachPath, pdfSpecification);

                                                                    if (File.Exists(attachPath))
                                                                        File.Delete(attachPath);
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    // With showCompletionNotice set, GetString816() is
                                                    // drawn on every page: centred, rotated 45 degrees,
                                                    // 25 points, blue at 40 % opacity.
                                                    if (showCompletionNotice)
                                                    {
                                                        for (int index = 1; index <= reader.NumberOfPages; index++)
                                                        {
                                                            iTextSharp.text.Rectangle pagesize = reader.GetPageSizeWithRotation(index);
                                                            // GetUnderContent draws beneath the existing page
                                                            // content.
                                                            PdfContentByte overContent = stamper1.GetUnderContent(index);
                                                            overContent.SetFontAndSize(BaseFont.CreateFont(StringTable.GetString814(), StringTable.GetString815(), false), 25f);
                                                            PdfGState state = new PdfGState();
                                                            state.FillOpacity = 0.4f;
                                                            overContent.SetGState(state);
                                                            overContent.SetColorFill(iTextSharp.text.BaseColor.BLUE);
                                                            overContent.BeginText();
                                                            // Alignment 1 is centre in iText.
                                                            overContent.ShowTextAligned(1, StringTable.GetString816(), pagesize.Width / 2f, pagesize.Height / 2f, 45f);
                                                            overContent.EndText();
                                                        }
                                                    }
                                                    // Closing the stamper writes strPDF1 and closes its
                                                    // stream; the reader is closed after it.
                                                    stamper1.Close();
                                                    reader.Close();
                                                    // With attachments, the stamped copy replaces the
                                                    // plain PDF under strTry. Without them, the PDF was
                                                    // rendered straight to strTry and the stamped copy
                                                    // is discarded.
                                                    if (File.Exists(strPDF1) && textMessage.Attachments.Count > 0)
                                                    {
                                                        if (File.Exists(strPDF))
                                                            File.Delete(strPDF);
                                                        File.Copy(strPDF1, strTry);
                                                        File.Delete(strPDF1);
                                                    }
                                                    else
                                                    {
                                                        if (File.Exists(strPDF1))
                                                            File.Delete(strPDF1);
                                                    }
                                                    // The temporary HTML is removed only on success; a
                                                    // failure leaves it in the output folder.
                                                    if (File.Exists(htmlAbsPath))
                                                        File.Delete(htmlAbsPath);
                                                    jIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else
                                            if (iSavingType == 6)
                                            {
                                                // Type 6 builds the same header HTML; the PDF itself
                                                // comes from MailPrinter working on the message.
                                                string strFilename = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString794();

                                                try
                                                {
                                                    message.BodyEncoding = System.Text.Encoding.UTF8;
                                                }
                                                catch { }
                                                try
                                                {
                                                    string htmlAbsPath = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString797();
                                                    message.Save(htmlAbsPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strFilename))
                                                        File.Delete(strFilename);

                                                    byte[] contents = File.ReadAllBytes(htmlAbsPath);

                                                    MapiMessage textMessage = MapiMessage.FromMailMessage(message, MapiConversionOptions.UnicodeFormat);

                                                    string strSentOn = string.Empty;
                                                    try
                                                    {
                                                        strSentOn = item.DeliveryTime.ToString();
                                                    }
                                                    catch
                                                    {
                                                        strSentOn = message.Date.ToString();
                                                    }

                                                    string strCC = string.Empty;
                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                            strCC = message.CC.ToString();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    string strAttachmentsNames = string.Empty;
                                                    foreach (MapiAttachment attach in textMessage.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string attachName = string.Empty;
                                                            if (attach.LongFileName != null)
                                                                attachName = attach.LongFileName;
                                                            else if (attach.DisplayName != null)
                                                                attachName = attach.DisplayName;
                                                            else if (attach.FileName != null)
                                                                attachName = attach.FileName;

                                                            if (attachName.Length > 0)
                                                            {
                                                                strAttachmentsNames += attachName;
                                                                strAttachmentsNames += StringTable.GetString727();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strHeader = string.Empty;
                                                    string strHeaderA = string.Empty;
                                                    string strHeaderB = string.Empty;

                                                    try
                                                    {
                                                        strHeaderA = StringTable.GetString798();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    strHeader = StringTable.GetString799() + strHeaderA + StringTable.GetString800();
                                                    try
                                                    {
                                                        if (item.DeliveryTime.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + item.DeliveryTime.ToString() + StringTable.GetString802();
                                                        else
                                                            if (message.Date.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + message.Date.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.From.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.From.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString803() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.To.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.To.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString804() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }


                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                        {
                                                            string strValue_n = message.CC.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString805() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Bcc.Count > 0)
                                                        {
                                                            string strValue_n = message.Bcc.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString806() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Subject.ToString().Length > 0)
                                                        {
                                                            strHeader = strHeader + StringTable.GetString807() + message.Subject.ToString() + StringTable.GetString802();
                                                            strHeaderB = message.Subject.ToString();
                                                            strHeaderB.Trim();
                                                            strHeaderB = strHeaderB.Replace(':', '_');
                                                            strHeaderB = strHeaderB.Replace('*', '_');
                                                            strHeaderB = strHeaderB.Replace('?', '_');
                                                            strHeaderB = strHeaderB.Replace('>', '_');
                                                            strHeaderB = strHeaderB.Replace('<', '_');
                                                            strHeaderB = strHeaderB.Replace('|', '_');
                                                            strHeaderB = strHeaderB.Replace('"', '_');
                                                            strHeaderB = strHeaderB.Replace('\\', '_');
                                                            strHeaderB = strHeaderB.Replace('/', '_');
                                                            strHeaderB = strHeaderB.Replace('\t', '_');
                                                            strHeaderB = strHeaderB.Replace('\n', '_');
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsNames.Length > 0)
                                                        strHeader = strHeader + StringTable.GetString808() + strAttachmentsNames.ToString() + StringTable.GetString802();

                                                    strHeader += StringTable.GetString735();
                                                    strHeader += Encoding.UTF8.GetString(contents);
                                                    strHeader += StringTable.GetString809();

                                                    File.WriteAllBytes(htmlAbsPath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                                    string strFilenamePick_ext = string.Empty;
                                                    string strTry = string.Empty;

                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString817();


                                                    if (File.Exists(strTry))
                                                    {
                                                        strTry = string.Empty;

                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString817();
                                                    }
                                                    try
                                                    {
                                                        using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strTry))
                                                    {
                                                        File.Delete(strTry);
                                                    }
                                                    else
                                                    {
                                                        strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString811();
                                                    }

                                                    MailPrinter print = new MailPrinter();
                                                    print.FormattingFlags = MessageFormattingFlags.None;
                                                    // MailPrinter renders the message to PDF with no
                                                    // formatting flags.
                                                    print.Print(message, strTry, PrintFormat.Pdf);

                                                    if (File.Exists(htmlAbsPath))
                                                        File.Delete(htmlAbsPath);
                                                    jIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else
                                            if (iSavingType == 7)
                                            {
                                                // Type 7 renders the header HTML to RTF with
                                                // Aspose.Words.
                                                string strFilename = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString794();

                                                try
                                                {
                                                    message.BodyEncoding = System.Text.Encoding.UTF8;
                                                }
                                                catch { }
                                                try
                                                {
                                                    string htmlAbsPath = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString797();
                                                    message.Save(htmlAbsPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strFilename))
                                                        File.Delete(strFilename);

                                                    byte[] contents = File.ReadAllBytes(htmlAbsPath);

                                                    MapiMessage textMessage = MapiMessage.FromMailMessage(message, MapiConversionOptions.UnicodeFormat);

                                                    string strSentOn = string.Empty;
                                                    try
                                                    {
                                                        strSentOn = item.DeliveryTime.ToString();
                                                    }
                                                    catch
                                                    {
                                                        strSentOn = message.Date.ToString();
                                                    }

                                                    string strCC = string.Empty;
                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                            strCC = message.CC.ToString();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    string strAttachmentsNames = string.Empty;

                                                    foreach (MapiAttachment attach in textMessage.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string attachName = string.Empty;
                                                            if (attach.LongFileName != null)
                                                                attachName = attach.LongFileName;
                                                            else if (attach.DisplayName != null)
                                                                attachName = attach.DisplayName;
                                                            else if (attach.FileName != null)
                                                                attachName = attach.FileName;

                                                            if (attachName.Length > 0)
                                                            {
                                                                strAttachmentsNames += attachName;
                                                                strAttachmentsNames += StringTable.GetString727();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strHeader = string.Empty;
                                                    string strHeaderA = string.Empty;
                                                    string strHeaderB = string.Empty;

                                                    try
                                                    {
                                                        strHeaderA = StringTable.GetString798();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    strHeader = StringTable.GetString799() + strHeaderA + StringTable.GetString800();
                                                    try
                                                    {
                                                        if (item.DeliveryTime.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + item.DeliveryTime.ToString() + StringTable.GetString802();
                                                        else
                                                            if (message.Date.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + message.Date.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.From.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.From.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString803() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.To.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.To.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString804() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }


                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                        {
                                                            string strValue_n = message.CC.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString805() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Bcc.Count > 0)
                                                        {
                                                            string strValue_n = message.Bcc.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString806() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Subject.ToString().Length > 0)
                                                        {
                                                            strHeader = strHeader + StringTable.GetString807() + message.Subject.ToString() + StringTable.GetString802();
                                                            strHeaderB = message.Subject.ToString();
                                                            strHeaderB.Trim();
                                                            strHeaderB = strHeaderB.Replace(':', '_');
                                                            strHeaderB = strHeaderB.Replace('*', '_');
                                                            strHeaderB = strHeaderB.Replace('?', '_');
                                                            strHeaderB = strHeaderB.Replace('>', '_');
                                                            strHeaderB = strHeaderB.Replace('<', '_');
                                                            strHeaderB = strHeaderB.Replace('|', '_');
                                                            strHeaderB = strHeaderB.Replace('"', '_');
                                                            strHeaderB = strHeaderB.Replace('\\', '_');
                                                            strHeaderB = strHeaderB.Replace('/', '_');
                                                            strHeaderB = strHeaderB.Replace('\t', '_');
                                                            strHeaderB = strHeaderB.Replace('\n', '_');
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsNames.Length > 0)
                                                        strHeader = strHeader + StringTable.GetString808() + strAttachmentsNames.ToString() + StringTable.GetString802();

                                                    strHeader += StringTable.GetString735();
                                                    strHeader += Encoding.UTF8.GetString(contents);
                                                    strHeader += StringTable.GetString809();

                                                    File.WriteAllBytes(htmlAbsPath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                                    string strFilenamePick_ext = string.Empty;
                                                    string strTry = string.Empty;

                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString818();


                                                    if (File.Exists(strTry))
                                                    {
                                                        strTry = string.Empty;

                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString818();
                                                    }
                                                    try
                                                    {
                                                        using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strTry))
                                                    {
                                                        File.Delete(strTry);
                                                    }
                                                    else
                                                    {
                                                        strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString818();
                                                    }

                                                    // Aspose.Words loads the rewritten HTML, header
                                                    // included, and saves it as RTF.
                                                    var document1 = new Aspose.Words.Document(htmlAbsPath);
                                                    document1.Save(strTry, Aspose.Words.SaveFormat.Rtf);

                                                    if (File.Exists(htmlAbsPath))
                                                        File.Delete(htmlAbsPath);
                                                    jIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else
                                            if (iSavingType == 8)
                                            {
                                                // Type 8 saves the attachments to disk beside the
                                                // output and renders the header HTML to DOC.
                                                string strFilename = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString794();

                                                try
                                                {
                                                    message.BodyEncoding = System.Text.Encoding.UTF8;
                                                }
                                                catch { }
                                                try
                                                {
                                                    string htmlAbsPath = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString797();
                                                    message.Save(htmlAbsPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strFilename))
                                                        File.Delete(strFilename);

                                                    byte[] contents = File.ReadAllBytes(htmlAbsPath);

                                                    MapiMessage textMessage = MapiMessage.FromMailMessage(message, MapiConversionOptions.UnicodeFormat);

                                                    string strSentOn = string.Empty;
                                                    try
                                                    {
                                                        strSentOn = item.DeliveryTime.ToString();
                                                    }
                                                    catch
                                                    {
                                                        strSentOn = message.Date.ToString();
                                                    }

                                                    string strCC = string.Empty;
                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                            strCC = message.CC.ToString();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    string strAttachmentsNames = string.Empty;

                                                    foreach (MapiAttachment attach in textMessage.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string attachName = string.Empty;
                                                            if (attach.LongFileName != null)
                                                                attachName = attach.LongFileName;
                                                            else if (attach.DisplayName != null)
                                                                attachName = attach.DisplayName;
                                                            else if (attach.FileName != null)
                                                                attachName = attach.FileName;
                                                            // Any directory part is dropped from the attachment
                                                            // name.
                                                            attachName = Path.GetFileName(attachName);

                                                            // Attachments go to folderPath plus GetString819().
                                                            // This folder is created on first use and shared by
                                                            // all messages of the folder.
                                                            string strAttachDirectory = folderPath + StringTable.GetString819();
                                                            if (!Directory.Exists(strAttachDirectory))
                                                                Directory.CreateDirectory(strAttachDirectory);

                                                            string strAttachmentFIleName = strAttachDirectory + StringTable.CachedString15() + attachName;

                                                            // A name clash is resolved once by prefixing num and
                                                            // CachedString92().
                                                            if (File.Exists(strAttachmentFIleName))
                                                            {
                                                                var newAttachName = num.ToString() + StringTable.CachedString92() + attachName;
                                                                attachName = newAttachName;
                                                                strAttachmentFIleName = strAttachDirectory + StringTable.CachedString15() + attachName;
                                                            }

                                                            attach.Save(strAttachmentFIleName);

                                                            if (attachName.Length > 0)
                                                            {
                                                                strAttachmentsNames += attachName;
                                                                strAttachmentsNames += StringTable.GetString727();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strHeader = string.Empty;
                                                    string strHeaderA = string.Empty;
                                                    string strHeaderB = string.Empty;

                                                    try
                                                    {
                                                        strHeaderA = StringTable.GetString798();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // This branch opens the header with GetString820()
                                                    // instead of GetString799().
                                                    strHeader = StringTable.GetString820() + strHeaderA + StringTable.GetString800();
                                                    try
                                                    {
                                                        if (item.DeliveryTime.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + item.DeliveryTime.ToString() + StringTable.GetString802();
                                                        else
                                                            if (message.Date.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + message.Date.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.From.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.From.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString803() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.To.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.To.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString804() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }


                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                        {
                                                            string strValue_n = message.CC.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString805() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Bcc.Count > 0)
                                                        {
                                                            string strValue_n = message.Bcc.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString806() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Subject.ToString().Length > 0)
                                                        {
                                                            strHeader = strHeader + StringTable.GetString807() + message.Subject.ToString() + StringTable.GetString802();
                                                            strHeaderB = message.Subject.ToString();
                                                            strHeaderB.Trim();
                                                            strHeaderB = strHeaderB.Replace(':', '_');
                                                            strHeaderB = strHeaderB.Replace('*', '_');
                                                            strHeaderB = strHeaderB.Replace('?', '_');
                                                            strHeaderB = strHeaderB.Replace('>', '_');
                                                            strHeaderB = strHeaderB.Replace('<', '_');
                                                            strHeaderB = strHeaderB.Replace('|', '_');
                                                            strHeaderB = strHeaderB.Replace('"', '_');
                                                            strHeaderB = strHeaderB.Replace('\\', '_');
                                                            strHeaderB = strHeaderB.Replace('/', '_');
                                                            strHeaderB = strHeaderB.Replace('\t', '_');
                                                            strHeaderB = strHeaderB.Replace('\n', '_');
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsNames.Length > 0)
                                                        strHeader = strHeader + StringTable.GetString808() + strAttachmentsNames.ToString() + StringTable.GetString802();

                                                    strHeader += StringTable.GetString735();
                                                    strHeader += Encoding.UTF8.GetString(contents);
                                                    strHeader += StringTable.GetString809();

                                                    File.WriteAllBytes(htmlAbsPath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                                    string strFilenamePick_ext = string.Empty;
                                                    string strTry = string.Empty;

                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString821();


                                                    if (File.Exists(strTry))
                                                    {
                                                        strTry = string.Empty;

                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString821();
                                                    }
                                                    try
                                                    {
                                                        using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strTry))
                                                    {
                                                        File.Delete(strTry);
                                                    }
                                                    else
                                                    {
                                                        strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString818();
                                                    }
                                                    Aspose.Words.Document document1 = null;
                                                    document1 = new Aspose.Words.Document(htmlAbsPath);
                                                    document1.Save(strTry, Aspose.Words.SaveFormat.Doc);

                                                    if (File.Exists(htmlAbsPath))
                                                        File.Delete(htmlAbsPath);
                                                    jIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else
                                            if (iSavingType == 9)
                                            {
                                                // Type 9 saves EML and sets the file's last write
                                                // time to the message date.
                                                string strFilenamePick_ext = string.Empty;
                                                string strTry = string.Empty;

                                                strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString783();

                                                if (File.Exists(strTry))
                                                {
                                                    strTry = string.Empty;

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString783();
                                                }
                                                try
                                                {
                                                    using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                }
                                                catch { }

                                                if (File.Exists(strTry))
                                                {
                                                    File.Delete(strTry);
                                                }
                                                else
                                                {
                                                    strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString783();
                                                }
                                                message.Save(strTry, SaveOptions.DefaultEml);

                                                DateTime dtMail = message.Date;
                                                // message.Date is used as it stands, with no time
                                                // zone conversion.
                                                File.SetLastWriteTime(strTry, dtMail);

                                                jIndex++;
                                            }
                                            else
                                            if (iSavingType == 10)
                                            {
                                                
                                                // Type 10 goes through a temporary MSG, which is
                                                // reloaded and saved as HTML, and creates a Notes
                                                // document from it.
                                                string strFolderName = tempDirectory;
                                                string enlacesDIRECT = strFolderName + StringTable.GetString796() + num.ToString() + StringTable.GetString794();
                                                message.Save(enlacesDIRECT, SaveOptions.DefaultMsgUnicode);
                                                try
                                                {
                                                    MailMessage message_Output = MailMessage.Load(enlacesDIRECT);
                                                    string strFolderName1 = strFolderName + StringTable.GetString822() + num.ToString() + StringTable.GetString797();
                                                    message_Output.Save(strFolderName1, SaveOptions.DefaultHtml);
                                                    // Everything below runs only when the HTML file was
                                                    // written.
                                                    if (File.Exists(strFolderName1))
                                                    {
                                                        try
                                                        {
                                                            string szNameA = null;
                                                            Domino.NotesEmbeddedObject rtnotesembeddedobject_A;
                                                        
                                                            // Linked resources are saved under their ContentType
                                                            // name so that they can be attached to the document.
                                                            LinkedResourceCollection Attachments1 = message.LinkedResources;
                                                            ArrayList zAttachments = new ArrayList();
                                                            string output = tempDirectory + StringTable.GetString823();

                                                            if (!System.IO.Directory.Exists(output))
                                                            {
                                                                System.IO.Directory.CreateDirectory(output);
                                                            }

                                                            foreach (LinkedResource att in Attachments1)
                                                            {
                                                                try
                                                                {
                                                                    att.Save(output + Path.GetFileName(att.ContentType.Name));
                                                                    zAttachments.Add(output + Path.GetFileName(att.ContentType.Name));
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }

                                                            Domino.NotesDocument doc = notesDatabase.CreateDocument();
                                                            Domino.NotesStream story;

                                                            // The body is written into a Notes stream and then
                                                            // set as MIME content.
                                                            story = notesSession.CreateStream();

                                                            // When the MAPI item has no HTML body, the HTML file
                                                            // saved above is used instead.
                                                            if (item.BodyHtml.Length == 0)
                                                            {
                                                                byte[] contents = File.ReadAllBytes(strFolderName1);
                                                                string strBody = Encoding.UTF8.GetString(contents);
                                                                story.WriteText(strBody, Domino.EOL_TYPE.EOL_NONE);
                                                            }
                                                            else
                                                                story.WriteText(item.BodyHtml, Domino.EOL_TYPE.EOL_NONE);

                                                            Domino.NotesMIMEEntity mime = doc.CreateMIMEEntity(StringTable.CachedString308());

                                                            // ENC_IDENTITY_8BIT stores the text without a
                                                            // transfer encoding.
                                                            mime.SetContentFromText(story, StringTable.GetString824(), Domino.MIME_ENCODING.ENC_IDENTITY_8BIT);

                                                            doc.ReplaceItemValue(StringTable.GetString825(), StringTable.GetString826());

                                                            // Each item is set in its own try, so one missing
                                                            // property does not stop the rest.
                                                            try
                                                            { doc.ReplaceItemValue(StringTable.CachedString361(), item.Subject); }
                                                            catch { }

                                                            try
                                                            { doc.ReplaceItemValue(StringTable.GetString827(), item.DisplayTo); }
                                                            catch { }
                                                            try
                                                            { doc.ReplaceItemValue(StringTable.GetString828(), item.DisplayCc); }
                                                            catch { }
                                                            try
                                                            { doc.ReplaceItemValue(StringTable.GetString829(), item.DisplayBcc); }
                                                            catch { }
                                                            try
                                                            { doc.ReplaceItemValue(StringTable.CachedString316(), message_Output.From.ToString()); }
                                                            catch { }
                                                            try
                                                            { doc.ReplaceItemValue(StringTable.GetString830(), message.Date); }
                                                            catch { }

                                                            Domino.NotesRichTextItem rt;
                                                            // All embedded files go into one rich text item
                                                            // named GetString831().
                                                            rt = doc.CreateRichTextItem(StringTable.GetString831());

                                                            foreach (string szKL in zAttachments)
                                                            {
                                                                try
                                                                {
                                                                    rtnotesembeddedobject_A = rt.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, StringTable.CachedString1(), szKL, StringTable.GetString831());
                                                                    File.Delete(szNameA);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            // The list is cleared so that the cleanup below
                                                            // deletes only the attachment copies.
                                                            zAttachments.Clear();

                                                            // Regular attachments are saved to the output folder
                                                            // and embedded in the same rich text item.
                                                            foreach (Aspose.Email.Attachment att in message.Attachments)
                                                            { 
                                                                try
                                                                {
                                                                    string strNameAttachTarget = output + Path.GetFileName(att.Name);
                                                                    att.Save(strNameAttachTarget);
                                                                    zAttachments.Add(strNameAttachTarget);

                                                                    rtnotesembeddedobject_A = rt.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, StringTable.CachedString1(), strNameAttachTarget, StringTable.GetString831());
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }

                                                            // The document is saved before it is put in the
                                                            // folder.
                                                            doc.Save(true, true, false);
                                                            // The second argument creates the folder when it
                                                            // does not exist.
                                                            doc.PutInFolder(strCurrentFolder, true);

                                                            foreach (string szKL in zAttachments)
                                                            {
                                                                try
                                                                {
                                                                    File.Delete(szKL);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }

                                                            try
                                                            {
                                                                string szOutput = tempDirectory + StringTable.GetString832();
                                                                Directory.Delete(szOutput,true);

                                                            }
                                                            catch
                                                            { }
                                                            
                                                        }
                                                        catch
                                                        { }

                                                        File.Delete(strFolderName1);
                                                        // The temporary MSG and HTML files are deleted
                                                        // before the message is counted.
                                                        File.Delete(enlacesDIRECT);
                                                        jIndex++;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 11)
                                            {
                                                // Type 11 with impersonation uploads through
                                                // Microsoft Graph; otherwise it uploads through
                                                // Client.AppendMessage.
                                                if (impersonateUserCheckBox.Checked)
                                                {
                                                    bool blnPickedMethod = false;
                                                    bool blnSaveToSentItems = true;

                                                    try
                                                    {
                                                        // Folder paths containing GetString833() get a
                                                        // draft; all others get a regular message.
                                                        if (folderPath.IndexOf(StringTable.GetString833(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                        {
                                                            // .Result blocks this thread until the Graph call
                                                            // finishes. A null result counts as failure.
                                                            var result2 = CreateGraphMessageDraft(Constants.graphClientTarget, message, createdFolderPath, blnSaveToSentItems, subfolderName, mailboxFolderId, folderNameTemplate).Result;
                                                            if (result2 != null)
                                                            {
                                                                blnPickedMethod = true;
                                                                jIndex++;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var result3 = CreateGraphMessage(Constants.graphClientTarget, message, createdFolderPath, blnSaveToSentItems, subfolderName, mailboxFolderId, folderNameTemplate).Result;
                                                            if (result3 != null)
                                                            {
                                                                blnPickedMethod = true;
                                                                jIndex++;
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }

                                                    if (!blnPickedMethod)
                                                    {
                                                        try
                                                        {
                                                            // The retry without attachments runs only when there
                                                            // are attachments to drop. They are recorded first
                                                            // through RecordDroppedAttachments.
                                                            if (message.Attachments != null && message.Attachments.Count > 0)
                                                            {
                                                                RecordDroppedAttachments(item, message.Subject, folderPath);
                                                                message.Attachments.Clear();
                                                                item.Attachments.Clear();
                                                                if (folderPath.IndexOf(StringTable.GetString833(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                                {
                                                                    var result2 = CreateGraphMessageDraft(Constants.graphClientTarget, message, createdFolderPath, blnSaveToSentItems, subfolderName, mailboxFolderId, folderNameTemplate).Result;
                                                                    if (result2 != null)
                                                                    {
                                                                        blnPickedMethod = true;
                                                                        jIndex++;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    var result3 = CreateGraphMessage(Constants.graphClientTarget, message, createdFolderPath, blnSaveToSentItems, subfolderName, mailboxFolderId, folderNameTemplate).Result;
                                                                    if (result3 != null)
                                                                    {
                                                                        blnPickedMethod = true;
                                                                        jIndex++;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {

                                                        }

                                                        if (!blnPickedMethod)
                                                        {
                                                            // Both attempts failed, so the message is logged for
                                                            // manual handling.
                                                            CreateManualLog(folderPath, strTreePath);

                                                            // The extra log line is written only when both
                                                            // customFolderCheckBox and ControlMailDestination
                                                            // are checked.
                                                            if (customFolderCheckBox.Checked && ControlMailDestination.Checked)
                                                            {
                                                                string strFilenameFail = StringTable.GetString834() + strTreePath;
                                                                AppendLineToLog(strFilenameFail);
                                                            }
                                                        }
                                                    }

                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        // Attachments are dropped when the source file is at
                                                        // least 25 MiB (26214400 bytes) in the first pass,
                                                        // 20 MiB (20971520) in the second, and 15 MiB
                                                        // (15728640) after that.
                                                        if (j == 1)
                                                        {
                                                            FileInfo fileInfo = new FileInfo(strTreePath);

                                                            var fileSize = fileInfo.Length;
                                                            // The size is that of the source file on disk, not
                                                            // of the converted message.
                                                            if ( fileSize >= 26214400)
                                                            {
                                                                RecordDroppedAttachments(item, message.Subject, folderPath);
                                                                message.Attachments.Clear();
                                                                item.Attachments.Clear();
                                                            }

                                                        }
                                                        else
                                                        {
                                                            if ( j == 2 )
                                                            {
                                                                FileInfo fileInfo = new FileInfo(strTreePath);

                                                                var fileSize = fileInfo.Length;
                                                                if (fileSize >= 20971520)
                                                                {
                                                                    RecordDroppedAttachments(item, message.Subject, folderPath);
                                                                    message.Attachments.Clear();
                                                                    item.Attachments.Clear();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                FileInfo fileInfo = new FileInfo(strTreePath);

                                                                var fileSize = fileInfo.Length;
                                                                if (fileSize >= 15728640)
                                                                {
                                                                    RecordDroppedAttachments(item, message.Subject, folderPath);
                                                                    message.Attachments.Clear();
                                                                    item.Attachments.Clear();
                                                                }
                                                            }

                                                        }
                                                    }
                                                    catch ( Exception exScc)
                                                    {
                                                    }

                                                    MailMessage temp;
                                                    try
                                                    {
                                                        // Items whose message class starts with
                                                        // GetString835() or GetString836() are converted
                                                        // again with TNEF before the upload.
                                                        if ((item.MessageClass != null && item.MessageClass.IndexOf(StringTable.GetString835(), 0) == 0) ||
                                                            (item.MessageClass != null && item.MessageClass.IndexOf(StringTable.GetString836(), 0) == 0))
                                                        {
                                                            temp = item.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                                                            try
                                                            {
                                                                temp.BodyEncoding = System.Text.Encoding.UTF8;
                                                                temp.SubjectEncoding = System.Text.Encoding.UTF8;
                                                            }
                                                            catch { }
                                                            // The value returned by the upload is used to mark
                                                            // the message read. Failure to mark it is ignored.
                                                            string strList = Client.AppendMessage(new_parentOffice365Folder.Uri, temp);
                                                            try
                                                            {
                                                                Client.SetReadFlag(strList, true);
                                                            }
                                                            catch
                                                            { }
                                                            jIndex++;
                                                            // On a retry pass, a success removes the file from
                                                            // the retry list, using the position found at the
                                                            // top of the loop.
                                                            if (blnAlreadyTriedFailed)
                                                            {
                                                                lstRegularFail.RemoveAt(nRegularFailureIndex);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            string strList = Client.AppendMessage(new_parentOffice365Folder.Uri, message);
                                                            try
                                                            {
                                                                Client.SetReadFlag(strList, true);
                                                            }
                                                            catch
                                                            { }
                                                            jIndex++;
                                                            if (blnAlreadyTriedFailed)
                                                            {
                                                                lstRegularFail.RemoveAt(nRegularFailureIndex);
                                                            }
                                                        }
                                                    }
                                                    catch (Exception exA)
                                                    {
                                                        bool blnFalseSave = false;
                                                        // If the error text contains GetString566(), or
                                                        // GetString567() when formatIndex is 31,
                                                        // ManageOffice365Access is called with
                                                        // new_parentOffice365Folder by ref. Any other error
                                                        // waits five seconds.
                                                        if (exA.Message.IndexOf(StringTable.GetString566(), 0) != -1 || (exA.Message.IndexOf(StringTable.GetString567(), 0) != -1 
                                                            && formatIndex == 31) )
                                                        {
                                                            blnFalseSave = true;
                                                            ManageOffice365Access(iSavingType, impersonatedUser, ref new_parentOffice365Folder, currentFolderPath, previousFolderPath,
                                                                    REXEmailNotMine, REXFolderNotMine, REXAlreadyImportedToOtherPST,
                                                                    REXFileDamagedNotRead, REXMessageIsNotBackupIntendedAndCanNotBeImportedToOutlook, REXOtherFailure);
                                                        }
                                                        else
                                                        {
                                                            blnFalseSave = true;
                                                            Thread.Sleep(1000 * 5);
                                                        }
                                                        if (blnFalseSave)
                                                        {
                                                            // One immediate retry of the same upload.
                                                            try
                                                            {
                                                                if ((item.MessageClass != null && item.MessageClass.IndexOf(StringTable.GetString835(), 0) == 0) ||
                                                                    (item.MessageClass != null && item.MessageClass.IndexOf(StringTable.GetString836(), 0) == 0))
                                                                {
                                                                    temp = item.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                                                                    try
                                                                    {
                                                                        temp.BodyEncoding = System.Text.Encoding.UTF8;
                                                                        temp.SubjectEncoding = System.Text.Encoding.UTF8;
                                                                    }
                                                                    catch { }
                                                                    string strList = Client.AppendMessage(new_parentOffice365Folder.Uri, temp);
                                                                    blnFalseSave = false;
                                                                    try
                                                                    {
                                                                        Client.SetReadFlag(strList, true);
                                                                    }
                                                                    catch
                                                                    { }
                                                                    jIndex++;
                                                                }
                                                                else
                                                                {
                                                                    string strList = Client.AppendMessage(new_parentOffice365Folder.Uri, message);
                                                                    blnFalseSave = false;
                                                                    try
                                                                    {
                                                                        Client.SetReadFlag(strList, true);
                                                                    }
                                                                    catch
                                                                    { }
                                                                    jIndex++;
                                                                }

                                                            }
                                                            catch
                                                            {
                                                            }
                                                            if (blnFalseSave)
                                                            {
                                                                // A file still failing in the first pass is queued
                                                                // for the next pass. On later passes it simply stays
                                                                // in the list.
                                                                if (!blnAlreadyTriedFailed)
                                                                {
                                                                    lstRegularFail.Add(i);
                                                                    blnFalseSave = false;
                                                                }    
                                                            }
                                                        }
                                                        
                                                    }
                                                }
                                            }
                                             else
                                            if (iSavingType == 12)
                                            {

                                                // Type 12 replaces every GetString837() in the body
                                                // with GetString838() before writing to the mbox.
                                                string strTempA = message.Body;

                                                if (strTempA.IndexOf(StringTable.GetString837(), 0) != -1)
                                                {
                                                    strTempA = strTempA.Replace(StringTable.GetString837(), StringTable.GetString838());
                                                    message.Body = strTempA;
                                                }
                                                // Writes to the shared mbox writer, which this
                                                // branch does not open.
                                                mbox.WriteMessage(message);
                                                jIndex++;
                                            }
                                            else
                                              if (iSavingType == 13)
                                            {
                                                // Type 13 passes a name built from GetString839(),
                                                // num and GetString840() to LOGdeleteadons.
                                                string strFilenamePick_ext = folderPath + StringTable.CachedString15() + StringTable.GetString839() + num.ToString() + StringTable.GetString840();
                                                LOGdeleteadons(emlOriginalContext, item, strFilenamePick_ext, folderPath);
                                                jIndex++;

                                            }
                                            else if (iSavingType == 16)
                                            {
                                                // Type 16 saves the EML to tempDirectory first to
                                                // learn its size.
                                                string strFilenamePickA = tempDirectory;
                                                strFilenamePickA = strFilenamePickA + num.ToString() + StringTable.CachedString92() + StringTable.GetString841();

                                                if (File.Exists(strFilenamePickA))
                                                    File.Delete(strFilenamePickA);
                                                message.Save(strFilenamePickA,SaveOptions.DefaultEml);
                                                if (File.Exists(strFilenamePickA))
                                                {
                                                    // The size in bytes becomes part of the final file
                                                    // name.
                                                    long fileSizeA = new FileInfo(strFilenamePickA).Length;

                                                    string strOrigB = string.Empty;
                                                    int nIndex = strTreePath.LastIndexOf('\\');
                                                    if (nIndex != -1)
                                                    {
                                                        // strOrigB is the source file name without its
                                                        // extension.
                                                        strOrigB = strTreePath.Substring(nIndex + 1);
                                                        nIndex = strOrigB.ToString().LastIndexOf('.');
                                                        if ( nIndex != -1 )
                                                            strOrigB = strOrigB.ToString().Substring(0, nIndex);
                                                    }

                                                    string strFilenamePick_ext = string.Empty;
                                                    string strFilenamePick_extP = string.Empty;

                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    // The name is laid out as num, GetString539(), built
                                                    // name, GetString539(), source name, GetString842(),
                                                    // size, GetString843().
                                                    strFilenamePick_extP = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString539() + strFilenamePick_ext + StringTable.GetString539() + strOrigB + StringTable.GetString842() + fileSizeA.ToString() + StringTable.GetString843();

                                                    if (File.Exists(strFilenamePick_extP))
                                                    {
                                                        strFilenamePick_extP = string.Empty;
                                                        strFilenamePick_extP = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString539() + strFilenamePick_ext + StringTable.GetString539() + strOrigB + StringTable.GetString842() + fileSizeA.ToString() + StringTable.GetString843();
                                                    }
                                                    try
                                                    {
                                                        using (File.Create(strFilenamePick_extP)) { System.IO.File.Create(strFilenamePick_extP).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strFilenamePick_extP))
                                                    {
                                                        File.Delete(strFilenamePick_extP);
                                                    }
                                                    else
                                                    {
                                                        // A refused name falls back to num, GetString842(),
                                                        // size and GetString843().
                                                        strFilenamePick_extP = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString842() + fileSizeA.ToString() + StringTable.GetString843();
                                                    }

                                                    // Overwrites an existing file of that name; the
                                                    // temporary EML is deleted afterwards.
                                                    File.Copy(strFilenamePickA, strFilenamePick_extP, true);
                                                    File.Delete(strFilenamePickA);

                                                    jIndex++;
                                                }
                                            }
                                            else
                                            if (iSavingType == 18)
                                            {
                                                string strTarget = string.Empty;
                                                
                                                // Type 18 handles only items whose message class
                                                // equals GetString844(). Others are skipped without
                                                // a count.
                                                if (item.MessageClass == StringTable.GetString844())
                                                {
                                                    try
                                                    {
                                                        strTarget = folderPath + StringTable.CachedString15() + StringTable.GetString845() + num.ToString() + StringTable.GetString846();

                                                        string strTargetVCF = string.Empty;
                                                        // With reviewCheckBox set, all contacts go into one
                                                        // file named GetString847() plus GetString846().
                                                        // When it is clear, strTargetVCF stays empty, so
                                                        // File.AppendAllText below throws and the catch
                                                        // keeps the per-contact file at strTarget.
                                                        if (reviewCheckBox.Checked)
                                                            strTargetVCF = folderPath + StringTable.CachedString15() + StringTable.GetString847() + StringTable.GetString846();
                                                        else
                                                            strTarget = folderPath + StringTable.CachedString15() + StringTable.GetString845() + num.ToString() + StringTable.GetString846();

                                                        // The cast throws for an item that is not a contact,
                                                        // and the catch then logs the source path.
                                                        MapiContact convertedItemA = (MapiContact)item.ToMapiMessageItem();

                                                        if (convertedItemA != null)
                                                        {
                                                            convertedItemA.Save(strTarget, ContactSaveFormat.VCard);
                                                            try
                                                            {
                                                                byte[] contents = File.ReadAllBytes(strTarget);
                                                                string strMIME = Encoding.UTF8.GetString(contents);
                                                                // GetString848() is replaced with GetString849() in
                                                                // the card text before it is appended.
                                                                strMIME = strMIME.Replace(StringTable.GetString848(), StringTable.GetString849());

                                                                // The separator goes only between cards, never
                                                                // before the first.
                                                                if (File.Exists(strTargetVCF))
                                                                    File.AppendAllText(strTargetVCF, StringTable.GetString735());
                                                                File.AppendAllText(strTargetVCF, strMIME);
                                                                // The per-contact file is deleted only after it was
                                                                // appended to the combined file.
                                                                File.Delete(strTarget);
                                                            }
                                                            catch
                                                            {
                                                            } 
                                                        }
                                                        jIndex++;
                                                    }
                                                    catch
                                                    {
                                                        string strFilenameFail = StringTable.GetString834() + strTreePath;
                                                        AppendLineToLog(strFilenameFail);
                                                    }
                                                }
                                            }
                                            else if (iSavingType == 19)
                                            {
                                                // Type 19 appends one CSV row per item, with
                                                // contacts and other items going to separate files.
                                                string strUpdatedFilenameA = string.Empty;
                                                try
                                                {
                                                    string strExportFilename = string.Empty;

                                                    if (item.MessageClass == StringTable.GetString844())
                                                    {
                                                        strExportFilename = folderPath + StringTable.CachedString15() + StringTable.GetString847() + StringTable.GetString850();
                                                    }
                                                    else
                                                    {
                                                        strExportFilename = folderPath + StringTable.CachedString15() + StringTable.GetString851() + StringTable.GetString850();
                                                    }

                                                    // The header row is written when the file is
                                                    // created; later calls only append.
                                                    if (!File.Exists(strExportFilename))
                                                    {
                                                        if (item.MessageClass == StringTable.GetString844())
                                                        {
                                                            string strCsvHeader = StringTable.GetString852();

                                                            // The contact header is written without a byte order
                                                            // mark and the message header with one, since
                                                            // Encoding.UTF8 emits a BOM.
                                                            File.WriteAllText(strExportFilename, strCsvHeader);
                                                        }
                                                        else
                                                        {
                                                            string strCsvHeader = StringTable.GetString853();

                                                            File.WriteAllText(strExportFilename, strCsvHeader, System.Text.Encoding.UTF8);
                                                        }
                                                    }
                                                    if (item.MessageClass == StringTable.GetString844())
                                                    {
                                                        MapiContact convertedItemA = (MapiContact)item.ToMapiMessageItem();

                                                        if (convertedItemA != null)
                                                        {
                                                            string contents = string.Empty;

                                                            contents = BuildContactRecord(convertedItemA);

                                                            // Each row is preceded by GetString735(), so the
                                                            // header is followed by it before the first row.
                                                            File.AppendAllText(strExportFilename, StringTable.GetString735());
                                                            File.AppendAllText(strExportFilename, contents);
                                                            jIndex++;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        string contents = string.Empty;

                                                        contents = BuildMessageRecord(item, message, folderPath);

                                                        File.AppendAllText(strExportFilename, StringTable.GetString735());
                                                        File.AppendAllText(strExportFilename, contents);
                                                        jIndex++;
                                                    }
                                                }
                                                catch
                                                {
                                                    string strFilenameFail = StringTable.GetString834() + strTreePath;
                                                    AppendLineToLog(strFilenameFail);
                                                }
                                            }
                                            else if (iSavingType == 20)
                                            {
                                                // Type 20 builds the header HTML and saves it as
                                                // plain text through Aspose.Words.
                                                string strFilename = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString783();

                                                try
                                                {
                                                    message.BodyEncoding = System.Text.Encoding.UTF8;
                                                }
                                                catch { }
                                                try
                                                {
                                                    string htmlAbsPath = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString797();
                                                    message.Save(htmlAbsPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strFilename))
                                                        File.Delete(strFilename);

                                                    byte[] contents = File.ReadAllBytes(htmlAbsPath);

                                                    MapiMessage textMessage = MapiMessage.FromMailMessage(message, MapiConversionOptions.UnicodeFormat);

                                                    string strSentOn = string.Empty;
                                                    try
                                                    {
                                                        strSentOn = item.DeliveryTime.ToString();
                                                    }
                                                    catch
                                                    {
                                                        strSentOn = message.Date.ToString();
                                                    }

                                                    string strCC = string.Empty;
                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                            strCC = message.CC.ToString();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    string strAttachmentsNames = string.Empty;

                                                    foreach (MapiAttachment attach in textMessage.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string attachName = string.Empty;
                                                            if (attach.LongFileName != null)
                                                                attachName = attach.LongFileName;
                                                            else if (attach.DisplayName != null)
                                                                attachName = attach.DisplayName;
                                                            else if (attach.FileName != null)
                                                                attachName = attach.FileName;
                                                            attachName = Path.GetFileName(attachName);

                                                            string strAttachDirectory = folderPath + StringTable.GetString819();
                                                            if (!Directory.Exists(strAttachDirectory))
                                                                Directory.CreateDirectory(strAttachDirectory);

                                                            string strAttachmentFIleName = strAttachDirectory + StringTable.CachedString15() + attachName;

                                                            if (File.Exists(strAttachmentFIleName))
                                                            {
                                                                var newAttachName = num.ToString() + StringTable.CachedString92() + attachName;
                                                                attachName = newAttachName;
                                                                strAttachmentFIleName = strAttachDirectory + StringTable.CachedString15() + attachName;
                                                            }

                                                            attach.Save(strAttachmentFIleName);

                                                            if (attachName.Length > 0)
                                                            {
                                                                strAttachmentsNames += attachName;
                                                                strAttachmentsNames += StringTable.GetString727();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strHeader = string.Empty;
                                                    string strHeaderA = string.Empty;
                                                    string strHeaderB = string.Empty;

                                                    try
                                                    {
                                                        strHeaderA = StringTable.GetString798();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    strHeader = StringTable.GetString820() + strHeaderA + StringTable.GetString800();
                                                    try
                                                    {
                                                        if (item.DeliveryTime.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + item.DeliveryTime.ToString() + StringTable.GetString802();
                                                        else
                                                            if (message.Date.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + message.Date.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.From.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.From.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString803() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.To.ToString().Length > 0)
                                                        {
                                                            string strValue_n = message.To.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString804() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }


                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                        {
                                                            string strValue_n = message.CC.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString805() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Bcc.Count > 0)
                                                        {
                                                            string strValue_n = message.Bcc.ToString();
                                                            strValue_n = strValue_n.Replace(StringTable.GetString694(), StringTable.CachedString1());
                                                            strValue_n = strValue_n.Replace(StringTable.GetString696(), StringTable.CachedString1());
                                                            strHeader = strHeader + StringTable.GetString806() + strValue_n + StringTable.GetString802();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        if (message.Subject.ToString().Length > 0)
                                                        {
                                                            strHeader = strHeader + StringTable.GetString807() + message.Subject.ToString() + StringTable.GetString802();
                                                            strHeaderB = message.Subject.ToString();
                                                            strHeaderB.Trim();
                                                            strHeaderB = strHeaderB.Replace(':', '_');
                                                            strHeaderB = strHeaderB.Replace('*', '_');
                                                            strHeaderB = strHeaderB.Replace('?', '_');
                                                            strHeaderB = strHeaderB.Replace('>', '_');
                                                            strHeaderB = strHeaderB.Replace('<', '_');
                                                            strHeaderB = strHeaderB.Replace('|', '_');
                                                            strHeaderB = strHeaderB.Replace('"', '_');
                                                            strHeaderB = strHeaderB.Replace('\\', '_');
                                                            strHeaderB = strHeaderB.Replace('/', '_');
                                                            strHeaderB = strHeaderB.Replace('\t', '_');
                                                            strHeaderB = strHeaderB.Replace('\n', '_');
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsNames.Length > 0)
                                                        strHeader = strHeader + StringTable.GetString808() + strAttachmentsNames.ToString() + StringTable.GetString802();

                                                    strHeader += StringTable.GetString735();
                                                    strHeader += Encoding.UTF8.GetString(contents);
                                                    strHeader += StringTable.GetString809();

                                                    File.WriteAllBytes(htmlAbsPath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                                    string strFilenamePick_ext = string.Empty;
                                                    string strTry = string.Empty;

                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString854();


                                                    if (File.Exists(strTry))
                                                    {
                                                        strTry = string.Empty;

                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString854();
                                                    }
                                                    try
                                                    {
                                                        using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strTry))
                                                    {
                                                        File.Delete(strTry);
                                                    }
                                                    else
                                                    {
                                                        strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString818();
                                                    }
                                                    var document1 = new Aspose.Words.Document(htmlAbsPath);
                                                    // Aspose.Words writes the text form of the HTML,
                                                    // header included.
                                                    document1.Save(strTry, Aspose.Words.SaveFormat.Text);

                                                    if (File.Exists(htmlAbsPath))
                                                        File.Delete(htmlAbsPath);
                                                    jIndex++;
                                                }
                                                catch (Exception exceptionC)
                                                {
                                                }
                                            }
                                            else if (iSavingType == 21)
                                            {
                                                // Type 21 uploads to the target prepared at the top:
                                                // Gmail, Chilkat, Aspose or MailBee, in the order of
                                                // the checks below.
                                                if ((formatIndex == 14 || formatIndex == 34) && exchangeSourceCheckBox.Checked)
                                                {
                                                    bool blnReadyToImport = false;
                                                    string strTempEml = tempDirectory;
                                                    string strRaw = string.Empty;
                                                    try
                                                    {
                                                        if (formatIndex == 14 || formatIndex == 34)
                                                        {
                                                            strTempEml = strTempEml + StringTable.GetString822() + num.ToString() + StringTable.GetString783();
                                                            // The message is saved as EML and sent as the raw
                                                            // body of the import.
                                                            message.Save(strTempEml, SaveOptions.DefaultEml);
                                                            byte[] rawBytes = File.ReadAllBytes(strTempEml);
                                                            if (rawBytes.Length != 0)
                                                            {
                                                                // An empty file leaves strRaw empty.
                                                                strRaw = Convert.ToBase64String(rawBytes);
                                                            }
                                                            blnReadyToImport = true;
                                                        }
                                                        else
                                                        {
                                                            blnReadyToImport = true;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    if (blnReadyToImport)
                                                    {
                                                        try
                                                        {
                                                            Google.Apis.Gmail.v1.Data.Message gmailMessage = new Google.Apis.Gmail.v1.Data.Message();
                                                            // The message gets the label whose id was stored
                                                            // during the label walk.
                                                            gmailMessage.LabelIds = new string[] { loblA };
                                                            gmailMessage.Raw = strRaw;

                                                            var importRequest = ggserviceA.Users.Messages.Import(gmailMessage, requestL.UserId);
                                                            var importedMessage = importRequest.Execute();
                                                            jIndex++;
                                                        }
                                                        catch (Exception exc)
                                                        {
                                                        }
                                                    }
                                                    try
                                                    {
                                                        // The temporary EML is deleted whether or not the
                                                        // import succeeded.
                                                        File.Delete(strTempEml);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else if (skipCheckBox.Checked)
                                                {
                                                    bool blnSizeAllowed = false;
                                                    string strTempEml = string.Empty;
                                                    try
                                                    {
                                                        strTempEml = tempDirectory;
                                                        strTempEml = strTempEml + StringTable.GetString822() + num.ToString() + StringTable.GetString783();
                                                        message.Save(strTempEml, SaveOptions.DefaultEml);
                                                        FileInfo fileInfo = new FileInfo(strTempEml);
                                                        // Messages of 25 MiB (26214400 bytes) or more are
                                                        // not uploaded.
                                                        if (fileInfo.Length < 26214400)
                                                            blnSizeAllowed = true;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    while (true)
                                                    {
                                                        // blnAppended starts true, so a message that is too
                                                        // large or fails to load leaves the loop at once
                                                        // without being counted.
                                                        bool blnAppended = true;
                                                        bool blnSent = false;
                                                        try
                                                        {
                                                            if (blnSizeAllowed)
                                                            {
                                                                Chilkat.Email chilkatEmail = new Chilkat.Email();
                                                                if (chilkatEmail.LoadEml(strTempEml))
                                                                {
                                                                    blnAppended = clientImapTargetChilkat.AppendMail(folderPath, chilkatEmail);
                                                                    blnSent = blnAppended;
                                                                }
                                                            }
                                                            // blnSent tells an actual upload from a skipped one,
                                                            // and only uploads are counted.
                                                            if (blnAppended)
                                                            {
                                                                if (blnSent)
                                                                    jIndex++;
                                                                File.Delete(strTempEml);
                                                                break;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                            blnAppended = false;
                                                        }
                                                        if (!blnAppended)
                                                        {
                                                            // On failure the user picks: Abort cancels the run,
                                                            // Retry reconnects and tries again, and Ignore
                                                            // deletes the temporary file and moves on.
                                                            string strQuestion = StringTable.GetString856();
                                                            MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
                                                            DialogResult dialogResult = TopMostMessageBox.Show(strQuestion, dialogTitle, buttons);
                                                            if (dialogResult == DialogResult.Abort)
                                                            {
                                                                // cancelRequested also stops the file loop at its
                                                                // next matching file.
                                                                cancelRequested = true;
                                                                break;
                                                            }
                                                            if (dialogResult == DialogResult.Retry)
                                                            {
                                                                try
                                                                {
                                                                    clientImapTargetChilkat.Disconnect();
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                try
                                                                {
                                                                    bool success4 = clientImapTargetChilkat.Connect(currentServer);
                                                                    bool success5 = true;
                                                                    if (success4)
                                                                    {
                                                                        success5 = clientImapTargetChilkat.Login(currentAccount, currentPassword);
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else
                                                            {
                                                                File.Delete(strTempEml);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (connectionMode == 0)
                                                    {
                                                        // For the Aspose client the size is measured on a
                                                        // temporary MSG, which is deleted at once.
                                                        bool blnSizeAllowed = false;
                                                        try
                                                        {
                                                            string strTempMsg = tempDirectory;
                                                            strTempMsg = strTempMsg + StringTable.GetString822() + num.ToString() + StringTable.GetString794();
                                                            message.Save(strTempMsg, SaveOptions.DefaultMsgUnicode);
                                                            FileInfo fileInfo = new FileInfo(strTempMsg);
                                                            if (fileInfo.Length < 26214400)
                                                                blnSizeAllowed = true;
                                                            File.Delete(strTempMsg);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        while (true)
                                                        {
                                                            try
                                                            {
                                                                if (blnSizeAllowed)
                                                                {
                                                                    // The message object itself is appended; the
                                                                    // temporary file only served the size check.
                                                                    clientImapTarget.AppendMessage(folderPath, message);
                                                                    jIndex++;
                                                                }
                                                                // Reached after a success or after a skipped large
                                                                // message; both end the loop.
                                                                break;
                                                            }
                                                            catch (Exception)
                                                            {
                                                                string strQuestion = StringTable.GetString856();
                                                                MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
                                                                DialogResult dialogResult = TopMostMessageBox.Show(strQuestion, dialogTitle, buttons);
                                                                if (dialogResult == DialogResult.Abort)
                                                                {
                                                                    cancelRequested = true;
                                                                    break;
                                                                }
                                                                if (dialogResult == DialogResult.Retry)
                                                                {
                                                                    try
                                                                    {
                                                                        // The old client is disposed and a new one is made
                                                                        // with the stored settings. The new one serves the
                                                                        // rest of this call, not the caller.
                                                                        clientImapTarget.Dispose();
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        clientImapTarget = new Aspose.Email.Clients.Imap.ImapClient(currentServer, imapPort, currentAccount, currentPassword);
                                                                        clientImapTarget.SecurityOptions = Aspose.Email.Clients.SecurityOptions.Auto;
                                                                        // The timeout is in milliseconds: 400000 is 400
                                                                        // seconds.
                                                                        clientImapTarget.Timeout = 400000;
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        // The target folder is selected again on the new
                                                                        // connection.
                                                                        clientImapTarget.SelectFolder(folderPath);
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        bool blnSizeAllowed = false;
                                                        string strTempEml = tempDirectory;
                                                        try
                                                        {
                                                            strTempEml = strTempEml + StringTable.GetString822() + num.ToString() + StringTable.GetString783();
                                                            message.Save(strTempEml, SaveOptions.DefaultEml);
                                                            FileInfo fileInfo = new FileInfo(strTempEml);
                                                            if (fileInfo.Length < 26214400)
                                                                blnSizeAllowed = true;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        // Allows one silent reconnect and retry per message
                                                        // before the user is asked.
                                                        bool blnRetriedAfterReconnect = false;
                                                        while (true)
                                                        {
                                                            bool blnUploaded = true;
                                                            bool blnSent = false;
                                                            try
                                                            {
                                                                if (blnSizeAllowed)
                                                                {
                                                                    MailBee.Mime.MailMessage mailBeeMessage = new MailBee.Mime.MailMessage();
                                                                    if (mailBeeMessage.LoadMessage(strTempEml))
                                                                    {
                                                                        // Uploaded with the Seen flag and the message's own
                                                                        // date.
                                                                        blnUploaded = clientImapTargetX.UploadMessage(mailBeeMessage, folderPath, MailBee.ImapMail.MessageFlagSet.SystemFlagsToString(MailBee.ImapMail.SystemMessageFlags.Seen), mailBeeMessage.Date);
                                                                        blnSent = blnUploaded;
                                                                    }
                                                                }
                                                                if (blnUploaded)
                                                                {
                                                                    if (blnSent)
                                                                        jIndex++;
                                                                    break;
                                                                }
                                                            }
                                                            catch (Exception exUpload)
                                                            {
                                                                blnUploaded = false;
                                                                // Only errors whose text contains GetString857() get
                                                                // the silent reconnect.
                                                                if (!blnRetriedAfterReconnect && exUpload.Message.IndexOf(StringTable.GetString857(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                                {
                                                                    try
                                                                    {
                                                                        // A new client is made only when the current one is
                                                                        // disconnected.
                                                                        if (!clientImapTargetX.IsConnected)
                                                                        {
                                                                            clientImapTargetX = new MailBee.ImapMail.Imap();
                                                                            if (clientImapTargetX.Connect(currentServer, imapPort))
                                                                            {
                                                                                if (clientImapTargetX.Login(currentAccount, currentPassword))
                                                                                {
                                                                                    clientImapTargetX.SelectFolder(folderPath);
                                                                                    try
                                                                                    {
                                                                                        if (logEnabled)
                                                                                        {
                                                                                            clientImapTargetX.Log.Enabled = true;
                                                                                            clientImapTargetX.Log.Filename = LogFolder + StringTable.GetString545();
                                                                                            // 5242880 bytes caps the MailBee log at 5 MiB.
                                                                                            clientImapTargetX.Log.MaxSize = 5242880;
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    blnRetriedAfterReconnect = true;
                                                                    // Goes back to the upload without asking the user.
                                                                    continue;
                                                                }
                                                            }
                                                            if (!blnUploaded)
                                                            {
                                                                string strQuestion = StringTable.GetString856();
                                                                MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
                                                                DialogResult dialogResult = TopMostMessageBox.Show(strQuestion, dialogTitle, buttons);
                                                                if (dialogResult == DialogResult.Abort)
                                                                {
                                                                    cancelRequested = true;
                                                                    break;
                                                                }
                                                                if (dialogResult == DialogResult.Retry)
                                                                {
                                                                    try
                                                                    {
                                                                        clientImapTargetX.Disconnect();
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        clientImapTargetX = new MailBee.ImapMail.Imap();
                                                                        if (clientImapTargetX.Connect(currentServer, imapPort))
                                                                        {
                                                                            if (clientImapTargetX.Login(currentAccount, currentPassword))
                                                                            {
                                                                                clientImapTargetX.SelectFolder(folderPath);
                                                                                try
                                                                                {
                                                                                    if (logEnabled)
                                                                                    {
                                                                                        clientImapTargetX.Log.Enabled = true;
                                                                                        clientImapTargetX.Log.Filename = LogFolder + StringTable.GetString545();
                                                                                        clientImapTargetX.Log.MaxSize = 5242880;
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
                                                                else
                                                                {
                                                                    // On Ignore, the connection is restored if it
                                                                    // dropped, and then the message is left out.
                                                                    try
                                                                    {
                                                                        if (!clientImapTargetX.IsConnected)
                                                                        {
                                                                            clientImapTargetX = new MailBee.ImapMail.Imap();
                                                                            if (clientImapTargetX.Connect(currentServer, imapPort))
                                                                            {
                                                                                if (clientImapTargetX.Login(currentAccount, currentPassword))
                                                                                {
                                                                                    clientImapTargetX.SelectFolder(folderPath);
                                                                                    try
                                                                                    {
                                                                                        if (logEnabled)
                                                                                        {
                                                                                            clientImapTargetX.Log.Enabled = true;
                                                                                            clientImapTargetX.Log.Filename = LogFolder + StringTable.GetString545();
                                                                                            clientImapTargetX.Log.MaxSize = 5242880;
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        // The temporary EML is deleted after the loop,
                                                        // whatever the result.
                                                        try
                                                        {
                                                            File.Delete(strTempEml);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            else if (iSavingType == 22)
                                            {
                                                try
                                                {
                                                    string strP = string.Empty;
                                                    int iP = folderPath.LastIndexOf('\\');
                                                    if (iP != -1)
                                                    {
                                                        strP = folderPath.Substring(iP + 1);
                                                    }
                                                    // Type 22 writes each message to its own temporary
                                                    // mbox file and then appends its lines to the
                                                    // folder's mbox.
                                                    string strTempMbox = tempDirectory;
                                                    strTempMbox = strTempMbox + StringTable.GetString812() + num.ToString() + StringTable.GetString781();
                                                    mbox = new MboxrdStorageWriter(strTempMbox, false);
                                                    mbox.WriteMessage(message);
                                                    mbox.Dispose();
                                                    mbox = null;
                                                    // The target is the mbox file named after the last
                                                    // folder level, the same file set up before the
                                                    // loop.
                                                    string strTargetMbox = folderPath + StringTable.CachedString15() + strP + StringTable.GetString781();
                                                    FileStream targetStream = null;
                                                    StreamWriter targetWriter = null;
                                                    if (!File.Exists(strTargetMbox))
                                                    {
                                                        targetStream = new FileStream(strTargetMbox, FileMode.Create);
                                                        targetWriter = new StreamWriter(targetStream);
                                                    }
                                                    else
                                                    {
                                                        targetStream = new FileStream(strTargetMbox, FileMode.Append);
                                                        targetStream.Seek(0, SeekOrigin.End);
                                                        targetWriter = new StreamWriter(targetStream);
                                                    }
                                                    // StreamReader reads UTF-8 unless a byte order mark
                                                    // says otherwise, and the writer writes UTF-8
                                                    // without one.
                                                    StreamReader sourceReader = new StreamReader(strTempMbox);
                                                    string strLine = string.Empty;
                                                    // ReadLine accepts any line ending, and every line
                                                    // is written back ending in '\n'.
                                                    while ((strLine = sourceReader.ReadLine()) != null)
                                                    {
                                                        targetWriter.Write(strLine);
                                                        targetWriter.Write('\n');
                                                    }
                                                    sourceReader.Close();
                                                    targetWriter.Close();
                                                    File.Delete(strTempMbox);
                                                    jIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 24)
                                            {
                                                try
                                                {
                                                    // Type 24 uses the same per-pass size limits as type
                                                    // 11, but appends without TNEF handling or the retry
                                                    // queue.
                                                    if (j == 1)
                                                    {
                                                        FileInfo fileInfo = new FileInfo(strTreePath);
                                                        long fileSize = fileInfo.Length;
                                                        if (fileSize >= 26214400)
                                                        {
                                                            RecordDroppedAttachments(item, message.Subject, folderPath);
                                                            message.Attachments.Clear();
                                                            item.Attachments.Clear();
                                                        }
                                                    }
                                                    else if (j == 2)
                                                    {
                                                        FileInfo fileInfo = new FileInfo(strTreePath);
                                                        long fileSize = fileInfo.Length;
                                                        if (fileSize >= 20971520)
                                                        {
                                                            RecordDroppedAttachments(item, message.Subject, folderPath);
                                                            message.Attachments.Clear();
                                                            item.Attachments.Clear();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        FileInfo fileInfo = new FileInfo(strTreePath);
                                                        long fileSize = fileInfo.Length;
                                                        if (fileSize >= 15728640)
                                                        {
                                                            RecordDroppedAttachments(item, message.Subject, folderPath);
                                                            message.Attachments.Clear();
                                                            item.Attachments.Clear();
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                                try
                                                {
                                                    // Failures here are not queued for a later pass.
                                                    string strList = Client.AppendMessage(new_parentOffice365Folder.Uri, message);
                                                    try
                                                    {
                                                        Client.SetReadFlag(strList, true);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    jIndex++;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (iSavingType == 25)
                                            {
                                                // Type 25 renders the header HTML to an image in the
                                                // format chosen by formatIndex 16 to 20.
                                                string strFilename = folderPath + StringTable.GetString796() + num.ToString() + StringTable.GetString794();

                                                try
                                                {
                                                    message.BodyEncoding = System.Text.Encoding.UTF8;
                                                }
                                                catch { }
                                                try
                                                {
                                                    string strFilenamePick_ext = string.Empty;
                                                    string strHtmlTemp = string.Empty;
                                                    string strTry = string.Empty;

                                                    // The temporary HTML sits in the output folder as
                                                    // num plus GetString797() and is deleted after the
                                                    // conversion.
                                                    strHtmlTemp = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString797();
                                                    strFilenamePick_ext = BuildOutputFileName(item, message, num, strTreePath);

                                                    // The extension follows formatIndex: 16
                                                    // GetString858(), 17 GetString859(), 18
                                                    // GetString737(), 19 GetString738(), 20
                                                    // GetString736(). Any other value leaves strTry
                                                    // empty.
                                                    if (formatIndex == 16)
                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString858();
                                                    else if (formatIndex == 17)
                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString859();
                                                    else if (formatIndex == 18)
                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString737();
                                                    else if (formatIndex == 19)
                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString738();
                                                    else if (formatIndex == 20)
                                                        strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.GetString736();

                                                    if (File.Exists(strTry))
                                                    {
                                                        strTry = string.Empty;

                                                        if (formatIndex == 16)
                                                            strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString858();
                                                        else if (formatIndex == 17)
                                                            strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString859();
                                                        else if (formatIndex == 18)
                                                            strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString737();
                                                        else if (formatIndex == 19)
                                                            strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString738();
                                                        else if (formatIndex == 20)
                                                            strTry = folderPath + StringTable.CachedString15() + strFilenamePick_ext + StringTable.CachedString92() + num.ToString() + StringTable.GetString736();
                                                    }
                                                    try
                                                    {
                                                        using (File.Create(strTry)) { System.IO.File.Create(strTry).Close(); };
                                                    }
                                                    catch { }

                                                    if (File.Exists(strTry))
                                                    {
                                                        File.Delete(strTry);
                                                    }
                                                    else
                                                    {
                                                        if (formatIndex == 16)
                                                            strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString858();
                                                        else if (formatIndex == 17)
                                                            strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString859();
                                                        else if (formatIndex == 18)
                                                            strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString737();
                                                        else if (formatIndex == 19)
                                                            strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString738();
                                                        else if (formatIndex == 20)
                                                            strTry = folderPath + StringTable.CachedString15() + num.ToString() + StringTable.GetString736();
                                                    }

                                                    string htmlAbsPath = strHtmlTemp;
                                                    message.Save(htmlAbsPath, SaveOptions.DefaultHtml);

                                                    if (File.Exists(strFilename))
                                                        File.Delete(strFilename);

                                                    byte[] contents = File.ReadAllBytes(htmlAbsPath);

                                                    MapiMessage textMessage = MapiMessage.FromMailMessage(message, MapiConversionOptions.UnicodeFormat);

                                                    string strSentOn = string.Empty;
                                                    try
                                                    {
                                                        strSentOn = item.DeliveryTime.ToString();
                                                    }
                                                    catch
                                                    {
                                                        strSentOn = message.Date.ToString();
                                                    }

                                                    string strCC = string.Empty;
                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                            strCC = message.CC.ToString();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    string strAttachmentsNames = string.Empty;

                                                    foreach (MapiAttachment attach in textMessage.Attachments)
                                                    {
                                                        try
                                                        {
                                                            string attachName = string.Empty;
                                                            if (attach.LongFileName != null)
                                                                attachName = attach.LongFileName;
                                                            else if (attach.DisplayName != null)
                                                                attachName = attach.DisplayName;
                                                            else if (attach.FileName != null)
                                                                attachName = attach.FileName;

                                                            attachName = Path.GetFileName(attachName);
                                                            string strAttachDirectory = folderPath + StringTable.GetString819();
                                                            if (!Directory.Exists(strAttachDirectory))
                                                                Directory.CreateDirectory(strAttachDirectory);

                                                            string strAttachmentFIleName = strAttachDirectory + StringTable.CachedString15() + attachName;

                                                            if (File.Exists(strAttachmentFIleName))
                                                            {
                                                                var newAttachName = num.ToString() + StringTable.CachedString92() + attachName;
                                                                attachName = newAttachName;
                                                                strAttachmentFIleName = strAttachDirectory + StringTable.CachedString15() + attachName;
                                                            }

                                                            attach.Save(strAttachmentFIleName);

                                                            if (attachName.Length > 0)
                                                            {
                                                                strAttachmentsNames += attachName;
                                                                strAttachmentsNames += StringTable.GetString727();
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    string strHeader = string.Empty;
                                                    string strHeaderA = string.Empty;

                                                    try
                                                    {
                                                        strHeaderA = StringTable.GetString798();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    strHeader = StringTable.GetString820() + strHeaderA + StringTable.GetString800();
                                                    try
                                                    {
                                                        if (item.DeliveryTime.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + item.DeliveryTime.ToString() + StringTable.GetString802();
                                                        else
                                                            if (message.Date.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString801() + message.Date.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    // Unlike the other branches, address fields go into
                                                    // the header without the two StringTable fragments
                                                    // being removed.
                                                    try
                                                    {
                                                        if (message.From.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString803() + message.From.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.To.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString804() + message.To.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.CC.Count > 0)
                                                            strHeader = strHeader + StringTable.GetString805() + message.CC.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.Bcc.Count > 0)
                                                            strHeader = strHeader + StringTable.GetString806() + message.Bcc.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (message.Subject.ToString().Length > 0)
                                                            strHeader = strHeader + StringTable.GetString807() + message.Subject.ToString() + StringTable.GetString802();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    if (strAttachmentsNames.Length > 0)
                                                        strHeader = strHeader + StringTable.GetString808() + strAttachmentsNames.ToString() + StringTable.GetString802();

                                                    strHeader += StringTable.GetString735();
                                                    strHeader += Encoding.UTF8.GetString(contents);
                                                    strHeader += StringTable.GetString809();
                                                    // GetString860() is replaced with GetString861()
                                                    // throughout the finished HTML before rendering.
                                                    strHeader = strHeader.Replace(StringTable.GetString860(), StringTable.GetString861());

                                                    File.WriteAllBytes(htmlAbsPath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                                    // Image formats: 16 Webp, 17 Gif, 18 Tiff, 19 Png,
                                                    // 20 Bmp.
                                                    if (formatIndex == 16)
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDocument = new Aspose.Html.HTMLDocument(htmlAbsPath))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Webp);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDocument, imageOptions, strTry);
                                                        }
                                                    }
                                                    else if (formatIndex == 17)
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDocument = new Aspose.Html.HTMLDocument(htmlAbsPath))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Gif);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDocument, imageOptions, strTry);
                                                        }
                                                    }
                                                    else if (formatIndex == 18)
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDocument = new Aspose.Html.HTMLDocument(htmlAbsPath))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Tiff);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDocument, imageOptions, strTry);
                                                        }
                                                    }
                                                    else if (formatIndex == 19)
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDocument = new Aspose.Html.HTMLDocument(htmlAbsPath))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Png);
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDocument, imageOptions, strTry);
                                                        }
                                                    }
                                                    else if (formatIndex == 20)
                                                    {
                                                        using (Aspose.Html.HTMLDocument htmlDocument = new Aspose.Html.HTMLDocument(htmlAbsPath))
                                                        {
                                                            Aspose.Html.Saving.ImageSaveOptions imageOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Bmp);
                                                            // Only the BMP output sets a white background.
                                                            imageOptions.BackgroundColor = System.Drawing.Color.White;
                                                            Aspose.Html.Converters.Converter.ConvertHTML(htmlDocument, imageOptions, strTry);
                                                        }
                                                    }

                                                    try
                                                    {
                                                        File.Delete(strHtmlTemp);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    jIndex++;
                                                }
                                                catch (Exception exc)
                                                {
                                                }
                                            }
                                            else if (iSavingType == 26)
                                            {
                                                string strUpdatedFilenameA = string.Empty;

                                                string strExportFilename = string.Empty;

                                                // Type 26 appends to one CSV file per folder, named
                                                // GetString851() plus GetString850().
                                                strExportFilename = folderPath + StringTable.CachedString15() + StringTable.GetString851() + StringTable.GetString850();

                                                if (!File.Exists(strExportFilename))
                                                {
                                                    string strCsvHeader = StringTable.GetString862();

                                                    // The header is written with a UTF-8 byte order mark
                                                    // and followed by GetString735().
                                                    File.WriteAllText(strExportFilename, strCsvHeader, Encoding.UTF8);
                                                    File.AppendAllText(strExportFilename, StringTable.GetString735());
                                                }
                                                string strSent = string.Empty;
                                                strSent = ProcessContent2(item, message, folderPath);

                                                // Written as ProcessContent2 returns it; no
                                                // separator is added between rows here.
                                                File.AppendAllText(strExportFilename, strSent);
                                                jIndex++;
                                            }


                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        // The pass loop ends when nothing is left to retry.
                        if (lstRegularFail.Count == 0)
                        {
                            break;
                        }
                        // From the second pass on, successes leave the list and failures are not
                        // added again.
                        blnAlreadyTriedFailed = true;
                    }
                    try
                    {
                        // The summary names the folder of the last file handled, relative to
                        // strSourceDirectory. For "C:\In" and "C:\In\A\B\x.eml" it is "A\B"; for
                        // "C:\In\x.eml" it is "In".
                        int nthis = strSourceDirectory.Length;
                        string strRest = string.Empty;
                        string strX;
                        if (nthis + 1 < strTreePath.Length && folderPathSubFolder)
                        {
                            strRest = strTreePath.ToString().Substring(nthis + 1);
                            int iPos = strRest.LastIndexOf('\\');
                            if (iPos != -1)
                            {
                                strRest = strRest.Substring(0, iPos);
                            }
                            else
                            {
                                strRest = strSourceDirectory;
                                iPos = strRest.LastIndexOf('\\');
                                if (iPos != -1)
                                {
                                    strRest = strRest.Substring(iPos + 1);
                                }
                                else
                                strRest = StringTable.CachedString1();
                            }
                        }
                        else
                        {
                            // A single file, or a path no longer than strSourceDirectory, is
                            // logged as the full path.
                            strRest = strTreePath;
                        }

                        strX = StringTable.GetString863() + strRest;
                        AppendLineToLog(strX);
                        // Type 26 reports the number of entries in lstReadFailByApp; every other
                        // type reports jIndex and iIndex.
                        if (iSavingType == 26)
                        {
                            string summaryText = StringTable.GetString864();
                            string countPrefix = StringTable.GetString467();
                            int nFailed = lstReadFailByApp.Count;
                            strX = summaryText + countPrefix + nFailed.ToString();
                        }
                        else
                            strX = StringTable.GetString865() + StringTable.GetString467() + jIndex.ToString() + StringTable.GetString495() + iIndex.ToString();

                        AppendLineToLog(strX);
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }
                // Clears the info line. This is skipped only when something outside the inner try
                // failed.
                SetInfoMessage(StringTable.CachedString1(), true);
            }
            catch
            {
            }
        }
    }
}
