/*
 * Converts a list of source mailbox files into Aspose PST stores, then reports the result, and
 * separately packs a directory tree into an archive written byte by byte. ConvertMailboxes walks
 * srcMboxFiles in order. It either writes every file into one store at the output path or, in
 * desktop mode, opens a new store for each mailbox name found in the file paths. For each file it
 * builds a folder chain inside the current store that mirrors the file's relative path, then hands
 * the file and that folder to ReadFolderStructure. CreateZipArchive first renames entries whose
 * path segments hold characters above 255. It then writes a local record per entry, a central
 * directory pointing back at those records, and the closing records.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Aspose.Email.Storage.Pst;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region FUNCTIONS

        /// <summary>
        /// Reads the form's controls and the fields srcMboxFiles, strSourceDirectory, rootPrefix,
        /// cancelRequested, outputDirectory and lastMessage, and writes strSourceDirectory and
        /// currentFolderPath2 as it goes. Per-file failures are swallowed so one bad file does not
        /// stop the rest. Any other exception shows its message and resets the controls.
        /// </summary>
        private void ConvertMailboxes()
        {
            try
            {
                // Position in the current file path after which the relative folder path starts;
                // it is reset for each file by whichever branch below applies.
                int intSubstrIndex = -1;
                string mailboxName = String.Empty;
                // Mailbox name of the store currently open in desktop mode; a file whose mailbox
                // name differs from this one causes a new store to be created.
                string prevIdentifierMatchedDirectory = string.Empty;
                PersonalStorage pstObj = null;
                // folderPst and folderPstPath remember the store created for files lying directly
                // in the source, so consecutive such files reuse it instead of recreating it.
                PersonalStorage folderPst = null;
                string folderPstPath = string.Empty;

                // Without desktop mode every file goes into a single store created up front at the
                // output path; with it, only the output directory is created here and stores are
                // made per mailbox inside the loop.
                if (desktopCheckBox.Checked == false)
                {
                    pstObj = Aspose.Email.Storage.Pst.PersonalStorage.Create(outputPathTextBox.Text.Trim(),
                               FileFormatVersion.Unicode);
                    pstObj.Store.ChangeDisplayName(outputFileDialog.FileName);
                    intSubstrIndex = strSourceDirectory.Length;
                }
                else
                {
                    DirectoryInfo dirInfo = Directory.CreateDirectory(outputPathTextBox.Text.Trim());
                }

                // blnIdentifierMatched starts true and is not changed in this method, so the
                // desktop branch below runs for every file whenever desktop mode is on.
                bool blnIdentifierMatched = true;
                bool blnCanAddFolders = false;
                string strPreviousMailBoxPath = string.Empty;
                // Counts consecutive files sharing the same parent directory; passed to
                // ReadFolderStructure for each file.
                int matchesFoundFlag = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Cancellation is checked only before each file starts, so a file already
                        // being read is finished before the loop stops.
                        if (cancelRequested == true)
                            break;

                        try
                        {
                            // With no root prefix, the source directory is derived from each
                            // file's own path: up to the first CachedString16 found at or after
                            // index 3, or else the first three characters.
                            if (rootPrefix.Length == 0)
                            {
                                // The search starts at index 3 so a match inside the first three
                                // characters is ignored. If there is no match, the fallback takes
                                // exactly those three characters as the source directory.
                                if (srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), 3) != -1)
                                {
                                    int intIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), 3);
                                    if (intIndex != -1)
                                    {
                                        string strDirPath = srcMboxFiles[i].ToString().Substring(0, intIndex);
                                        strSourceDirectory = strDirPath;
                                        intSubstrIndex = strSourceDirectory.Length;
                                    }
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    intSubstrIndex = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        { }

                        string fileName;

                        blnCanAddFolders = false;
                        fileName = string.Empty;

                        // Desktop-mode handling: decides which store this file goes into, what
                        // mailbox name it belongs to, and where its relative folder path starts.
                        if (desktopCheckBox.Checked && blnIdentifierMatched)
                        {
                            intSubstrIndex = strSourceDirectory.Length;

                            bool blnPSTPresent = false;
                            int index = -1;

                            // A case-insensitive search for CachedText718 under the current
                            // culture. When it is found, index moves to the next CachedString16
                            // after it, and the blnPSTPresent path below reads the mailbox name
                            // from there.
                            index = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedText718(), 0, StringComparison.CurrentCultureIgnoreCase);
                            if (index != -1)
                            {
                                index = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), index, StringComparison.CurrentCultureIgnoreCase);
                            }

                            if (index == -1)
                            {
                                // Without a CachedText718 match, CachedText719 is tried. If that
                                // is also missing, index becomes the first CachedString16 after
                                // the source directory's length.
                                index = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedText719(), 0, StringComparison.CurrentCultureIgnoreCase);
                                if (index == -1)
                                    index = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
                                else
                                {
                                    // After a CachedText719 match, folders are added only if two
                                    // further CachedString16 matches follow it. The relative path
                                    // then starts at the second of them.
                                    index = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), index, StringComparison.CurrentCultureIgnoreCase);
                                    if (index != -1)
                                    {
                                        int index2 = -1;
                                        index2 = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), index + 1, StringComparison.CurrentCultureIgnoreCase);
                                        if (index2 != -1)
                                        {
                                            blnCanAddFolders = true;
                                            intSubstrIndex = index2;
                                        }
                                    }
                                }

                                // A match means the file sits below a subfolder of the source, and
                                // the mailbox name starts one character after the match.
                                if (index != -1)
                                    index++;
                                else
                                {
                                    // No match means the file lies directly in the source
                                    // directory. The store is then named after the text following
                                    // the last backslash of strSourceDirectory, which is empty
                                    // when it has no backslash.
                                    string strSourceFolderName = string.Empty;
                                    int intLastSlash = strSourceDirectory.ToString().LastIndexOf(@"\");
                                    if (intLastSlash != -1)
                                    {
                                        strSourceFolderName = strSourceDirectory.ToString().Substring(intLastSlash + 1);
                                    }
                                    string newPstPath = outputPathTextBox.Text.Trim() + StringTable.CachedString16() + strSourceFolderName + StringTable.CachedText461();
                                    // A later file that lies directly in the source keeps writing
                                    // to the store made for the first one.
                                    if (pstObj != folderPst || folderPstPath != newPstPath)
                                    {
                                        // The store being replaced is disposed before a new one
                                        // takes its place in pstObj.
                                        if (pstObj != null)
                                            pstObj.Dispose();
                                        pstObj = Aspose.Email.Storage.Pst.PersonalStorage.Create(newPstPath, FileFormatVersion.Unicode);
                                        pstObj.Store.ChangeDisplayName(outputFileDialog.FileName);
                                        folderPst = pstObj;
                                        folderPstPath = newPstPath;
                                    }
                                    intSubstrIndex = strSourceDirectory.Length;
                                }
                            }
                            else blnPSTPresent = true;

                            if (index != -1)
                            {
                                // Mailbox name is the text from index up to the next
                                // CachedString16, or to the end of the path when none follows.
                                if (!blnPSTPresent)
                                {
                                    int tempIndex = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), index);
                                    if (tempIndex != -1)
                                    {
                                        mailboxName = srcMboxFiles[i].ToString().Substring(index, tempIndex - index);
                                    }
                                    else
                                    {
                                        mailboxName = srcMboxFiles[i].ToString().Substring(index, srcMboxFiles[i].ToString().Length - index);
                                    }
                                }
                                else
                                {
                                    // In the CachedText718 case the mailbox name is taken after
                                    // skipping eight characters. It runs from one past the next
                                    // CachedString16 up to the one after that, or to the end of
                                    // the path.
                                    index += 8;
                                    int index2 = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), index);
                                    if (index2 != -1)
                                    {
                                        index2 += 1;
                                        int index3 = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), index2);
                                        if (index3 != -1)
                                        {
                                            blnCanAddFolders = true;
                                            mailboxName = srcMboxFiles[i].ToString().Substring(index2, index3 - index2);
                                            // This sum reduces to index3, so the relative path
                                            // starts at the CachedString16 that ends the mailbox
                                            // name.
                                            intSubstrIndex = index2 + index3 - index2;

                                        }
                                        else
                                        {
                                            mailboxName = srcMboxFiles[i].ToString().Substring(index2, srcMboxFiles[i].ToString().Length - index2);
                                        }
                                    }
                                }
                            }

                            // A new, non-empty mailbox name closes the current store and opens one
                            // named after the mailbox in the output directory. Its display name
                            // joins the dialog's file name, CachedString359 and the mailbox name.
                            if (prevIdentifierMatchedDirectory != mailboxName && mailboxName.Length > 0)
                            {
                                blnCanAddFolders = true;
                                if (pstObj != null)
                                    pstObj.Dispose();

                                string tempSaveLocation = outputPathTextBox.Text.Substring(0, outputPathTextBox.Text.Length);
                                tempSaveLocation += StringTable.CachedString16() + mailboxName + StringTable.CachedText461();
                                pstObj = Aspose.Email.Storage.Pst.PersonalStorage.Create(tempSaveLocation.Trim(),
                                   FileFormatVersion.Unicode);

                                fileName = outputFileDialog.FileName + StringTable.CachedString359() + mailboxName;
                                pstObj.Store.ChangeDisplayName(fileName);

                                prevIdentifierMatchedDirectory = mailboxName;
                            }
                            else
                            {
                                // Both branches set blnCanAddFolders, so in desktop mode the
                                // file's folders are always built under the store's root folder
                                // and the else branch at the next step is used only in
                                // single-store mode.
                                blnCanAddFolders = true;
                            }
                        }

                        Aspose.Email.Storage.Pst.FolderInfo fInfo = null;
                        int intIndexOfBackSlash = -1;
                        string strTempSourceParentDir = string.Empty;

                        if (blnCanAddFolders)
                        {
                            // A failure here leaves fInfo null; the folder walk then throws and
                            // the per-file catch skips this file.
                            try
                            {
                                fInfo = pstObj.RootFolder;
                            }
                            catch { }
                        }
                        else
                        {
                            // Single-store mode: the file's folders go under one top-level folder
                            // named after the last backslash-separated segment of the source
                            // directory.
                            intIndexOfBackSlash = strSourceDirectory.ToString().LastIndexOf(@"\");
                            if (intIndexOfBackSlash != -1)
                            {
                                int intFileSlash = srcMboxFiles[i].ToString().LastIndexOf(@"\");
                                if (intFileSlash != -1)
                                {
                                    // currentFolderPath2 gets the file's directory for display;
                                    // longer than 40 characters it keeps only the last 40,
                                    // prefixed with CachedString105, so a 55-character path loses
                                    // its first 15.
                                    currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, intFileSlash);
                                    string strShortPath = currentFolderPath2;
                                    if (strShortPath.Length > 40)
                                    {
                                        strShortPath = strShortPath.Remove(0, strShortPath.Length - 40);
                                        strShortPath = StringTable.CachedString105() + strShortPath;
                                    }
                                    currentFolderPath2 = strShortPath;
                                }

                                strTempSourceParentDir = strSourceDirectory.ToString().Substring(intIndexOfBackSlash + 1);
                                // A source directory ending in a backslash yields an empty
                                // segment, so CachedText720 names the folder instead.
                                if (strTempSourceParentDir == string.Empty)
                                    strTempSourceParentDir = StringTable.CachedText720();

                                try
                                {
                                    // Creating the folder can throw, for example when it already
                                    // exists, and the predefined Appointments folder is used
                                    // instead.
                                    fInfo = pstObj.CreatePredefinedFolder(strTempSourceParentDir,
                                        StandardIpmFolder.Appointments);
                                }
                                catch
                                {
                                    fInfo = pstObj.GetPredefinedFolder(StandardIpmFolder.Appointments);
                                }
                            }
                            else    // no folder in the source directory: create a default folder
                            {
                                // A source directory without a backslash gets its top-level folder
                                // named from CachedText567.
                                fInfo = pstObj.CreatePredefinedFolder(StringTable.CachedText567(),
                                     StandardIpmFolder.Appointments);
                            }
                        }

                        // When the source is a three-character prefix, lowering the index to 2
                        // makes the Substring below start at index 3, the first character after
                        // that prefix, rather than at index 4, which would drop it.
                        if (intSubstrIndex == 3) intSubstrIndex = 2;

                        // Only a path longer than the start index has a relative part whose
                        // folders need creating.
                        if ((intSubstrIndex + 1) < srcMboxFiles[i].ToString().Length)
                        {
                            //As Z: and Z:\directory are same only one folder needs to be created in this case, only when directory path is passed as source directory then folder structure needs to be created for sub folders found
                            string ntempPath = srcMboxFiles[i].ToString().Substring(intSubstrIndex + 1);
                            if (blnCanAddFolders)
                            {
                                try
                                {
                                    // Every occurrence of the current mailbox name followed by
                                    // CachedString16 is replaced with CachedString1, because the
                                    // store itself already carries that name.
                                    ntempPath = ntempPath.Replace(prevIdentifierMatchedDirectory + StringTable.CachedString16(), StringTable.CachedString1());
                                }
                                catch
                                { }
                            }

                            // The folder walk below runs only when the source directory contains a
                            // backslash, since the loop condition starts from this index.
                            intIndexOfBackSlash = strSourceDirectory.ToString().LastIndexOf(@"\");
                            if (intIndexOfBackSlash != -1)
                            {
                                int intFileSlash = srcMboxFiles[i].ToString().LastIndexOf(@"\");
                                if (intFileSlash != -1)
                                {
                                    currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, intFileSlash);
                                    string strShortPath = currentFolderPath2;
                                    if (strShortPath.Length > 40)
                                    {
                                        strShortPath = strShortPath.Remove(0, strShortPath.Length - 40);
                                        strShortPath = StringTable.CachedString105() + strShortPath;
                                    }
                                    currentFolderPath2 = strShortPath;
                                }
                            }

                            // Peels the relative path one backslash-separated segment at a time,
                            // reusing an existing subfolder or adding one, and descends into it.
                            // For A\B\file the store gains A, then B under A, and the loop stops
                            // at file, which the last segment always is.
                            while (intIndexOfBackSlash != -1)
                            {
                                intIndexOfBackSlash = ntempPath.IndexOf(@"\");
                                // A leading backslash is dropped without creating a folder, so an
                                // empty segment never becomes a folder name.
                                if (intIndexOfBackSlash == 0)
                                {
                                    ntempPath = ntempPath.Remove(0, intIndexOfBackSlash + 1);
                                }
                                else if (intIndexOfBackSlash != -1)
                                {
                                    string folderName = ntempPath.Substring(0, intIndexOfBackSlash);
                                    Aspose.Email.Storage.Pst.FolderInfo tempFInfo = fInfo.GetSubFolder(folderName);
                                    if (tempFInfo == null)
                                        fInfo = fInfo.AddSubFolder(folderName);
                                    else
                                        fInfo = tempFInfo;
                                    ntempPath = ntempPath.Remove(0, intIndexOfBackSlash + 1);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        string tempParentDir = string.Empty;
                        // Same parent as the previous file, or the first file, increments the
                        // counter; a new parent restarts it at 1. For three files in X then one in
                        // Y the values are 1, 2, 3, 1.
                        intIndexOfBackSlash = srcMboxFiles[i].ToString().LastIndexOf(@"\");
                        if (intIndexOfBackSlash != -1)
                        {
                            tempParentDir = srcMboxFiles[i].ToString().Substring(0, intIndexOfBackSlash);

                            if (tempParentDir == strPreviousMailBoxPath || strPreviousMailBoxPath.Length == 0)
                                matchesFoundFlag++;
                            else
                                matchesFoundFlag = 1;

                            strPreviousMailBoxPath = tempParentDir;
                        }
                        else
                            // this else condition is added to handle the counter issue.
                            matchesFoundFlag = i;
                        // Hands the file and the folder chosen above to ReadFolderStructure, which
                        // performs the actual reading into the store; the remaining arguments are
                        // fixed for this call.
                        ReadFolderStructure(matchesFoundFlag, 0, fInfo, StringTable.CachedString1(), srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch
                    {

                    }
                }
                // Releases the store still open after the loop; stores replaced inside the loop
                // were disposed when they were replaced.
                if (pstObj != null)
                    pstObj.Dispose();

                string strLogFileHeader;
                // The summary header depends on whether the loop stopped because of cancellation.
                if (cancelRequested)
                    strLogFileHeader = StringTable.CachedText575();
                else
                    strLogFileHeader = StringTable.CachedText576();

                string strSaveLocation = outputPathTextBox.Text.Trim();
                if (desktopCheckBox.Checked)
                {
                    // This Substring covers the whole string, so the location stays unchanged
                    // before CachedText721 is appended.
                    strSaveLocation = strSaveLocation.Substring(0, strSaveLocation.Length);
                    strSaveLocation += StringTable.CachedText721();
                }

                strLogFileHeader = strLogFileHeader +
                StringTable.CachedText577()
                + strSaveLocation;

                // Writes the save location, the last message and a completion or cancellation line
                // through AppendErrorLine; logging failures are ignored so the summary is still
                // shown.
                try
                {
                    string strSuccessLog = StringTable.CachedText578()
                    + outputPathTextBox.Text.Trim();
                    AppendErrorLine(strSuccessLog);
                    AppendErrorLine(lastMessage);
                    if (cancelRequested == true)
                        AppendErrorLine(StringTable.CachedText579());
                    else
                        AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {

                }

                string strIndexFile = string.Empty;
                int intIndexOfSlash = outputPathTextBox.Text.LastIndexOf(@"\");
                // In desktop mode the output path is already a directory; otherwise it is cut just
                // after its last backslash, so D:\out\mail.pst gives D:\out\. A path with no
                // backslash leaves strIndexFile empty and nothing is opened.
                if (intIndexOfSlash != -1)
                {
                    if (desktopCheckBox.Checked)
                        strIndexFile = outputPathTextBox.Text.Substring(0);
                    else
                    {
                        strIndexFile = outputPathTextBox.Text.Substring(0);
                        strIndexFile = strIndexFile.Remove(intIndexOfSlash + 1);
                    }
                }

                // Controls are reset before the message boxes, which block until dismissed.
                ResetControls();
                MainWindow.TopMostMessageBox.Show(strLogFileHeader, messageCaption);
                // A second message is shown only when showExtraMessage was set elsewhere.
                if (showExtraMessage == true)
                {
                    strLogFileHeader = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strLogFileHeader, messageCaption);
                }

                // Each of the two Process.Start calls runs only when its target exists on disk.
                string strFilePath = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strFilePath))
                    Process.Start(StringTable.CachedText582(), strFilePath);
                if (Directory.Exists(strIndexFile))
                    Process.Start(StringTable.CachedText582(), strIndexFile);
            }
            catch (Exception Ex)
            {
                // Only failures outside the per-file handler reach here, such as store creation in
                // single-store mode or directory creation.
                MessageBox.Show(Ex.Message);
                ResetControls();
            }
        }

        /// <summary>
        /// True when any character code is above 255, false for an empty string; a null input makes
        /// Any throw ArgumentNullException.
        /// </summary>
        public bool ContainsUnicodeCharacter(string input)
        {
            return input.Any(c => c > 255);
        }

        /// <summary>
        /// Writes every file and directory under dirPath into zipPath uncompressed and returns
        /// true, or false if an exception escapes the per-entry handlers. Entry names are relative
        /// to dirPath, so dirPath must not end in a separator for the Remove below to cut cleanly.
        /// </summary>
        private bool CreateZipArchive(string dirPath, string zipPath)
        {
            try
            {
                List<long> bytePositions = new List<long>();
                string strPrevDir = string.Empty;
                // The rename pass repeats until a full scan renames nothing, because renaming a
                // directory leaves the paths listed beneath it stale. Those later moves fail
                // inside the catch, and the next scan picks up the new paths.
                bool blnDirectoryMerged = true;
                // replace non-ASCII characters in entry names before packing
                while (blnDirectoryMerged)
                {
                    blnDirectoryMerged = false;
                    string[] tempEntries = Directory.GetFileSystemEntries(dirPath, StringTable.CachedText722(), SearchOption.AllDirectories);

                    for (int i = 0; i < tempEntries.Length; i++)
                    {
                        try
                        {
                            bool blnUniCodeChar = false;
                            string strTempPath = tempEntries[i].ToString();
                            string strMergedPath = tempEntries[i].ToString();

                            bool blnMerged = false;
                            int intIndex = 0;
                            if (intIndex != -1)
                            {
                                try
                                {
                                    // Walks the full path segment by segment on backslashes,
                                    // checking each directory segment and finally the last one.
                                    while (intIndex != -1)
                                    {
                                        intIndex = strTempPath.IndexOf(@"\");
                                        if (intIndex != -1)
                                        {
                                            string strDir = strTempPath.Substring(0, intIndex);
                                            // A segment is rewritten only if it holds a character
                                            // above 255; then every character above 128 in it is
                                            // replaced by CachedString93, each Replace covering
                                            // all copies of that character.
                                            blnUniCodeChar = ContainsUnicodeCharacter(strDir);
                                            if (blnUniCodeChar)
                                            {
                                                string strDup = strDir;
                                                for (int j = 0; j < strDir.Length; j++)
                                                {
                                                    try
                                                    {
                                                        if (Convert.ToInt32(strDir[j]) > 128)
                                                        {
                                                            string strNextChar = strDir.Substring(j, 1);
                                                            strDir = strDir.Replace(strNextChar, StringTable.CachedString93());
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                // Every occurrence of the original segment text in
                                                // the full path is replaced, not only the one at
                                                // this position.
                                                strMergedPath = strMergedPath.Replace(strDup, strDir);
                                                blnMerged = true;
                                            }
                                            // Drops the checked segment and its backslash so the
                                            // next IndexOf finds the following segment.
                                            strTempPath = strTempPath.Remove(0, intIndex + 1);
                                        }
                                        else
                                        {
                                            blnUniCodeChar = ContainsUnicodeCharacter(strTempPath);
                                            if (blnUniCodeChar)
                                            {
                                                string strDup = strTempPath;

                                                for (int j = 0; j < strTempPath.Length; j++)
                                                {
                                                    try
                                                    {
                                                        if (Convert.ToInt32(strTempPath[j]) > 128)
                                                        {
                                                            string strNextChar = strTempPath.Substring(j, 1);
                                                            strTempPath = strTempPath.Replace(strNextChar, StringTable.CachedString93());
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                strMergedPath = strMergedPath.Replace(strDup, strTempPath);
                                                blnMerged = true;
                                            }
                                            break;
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                            if (blnMerged)
                            {
                                // Moves the entry to the rewritten path and forces another scan.
                                Directory.Move(tempEntries[i], strMergedPath);
                                blnDirectoryMerged = true;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                // Listed again after renaming, so the entries match what is now on disk; the same
                // array drives both the local records and the central directory.
                string[] entries = Directory.GetFileSystemEntries(dirPath, StringTable.CachedText722(), SearchOption.AllDirectories);

                // File.Create replaces any existing archive at zipPath.
                FileStream fileStream = File.Create(zipPath);

                //local file header
                byte[] direntry = { 0x50, 0x4b, 0x03, 0x04, 0x2D, 0x00, 0x00, 0x08, 0x00, 0x00 };

                int totalFilesCount = 0;
                List<string> skipped = new List<string>();

                foreach (string entry in entries)
                {
                    // Stream position and list size are taken before anything is written, so the
                    // catch below can roll back exactly this entry.
                    long entryStart = fileStream.Position;
                    int entryCount = bytePositions.Count;
                    try
                    {
                        FileInfo file = new FileInfo(entry);

                        string rawName = string.Empty;
                        String replace = entry;
                        // Removing dirPath's length plus one drops dirPath and the character after
                        // it. With dirPath C:\out, length 6, the entry C:\out\a\b.txt becomes
                        // a\b.txt before CachedString16 is replaced with CachedText541.
                        rawName = replace.Remove(0, dirPath.Length + 1);
                        rawName = rawName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                        if ((file.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                            rawName = rawName + StringTable.CachedText541();

                        totalFilesCount++;
                        long signitaurePosition = fileStream.Position;
                        // Records where this entry's local record starts; the central directory
                        // later writes these offsets in the same order.
                        bytePositions.Add(signitaurePosition);
                        fileStream.Write(direntry, 0, 10);

                        try //File's MS-DOS date/time, a fixed value
                        {
                            byte[] microsoftTime = { 0x23, 0x3E, 0xA7, 0x4C };
                            fileStream.Write(microsoftTime, 0, 4);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                        //File content's crc32 checksum value
                        string content = String.Empty;
                        int length = 0;
                        try
                        {
                            // Directories get a zero checksum and length; for files the checksum
                            // from Crc32Calculator is written low byte first.
                            if ((file.Attributes & FileAttributes.Directory) == 0)
                            {
                                string path = entry;
                                byte[] bytes = File.ReadAllBytes(path);
                                uint crcCheckSum = Crc32Calculator.Compute(bytes);
                                byte[] integerBytes2 = { (byte)((crcCheckSum >> 0) & 0xFF), (byte)((crcCheckSum >> 8) & 0xFF), (byte)((crcCheckSum >> 16) & 0xFF), (byte)((crcCheckSum >> 24) & 0xFF) };
                                fileStream.Write(integerBytes2, 0, 4);
                                length = bytes.Length;
                                content = Encoding.UTF8.GetString(bytes);
                            }
                            else
                            {
                                byte[] integerBytes = { 0, 0, 0, 0 };
                                fileStream.Write(integerBytes, 0, 4);
                            }
                        }
                        catch
                        {

                        }

                        // Eight 0xFF bytes fill the size fields here; the entry's real length is
                        // written after the extra field tag further down.
                        byte[] fileUnCompressedSize = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                        fileStream.Write(fileUnCompressedSize, 0, 8);
                        string fileName = rawName;

                        //File Name Length
                        short fileNameLength = (short)Encoding.UTF8.GetByteCount(fileName);
                        // The length is taken from the UTF-8 byte count and written low byte first.
                        // A 300-byte name gives 0x2C, 0x01.
                        byte fileNameLengthbyte1 = (byte)fileNameLength;
                        fileStream.WriteByte(fileNameLengthbyte1);
                        byte fileNameLengthbyte2 = (byte)(fileNameLength >> 8);
                        fileStream.WriteByte(fileNameLengthbyte2);

                        //Extra Field Length
                        byte[] extraFieldLength = { 0x14, 0x00 };
                        fileStream.Write(extraFieldLength, 0, 2);

                        //write file name
                        byte[] fileNameInBytes = Encoding.UTF8.GetBytes(fileName);
                        fileStream.Write(fileNameInBytes, 0, fileNameInBytes.Length);

                        //Extra Field Tag
                        byte[] extrafieldtag = { 0x01, 0x00, 0x10, 0x00 };
                        fileStream.Write(extrafieldtag, 0, 4);

                        //File Length
                        byte[] fileLength = new byte[4];
                        // The length is split low byte first, so 70000, which is 0x11170, becomes
                        // 0x70, 0x11, 0x01, 0x00. Each copy is followed by four zero bytes, making
                        // an eight-byte value whose high half is zero.
                        fileLength[3] = (byte)((length >> 24) & 0xFF);
                        fileLength[2] = (byte)((length >> 16) & 0xFF);
                        fileLength[1] = (byte)((length >> 8) & 0xFF);
                        fileLength[0] = (byte)((length >> 0) & 0xFF);
                        fileStream.Write(fileLength, 0, 4);

                        byte[] filelengthformat = { 0x00, 0x00, 0x00, 0x00 };
                        fileStream.Write(filelengthformat, 0, 4);

                        //File Length
                        fileStream.Write(fileLength, 0, 4);

                        fileStream.Write(filelengthformat, 0, 4);
                        if ((file.Attributes & FileAttributes.Directory) == 0)
                        {
                            string path = entry;
                            // File contents are read a second time and written exactly as stored,
                            // with no compression.
                            byte[] fileContentByte = File.ReadAllBytes(path);
                            fileStream.Write(fileContentByte, 0, fileContentByte.Length);


                        }
                    }
                    catch
                    {
                        // A file that fails part-way, e.g. because it is locked, leaves no partial
                        // entry behind, and the central directory below leaves it out too.
                        fileStream.SetLength(entryStart);
                        fileStream.Position = entryStart;
                        if (bytePositions.Count > entryCount) bytePositions.RemoveAt(entryCount);
                        skipped.Add(entry);
                    }
                }
                // Start of the central directory, used both as its offset and to measure its size.
                long currentposition = fileStream.Position;

                //central directory record

                //signiture
                byte[] signiture = { 0x50, 0x4b, 0x01, 0x02, 0x2D, 0x00, 0x0A, 0x00, 0x00, 0x08, 0x00, 0x00 };
                int count = 0;
                totalFilesCount = 0;
                //Write central directory file header
                foreach (string entry in entries)
                {
                    // Rolled-back entries are skipped so count keeps pointing at the matching
                    // entry in bytePositions, which holds only entries that were fully written.
                    if (skipped.Contains(entry)) continue;
                    try
                    {
                        FileInfo file = new FileInfo(entry);

                        string rawName = string.Empty;
                        String replace = entry;
                        rawName = replace.Remove(0, dirPath.Length + 1);

                        rawName = rawName.Replace(StringTable.CachedString16(), StringTable.CachedText541());
                        if ((file.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                            rawName = rawName + StringTable.CachedText541();

                        totalFilesCount++;
                        fileStream.Write(signiture, 0, 12);

                        try
                        {
                            byte[] microsoftTime = { 0x23, 0x3E, 0xA7, 0x4C };
                            fileStream.Write(microsoftTime, 0, 4);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                        string content = String.Empty;

                        int length = 0;
                        try
                        {
                            if ((file.Attributes & FileAttributes.Directory) == 0)
                            {
                                string path = entry;
                                byte[] bytes = File.ReadAllBytes(path);
                                uint crcCheckSum = Crc32Calculator.Compute(bytes);
                                byte[] integerBytes2 = { (byte)((crcCheckSum >> 0) & 0xFF), (byte)((crcCheckSum >> 8) & 0xFF), (byte)((crcCheckSum >> 16) & 0xFF), (byte)((crcCheckSum >> 24) & 0xFF) };
                                fileStream.Write(integerBytes2, 0, 4);
                                length = bytes.Length;
                                content = Encoding.UTF8.GetString(bytes);
                            }
                            else
                            {
                                byte[] integerBytes = { 0x00, 0x00, 0x00, 0x00 };
                                fileStream.Write(integerBytes, 0, 4);
                            }
                        }
                        catch
                        {

                        }

                        byte[] fileUnCompressedSize = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                        fileStream.Write(fileUnCompressedSize, 0, 8);

                        //file name length
                        string fileName = rawName;
                        short fileNameLength = (short)Encoding.UTF8.GetByteCount(fileName);
                        byte fileNameLengthbyte1 = (byte)fileNameLength;
                        fileStream.WriteByte(fileNameLengthbyte1);
                        byte fileNameLengthbyte2 = (byte)(fileNameLength >> 8);
                        fileStream.WriteByte(fileNameLengthbyte2);
                        //extra field length
                        byte[] extraFieldLength = { 0x1C, 0x00 };
                        fileStream.Write(extraFieldLength, 0, 2);

                        //file comment length
                        byte[] fileCommentLength = { 0x00, 0x00 };
                        fileStream.Write(fileCommentLength, 0, 2);

                        //disk number//

                        byte[] diskNumber = { 0x00, 0x00 };
                        fileStream.Write(diskNumber, 0, 2);

                        // internal file attributes//

                        byte[] internalFileAttribute = { 0x00, 0x00 };
                        fileStream.Write(internalFileAttribute, 0, 2);

                        byte[] externalFileAttribute = { 0x00, 0x00 };
                        fileStream.Write(externalFileAttribute, 0, 2);

                        byte[] externalField = {
            0xED, 0x41, 0xFF,
        0xFF, 0xFF, 0xFF
        };

                        fileStream.Write(externalField, 0, 6);

                        //write file name
                        byte[] fileNameInBytes = Encoding.UTF8.GetBytes(fileName);
                        fileStream.Write(fileNameInBytes, 0, fileNameInBytes.Length);

                        //extra field tag
                        byte[] extrafieldtag = { 0x01, 0x00, 0x18, 0x00 };
                        fileStream.Write(extrafieldtag, 0, 4);

                        //File Length
                        byte[] fileLength = new byte[4];
                        fileLength[3] = (byte)((length >> 24) & 0xFF);
                        fileLength[2] = (byte)((length >> 16) & 0xFF);
                        fileLength[1] = (byte)((length >> 8) & 0xFF);
                        fileLength[0] = (byte)((length >> 0) & 0xFF);
                        fileStream.Write(fileLength, 0, 4);

                        byte[] filelengthformat = { 0x00, 0x00, 0x00, 0x00 };
                        fileStream.Write(filelengthformat, 0, 4);

                        //File Length
                        fileStream.Write(fileLength, 0, 4);

                        fileStream.Write(filelengthformat, 0, 4);

                        // The offset of this entry's local record is written as eight bytes, low
                        // byte first; an offset of 70000 gives 0x70, 0x11, 0x01 and five zero
                        // bytes.
                        byte[] offSetOfLocalHeader = new byte[8];
                        offSetOfLocalHeader[7] = (byte)((bytePositions[count] >> 56) & 0xFF);
                        offSetOfLocalHeader[6] = (byte)((bytePositions[count] >> 48) & 0xFF);
                        offSetOfLocalHeader[5] = (byte)((bytePositions[count] >> 40) & 0xFF);
                        offSetOfLocalHeader[4] = (byte)((bytePositions[count] >> 32) & 0xFF);
                        offSetOfLocalHeader[3] = (byte)((bytePositions[count] >> 24) & 0xFF);
                        offSetOfLocalHeader[2] = (byte)((bytePositions[count] >> 16) & 0xFF);
                        offSetOfLocalHeader[1] = (byte)((bytePositions[count] >> 8) & 0xFF);
                        offSetOfLocalHeader[0] = (byte)(bytePositions[count] >> 0 & 0xFF);
                        fileStream.Write(offSetOfLocalHeader, 0, 8);
                        count++;
                    }
                    catch
                    {

                    }
                }
                // End of the central directory; also the position where the following record
                // begins, written further down.
                long enddirectory = fileStream.Position;

                byte[] endfield = {
                                            0x50,
                                              0x4b, 0x06, 0x06, 0x2c,
         0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x2d, 0x00, 0x0A,0x00
      };
                try
                {
                    fileStream.Write(endfield, 0, endfield.Length);
                }
                catch
                {

                }

                byte[] extraSpecificField = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                fileStream.Write(extraSpecificField, 0, 8);
                // Entry count from bytePositions, which holds only fully written entries. With 3
                // entries this writes 0x03, 0x00, 0x00, 0x00, and each copy below is followed by
                // four zero bytes.
                byte[] numberofcentraltotal = new byte[4];
                numberofcentraltotal[3] = (byte)((bytePositions.Count >> 24) & 0xFF);
                numberofcentraltotal[2] = (byte)((bytePositions.Count >> 16) & 0xFF);
                numberofcentraltotal[1] = (byte)((bytePositions.Count >> 8) & 0xFF);
                numberofcentraltotal[0] = (byte)((bytePositions.Count >> 0) & 0xFF);
                fileStream.Write(numberofcentraltotal, 0, 4);

                fileStream.Write(extraSpecificField, 0, 4);
                fileStream.Write(numberofcentraltotal, 0, 4);
                fileStream.Write(extraSpecificField, 0, 4);
                byte[] centraldirectorySize = new byte[8];
                // Central directory size is its end minus its start, low byte first; a directory
                // from 1000 to 1460 gives 460, which is 0x1CC, written as 0xCC, 0x01 and six zero
                // bytes.
                centraldirectorySize[7] = (byte)((enddirectory - currentposition >> 56) & 0xFF);
                centraldirectorySize[6] = (byte)((enddirectory - currentposition >> 48) & 0xFF);
                centraldirectorySize[5] = (byte)((enddirectory - currentposition >> 40) & 0xFF);
                centraldirectorySize[4] = (byte)((enddirectory - currentposition >> 32) & 0xFF);
                centraldirectorySize[3] = (byte)((enddirectory - currentposition >> 24) & 0xFF);
                centraldirectorySize[2] = (byte)((enddirectory - currentposition >> 16) & 0xFF);
                centraldirectorySize[1] = (byte)((enddirectory - currentposition >> 8) & 0xFF);
                centraldirectorySize[0] = (byte)(enddirectory - currentposition >> 0 & 0xFF);

                fileStream.Write(centraldirectorySize, 0, 8);

                byte[] centralDirectoryOffSet = new byte[8];
                centralDirectoryOffSet[7] = (byte)((currentposition >> 56) & 0xFF);
                centralDirectoryOffSet[6] = (byte)((currentposition >> 48) & 0xFF);
                centralDirectoryOffSet[5] = (byte)((currentposition >> 40) & 0xFF);
                centralDirectoryOffSet[4] = (byte)((currentposition >> 32) & 0xFF);
                centralDirectoryOffSet[3] = (byte)((currentposition >> 24) & 0xFF);
                centralDirectoryOffSet[2] = (byte)((currentposition >> 16) & 0xFF);
                centralDirectoryOffSet[1] = (byte)((currentposition >> 8) & 0xFF);
                centralDirectoryOffSet[0] = (byte)(currentposition >> 0 & 0xFF);
                // The start position recorded before the central directory was written.
                fileStream.Write(centralDirectoryOffSet, 0, 8);

                byte[] EOCD2 = { 0x50, 0x4B, 0x06, 0x07 };
                try
                {
                    fileStream.Write(EOCD2, 0, EOCD2.Length);
                }
                catch
                {

                }

                fileStream.Write(extraSpecificField, 0, 4);

                // The same array is reused; all eight bytes are overwritten with the position
                // recorded right after the central directory.
                centralDirectoryOffSet[7] = (byte)((enddirectory >> 56) & 0xFF);
                centralDirectoryOffSet[6] = (byte)((enddirectory >> 48) & 0xFF);
                centralDirectoryOffSet[5] = (byte)((enddirectory >> 40) & 0xFF);
                centralDirectoryOffSet[4] = (byte)((enddirectory >> 32) & 0xFF);
                centralDirectoryOffSet[3] = (byte)((enddirectory >> 24) & 0xFF);
                centralDirectoryOffSet[2] = (byte)((enddirectory >> 16) & 0xFF);
                centralDirectoryOffSet[1] = (byte)((enddirectory >> 8) & 0xFF);
                centralDirectoryOffSet[0] = (byte)(enddirectory >> 0 & 0xFF);
                fileStream.Write(centralDirectoryOffSet, 0, 8);
                // A single 0x01 byte followed by three zero bytes completes this record.
                fileStream.WriteByte(0x01);
                fileStream.Write(extraSpecificField, 0, 3);

                byte[] endOfcd = { 0x50, 0x4B, 0x05, 0x06 };
                try
                {
                    fileStream.Write(endOfcd, 0, endOfcd.Length);
                }
                catch
                {

                }

                byte[] endOfCD = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00 };

                try
                {
                    fileStream.Write(endOfCD, 0, endOfCD.Length);
                }
                catch
                {

                }

                // Returns true even when entries were skipped; the skipped list stays inside this
                // method.
                fileStream.Close();
                return true;
            }
            catch
            {
                // Any exception reaching here, such as a failed File.Create or directory listing,
                // turns into false.
                return false;
            }
        }


        #endregion
    }
}
