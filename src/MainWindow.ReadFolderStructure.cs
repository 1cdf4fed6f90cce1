/*
 * Builds or finds the target folder for one source folder, then converts that folder's messages in
 * up to three parallel passes. For saving type 21 it walks the backslash-separated folderPath one
 * segment at a time. Depending on the settings, it makes matching Gmail labels through the Gmail
 * API, mailboxes through Chilkat, or folders through Aspose or MailBee, and stores the resolved
 * path in context.ServerPath. For saving types 22 and 4 it records or opens an mbox file named
 * after the last path segment. ImportContext, FolderListingState, BatchProgress and ExportState
 * carry the clients, path, file list and per-pass results to exportState.ConvertMessage. A finally
 * block logs a summary and the indices left over from the last pass, and a catch-all around the
 * whole body ends the method quietly on any failure.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Text;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;

namespace EMLConverterWizard;

public partial class MainWindow : Form
{
    /// <summary>
    /// The three IMAP clients all arrive as parameters, but only one of them is used for folder
    /// work. pathCheckBox selects the Chilkat client. Otherwise connectionMode selects the Aspose
    /// client (0) or the MailBee client (any other value). The Gmail service comes from the
    /// gmailService field, not from a parameter. Because the whole body sits in a catch-all,
    /// callers never see an exception: a failed attribute read, a failed Gmail call or a bad path
    /// for type 12 simply returns early, and some or all messages are left unconverted.
    /// </summary>
    public void ReadFolderStructure(int num, int iSavingType, FolderInfo folderInfo_Write, string folderPath,
        string strTreePathSource, string strCurrentFolder, ExchangeFolderInfo parentOffice365Folder,
        Aspose.Email.Clients.Imap.ImapClient clientImapTarget, Chilkat.Imap clientImapTargetChilkat,
        MailBee.ImapMail.Imap clientImapTargetX)
    {
        // The context is filled in before any folder work so the converter sees every input even
        // if the path step fails partway. ItemIndex starts at num but is reset to 0 for a
        // directory source. ServerPath holds the raw folderPath here and is overwritten with the
        // resolved path after the folder step. Offset receives the saving type and Username
        // receives strCurrentFolder, exactly as assigned.
        ImportContext context = new ImportContext();
        context.Window = this;
        context.ItemIndex = num;
        context.Offset = iSavingType;
        context.Folder = folderInfo_Write;
        context.ServerPath = folderPath;
        context.Username = strCurrentFolder;
        context.ChilkatClient = clientImapTargetChilkat;
        context.AsposeImapClient = clientImapTarget;
        context.MailBeeClient = clientImapTargetX;
        try
        {
            // The listing state is shared by every pass and by the converter through
            // progress.Listing. PageToken is passed as the user id argument to every Gmail call.
            // FolderName is passed by ref to FindLabelId and later used as the label filter of the
            // message list request. Both start empty, so a non-Gmail run leaves them that way.
            FolderListingState listing = new FolderListingState();
            listing.Context = context;
            // The form-level client fields are set to this call's clients, so they match the
            // parameters from here on. The reconnect paths further down can replace mailBeeImap
            // and chilkatImap with fresh connections. folderMessageCount is reset for each folder.
            folderMessageCount = 0;
            asposeImapClient = clientImapTarget;
            mailBeeImap = clientImapTargetX;
            chilkatImap = clientImapTargetChilkat;
            listing.ExchangeFolder = parentOffice365Folder;
            listing.Gmail = null;
            listing.PageToken = string.Empty;
            listing.FolderName = string.Empty;
            string text;
            // Only saving type 21 creates target folders or labels. Every other saving type skips
            // straight to storing folderPath, unchanged, in the context.
            if (iSavingType == 21)
            {
                // This sets the Gmail user id. A user name without '@' gets the fixed suffix from
                // CachedText552 appended, so "user1" becomes "user1" followed by that suffix. A
                // name that already contains '@' is used exactly as typed.
                if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
                {
                    listing.Gmail = gmailService;
                    listing.PageToken = userNameBox.Text;
                    if (listing.PageToken.IndexOf('@') == -1)
                    {
                        listing.PageToken = userNameBox.Text + StringTable.CachedText552();
                    }
                    else
                    {
                        listing.PageToken = userNameBox.Text;
                    }
                }

                // The Gmail label branch runs under the same condition as the block above, so the
                // service and user id are already set. Each backslash-separated segment becomes
                // one level of a nested label name. Every level is looked up and, if absent,
                // created. Only the leaf label's id is kept, in listing.FolderName.
                if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
                {
                    listing.Gmail = gmailService;
                    // originalPath keeps the original path. In the Gmail branch, the label path built
                    // below only drives label lookup and creation, and folderPath is restored
                    // afterwards.
                    string originalPath = folderPath;
                    string remainingPath = folderPath;
                    folderPath = string.Empty;
                    // The start value of 1 only lets the loop run once. Each pass either handles
                    // one inner segment and continues, or handles the leaf and breaks. Tracing
                    // "Inbox\Work\Old": index 5 gives "Inbox" and leaves "Work\Old", then index 4
                    // gives "Work" and leaves "Old", then -1 sends "Old" down the leaf path.
                    int labelBackslashIndex = 1;
                    while (labelBackslashIndex != -1)
                    {
                        labelBackslashIndex = remainingPath.IndexOf('\\');
                        if (labelBackslashIndex != -1)
                        {
                            string labelSegment = remainingPath.Substring(0, labelBackslashIndex);
                            // Anything from the first '!' onward is cut from the segment, so
                            // "Inbox!3" becomes "Inbox". A segment without '!' is kept whole.
                            int exclamationIndex = labelSegment.IndexOf('!', 0);
                            if (exclamationIndex != -1)
                            {
                                labelSegment = labelSegment.Remove(exclamationIndex, labelSegment.Length - exclamationIndex);
                            }

                            // This keeps the text before the last occurrence of the CachedText498
                            // marker. When the marker is absent, LastIndexOf returns -1,
                            // Substring(0, -1) throws ArgumentOutOfRangeException, and the empty
                            // catch leaves the segment unchanged. If the marker starts at index 5,
                            // only the first five characters remain.
                            try
                            {
                                labelSegment = labelSegment.Substring(0, labelSegment.LastIndexOf(StringTable.CachedText498()));
                            }
                            catch
                            {
                            }

                            labelSegment = labelSegment.Trim();
                            // With flat layout on, at most one rewrite applies: the first of the
                            // five StringTable patterns found in the segment, checked in this
                            // fixed order, is replaced by its paired value. This runs before the
                            // dot rewrite and the name mapping, so both of those see the rewritten
                            // segment.
                            if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                            {
                                if (labelSegment.IndexOf(StringTable.CachedText839(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    labelSegment = labelSegment.Replace(StringTable.CachedText839(), StringTable.CachedText840());
                                }
                                else if (labelSegment.IndexOf(StringTable.CachedText841(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    labelSegment = labelSegment.Replace(StringTable.CachedText841(), StringTable.CachedText840());
                                }
                                else if (labelSegment.IndexOf(StringTable.CachedText842(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    labelSegment = labelSegment.Replace(StringTable.CachedText842(), StringTable.CachedText840());
                                }
                                else if (labelSegment.IndexOf(StringTable.CachedText843(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    labelSegment = labelSegment.Replace(StringTable.CachedText843(), StringTable.CachedText844());
                                }
                                else if (labelSegment.IndexOf(StringTable.CachedText845(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    labelSegment = labelSegment.Replace(StringTable.CachedText845(), StringTable.CachedText846());
                                }
                            }

                            // folderCreated is a form field, not a local. Once the Aspose or
                            // MailBee fallback sets it, it stays set for this call and for later
                            // calls. From then on, label segments have every '.' turned into '_'
                            // and are joined with CachedText585.
                            if (folderCreated)
                            {
                                labelSegment = labelSegment.Replace('.', '_');
                            }

                            string mappedName = string.Empty;
                            // MapFolderName is called only when enableOptionCheck is checked. A
                            // non-empty result replaces the segment. The segment also goes by ref,
                            // so the call can change it directly.
                            if (enableOptionCheck.Checked)
                            {
                                mappedName = MapFolderName(ref labelSegment);
                            }

                            if (mappedName.Length > 0)
                            {
                                labelSegment = mappedName;
                            }

                            // The first segment is used bare because the accumulated path is still
                            // empty. Later segments get a joiner: CachedText585 when folderCreated
                            // is set, CachedString16 in conversion mode 32, and CachedText541
                            // otherwise. With folderPath "Inbox" and segment "Work", the default
                            // gives "Inbox" + CachedText541 + "Work".
                            string labelPart = string.Empty;
                            if (folderPath.Length == 0)
                            {
                                labelPart = labelSegment;
                            }
                            else if (folderCreated)
                            {
                                labelPart = StringTable.CachedText585() + labelSegment;
                            }
                            else if (ConversionMode == 32)
                            {
                                labelPart = StringTable.CachedString16() + labelSegment;
                            }
                            else
                            {
                                labelPart = StringTable.CachedText541() + labelSegment;
                            }

                            // The full accumulated name is what is looked up and created, so
                            // nested labels are named by their whole path, not by the segment
                            // alone. A failed lookup, a failed create or any other exception still
                            // appends labelPart. That way deeper segments keep nesting under this
                            // level even when the label itself could not be made.
                            try
                            {
                                if (!FindLabelId(listing.Gmail, listing.PageToken, folderPath + labelPart, ref listing.FolderName))
                                {
                                    folderPath += labelPart;
                                    try
                                    {
                                        folderPath = folderPath.Trim();
                                        Google.Apis.Gmail.v1.Data.Label label = new Google.Apis.Gmail.v1.Data.Label();
                                        if (folderPath.Length > 0)
                                        {
                                            label.Name = folderPath;
                                            listing.Gmail.Users.Labels.Create(label, listing.PageToken).Execute();
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else
                                {
                                    folderPath += labelPart;
                                }
                            }
                            catch
                            {
                                folderPath += labelPart;
                            }

                            // Remove(0, index + 1) drops the handled segment together with its
                            // backslash. With "Inbox\Work\Old" and index 5, six characters go and
                            // "Work\Old" remains for the next pass.
                            remainingPath = remainingPath.Remove(0, labelBackslashIndex + 1);
                            continue;
                        }

                        // No backslash is left, so the remainder is the leaf. Here the '!' cut is
                        // applied to the remainder itself rather than to a copy.
                        int leafExclamationIndex = remainingPath.IndexOf('!', 0);
                        if (leafExclamationIndex != -1)
                        {
                            remainingPath = remainingPath.Remove(leafExclamationIndex, remainingPath.Length - leafExclamationIndex);
                        }

                        // The leaf goes through the same marker cut, trim, flat-layout rewrite,
                        // dot rewrite and mapping as the inner segments, in the same order. That
                        // keeps leaf names consistent with the level names built above.
                        string leafLabelSegment = remainingPath;
                        try
                        {
                            leafLabelSegment = leafLabelSegment.Substring(0, leafLabelSegment.LastIndexOf(StringTable.CachedText498()));
                        }
                        catch
                        {
                        }

                        leafLabelSegment = leafLabelSegment.Trim();
                        if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                        {
                            if (leafLabelSegment.IndexOf(StringTable.CachedText839(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                leafLabelSegment = leafLabelSegment.Replace(StringTable.CachedText839(), StringTable.CachedText840());
                            }
                            else if (leafLabelSegment.IndexOf(StringTable.CachedText841(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                leafLabelSegment = leafLabelSegment.Replace(StringTable.CachedText841(), StringTable.CachedText840());
                            }
                            else if (leafLabelSegment.IndexOf(StringTable.CachedText842(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                leafLabelSegment = leafLabelSegment.Replace(StringTable.CachedText842(), StringTable.CachedText840());
                            }
                            else if (leafLabelSegment.IndexOf(StringTable.CachedText843(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                leafLabelSegment = leafLabelSegment.Replace(StringTable.CachedText843(), StringTable.CachedText844());
                            }
                            else if (leafLabelSegment.IndexOf(StringTable.CachedText845(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                leafLabelSegment = leafLabelSegment.Replace(StringTable.CachedText845(), StringTable.CachedText846());
                            }
                        }

                        if (folderCreated)
                        {
                            leafLabelSegment = leafLabelSegment.Replace('.', '_');
                        }

                        string leafMappedName = string.Empty;
                        if (enableOptionCheck.Checked)
                        {
                            leafMappedName = MapFolderName(ref leafLabelSegment);
                        }

                        if (leafMappedName.Length > 0)
                        {
                            leafLabelSegment = leafMappedName;
                        }

                        // The leaf joiner follows the same rule as the inner segments. A
                        // folderPath with no backslash reaches this point on the first pass with
                        // an empty path, so its only segment is both the first level and the leaf.
                        string leafLabelPart = string.Empty;
                        if (folderPath.Length == 0)
                        {
                            leafLabelPart = leafLabelSegment;
                        }
                        else if (folderCreated)
                        {
                            leafLabelPart = StringTable.CachedText585() + leafLabelSegment;
                        }
                        else if (ConversionMode == 32)
                        {
                            leafLabelPart = StringTable.CachedString16() + leafLabelSegment;
                        }
                        else
                        {
                            leafLabelPart = StringTable.CachedText541() + leafLabelSegment;
                        }

                        // Unlike the inner levels, the leaf stores the Id returned by
                        // Labels.Create in listing.FolderName. When FindLabelId finds an existing
                        // label, FolderName holds whatever that call wrote through its ref
                        // parameter. Either way the value is later used as the label filter of the
                        // Gmail message list.
                        try
                        {
                            if (!FindLabelId(listing.Gmail, listing.PageToken, folderPath + leafLabelPart, ref listing.FolderName))
                            {
                                folderPath += leafLabelPart;
                                try
                                {
                                    folderPath = folderPath.Trim();
                                    folderPath = folderPath.Trim();
                                    Google.Apis.Gmail.v1.Data.Label label2 = new Google.Apis.Gmail.v1.Data.Label();
                                    if (folderPath.Length > 0)
                                    {
                                        label2.Name = folderPath;
                                        listing.FolderName = listing.Gmail.Users.Labels.Create(label2, listing.PageToken).Execute().Id;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                folderPath += leafLabelPart;
                            }
                        }
                        catch
                        {
                            folderPath += leafLabelPart;
                        }

                        // The break ends the walk right after the leaf, so exactly one leaf is
                        // handled per call.
                        break;
                    }

                    // The label path built above only drove label lookup and creation. The
                    // original folderPath comes back with each CachedString16 replaced by
                    // CachedText541, and that string is what reaches context.ServerPath.
                    folderPath = originalPath;
                    folderPath = folderPath.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                }
                else
                {
                    // For the IMAP branches, text holds the part of the path still to process, and
                    // folderPath is rebuilt from empty as the resolved server path, one segment at
                    // a time.
                    text = folderPath;
                    int backslashIndex = 1;
                    folderPath = string.Empty;
                    // The Chilkat branch. Unlike the other two branches, its segments are not
                    // passed through MapFolderName or the flat-layout rewrites. When
                    // defaultFolderName differs from CachedString1, dots in later segments become
                    // '_'.
                    if (pathCheckBox.Checked)
                    {
                        while (backslashIndex != -1)
                        {
                            backslashIndex = text.IndexOf('\\');
                            if (backslashIndex != -1)
                            {
                                // The '!' cut and the marker cut here work as in the Gmail branch:
                                // a missing marker makes Substring throw and leaves the segment as
                                // it was.
                                string mailboxSegment = text.Substring(0, backslashIndex);
                                int mailboxExclamationIndex = mailboxSegment.IndexOf('!', 0);
                                if (mailboxExclamationIndex != -1)
                                {
                                    mailboxSegment = mailboxSegment.Remove(mailboxExclamationIndex, mailboxSegment.Length - mailboxExclamationIndex);
                                }

                                try
                                {
                                    mailboxSegment = mailboxSegment.Substring(0, mailboxSegment.LastIndexOf(StringTable.CachedText498()));
                                }
                                catch
                                {
                                }

                                mailboxSegment = mailboxSegment.Trim();
                                // Joiner rule for the Chilkat branch: when defaultFolderName
                                // differs from CachedString1, it is used as the joiner itself.
                                // Otherwise CachedText585 is used when folderCreated is set, and
                                // CachedText541 otherwise. For example, with folderPath "Inbox"
                                // and a custom defaultFolderName, segment "a.b" becomes
                                // defaultFolderName + "a_b".
                                string mailboxPart = string.Empty;
                                if (folderPath.Length == 0)
                                {
                                    mailboxPart = mailboxSegment;
                                }
                                else
                                {
                                    if (defaultFolderName != StringTable.CachedString1())
                                    {
                                        mailboxSegment = mailboxSegment.Replace('.', '_');
                                        mailboxPart = defaultFolderName + mailboxSegment;
                                    }
                                    else if (folderCreated)
                                    {
                                        mailboxPart = StringTable.CachedText585() + mailboxSegment;
                                    }
                                    else
                                    {
                                        mailboxPart = StringTable.CachedText541() + mailboxSegment;
                                    }
                                }

                                try
                                {
                                    // Existence is checked by listing with the CachedText722
                                    // pattern. Each returned name is split on the server's
                                    // SeparatorChar string and rejoined with CachedText541, then
                                    // compared case-insensitively with the wanted path. A server
                                    // name "Inbox/Work" with separator "/" becomes "Inbox" +
                                    // CachedText541 + "Work" before the comparison. A name that
                                    // fails to parse is skipped by its own empty catch.
                                    Chilkat.Mailboxes listTree = clientImapTargetChilkat.ListMailboxes(folderPath + mailboxPart,
                                        StringTable.CachedText722());
                                    bool found = false;
                                    if (listTree.Count > 0)
                                    {
                                        try
                                        {
                                            char[] separator = clientImapTargetChilkat.SeparatorChar.ToCharArray();
                                            for (int i = 0; i < listTree.Count; i++)
                                            {
                                                try
                                                {
                                                    string[] array = listTree.GetName(i).Split(separator);
                                                    string joinedName = array[0];
                                                    for (int j = 1; j < array.Length; j++)
                                                    {
                                                        joinedName = joinedName + StringTable.CachedText541() + array[j];
                                                    }

                                                    if (string.Compare(joinedName, folderPath + mailboxPart, true) == 0)
                                                    {
                                                        found = true;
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

                                    // Only a mailbox not found by the listing is created.
                                    // CreateMailbox reports failure by returning false, which
                                    // leads to one alternate attempt instead of an exception.
                                    if (!found)
                                    {
                                        string value = folderPath;
                                        folderPath += mailboxPart;
                                        try
                                        {
                                            folderPath = folderPath.Trim();
                                            bool flag = clientImapTargetChilkat.CreateMailbox(folderPath);
                                            if (!flag)
                                            {
                                                try
                                                {
                                                    // The alternate name starts again from the parent
                                                    // path saved in value. It uses CachedText568 (when
                                                    // folderCreated is set) or CachedString93 as the
                                                    // joiner, and appends the plain segment without
                                                    // defaultFolderName. Even if this second create also
                                                    // fails, folderPath keeps the alternate name, and
                                                    // later segments nest under it.
                                                    folderPath = value;
                                                    if (folderCreated)
                                                    {
                                                        folderPath = folderPath + StringTable.CachedText568() + mailboxSegment;
                                                    }
                                                    else
                                                    {
                                                        folderPath = folderPath + StringTable.CachedString93() + mailboxSegment;
                                                    }

                                                    folderPath = folderPath.Trim();
                                                    // The alternate name is checked with a listing whose
                                                    // rejoin follows the same defaultFolderName,
                                                    // CachedText585 or CachedText541 rule as the first
                                                    // check uses in the leaf step. It is created only if
                                                    // no listed name matches.
                                                    listTree = clientImapTargetChilkat.ListMailboxes(folderPath,
                                                        StringTable.CachedText722());
                                                    found = false;
                                                    if (listTree.Count > 0)
                                                    {
                                                        try
                                                        {
                                                            char[] separator2 =
                                                                clientImapTargetChilkat.SeparatorChar.ToCharArray();
                                                            for (int k = 0; k < listTree.Count; k++)
                                                            {
                                                                try
                                                                {
                                                                    string[] alternateNameParts =
                                                                        listTree.GetName(k).Split(separator2);
                                                                    string alternateJoinedName = alternateNameParts[0];
                                                                    for (int l = 1; l < alternateNameParts.Length; l++)
                                                                    {
                                                                        if (defaultFolderName != StringTable.CachedString1())
                                                                        {
                                                                            alternateNameParts[l] =
                                                                                alternateNameParts[l].Replace('.', '_');
                                                                            alternateJoinedName = alternateJoinedName +
                                                                                     defaultFolderName +
                                                                                     alternateNameParts[l];
                                                                        }
                                                                        else if (folderCreated)
                                                                        {
                                                                            alternateJoinedName = alternateJoinedName + StringTable.CachedText585() + alternateNameParts[l];
                                                                        }
                                                                        else
                                                                        {
                                                                            alternateJoinedName = alternateJoinedName + StringTable.CachedText541() + alternateNameParts[l];
                                                                        }
                                                                    }

                                                                    if (string.Compare(alternateJoinedName, folderPath, true) == 0)
                                                                    {
                                                                        found = true;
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

                                                    if (!found)
                                                    {
                                                        flag = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        folderPath += mailboxPart;
                                    }
                                }
                                catch
                                {
                                    // Reached when listing itself throws, including a null result.
                                    // The segment is still appended so the walk carries on with
                                    // the expected nesting.
                                    folderPath += mailboxPart;
                                }

                                // The handled segment and its backslash are dropped before the
                                // next pass, exactly as in the Gmail walk.
                                text = text.Remove(0, backslashIndex + 1);
                                continue;
                            }

                            // Leaf step of the Chilkat branch: the rest of text is cleaned the
                            // same way as an inner segment and joined by the same rule.
                            int leafMailboxExclamationIndex = text.IndexOf('!', 0);
                            if (leafMailboxExclamationIndex != -1)
                            {
                                text = text.Remove(leafMailboxExclamationIndex, text.Length - leafMailboxExclamationIndex);
                            }

                            string leafMailboxSegment = text;
                            try
                            {
                                leafMailboxSegment = leafMailboxSegment.Substring(0, leafMailboxSegment.LastIndexOf(StringTable.CachedText498()));
                            }
                            catch
                            {
                            }

                            leafMailboxSegment = leafMailboxSegment.Trim();
                            string newValue = string.Empty;
                            if (folderPath.Length == 0)
                            {
                                newValue = leafMailboxSegment;
                            }
                            else
                            {
                                if (defaultFolderName != StringTable.CachedString1())
                                {
                                    leafMailboxSegment = leafMailboxSegment.Replace('.', '_');
                                    newValue = defaultFolderName + leafMailboxSegment;
                                }
                                else if (folderCreated)
                                {
                                    newValue = StringTable.CachedText585() + leafMailboxSegment;
                                }
                                else
                                {
                                    newValue = StringTable.CachedText541() + leafMailboxSegment;
                                }
                            }

                            try
                            {
                                // The leaf check rejoins listed names with the defaultFolderName,
                                // CachedText585 or CachedText541 rule. The inner-segment check
                                // above always rejoins with CachedText541.
                                Chilkat.Mailboxes listTree2 = clientImapTargetChilkat.ListMailboxes(folderPath + newValue,
                                    StringTable.CachedText722());
                                bool found2 = false;
                                if (listTree2.Count > 0)
                                {
                                    try
                                    {
                                        char[] separator3 = clientImapTargetChilkat.SeparatorChar.ToCharArray();
                                        for (int m = 0; m < listTree2.Count; m++)
                                        {
                                            try
                                            {
                                                string[] leafNameParts = listTree2.GetName(m).Split(separator3);
                                                string leafJoinedName = leafNameParts[0];
                                                for (int n = 1; n < leafNameParts.Length; n++)
                                                {
                                                    if (defaultFolderName != StringTable.CachedString1())
                                                    {
                                                        leafNameParts[n] = leafNameParts[n].Replace('.', '_');
                                                        leafJoinedName = leafJoinedName + defaultFolderName +
                                                                 leafNameParts[n];
                                                    }
                                                    else if (folderCreated)
                                                    {
                                                        leafJoinedName = leafJoinedName + StringTable.CachedText585() + leafNameParts[n];
                                                    }
                                                    else
                                                    {
                                                        leafJoinedName = leafJoinedName + StringTable.CachedText541() + leafNameParts[n];
                                                    }
                                                }

                                                if (string.Compare(leafJoinedName, folderPath + newValue, true) == 0)
                                                {
                                                    found2 = true;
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

                                // A leaf that is not found is created under the accumulated path.
                                // If CreateMailbox returns false, the same alternate-name attempt
                                // as for inner segments follows, but here a further recovery step
                                // comes after it.
                                if (!found2)
                                {
                                    string leafParentPath = folderPath;
                                    folderPath += newValue;
                                    try
                                    {
                                        folderPath = folderPath.Trim();
                                        bool leafCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                        if (!leafCreated)
                                        {
                                            try
                                            {
                                                // The parent path saved in leafParentPath is the
                                                // base of the alternate name, so a failed first
                                                // attempt leaves no trace in folderPath.
                                                folderPath = leafParentPath;
                                                if (folderCreated)
                                                {
                                                    folderPath = folderPath + StringTable.CachedText568() + leafMailboxSegment;
                                                }
                                                else
                                                {
                                                    folderPath = folderPath + StringTable.CachedString93() + leafMailboxSegment;
                                                }

                                                folderPath = folderPath.Trim();
                                                listTree2 = clientImapTargetChilkat.ListMailboxes(folderPath,
                                                    StringTable.CachedText722());
                                                found2 = false;
                                                if (listTree2 != null && listTree2.Count > 0)
                                                {
                                                    try
                                                    {
                                                        char[] separator4 =
                                                            clientImapTargetChilkat.SeparatorChar.ToCharArray();
                                                        for (int mailboxIndex = 0; mailboxIndex < listTree2.Count; mailboxIndex++)
                                                        {
                                                            try
                                                            {
                                                                string[] alternateLeafNameParts =
                                                                    listTree2.GetName(mailboxIndex).Split(separator4);
                                                                string alternateLeafJoinedName = alternateLeafNameParts[0];
                                                                for (int partIndex = 1; partIndex < alternateLeafNameParts.Length; partIndex++)
                                                                {
                                                                    if (defaultFolderName != StringTable.CachedString1())
                                                                    {
                                                                        alternateLeafNameParts[partIndex] =
                                                                            alternateLeafNameParts[partIndex].Replace('.', '_');
                                                                        alternateLeafJoinedName = alternateLeafJoinedName +
                                                                                 defaultFolderName +
                                                                                 alternateLeafNameParts[partIndex];
                                                                    }
                                                                    else if (folderCreated)
                                                                    {
                                                                        alternateLeafJoinedName = alternateLeafJoinedName + StringTable.CachedText585() + alternateLeafNameParts[partIndex];
                                                                    }
                                                                    else
                                                                    {
                                                                        alternateLeafJoinedName = alternateLeafJoinedName + StringTable.CachedText541() + alternateLeafNameParts[partIndex];
                                                                    }
                                                                }

                                                                if (string.Compare(alternateLeafJoinedName, folderPath, true) == 0)
                                                                {
                                                                    found2 = true;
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

                                                // If the alternate leaf create also returns false,
                                                // the client is disconnected, reconnected to
                                                // imapServer and logged in with the stored
                                                // credentials. Errors from each of those steps are
                                                // ignored. Only when Connect returns true is the
                                                // form's chilkatImap field set to this client.
                                                if (!found2)
                                                {
                                                    leafCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                    if (!leafCreated)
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
                                                            bool reconnected = clientImapTargetChilkat.Connect(imapServer);
                                                            if (reconnected)
                                                            {
                                                                clientImapTargetChilkat.Login(imapUser, imapPassword);
                                                                chilkatImap = clientImapTargetChilkat;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The last attempt rewrites every CachedText541
                                                        // separator to CachedString93, drops the first
                                                        // character of the path, and creates once more. Its
                                                        // result is not checked, and the rewritten path is
                                                        // what ends up in folderPath.
                                                        folderPath = folderPath.Replace(StringTable.CachedText541(), StringTable.CachedString93());
                                                        folderPath = folderPath.Remove(0, 1);
                                                        leafCreated = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    folderPath += newValue;
                                }
                            }
                            catch
                            {
                                folderPath += newValue;
                            }

                            break;
                        }
                    }
                    else
                    {
                        // With connectionMode 1, a disconnected MailBee client is replaced by a
                        // new instance that connects to imapServer on imapPort and logs in. The
                        // form field takes the new client only when both steps succeed. The local
                        // variable keeps the new instance either way, and that instance is what
                        // the context receives after the walk.
                        if (connectionMode == 1)
                        {
                            try
                            {
                                if (!clientImapTargetX.IsConnected)
                                {
                                    try
                                    {
                                        clientImapTargetX = new MailBee.ImapMail.Imap();
                                        if (clientImapTargetX.Connect(imapServer, imapPort))
                                        {
                                            if (clientImapTargetX.Login(imapUser, imapPassword))
                                            {
                                                mailBeeImap = clientImapTargetX;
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

                        // Walk for the Aspose and MailBee branches. It uses the same
                        // segment-by-segment structure as above, with cleanup, mapping, joining,
                        // an existence check and creation per level.
                        while (backslashIndex != -1)
                        {
                            backslashIndex = text.IndexOf('\\');
                            if (backslashIndex != -1)
                            {
                                string folderSegment = text.Substring(0, backslashIndex);
                                int folderExclamationIndex = folderSegment.IndexOf('!', 0);
                                if (folderExclamationIndex != -1)
                                {
                                    folderSegment = folderSegment.Remove(folderExclamationIndex, folderSegment.Length - folderExclamationIndex);
                                }

                                try
                                {
                                    folderSegment = folderSegment.Substring(0, folderSegment.LastIndexOf(StringTable.CachedText498()));
                                }
                                catch
                                {
                                }

                                folderSegment = folderSegment.Trim();
                                // Here mapping runs before the flat-layout rewrite, the reverse of
                                // the Gmail order, so the rewrite sees the mapped name. Only two
                                // case-sensitive patterns are checked, and the first one found
                                // wins.
                                string folderMappedName = string.Empty;
                                if (enableOptionCheck.Checked)
                                {
                                    folderMappedName = MapFolderName(ref folderSegment);
                                }

                                if (folderMappedName.Length > 0)
                                {
                                    folderSegment = folderMappedName;
                                }

                                if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                                {
                                    if (folderSegment.IndexOf(StringTable.CachedText842(), 0) != -1)
                                    {
                                        folderSegment = folderSegment.Replace(StringTable.CachedText842(), StringTable.CachedText847());
                                    }
                                    else if (folderSegment.IndexOf(StringTable.CachedText848(), 0) != -1)
                                    {
                                        folderSegment = folderSegment.Replace(StringTable.CachedText848(), StringTable.CachedText849());
                                    }
                                }

                                // The joiner rule is the same as in the Chilkat branch. The first
                                // segment is bare, and later ones take defaultFolderName (with
                                // dots turned into '_'), CachedText585 or CachedText541.
                                string folderPart = string.Empty;
                                if (folderPath.Length == 0)
                                {
                                    folderPart = folderSegment;
                                }
                                else if (defaultFolderName != StringTable.CachedString1())
                                {
                                    folderSegment = folderSegment.Replace('.', '_');
                                    folderPart = defaultFolderName + folderSegment;
                                }
                                else if (folderCreated)
                                {
                                    folderPart = StringTable.CachedText585() + folderSegment;
                                }
                                else
                                {
                                    folderPart = StringTable.CachedText541() + folderSegment;
                                }

                                try
                                {
                                    // connectionMode 0 uses the Aspose client's ExistFolder and
                                    // CreateFolder. Any other value uses MailBee, where an empty
                                    // DownloadFolders result for the exact name counts as absent.
                                    if (connectionMode == 0)
                                    {
                                        if (!clientImapTarget.ExistFolder(folderPath + folderPart))
                                        {
                                            folderPath += folderPart;
                                            try
                                            {
                                                folderPath = folderPath.Trim();
                                                clientImapTarget.CreateFolder(folderPath);
                                            }
                                            catch (Exception ex)
                                            {
                                                // When flat layout is on and the create error
                                                // message contains CachedText569, folderCreated is
                                                // set for good. The whole path is then prefixed with
                                                // CachedText568 and created if absent. Because the
                                                // flag persists, every later segment and later call
                                                // switches to the CachedText585 joiner.
                                                if (flatLayoutCheckBox.Checked &&
                                                    ex.Message.IndexOf(StringTable.CachedText569(), 0) != -1)
                                                {
                                                    folderCreated = true;
                                                    folderPath = StringTable.CachedText568() + folderPath;
                                                    if (!clientImapTarget.ExistFolder(folderPath))
                                                    {
                                                        clientImapTarget.CreateFolder(folderPath);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            folderPath += folderPart;
                                        }
                                    }
                                    else
                                    {
                                        // DownloadFolders(false, null, name) is asked for just the
                                        // wanted name. Any non-empty collection means the folder
                                        // already exists, and the segment is only appended.
                                        MailBee.ImapMail.FolderCollection folderCollection = clientImapTargetX.DownloadFolders(false,
                                            null, folderPath + folderPart);
                                        if (folderCollection.Count == 0)
                                        {
                                            folderPath += folderPart;
                                            try
                                            {
                                                folderPath = folderPath.Trim();
                                                clientImapTargetX.CreateFolder(folderPath);
                                            }
                                            catch (Exception ex2)
                                            {
                                                // Two independent recoveries follow a MailBee create
                                                // error, and both can run for the same exception.
                                                // The first is the flat-layout prefix retry on
                                                // CachedText569. The second fires on CachedText850.
                                                if (flatLayoutCheckBox.Checked &&
                                                    ex2.Message.IndexOf(StringTable.CachedText569(), 0) != -1)
                                                {
                                                    folderCreated = true;
                                                    folderPath = StringTable.CachedText568() + folderPath;
                                                    folderCollection =
                                                        clientImapTargetX.DownloadFolders(false, null, folderPath);
                                                    if (folderCollection.Count == 0)
                                                    {
                                                        clientImapTargetX.CreateFolder(folderPath);
                                                    }
                                                }

                                                // On a CachedText850 error, every '@' in the path
                                                // becomes '_'. CachedText773, CachedText505 and
                                                // CachedText851 are each replaced by CachedString1,
                                                // and the folder is created under the rewritten
                                                // name, which then stays in folderPath.
                                                if (ex2.Message.IndexOf(StringTable.CachedText850()) != -1)
                                                {
                                                    folderPath = folderPath.Replace('@', '_');
                                                    folderPath = folderPath.Replace(StringTable.CachedText773(), StringTable.CachedString1());
                                                    folderPath = folderPath.Replace(StringTable.CachedText505(), StringTable.CachedString1());
                                                    folderPath = folderPath.Replace(StringTable.CachedText851(), StringTable.CachedString1());
                                                    clientImapTargetX.CreateFolder(folderPath);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            folderPath += folderPart;
                                        }
                                    }
                                }
                                catch
                                {
                                    // A failed existence check still appends the segment, so the
                                    // walk keeps its nesting even without a server answer.
                                    folderPath += folderPart;
                                }

                                // The handled segment is removed from text, and the loop goes on
                                // to the next backslash.
                                text = text.Remove(0, backslashIndex + 1);
                                continue;
                            }

                            // Leaf step for the Aspose and MailBee branches. It uses the same
                            // cleanup, mapping, flat-layout rewrite and joiner rule as the inner
                            // segments.
                            int leafFolderExclamationIndex = text.IndexOf('!', 0);
                            if (leafFolderExclamationIndex != -1)
                            {
                                text = text.Remove(leafFolderExclamationIndex, text.Length - leafFolderExclamationIndex);
                            }

                            string leafFolderSegment = text;
                            try
                            {
                                leafFolderSegment = leafFolderSegment.Substring(0, leafFolderSegment.LastIndexOf(StringTable.CachedText498()));
                            }
                            catch
                            {
                            }

                            leafFolderSegment = leafFolderSegment.Trim();
                            string leafFolderMappedName = string.Empty;
                            if (enableOptionCheck.Checked)
                            {
                                leafFolderMappedName = MapFolderName(ref leafFolderSegment);
                            }

                            if (leafFolderMappedName.Length > 0)
                            {
                                leafFolderSegment = leafFolderMappedName;
                            }

                            if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                            {
                                if (leafFolderSegment.IndexOf(StringTable.CachedText842(), 0) != -1)
                                {
                                    leafFolderSegment = leafFolderSegment.Replace(StringTable.CachedText842(), StringTable.CachedText847());
                                }
                                else if (leafFolderSegment.IndexOf(StringTable.CachedText848(), 0) != -1)
                                {
                                    leafFolderSegment = leafFolderSegment.Replace(StringTable.CachedText848(), StringTable.CachedText849());
                                }
                            }

                            string leafFolderPart = string.Empty;
                            if (folderPath.Length == 0)
                            {
                                leafFolderPart = leafFolderSegment;
                            }
                            else if (defaultFolderName != StringTable.CachedString1())
                            {
                                leafFolderSegment = leafFolderSegment.Replace('.', '_');
                                leafFolderPart = defaultFolderName + leafFolderSegment;
                            }
                            else if (folderCreated)
                            {
                                leafFolderPart = StringTable.CachedText585() + leafFolderSegment;
                            }
                            else
                            {
                                leafFolderPart = StringTable.CachedText541() + leafFolderSegment;
                            }

                            try
                            {
                                // The leaf is checked and created through the same client choice
                                // as the inner segments, so all levels of one path go to one
                                // client.
                                if (connectionMode == 0)
                                {
                                    if (!clientImapTarget.ExistFolder(folderPath + leafFolderPart))
                                    {
                                        folderPath += leafFolderPart;
                                        try
                                        {
                                            folderPath = folderPath.Trim();
                                            clientImapTarget.CreateFolder(folderPath);
                                        }
                                        catch (Exception ex3)
                                        {
                                            if (flatLayoutCheckBox.Checked &&
                                                ex3.Message.IndexOf(StringTable.CachedText569(), 0) != -1)
                                            {
                                                folderCreated = true;
                                                folderPath = StringTable.CachedText568() + folderPath;
                                                if (!clientImapTarget.ExistFolder(folderPath))
                                                {
                                                    clientImapTarget.CreateFolder(folderPath);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        folderPath += leafFolderPart;
                                    }
                                }
                                else
                                {
                                    MailBee.ImapMail.FolderCollection folderCollection2 = clientImapTargetX.DownloadFolders(false, null,
                                        folderPath + leafFolderPart);
                                    if (folderCollection2.Count == 0)
                                    {
                                        folderPath += leafFolderPart;
                                        try
                                        {
                                            folderPath = folderPath.Trim();
                                            clientImapTargetX.CreateFolder(folderPath);
                                        }
                                        catch (Exception ex4)
                                        {
                                            // The leaf keeps the same two recoveries as the inner
                                            // segments. A third follows only here.
                                            if (flatLayoutCheckBox.Checked &&
                                                ex4.Message.IndexOf(StringTable.CachedText569(), 0) != -1)
                                            {
                                                folderCreated = true;
                                                folderPath = StringTable.CachedText568() + folderPath;
                                                folderCollection2 =
                                                    clientImapTargetX.DownloadFolders(false, null, folderPath);
                                                if (folderCollection2.Count == 0)
                                                {
                                                    clientImapTargetX.CreateFolder(folderPath);
                                                }
                                            }

                                            if (ex4.Message.IndexOf(StringTable.CachedText850()) != -1)
                                            {
                                                folderPath = folderPath.Replace('@', '_');
                                                folderPath = folderPath.Replace(StringTable.CachedText773(), StringTable.CachedString1());
                                                folderPath = folderPath.Replace(StringTable.CachedText505(), StringTable.CachedString1());
                                                folderPath = folderPath.Replace(StringTable.CachedText851(), StringTable.CachedString1());
                                                clientImapTargetX.CreateFolder(folderPath);
                                            }

                                            // On an error containing CachedText852 (compared
                                            // ignoring case), every CachedText541 separator
                                            // becomes CachedString93 and one more create is tried.
                                            // Its failure is ignored, and the rewritten path stays
                                            // in folderPath.
                                            if (ex4.Message.IndexOf(StringTable.CachedText852(), StringComparison.OrdinalIgnoreCase) !=
                                                -1)
                                            {
                                                folderPath = folderPath.Replace(StringTable.CachedText541(), StringTable.CachedString93());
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
                                    {
                                        folderPath += leafFolderPart;
                                    }
                                }
                            }
                            catch
                            {
                                // A failed leaf check still appends the leaf, so folderPath always
                                // ends with the leaf name when this branch completes.
                                folderPath += leafFolderPart;
                            }

                            // The leaf is the last segment, so the walk ends here.
                            break;
                        }
                    }
                }
            }

            // These two assignments must follow the walk. The converter then receives the resolved
            // path and whichever MailBee instance the reconnect step may have created.
            context.ServerPath = folderPath;
            context.MailBeeClient = clientImapTargetX;

            // For the Gmail case a message list request is built for the user id, filtered by the
            // label id in FolderName, and told to leave out spam and trash. It is executed once
            // here and kept in the listing for the converter.
            listing.MessageListRequest = null;
            if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
            {
                listing.MessageListRequest = listing.Gmail.Users.Messages.List(listing.PageToken);
                listing.MessageListRequest.LabelIds = listing.FolderName;
                listing.MessageListRequest.IncludeSpamTrash = false;
                listing.MessageListRequest.Execute();
            }

            // The mbox name is the text after the last backslash of folderPath. For "D:\out\Inbox"
            // it is "Inbox", giving "D:\out\Inbox" + CachedString16 + "Inbox" + CachedText853.
            // Without a backslash the name stays as initialised.
            if (iSavingType == 22 || iSavingType == 4)
            {
                string mboxName = string.Empty;
                int lastBackslashIndex = folderPath.LastIndexOf('\\');
                if (lastBackslashIndex != -1)
                {
                    mboxName = folderPath.Substring(lastBackslashIndex + 1);
                }

                // Saving type 22 only records the mbox path through OpimRecorder, marked as
                // OPIMType.MBox. It opens no writer.
                if (iSavingType == 22)
                {
                    OpimRecorder.WriteOPIM(folderPath + StringTable.CachedString16() + mboxName + StringTable.CachedText853(),
                        OPIMType.MBox);
                }
                else
                {
                    string mboxPath = folderPath + StringTable.CachedString16() + mboxName + StringTable.CachedText853();
                    // Any previous writer is disposed first. A new mboxrd writer is opened on a new
                    // file, or appends to the file when it already exists.
                    if (mboxWriter != null)
                    {
                        mboxWriter.Dispose();
                        mboxWriter = null;
                    }

                    if (!File.Exists(mboxPath))
                    {
                        mboxWriter = new MboxrdStorageWriter(mboxPath, false);
                    }
                    else
                    {
                        mboxWriter = new MboxrdStorageWriter(new FileStream(mboxPath, FileMode.Append, FileAccess.Write), false);
                    }
                }
            }
            else if (iSavingType == 12)
            {
                // For saving type 12, folderPath must contain a backslash. Otherwise Substring(0,
                // -1) throws and the outer catch ends the method before any message is converted.
                string lastSegmentName = string.Empty;
                int nameBackslashIndex = folderPath.LastIndexOf('\\');
                if (nameBackslashIndex != -1)
                {
                    lastSegmentName = folderPath.Substring(nameBackslashIndex + 1);
                    lastSegmentName = lastSegmentName.Replace(StringTable.CachedString99(), StringTable.CachedString1());
                }

                int parentBackslashIndex = folderPath.ToString().LastIndexOf('\\');
                string strSourceFolderPath = folderPath.Substring(0, parentBackslashIndex);
                string rebuiltFolderPath = strSourceFolderPath;
                rebuiltFolderPath = rebuiltFolderPath + StringTable.CachedString16() + lastSegmentName;
            }

            // The address set is emptied for each folder because saving type 26 reports its count
            // in the summary.
            collectedAddresses.Clear();
            int messageFileCount = 0;
            listing.NextIndex = 0;
            string sourceTreePath = strTreePathSource.ToString();
            // File.GetAttributes throws for a missing path, which ends the method through the
            // outer catch. The equality test alone matches only when Directory is the sole flag.
            // Combined flags rely on the CachedText854 substring test against the flags' text.
            FileAttributes attributes = File.GetAttributes(sourceTreePath);
            bool isDirectorySource = false;
            if (attributes.ToString().IndexOf(StringTable.CachedText854()) != -1 || attributes == FileAttributes.Directory)
            {
                // Only the top level of the directory is scanned with the CachedString106 pattern.
                // Subfolders are handled by other calls, and the converter's item index restarts
                // at 0.
                listing.MessageIds = Directory.GetFiles(sourceTreePath, StringTable.CachedString106(), SearchOption.TopDirectoryOnly);
                context.ItemIndex = 0;
                isDirectorySource = true;
                for (int fileIndex = 0; fileIndex < listing.MessageIds.Length; fileIndex++)
                {
                    if (IsStopped)
                    {
                        break;
                    }

                    string path = listing.MessageIds[fileIndex];
                    // messageFileCount counts only files with one of three extensions, compared in lower
                    // case. MessageIds still holds every matched file, so passes may cover more
                    // items than the total reported. Stopping mid-count leaves messageFileCount partial.
                    if (path.ToLower().EndsWith(StringTable.CachedText855()) || path.ToLower().EndsWith(StringTable.CachedText856()) ||
                        path.ToLower().EndsWith(StringTable.CachedText857()))
                    {
                        messageFileCount++;
                    }
                }
            }
            else
            {
                // A single-file source becomes a one-entry list and always counts as one message
                // file, whatever its extension.
                listing.MessageIds = new string[1];
                listing.MessageIds[0] = strTreePathSource;
                messageFileCount++;
            }

            SetStatusMessage(StringTable.CachedString1(), true);
            // At most three passes run. The first covers every index, and each later pass covers
            // only the indices that the previous pass collected in ProcessedIds.
            int maxPasses = 3;
            List<int> list = new List<int>();
            try
            {
                BatchProgress progress = new BatchProgress();
                progress.Listing = listing;
                progress.Counter = 1;
                // Example: 10 files. Pass 1 covers indices 0 to 9 and collects {3, 3, 7}, which is
                // reduced to [3, 7]. The status then shows pass 2 with 2 items, and pass 2 runs
                // over {3, 7} only. After pass 3 the counter reaches 4, the loop ends, and
                // whatever pass 3 collected is logged as leftover.
                while (progress.Counter <= maxPasses)
                {
                    ExportState exportState = new ExportState();
                    exportState.Progress = progress;
                    IEnumerable<int> source;
                    // The whole index range is used on the first pass. After that, the collected
                    // indices define the work.
                    if (progress.Counter == 1 || list.Count == 0)
                    {
                        source = Enumerable.Range(0, listing.MessageIds.Length);
                    }
                    else
                    {
                        // Duplicates are removed and only indices accepted by listing.IsValidIndex
                        // are kept. If none survive, the loop stops with list still holding the
                        // previous pass's indices for the summary.
                        HashSet<int> hashSet = new HashSet<int>(list.Where(listing.IsValidIndex));
                        if (hashSet.Count == 0)
                        {
                            break;
                        }

                        source = hashSet;
                    }

                    // Each pass gets fresh bags, so results never carry over between passes except
                    // through list.
                    exportState.ProcessedIds = new ConcurrentBag<int>();
                    exportState.Errors = new ConcurrentBag<string>();
                    exportState.CancelToken = cancellationSource.Token;
                    // GetThreadCount decides the parallelism for this source path. The
                    // cancellation token lets Parallel.ForEach stop starting new items when a stop
                    // is requested.
                    ParallelOptions parallelOptions = new ParallelOptions
                    {
                        MaxDegreeOfParallelism = GetThreadCount(sourceTreePath, null),
                        CancellationToken = exportState.CancelToken
                    };
                    // For saving type 21 outside the Gmail case, messages are processed one at a
                    // time, so a single IMAP client connection is never used by more than one
                    // worker.
                    if (iSavingType == 21)
                    {
                        if (!((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked))
                        {
                            parallelOptions.MaxDegreeOfParallelism = 1;
                        }
                    }

                    try
                    {
                        // ConvertMessage is called once per index in source. A cancellation ends
                        // the ForEach with OperationCanceledException, which is swallowed here and
                        // checked right after.
                        Parallel.ForEach(source, parallelOptions, exportState.ConvertMessage);
                    }
                    catch (OperationCanceledException)
                    {
                    }

                    // Either the token or the cancelRequested field ends all passes. list keeps
                    // the indices of the last finished pass.
                    if (exportState.CancelToken.IsCancellationRequested || cancelRequested)
                    {
                        break;
                    }

                    // An empty bag means nothing needs another pass, so list becomes empty and no
                    // leftover lines are logged.
                    if (exportState.ProcessedIds.IsEmpty)
                    {
                        list = exportState.ProcessedIds.Distinct().ToList();
                        break;
                    }

                    // The status text gets the number of the coming pass and how many indices it
                    // will cover. A formatting failure is ignored.
                    list = exportState.ProcessedIds.Distinct().ToList();
                    try
                    {
                        SetStatusMessage(string.Format(StringTable.CachedText858(), progress.Counter + 1, list.Count), false);
                    }
                    catch
                    {
                    }

                    progress.Counter++;
                }
            }
            finally
            {
                try
                {
                    // The finally block runs after a normal end, a break or an exception in the
                    // pass loop. Example: strSourceDirectory "C:\src" (length 6) and
                    // strTreePathSource "C:\src\A\B" give "A\B", cut at its last backslash to "A".
                    // With "C:\src\A" there is no backslash, so the last segment of
                    // strSourceDirectory, "src", is used.
                    int sourceDirectoryLength = ((strSourceDirectory != null) ? strSourceDirectory.Length : 0);
                    string summaryFolderName;
                    // isDirectorySource is set only for a directory source. A single-file source logs its full
                    // path.
                    if (isDirectorySource && sourceDirectoryLength + 1 < strTreePathSource.Length)
                    {
                        summaryFolderName = strTreePathSource.Substring(sourceDirectoryLength + 1);
                        int summaryBackslashIndex = summaryFolderName.LastIndexOf('\\');
                        if (summaryBackslashIndex != -1)
                        {
                            summaryFolderName = summaryFolderName.Substring(0,
                                summaryBackslashIndex);
                        }
                        else
                        {
                            summaryFolderName = strSourceDirectory ?? StringTable.CachedString1();
                            summaryBackslashIndex = summaryFolderName.LastIndexOf('\\');
                            summaryFolderName = summaryBackslashIndex != -1
                                ? summaryFolderName.Substring(summaryBackslashIndex + 1)
                                : StringTable.CachedString1();
                        }
                    }
                    else
                    {
                        summaryFolderName = strTreePathSource;
                    }

                    // The same heading line, naming the folder, goes to both the error output and
                    // the log.
                    AppendErrorLine(StringTable.CachedText859() + summaryFolderName);
                    AppendLogLine(StringTable.CachedText859() + summaryFolderName);

                    // Saving type 26 reports the collected address count. Every other type reports
                    // NextIndex against the messageFileCount total.
                    if (iSavingType == 26)
                    {
                        // For saving type 26, the summary reports how many addresses were
                        // collected instead of a message count.
                        AppendErrorLine(string.Format(StringTable.CachedText860(), collectedAddresses.Count));
                    }
                    else
                    {
                        AppendErrorLine(string.Format(StringTable.CachedText861(), listing.NextIndex, messageFileCount));
                    }

                    // A full collection runs and pending finalizers are awaited before the
                    // leftover report, so objects freed by the passes are released before logging.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    // Each leftover index is turned back into its source file path through
                    // listing.MessageIds. The count goes to both outputs, and the individual paths
                    // go only to the log.
                    if (list?.Count > 0)
                    {
                        AppendErrorLine(string.Format(StringTable.CachedText862(), list.Count));
                        AppendLogLine(string.Format(StringTable.CachedText862(), list.Count));
                        for (int leftoverIndex = 0; leftoverIndex < list.Count; leftoverIndex++)
                        {
                            AppendLogLine(StringTable.CachedText863() + listing.MessageIds[list[leftoverIndex]]);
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
