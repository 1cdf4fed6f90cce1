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
    /// Recreates one source folder on the target and converts its message files. For saving type 21
    /// it first builds the folder path on the target level by level, as Gmail labels, Chilkat
    /// mailboxes, or Aspose or MailBee IMAP folders. Types 22 and 4 prepare an mbox file. It then
    /// runs up to three conversion passes and writes a summary to the error and log output.
    /// strCurrentFolder is stored as context.Username.
    /// </summary>
    public void ReadFolderStructure(int num, int iSavingType, FolderInfo folderInfo_Write, string folderPath,
        string strTreePathSource, string strCurrentFolder, ExchangeFolderInfo parentOffice365Folder,
        Aspose.Email.Clients.Imap.ImapClient clientImapTarget, Chilkat.Imap clientImapTargetChilkat,
        MailBee.ImapMail.Imap clientImapTargetX)
    {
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
        // Every failure in folder creation, listing, conversion or summary logging is swallowed,
        // so the method always returns normally.
        try
        {
            FolderListingState listing = new FolderListingState();
            listing.Context = context;
            // Resets the per-folder message count and overwrites the instance client fields with
            // this call's clients. The conversion code reads these fields.
            folderMessageCount = 0;
            asposeImapClient = clientImapTarget;
            mailBeeImap = clientImapTargetX;
            chilkatImap = clientImapTargetChilkat;
            listing.ExchangeFolder = parentOffice365Folder;
            listing.Gmail = null;
            listing.PageToken = string.Empty;
            listing.FolderName = string.Empty;
            string text;
            if (iSavingType == 21)
            {
                if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
                {
                    listing.Gmail = gmailService;
                    // In this mode PageToken carries the Gmail user id passed to Labels.Create and
                    // Messages.List, not a paging token. A name without '@' gets CachedText552
                    // appended.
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

                if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
                {
                    listing.Gmail = gmailService;
                    // text2 keeps the original path. In the Gmail branch, the label path built
                    // below only drives label lookup and creation, and folderPath is restored
                    // afterwards.
                    string text2 = folderPath;
                    string text3 = folderPath;
                    folderPath = string.Empty;
                    int num2 = 1;
                    while (num2 != -1)
                    {
                        // Splits the remaining path at the first backslash. Each pass handles one
                        // segment and removes it together with the backslash at the bottom of the
                        // block. The text after the last backslash is handled below the if and
                        // ends the loop. "A\B\C" yields A, then B, then C.
                        num2 = text3.IndexOf('\\');
                        if (num2 != -1)
                        {
                            string text4 = text3.Substring(0, num2);
                            // Everything from the first '!' onward is dropped from the segment.
                            // For example, "Inbox!2" becomes "Inbox".
                            int num3 = text4.IndexOf('!', 0);
                            if (num3 != -1)
                            {
                                text4 = text4.Remove(num3, text4.Length - num3);
                            }

                            // When CachedText498 does not occur, LastIndexOf returns -1 and
                            // Substring throws ArgumentOutOfRangeException. The empty catch then
                            // keeps the segment unchanged. When it does occur, everything from its
                            // last occurrence onward is cut.
                            try
                            {
                                text4 = text4.Substring(0, text4.LastIndexOf(StringTable.CachedText498()));
                            }
                            catch
                            {
                            }

                            text4 = text4.Trim();
                            // Only the first matching rule in this else-if chain is applied to a
                            // segment.
                            if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                            {
                                if (text4.IndexOf(StringTable.CachedText839(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    text4 = text4.Replace(StringTable.CachedText839(), StringTable.CachedText840());
                                }
                                else if (text4.IndexOf(StringTable.CachedText841(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    text4 = text4.Replace(StringTable.CachedText841(), StringTable.CachedText840());
                                }
                                else if (text4.IndexOf(StringTable.CachedText842(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    text4 = text4.Replace(StringTable.CachedText842(), StringTable.CachedText840());
                                }
                                else if (text4.IndexOf(StringTable.CachedText843(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    text4 = text4.Replace(StringTable.CachedText843(), StringTable.CachedText844());
                                }
                                else if (text4.IndexOf(StringTable.CachedText845(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    text4 = text4.Replace(StringTable.CachedText845(), StringTable.CachedText846());
                                }
                            }

                            // Once folderCreated is set, dots in segment names become underscores,
                            // so "a.b" becomes "a_b".
                            if (folderCreated)
                            {
                                text4 = text4.Replace('.', '_');
                            }

                            // MapFolderName runs only when enableOptionCheck is checked. A
                            // non-empty result replaces the segment. With an empty result, the
                            // segment stays as left through the ref argument.
                            string text5 = string.Empty;
                            if (enableOptionCheck.Checked)
                            {
                                text5 = MapFolderName(ref text4);
                            }

                            if (text5.Length > 0)
                            {
                                text4 = text5;
                            }

                            // The first level carries no separator. Deeper levels are prefixed
                            // with CachedText585 once folderCreated is set, CachedString16 for
                            // ConversionMode 32, and CachedText541 otherwise.
                            string text7 = string.Empty;
                            if (folderPath.Length == 0)
                            {
                                text7 = text4;
                            }
                            else if (folderCreated)
                            {
                                text7 = StringTable.CachedText585() + text4;
                            }
                            else if (ConversionMode == 32)
                            {
                                text7 = StringTable.CachedString16() + text4;
                            }
                            else
                            {
                                text7 = StringTable.CachedText541() + text4;
                            }

                            try
                            {
                                // FolderName is passed by ref to the lookup. When FindLabelId
                                // returns false, a label named with the full accumulated path is
                                // created. Intermediate levels do not record the created label's
                                // id.
                                if (!FindLabelId(listing.Gmail, listing.PageToken, folderPath + text7, ref listing.FolderName))
                                {
                                    folderPath += text7;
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
                                    // Whether the label was found, created, failed to create, or
                                    // the lookup threw, the segment is appended. This keeps
                                    // folderPath at the right depth for the next level.
                                    folderPath += text7;
                                }
                            }
                            catch
                            {
                                folderPath += text7;
                            }

                            // Removes the handled segment plus its backslash. A trailing backslash
                            // would leave an empty last segment.
                            text3 = text3.Remove(0, num2 + 1);
                            continue;
                        }

                        int num4 = text3.IndexOf('!', 0);
                        if (num4 != -1)
                        {
                            text3 = text3.Remove(num4, text3.Length - num4);
                        }

                        string text8 = text3;
                        try
                        {
                            text8 = text8.Substring(0, text8.LastIndexOf(StringTable.CachedText498()));
                        }
                        catch
                        {
                        }

                        text8 = text8.Trim();
                        if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                        {
                            if (text8.IndexOf(StringTable.CachedText839(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                text8 = text8.Replace(StringTable.CachedText839(), StringTable.CachedText840());
                            }
                            else if (text8.IndexOf(StringTable.CachedText841(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                text8 = text8.Replace(StringTable.CachedText841(), StringTable.CachedText840());
                            }
                            else if (text8.IndexOf(StringTable.CachedText842(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                text8 = text8.Replace(StringTable.CachedText842(), StringTable.CachedText840());
                            }
                            else if (text8.IndexOf(StringTable.CachedText843(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                text8 = text8.Replace(StringTable.CachedText843(), StringTable.CachedText844());
                            }
                            else if (text8.IndexOf(StringTable.CachedText845(), 0, StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                text8 = text8.Replace(StringTable.CachedText845(), StringTable.CachedText846());
                            }
                        }

                        if (folderCreated)
                        {
                            text8 = text8.Replace('.', '_');
                        }

                        string text9 = string.Empty;
                        if (enableOptionCheck.Checked)
                        {
                            text9 = MapFolderName(ref text8);
                        }

                        if (text9.Length > 0)
                        {
                            text8 = text9;
                        }

                        string text11 = string.Empty;
                        if (folderPath.Length == 0)
                        {
                            text11 = text8;
                        }
                        else if (folderCreated)
                        {
                            text11 = StringTable.CachedText585() + text8;
                        }
                        else if (ConversionMode == 32)
                        {
                            text11 = StringTable.CachedString16() + text8;
                        }
                        else
                        {
                            text11 = StringTable.CachedText541() + text8;
                        }

                        try
                        {
                            if (!FindLabelId(listing.Gmail, listing.PageToken, folderPath + text11, ref listing.FolderName))
                            {
                                folderPath += text11;
                                try
                                {
                                    folderPath = folderPath.Trim();
                                    folderPath = folderPath.Trim();
                                    Google.Apis.Gmail.v1.Data.Label label2 = new Google.Apis.Gmail.v1.Data.Label();
                                    if (folderPath.Length > 0)
                                    {
                                        label2.Name = folderPath;
                                        // Only the leaf level stores the new label's Id in
                                        // FolderName. That value becomes the LabelIds filter of
                                        // the message list request below.
                                        listing.FolderName = listing.Gmail.Users.Labels.Create(label2, listing.PageToken).Execute().Id;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                folderPath += text11;
                            }
                        }
                        catch
                        {
                            folderPath += text11;
                        }

                        break;
                    }

                    // After the labels exist, ServerPath becomes the original path with
                    // CachedString16 replaced by CachedText541. The label path itself is not kept.
                    folderPath = text2;
                    folderPath = folderPath.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                }
                else
                {
                    // For the IMAP targets, text holds the not-yet-handled part of the source path
                    // while folderPath is rebuilt from empty.
                    text = folderPath;
                    int num5 = 1;
                    folderPath = string.Empty;
                    if (pathCheckBox.Checked)
                    {
                        while (num5 != -1)
                        {
                            num5 = text.IndexOf('\\');
                            if (num5 != -1)
                            {
                                string text12 = text.Substring(0, num5);
                                int num6 = text12.IndexOf('!', 0);
                                if (num6 != -1)
                                {
                                    text12 = text12.Remove(num6, text12.Length - num6);
                                }

                                try
                                {
                                    text12 = text12.Substring(0, text12.LastIndexOf(StringTable.CachedText498()));
                                }
                                catch
                                {
                                }

                                text12 = text12.Trim();
                                string text13 = string.Empty;
                                if (folderPath.Length == 0)
                                {
                                    text13 = text12;
                                }
                                else
                                {
                                    // When defaultFolderName differs from CachedString1, it serves
                                    // as the level separator and dots in the segment become
                                    // underscores. This check takes precedence over folderCreated.
                                    if (defaultFolderName != StringTable.CachedString1())
                                    {
                                        text12 = text12.Replace('.', '_');
                                        text13 = defaultFolderName + text12;
                                    }
                                    else if (folderCreated)
                                    {
                                        text13 = StringTable.CachedText585() + text12;
                                    }
                                    else
                                    {
                                        text13 = StringTable.CachedText541() + text12;
                                    }
                                }

                                try
                                {
                                    // Names returned by the server are split on the server's own
                                    // SeparatorChar and rejoined with CachedText541. They are then
                                    // compared case-insensitively with the built path, so a match
                                    // does not depend on the server delimiter. For example, with
                                    // '/' the name "A/B" compares as "A", CachedText541, "B".
                                    Chilkat.Mailboxes listTree = clientImapTargetChilkat.ListMailboxes(folderPath + text13,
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
                                                    string text14 = array[0];
                                                    for (int j = 1; j < array.Length; j++)
                                                    {
                                                        text14 = text14 + StringTable.CachedText541() + array[j];
                                                    }

                                                    if (string.Compare(text14, folderPath + text13, true) == 0)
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

                                    // Chilkat's CreateMailbox reports failure by returning false,
                                    // not by throwing. On false, the level is rebuilt from the
                                    // parent path saved in value, using CachedText568 when
                                    // folderCreated is set and CachedString93 otherwise, and then
                                    // looked up and created again.
                                    if (!found)
                                    {
                                        string value = folderPath;
                                        folderPath += text13;
                                        try
                                        {
                                            folderPath = folderPath.Trim();
                                            bool flag = clientImapTargetChilkat.CreateMailbox(folderPath);
                                            if (!flag)
                                            {
                                                try
                                                {
                                                    folderPath = value;
                                                    if (folderCreated)
                                                    {
                                                        folderPath = folderPath + StringTable.CachedText568() + text12;
                                                    }
                                                    else
                                                    {
                                                        folderPath = folderPath + StringTable.CachedString93() + text12;
                                                    }

                                                    folderPath = folderPath.Trim();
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
                                                                    string[] array2 =
                                                                        listTree.GetName(k).Split(separator2);
                                                                    string text15 = array2[0];
                                                                    // This rejoin mirrors the separator choice used to
                                                                    // build the path, so the alternate form can be
                                                                    // matched.
                                                                    for (int l = 1; l < array2.Length; l++)
                                                                    {
                                                                        if (defaultFolderName != StringTable.CachedString1())
                                                                        {
                                                                            array2[l] =
                                                                                array2[l].Replace('.', '_');
                                                                            text15 = text15 +
                                                                                     defaultFolderName +
                                                                                     array2[l];
                                                                        }
                                                                        else if (folderCreated)
                                                                        {
                                                                            text15 = text15 + StringTable.CachedText585() + array2[l];
                                                                        }
                                                                        else
                                                                        {
                                                                            text15 = text15 + StringTable.CachedText541() + array2[l];
                                                                        }
                                                                    }

                                                                    if (string.Compare(text15, folderPath, true) == 0)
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

                                                    // folderPath keeps the alternate-separator form
                                                    // whether or not this second create succeeds.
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
                                        folderPath += text13;
                                    }
                                }
                                catch
                                {
                                    folderPath += text13;
                                }

                                text = text.Remove(0, num5 + 1);
                                continue;
                            }

                            int num7 = text.IndexOf('!', 0);
                            if (num7 != -1)
                            {
                                text = text.Remove(num7, text.Length - num7);
                            }

                            string text16 = text;
                            try
                            {
                                text16 = text16.Substring(0, text16.LastIndexOf(StringTable.CachedText498()));
                            }
                            catch
                            {
                            }

                            text16 = text16.Trim();
                            string newValue = string.Empty;
                            if (folderPath.Length == 0)
                            {
                                newValue = text16;
                            }
                            else
                            {
                                if (defaultFolderName != StringTable.CachedString1())
                                {
                                    text16 = text16.Replace('.', '_');
                                    newValue = defaultFolderName + text16;
                                }
                                else if (folderCreated)
                                {
                                    newValue = StringTable.CachedText585() + text16;
                                }
                                else
                                {
                                    newValue = StringTable.CachedText541() + text16;
                                }
                            }

                            try
                            {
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
                                                string[] array3 = listTree2.GetName(m).Split(separator3);
                                                string text17 = array3[0];
                                                for (int n = 1; n < array3.Length; n++)
                                                {
                                                    if (defaultFolderName != StringTable.CachedString1())
                                                    {
                                                        array3[n] = array3[n].Replace('.', '_');
                                                        text17 = text17 + defaultFolderName +
                                                                 array3[n];
                                                    }
                                                    else if (folderCreated)
                                                    {
                                                        text17 = text17 + StringTable.CachedText585() + array3[n];
                                                    }
                                                    else
                                                    {
                                                        text17 = text17 + StringTable.CachedText541() + array3[n];
                                                    }
                                                }

                                                if (string.Compare(text17, folderPath + newValue, true) == 0)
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

                                if (!found2)
                                {
                                    string value2 = folderPath;
                                    folderPath += newValue;
                                    try
                                    {
                                        folderPath = folderPath.Trim();
                                        bool flag2 = clientImapTargetChilkat.CreateMailbox(folderPath);
                                        if (!flag2)
                                        {
                                            try
                                            {
                                                folderPath = value2;
                                                if (folderCreated)
                                                {
                                                    folderPath = folderPath + StringTable.CachedText568() + text16;
                                                }
                                                else
                                                {
                                                    folderPath = folderPath + StringTable.CachedString93() + text16;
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
                                                        for (int num8 = 0; num8 < listTree2.Count; num8++)
                                                        {
                                                            try
                                                            {
                                                                string[] array4 =
                                                                    listTree2.GetName(num8).Split(separator4);
                                                                string text18 = array4[0];
                                                                for (int num9 = 1; num9 < array4.Length; num9++)
                                                                {
                                                                    if (defaultFolderName != StringTable.CachedString1())
                                                                    {
                                                                        array4[num9] =
                                                                            array4[num9].Replace('.', '_');
                                                                        text18 = text18 +
                                                                                 defaultFolderName +
                                                                                 array4[num9];
                                                                    }
                                                                    else if (folderCreated)
                                                                    {
                                                                        text18 = text18 + StringTable.CachedText585() + array4[num9];
                                                                    }
                                                                    else
                                                                    {
                                                                        text18 = text18 + StringTable.CachedText541() + array4[num9];
                                                                    }
                                                                }

                                                                if (string.Compare(text18, folderPath, true) == 0)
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

                                                if (!found2)
                                                {
                                                    flag2 = clientImapTargetChilkat.CreateMailbox(folderPath);
                                                    // Last resort for the leaf level: reconnect and log
                                                    // in with the stored imapServer, imapUser and
                                                    // imapPassword, publish the client through
                                                    // chilkatImap, then retry with CachedString93
                                                    // separators and the first character removed.
                                                    // Remove(0, 1) throws on an empty path, and the
                                                    // surrounding catch absorbs it.
                                                    if (!flag2)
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
                                                            bool flag3 = clientImapTargetChilkat.Connect(imapServer);
                                                            if (flag3)
                                                            {
                                                                clientImapTargetChilkat.Login(imapUser, imapPassword);
                                                                chilkatImap = clientImapTargetChilkat;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        folderPath = folderPath.Replace(StringTable.CachedText541(), StringTable.CachedString93());
                                                        folderPath = folderPath.Remove(0, 1);
                                                        flag2 = clientImapTargetChilkat.CreateMailbox(folderPath);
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
                        // MailBee mode reconnects only when the client reports it is not
                        // connected. clientImapTargetX is replaced before Connect, so it refers to
                        // the new instance even if Connect or Login fails. mailBeeImap is updated
                        // only after a successful login. A null client throws inside this try and
                        // is left as is.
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

                        while (num5 != -1)
                        {
                            num5 = text.IndexOf('\\');
                            if (num5 != -1)
                            {
                                string text19 = text.Substring(0, num5);
                                int num10 = text19.IndexOf('!', 0);
                                if (num10 != -1)
                                {
                                    text19 = text19.Remove(num10, text19.Length - num10);
                                }

                                try
                                {
                                    text19 = text19.Substring(0, text19.LastIndexOf(StringTable.CachedText498()));
                                }
                                catch
                                {
                                }

                                text19 = text19.Trim();
                                string text20 = string.Empty;
                                if (enableOptionCheck.Checked)
                                {
                                    text20 = MapFolderName(ref text19);
                                }

                                if (text20.Length > 0)
                                {
                                    text19 = text20;
                                }

                                // Unlike the Gmail branch, this flat-layout rewrite runs after
                                // MapFolderName, matches case-sensitively, and knows only two
                                // patterns.
                                if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                                {
                                    if (text19.IndexOf(StringTable.CachedText842(), 0) != -1)
                                    {
                                        text19 = text19.Replace(StringTable.CachedText842(), StringTable.CachedText847());
                                    }
                                    else if (text19.IndexOf(StringTable.CachedText848(), 0) != -1)
                                    {
                                        text19 = text19.Replace(StringTable.CachedText848(), StringTable.CachedText849());
                                    }
                                }

                                string text21 = string.Empty;
                                if (folderPath.Length == 0)
                                {
                                    text21 = text19;
                                }
                                else if (defaultFolderName != StringTable.CachedString1())
                                {
                                    text19 = text19.Replace('.', '_');
                                    text21 = defaultFolderName + text19;
                                }
                                else if (folderCreated)
                                {
                                    text21 = StringTable.CachedText585() + text19;
                                }
                                else
                                {
                                    text21 = StringTable.CachedText541() + text19;
                                }

                                try
                                {
                                    // connectionMode 0 uses the Aspose client. Any other value
                                    // uses MailBee, where an empty DownloadFolders result for the
                                    // exact path means the folder is absent.
                                    if (connectionMode == 0)
                                    {
                                        if (!clientImapTarget.ExistFolder(folderPath + text21))
                                        {
                                            folderPath += text21;
                                            try
                                            {
                                                folderPath = folderPath.Trim();
                                                clientImapTarget.CreateFolder(folderPath);
                                            }
                                            catch (Exception ex)
                                            {
                                                // Under the flat layout, a create failure whose
                                                // message contains CachedText569 sets the
                                                // folderCreated field. The rest of this call and all
                                                // later calls then join segments with CachedText585
                                                // and turn dots into underscores. The whole path is
                                                // also prefixed with CachedText568 and created again
                                                // if absent.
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
                                            folderPath += text21;
                                        }
                                    }
                                    else
                                    {
                                        MailBee.ImapMail.FolderCollection folderCollection = clientImapTargetX.DownloadFolders(false,
                                            null, folderPath + text21);
                                        if (folderCollection.Count == 0)
                                        {
                                            folderPath += text21;
                                            try
                                            {
                                                folderPath = folderPath.Trim();
                                                clientImapTargetX.CreateFolder(folderPath);
                                            }
                                            catch (Exception ex2)
                                            {
                                                // Same rule as the Aspose branch: the folderCreated
                                                // switch persists across calls, and the prefixed
                                                // path is checked with DownloadFolders before
                                                // creating.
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

                                                // A message containing CachedText850 triggers one
                                                // more attempt. '@' becomes '_' and three substrings
                                                // are removed from the path first. This is checked
                                                // independently of the flat-layout rule above, so
                                                // both retries can run.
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
                                            folderPath += text21;
                                        }
                                    }
                                }
                                catch
                                {
                                    // Any failure in the exists check or create still appends the
                                    // segment, so later levels nest under the intended parent.
                                    folderPath += text21;
                                }

                                text = text.Remove(0, num5 + 1);
                                continue;
                            }

                            int num11 = text.IndexOf('!', 0);
                            if (num11 != -1)
                            {
                                text = text.Remove(num11, text.Length - num11);
                            }

                            string text22 = text;
                            try
                            {
                                text22 = text22.Substring(0, text22.LastIndexOf(StringTable.CachedText498()));
                            }
                            catch
                            {
                            }

                            text22 = text22.Trim();
                            string text23 = string.Empty;
                            if (enableOptionCheck.Checked)
                            {
                                text23 = MapFolderName(ref text22);
                            }

                            if (text23.Length > 0)
                            {
                                text22 = text23;
                            }

                            if (flatLayoutCheckBox.Checked && (ConversionMode == 14 || ConversionMode == 34))
                            {
                                if (text22.IndexOf(StringTable.CachedText842(), 0) != -1)
                                {
                                    text22 = text22.Replace(StringTable.CachedText842(), StringTable.CachedText847());
                                }
                                else if (text22.IndexOf(StringTable.CachedText848(), 0) != -1)
                                {
                                    text22 = text22.Replace(StringTable.CachedText848(), StringTable.CachedText849());
                                }
                            }

                            string text24 = string.Empty;
                            if (folderPath.Length == 0)
                            {
                                text24 = text22;
                            }
                            else if (defaultFolderName != StringTable.CachedString1())
                            {
                                text22 = text22.Replace('.', '_');
                                text24 = defaultFolderName + text22;
                            }
                            else if (folderCreated)
                            {
                                text24 = StringTable.CachedText585() + text22;
                            }
                            else
                            {
                                text24 = StringTable.CachedText541() + text22;
                            }

                            try
                            {
                                if (connectionMode == 0)
                                {
                                    if (!clientImapTarget.ExistFolder(folderPath + text24))
                                    {
                                        folderPath += text24;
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
                                        folderPath += text24;
                                    }
                                }
                                else
                                {
                                    MailBee.ImapMail.FolderCollection folderCollection2 = clientImapTargetX.DownloadFolders(false, null,
                                        folderPath + text24);
                                    if (folderCollection2.Count == 0)
                                    {
                                        folderPath += text24;
                                        try
                                        {
                                            folderPath = folderPath.Trim();
                                            clientImapTargetX.CreateFolder(folderPath);
                                        }
                                        catch (Exception ex4)
                                        {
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

                                            // Leaf level only: a message containing CachedText852
                                            // swaps every CachedText541 separator for
                                            // CachedString93 and tries the create once more. Any
                                            // failure here is ignored.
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
                                        folderPath += text24;
                                    }
                                }
                            }
                            catch
                            {
                                folderPath += text24;
                            }

                            break;
                        }
                    }
                }
            }

            // Publishes the rebuilt target path and the MailBee client, which may have been
            // replaced above, to the conversion context.
            context.ServerPath = folderPath;
            context.MailBeeClient = clientImapTargetX;

            listing.MessageListRequest = null;
            // Builds the Gmail message list request filtered to the leaf label in FolderName, with
            // spam and trash excluded. The request is executed once here.
            if ((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked)
            {
                listing.MessageListRequest = listing.Gmail.Users.Messages.List(listing.PageToken);
                listing.MessageListRequest.LabelIds = listing.FolderName;
                listing.MessageListRequest.IncludeSpamTrash = false;
                listing.MessageListRequest.Execute();
            }

            // Types 22 and 4 name the mbox file after the last segment of folderPath, inside
            // folderPath. For example, "C:\out\Inbox" gives folderPath + CachedString16 + "Inbox"
            // + CachedText853. Without a backslash the name part is empty.
            if (iSavingType == 22 || iSavingType == 4)
            {
                string text25 = string.Empty;
                int num12 = folderPath.LastIndexOf('\\');
                if (num12 != -1)
                {
                    text25 = folderPath.Substring(num12 + 1);
                }

                if (iSavingType == 22)
                {
                    OpimRecorder.WriteOPIM(folderPath + StringTable.CachedString16() + text25 + StringTable.CachedText853(),
                        OPIMType.MBox);
                }
                else
                {
                    string text26 = folderPath + StringTable.CachedString16() + text25 + StringTable.CachedText853();
                    // Any previous writer is disposed first. A new mboxrd writer is opened on a new
                    // file, or appends to the file when it already exists.
                    if (mboxWriter != null)
                    {
                        mboxWriter.Dispose();
                        mboxWriter = null;
                    }

                    if (!File.Exists(text26))
                    {
                        mboxWriter = new MboxrdStorageWriter(text26, false);
                    }
                    else
                    {
                        mboxWriter = new MboxrdStorageWriter(new FileStream(text26, FileMode.Append, FileAccess.Write), false);
                    }
                }
            }
            else if (iSavingType == 12)
            {
                string text27 = string.Empty;
                int num13 = folderPath.LastIndexOf('\\');
                if (num13 != -1)
                {
                    text27 = folderPath.Substring(num13 + 1);
                    text27 = text27.Replace(StringTable.CachedString99(), StringTable.CachedString1());
                }

                int num14 = folderPath.ToString().LastIndexOf('\\');
                string strSourceFolderPath = folderPath.Substring(0, num14);
                string text28 = strSourceFolderPath;
                text28 = text28 + StringTable.CachedString16() + text27;
            }

            // Addresses are collected per folder. Their count is what saving type 26 reports in
            // the summary.
            collectedAddresses.Clear();
            int num15 = 0;
            listing.NextIndex = 0;
            string text29 = strTreePathSource.ToString();
            FileAttributes attributes = File.GetAttributes(text29);
            bool flag4 = false;
            // A directory source lists only top-level files matching CachedString106. A file
            // source becomes a single-entry list. File.GetAttributes throws for a missing path,
            // which ends the method through the outer catch.
            if (attributes.ToString().IndexOf(StringTable.CachedText854()) != -1 || attributes == FileAttributes.Directory)
            {
                listing.MessageIds = Directory.GetFiles(text29, StringTable.CachedString106(), SearchOption.TopDirectoryOnly);
                // For a directory source, the item index restarts at 0 instead of using num.
                context.ItemIndex = 0;
                flag4 = true;
                for (int i2 = 0; i2 < listing.MessageIds.Length; i2++)
                {
                    if (IsStopped)
                    {
                        break;
                    }

                    string path = listing.MessageIds[i2];
                    // num15 counts only files with one of three extensions, compared in lower
                    // case. MessageIds still holds every matched file, so passes may cover more
                    // items than the total reported. Stopping mid-count leaves num15 partial.
                    if (path.ToLower().EndsWith(StringTable.CachedText855()) || path.ToLower().EndsWith(StringTable.CachedText856()) ||
                        path.ToLower().EndsWith(StringTable.CachedText857()))
                    {
                        num15++;
                    }
                }
            }
            else
            {
                listing.MessageIds = new string[1];
                listing.MessageIds[0] = strTreePathSource;
                num15++;
            }

            SetStatusMessage(StringTable.CachedString1(), true);
            // At most three passes: the full set, then two retries.
            int num18 = 3;
            List<int> list = new List<int>();
            try
            {
                BatchProgress progress = new BatchProgress();
                progress.Listing = listing;
                progress.Counter = 1;
                while (progress.Counter <= num18)
                {
                    ExportState exportState = new ExportState();
                    exportState.Progress = progress;
                    IEnumerable<int> source;
                    // Pass 1 covers every index in MessageIds. Each later pass covers only the
                    // indexes the previous pass put into ProcessedIds, filtered through
                    // listing.IsValidIndex and with duplicates removed. If nothing survives the
                    // filter, the loop stops.
                    if (progress.Counter == 1 || list.Count == 0)
                    {
                        source = Enumerable.Range(0, listing.MessageIds.Length);
                    }
                    else
                    {
                        HashSet<int> hashSet = new HashSet<int>(list.Where(listing.IsValidIndex));
                        if (hashSet.Count == 0)
                        {
                            break;
                        }

                        source = hashSet;
                    }

                    // Each pass gets fresh bags, so ids from earlier passes never leak into the
                    // next retry set.
                    exportState.ProcessedIds = new ConcurrentBag<int>();
                    exportState.Errors = new ConcurrentBag<string>();
                    exportState.CancelToken = cancellationSource.Token;
                    ParallelOptions parallelOptions = new ParallelOptions
                    {
                        MaxDegreeOfParallelism = GetThreadCount(text29, null),
                        CancellationToken = exportState.CancelToken
                    };
                    // For saving type 21, every target except the Gmail API mode is forced to one
                    // worker. Only the Gmail API path keeps the count from GetThreadCount.
                    if (iSavingType == 21)
                    {
                        if (!((ConversionMode == 14 || ConversionMode == 34) && anonymousCheckBox.Checked))
                        {
                            parallelOptions.MaxDegreeOfParallelism = 1;
                        }
                    }

                    try
                    {
                        // ConvertMessage receives each index on worker threads, which is why
                        // ProcessedIds and Errors are concurrent bags. Only cancellation is caught
                        // here. Any other failure arrives as an AggregateException, skips the
                        // remaining passes, and still reaches the summary in finally.
                        Parallel.ForEach(source, parallelOptions, exportState.ConvertMessage);
                    }
                    catch (OperationCanceledException)
                    {
                    }

                    // On cancellation, list still holds the ids from the previous completed pass.
                    // The summary therefore reports those ids, not the interrupted pass.
                    if (exportState.CancelToken.IsCancellationRequested || cancelRequested)
                    {
                        break;
                    }

                    // A pass that collected no ids leaves list empty and ends the loop, so the
                    // summary reports no leftover items. Otherwise list carries this pass's ids
                    // into the next pass and into the final report.
                    if (exportState.ProcessedIds.IsEmpty)
                    {
                        list = exportState.ProcessedIds.Distinct().ToList();
                        break;
                    }

                    list = exportState.ProcessedIds.Distinct().ToList();
                    try
                    {
                        // Announces the next pass number and how many items it will retry. For
                        // example, 5 ids after pass 1 gives "2" and "5".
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
                    // Derives the folder name shown in the summary. With strSourceDirectory
                    // "C:\src" (6 characters) and source "C:\src\A\B", the text after index 7 is
                    // "A\B", which is cut to "A". For "C:\src\A" there is no backslash left, so
                    // the last segment of strSourceDirectory, "src", is used. A null
                    // strSourceDirectory counts as length 0.
                    int num21 = ((strSourceDirectory != null) ? strSourceDirectory.Length : 0);
                    string value8;
                    // flag4 is set only for a directory source. A single-file source logs its full
                    // path.
                    if (flag4 && num21 + 1 < strTreePathSource.Length)
                    {
                        value8 = strTreePathSource.Substring(num21 + 1);
                        int num22 = value8.LastIndexOf('\\');
                        if (num22 != -1)
                        {
                            value8 = value8.Substring(0,
                                num22);
                        }
                        else
                        {
                            value8 = strSourceDirectory ?? StringTable.CachedString1();
                            num22 = value8.LastIndexOf('\\');
                            value8 = num22 != -1
                                ? value8.Substring(num22 + 1)
                                : StringTable.CachedString1();
                        }
                    }
                    else
                    {
                        value8 = strTreePathSource;
                    }

                    AppendErrorLine(StringTable.CachedText859() + value8);
                    AppendLogLine(StringTable.CachedText859() + value8);

                    // Saving type 26 reports the collected address count. Every other type reports
                    // NextIndex against the num15 total.
                    if (iSavingType == 26)
                    {
                        AppendErrorLine(string.Format(StringTable.CachedText860(), collectedAddresses.Count));
                    }
                    else
                    {
                        AppendErrorLine(string.Format(StringTable.CachedText861(), listing.NextIndex, num15));
                    }

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    // list holds the ids left by the last pass that ran. Each is logged with its
                    // file path from MessageIds.
                    if (list?.Count > 0)
                    {
                        AppendErrorLine(string.Format(StringTable.CachedText862(), list.Count));
                        AppendLogLine(string.Format(StringTable.CachedText862(), list.Count));
                        for (int num23 = 0; num23 < list.Count; num23++)
                        {
                            AppendLogLine(StringTable.CachedText863() + listing.MessageIds[list[num23]]);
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
