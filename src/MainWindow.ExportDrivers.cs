/*
 * Four export drivers walk srcMboxFiles in order and rebuild each file's folder path under an
 * output root. Each file then goes to ReadFolderStructure, with 2, 22, 16 or 13 as the second
 * argument depending on the driver, and each file is numbered within its parent folder. They read
 * and rewrite the shared fields strSourceDirectory and currentFolderPath2, and they read
 * rootPrefix, cancelRequested and outputPathTextBox. ExportMailboxesToZip also packs the output
 * folder with Chilkat and deletes it, and ExportMailboxesAndCleanUp archives through
 * CreateZipArchive before deleting one subfolder. Each ends by logging through AppendErrorLine,
 * calling ResetControls, showing the summary boxes and opening the log file and results folder
 * with Process.Start.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.PeopleService.v1;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using App.Text;
using A;

namespace EMLConverterWizard
{
    public partial class MainWindow
    {
        /// <summary>
        /// Exports every file in srcMboxFiles into a folder tree under outputPathTextBox.Text,
        /// calling ReadFolderStructure once per file with 2 as its second argument, then reports
        /// the outcome. Its effects are the folders it creates, whatever ReadFolderStructure
        /// writes, the updated fields strSourceDirectory and currentFolderPath2, the log lines and
        /// the processes it starts at the end.
        /// </summary>
        private void ExportMailboxesTypeTwo()
        {
            try
            {
                // nlength is the number of characters of the source root cut from the front of
                // each file path. It starts from the current strSourceDirectory and is reset
                // whenever that field is worked out again for a file below.
                int nlength = strSourceDirectory.Length;

                // strParentKeep holds the parent folder of the previous file. Together with
                // iMemberid it gives each file a running number inside its folder, which becomes
                // the first argument to ReadFolderStructure.
                string strParentKeep = string.Empty;

                int iMemberid = 0;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // Each file runs inside its own try with an empty catch, so an error on one
                    // file skips only that file and the loop moves on to the next.
                    try
                    {
                        // Cancellation is checked only here, between files. A file already handed
                        // to ReadFolderStructure finishes first, and the summary below then uses
                        // the cancelled texts.
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            // With no rootPrefix, the source root is worked out for each file. It
                            // is the path up to the first CachedString16 found at or after index
                            // 3, or the first three characters if there is none. Example: a first
                            // match at index 9 sets strSourceDirectory to characters 0 to 8 and
                            // nlength to 9. A path shorter than three characters throws, and the
                            // empty catch keeps the previous root.
                            if (rootPrefix.Length == 0)
                            {
                                int nx = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), 3);

                                if (nx != -1)
                                {
                                    string strx = srcMboxFiles[i].ToString().Substring(0, nx);

                                    strSourceDirectory = strx;

                                    nlength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);

                                    nlength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEMLNameNoExt = string.Empty;

                        int n = 0;

                        // The last backslash splits the path into file name and folder. A path
                        // with no backslash leaves the name empty and currentFolderPath2 at its
                        // value from the previous file.
                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strEMLNameNoExt = srcMboxFiles[i].ToString().Substring(n + 1);

                            currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, n);

                            string strx = currentFolderPath2;

                            // currentFolderPath2 is cut to its last 40 characters with
                            // CachedString105 in front. Example: a 55-character folder path loses
                            // its first 15 characters. A path of 40 characters or fewer is kept
                            // whole.
                            if (strx.Length > 40)
                            {
                                strx = strx.Remove(0, strx.Length - 40);
                                strx = StringTable.CachedString105() + strx;
                            }

                            currentFolderPath2 = strx;


                            // Only the text after the last dot is removed, so a.b.mbox becomes
                            // a.b, and a name without a dot stays whole.
                            n = strEMLNameNoExt.ToString().LastIndexOf('.');

                            if (n != -1)
                                strEMLNameNoExt = strEMLNameNoExt.ToString().Substring(0, n);
                        }

                        string strDestinationFolder = string.Empty;

                        string strDestinationFolderName = string.Empty;

                        // The top destination folder takes the last segment of strSourceDirectory
                        // and sits under the output folder, joined with CachedString16. If
                        // creation throws, the empty catch keeps the built path anyway. A source
                        // root with no backslash sends the file straight into the output folder.
                        n = strSourceDirectory.ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strDestinationFolderName = strSourceDirectory.ToString().Substring(n + 1);

                            strDestinationFolder = strDestinationFolderName;

                            try
                            {
                                strDestinationFolder = outputPathTextBox.Text + StringTable.CachedString16() + strDestinationFolder;

                                if (!Directory.Exists(strDestinationFolder))
                                {
                                    DirectoryInfo diDestinationFolder1 = Directory.CreateDirectory(strDestinationFolder);
                                }

                            }
                            catch { }

                        }
                        else
                        {
                            strDestinationFolder = outputPathTextBox.Text;
                        }

                        // A root of exactly three characters, such as one taken by Substring(0, 3)
                        // above, is treated as length 2, so Substring(nlength + 1) starts at index
                        // 3, right after it. For any other length the + 1 drops the one character
                        // that follows the root.
                        if (nlength == 3)
                            nlength = 2;

                        // Only a path longer than nlength + 1 has a remainder to copy. Otherwise
                        // the file stays in the top destination folder.
                        if (nlength + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strFolderName = srcMboxFiles[i].ToString().Substring(nlength + 1);

                            n = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (n != -1)
                            {
                                // This runs only when strSourceDirectory itself holds a backslash.
                                // Each segment of the remainder that ends in a backslash becomes
                                // one more nested folder, created if missing. The file name has no
                                // backslash and ends the loop. Example: the remainder A\B\x.mbox
                                // adds A, then B, and stops at x.mbox.
                                while (n != -1)
                                {
                                    n = strFolderName.IndexOf('\\');

                                    if (n != -1)
                                    {
                                        string strDestFolderName = strFolderName.Substring(0, n);

                                        if (!Directory.Exists(strDestinationFolder + StringTable.CachedString16() + strDestFolderName))
                                        {
                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                            DirectoryInfo diDestinationFolder2 = Directory.CreateDirectory(strDestinationFolder);
                                        }
                                        else
                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                        strFolderName = strFolderName.Remove(0, n + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strParentFolder = string.Empty;

                        // Numbering restarts at 1 when the parent folder changes and counts up
                        // while it stays the same. The first file goes from 0 to 1 because
                        // strParentKeep starts empty. Example: a\1, a\2, b\1 get 1, 2, 1. A path
                        // with no backslash takes its zero-based loop index instead.
                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strParentFolder = srcMboxFiles[i].ToString().Substring(0, n);

                            if (strParentFolder == strParentKeep || strParentKeep.Length == 0)
                                iMemberid++;
                            else
                                iMemberid = 1;

                            strParentKeep = strParentFolder;
                        }
                        else
                            iMemberid = i;


                        // Hands the file, its number and the resolved destination folder to
                        // ReadFolderStructure. CachedString1 and the four nulls are the same in
                        // every driver in this document, and only the second argument changes.
                        ReadFolderStructure(iMemberid, 2, null, strDestinationFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch { }
                }

                // The summary text is chosen by cancelRequested, then gets CachedText577 and the
                // trimmed output path appended.
                string strMsgBoxMessage;

                if (cancelRequested)
                    strMsgBoxMessage = StringTable.CachedText575();
                else
                    strMsgBoxMessage = StringTable.CachedText576();

                strMsgBoxMessage += StringTable.CachedText577() + outputPathTextBox.Text.Trim();

                #region Show Output Folder & Files List When Done

                try
                {
                    string strThisPath = StringTable.CachedText578() + outputPathTextBox.Text.Trim();

                    // Logs the output path, lastMessage and a completion or cancellation line
                    // through AppendErrorLine. Any failure here is swallowed, so the message boxes
                    // still appear.
                    this.AppendErrorLine(strThisPath);
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch { }

                #endregion

                string strResultsFolder = outputPathTextBox.Text;

                // ResetControls runs before any message box. The second box is shown only when
                // showExtraMessage is set.
                ResetControls();
                TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);

                if (showExtraMessage)
                {
                    strMsgBoxMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);
                }

                // The log path comes from the outputDirectory field, not from the text box. Both
                // the log file and the results folder are opened with CachedText582 only if they
                // exist.
                string strLogFilePath = outputDirectory + StringTable.CachedString50();

                if (System.IO.File.Exists(strLogFilePath))
                    Process.Start(StringTable.CachedText582(), strLogFilePath);

                if (System.IO.Directory.Exists(strResultsFolder))
                    Process.Start(StringTable.CachedText582(), strResultsFolder);


            }
            catch (Exception ex)
            {
                // An error outside the per-file try, including in the closing steps, ends here.
                // Only the exception text is shown, and the steps after the failing one do not
                // run.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exports every file of srcMboxFiles into a prepared tree under outputPathTextBox.Text,
        /// passing 22 to ReadFolderStructure. It then packs the output folder into one zip with
        /// Chilkat and deletes the folder when packing succeeds. Each file and directory it creates
        /// in the tree is recorded through OpimRecorder.WriteOPIM with a type matching what was
        /// written.
        /// </summary>
        private void ExportMailboxesToZip()
        {
            try
            {
                int nlength = strSourceDirectory.Length;

                string strParentKeep = string.Empty;

                int iMemberid = 0;

                // dst starts as the output folder and is reassigned twice. First it points to the
                // CachedText865 subfolder for the fixed files, then to the CachedText870 subfolder
                // that becomes the root of the exported tree.
                string dst = outputPathTextBox.Text;

                // The text from EmbeddedResources.B is written once and recorded as Text. If the
                // file already exists it is neither rewritten nor recorded again, so a rerun into
                // the same output folder leaves it alone.
                if (!File.Exists(dst + StringTable.CachedText864()))
                {
                    StreamWriter sw = new StreamWriter(dst + StringTable.CachedText864());
                    sw.Write(EmbeddedResources.B());
                    sw.Flush();
                    sw.Close();

                    OpimRecorder.WriteOPIM(dst + StringTable.CachedText864(), OPIMType.Text);
                }

                dst = dst + StringTable.CachedText865();

                // The CachedText865 subfolder is recorded only when this call creates it.
                if (!Directory.Exists(dst))
                {
                    System.IO.Directory.CreateDirectory(dst);
                    OpimRecorder.WriteOPIM(dst, OPIMType.Directory);
                }

                string strReadMePathName = dst + StringTable.CachedString16() + StringTable.CachedText866();

                // Each byte array from EmbeddedResources is written only when the file named by
                // CachedText866 (or CachedText868 below) is absent. The write target is dst plus
                // CachedText867 (or CachedText869), recorded as Info (or PkgInfo).
                if (!File.Exists(strReadMePathName))
                {
                    FileStream fs = new FileStream(dst + StringTable.CachedText867(), FileMode.Create, FileAccess.Write);
                    fs.Write(EmbeddedResources.K(), 0, EmbeddedResources.K().Length);
                    fs.Close();

                    OpimRecorder.WriteOPIM(dst + StringTable.CachedText867(), OPIMType.Info);
                }

                strReadMePathName = dst + StringTable.CachedString16() + StringTable.CachedText868();

                if (!File.Exists(strReadMePathName))
                {
                    FileStream fs = new FileStream(dst + StringTable.CachedText869(), FileMode.Create, FileAccess.Write);
                    fs.Write(EmbeddedResources.l(), 0, EmbeddedResources.l().Length);
                    fs.Close();

                    OpimRecorder.WriteOPIM(dst + StringTable.CachedText869(), OPIMType.PkgInfo);
                }

                // dst goes back to the output folder before CachedText870 is appended. Every
                // destination folder below is built under this path rather than directly under the
                // output folder.
                dst = outputPathTextBox.Text;

                dst = dst + StringTable.CachedText870();

                if (!Directory.Exists(dst))
                {
                    Directory.CreateDirectory(dst);
                    OpimRecorder.WriteOPIM(dst, OPIMType.Directory);
                }


                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            // Per-file root detection works as in ExportMailboxesTypeTwo: the path
                            // up to the first CachedString16 at or after index 3, or else the
                            // first three characters.
                            if (rootPrefix.Length == 0)
                            {
                                int nx = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), 3);

                                if (nx != -1)
                                {
                                    string strx = srcMboxFiles[i].ToString().Substring(0, nx);

                                    strSourceDirectory = strx;

                                    nlength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);

                                    nlength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEMLNameNoExt = string.Empty;

                        int n = 0;

                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strEMLNameNoExt = srcMboxFiles[i].ToString().Substring(n + 1);

                            currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, n);

                            string strx = currentFolderPath2;

                            if (strx.Length > 40)
                            {
                                strx = strx.Remove(0, strx.Length - 40);
                                strx = StringTable.CachedString105() + strx;
                            }

                            currentFolderPath2 = strx;


                            n = strEMLNameNoExt.ToString().LastIndexOf('.');

                            if (n != -1)
                                strEMLNameNoExt = strEMLNameNoExt.ToString().Substring(0, n);

                        }

                        string strDestinationFolder = string.Empty;

                        string strDestinationFolderName = string.Empty;

                        n = strSourceDirectory.ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strDestinationFolderName = strSourceDirectory.ToString().Substring(n + 1);

                            strDestinationFolder = strDestinationFolderName;

                            try
                            {
                                // The top destination folder goes under dst. A folder created here
                                // is also recorded with WriteOPIM, while an existing one is reused
                                // without a new record.
                                strDestinationFolder = dst + StringTable.CachedString16() + strDestinationFolder;

                                if (!Directory.Exists(strDestinationFolder))
                                {
                                    Directory.CreateDirectory(strDestinationFolder);

                                    OpimRecorder.WriteOPIM(strDestinationFolder, OPIMType.Directory);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strDestinationFolder = dst;
                        }

                        // Lowering a three-character root to 2 keeps Substring(nlength + 1)
                        // starting at index 3.
                        if (nlength == 3)
                            nlength = 2;

                        if (nlength + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strFolderName = srcMboxFiles[i].ToString().Substring(nlength + 1);

                            n = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (n != -1)
                            {
                                // Nested folders copy the remainder of the source path one segment
                                // at a time. Only folders created here are recorded, so a second
                                // file in the same folder adds no duplicate record.
                                while (n != -1)
                                {
                                    n = strFolderName.IndexOf('\\');

                                    if (n != -1)
                                    {
                                        string strDestFolderName = strFolderName.Substring(0, n);

                                        if (!Directory.Exists(strDestinationFolder + StringTable.CachedString16() + strDestFolderName))
                                        {

                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                            Directory.CreateDirectory(strDestinationFolder);

                                            OpimRecorder.WriteOPIM(strDestinationFolder, OPIMType.Directory);
                                        }
                                        else
                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                        strFolderName = strFolderName.Remove(0, n + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strParentFolder = string.Empty;

                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strParentFolder = srcMboxFiles[i].ToString().Substring(0, n);

                            // Running number per parent folder: it restarts at 1 on a new folder
                            // and uses the loop index when the path has no backslash.
                            if (strParentFolder == strParentKeep || strParentKeep.Length == 0)
                                iMemberid++;
                            else
                                iMemberid = 1;

                            strParentKeep = strParentFolder;
                        }
                        else
                            iMemberid = i;


                        // 22 is the only argument that differs from the call in
                        // ExportMailboxesTypeTwo. The destination lies under the CachedText870
                        // subfolder.
                        ReadFolderStructure(iMemberid, 22, null, strDestinationFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch { }
                }

                // This stays false unless AppendFiles and the archive write both succeed. It alone
                // decides whether the output folder is deleted and where the results folder points.
                bool bIsZipped = false;

                // The archive path is the output path text with CachedText871 appended.
                string strZippedName = outputPathTextBox.Text + StringTable.CachedText871();

                try
                {
                    // UpdateProgressStatus receives -1 before packing starts and -2 just before
                    // the output folder is deleted.
                    this.UpdateProgressStatus(-1);

                    Chilkat.Zip zip = new Chilkat.Zip();

                    // If the Chilkat unlock fails, no archive is created, bIsZipped stays false
                    // and the output folder is kept.
                    bool success = zip.UnlockComponent(StringTable.CachedText550());

                    if (success)
                    {
                        success = zip.NewZip(strZippedName);

                        if (success)
                        {
                            bool bRecurse = true;

                            string strAppendFiles = outputPathTextBox.Text + StringTable.GetString872();

                            // AppendFiles adds the files matched by the output path plus
                            // GetString872, recursing into subfolders because bRecurse is true.
                            success = zip.AppendFiles(strAppendFiles, bRecurse);

                            if (success)
                            {
                                bIsZipped = true;
                            }
                        }

                        // WriteZipAndClose runs whenever the unlock succeeded, even after NewZip
                        // or AppendFiles returned false.
                        success = zip.WriteZipAndClose();

                        bIsZipped = bIsZipped && success;

                        if (bIsZipped)
                        {
                            this.UpdateProgressStatus(-2);

                            try
                            {
                                // The whole output folder is deleted recursively, including the
                                // exported tree and the fixed files. A failed delete is swallowed.
                                Directory.Delete(outputPathTextBox.Text, true);
                            }
                            catch { }

                        }
                    }

                }
                catch
                {
                    // An exception from the packing steps shows the GetString873 text instead of
                    // ending the method, so the summary and closing steps still run.
                    MessageBox.Show(StringTable.GetString873());
                }

                string strMsgBoxMessage;

                if (cancelRequested)
                    strMsgBoxMessage = StringTable.CachedText575();
                else
                    strMsgBoxMessage = StringTable.CachedText576();

                strMsgBoxMessage += StringTable.CachedText577() + outputPathTextBox.Text.Trim();

                string strResultsFolder = string.Empty;

                // After packing, the output folder is gone, so the results folder becomes its
                // parent: the text up to and including the last backslash. Example: C:\out\run
                // gives n = 6, and Remove(7) leaves C:\out\. With no backslash the results folder
                // stays empty and is not opened.
                if (bIsZipped)
                {
                    int n = outputPathTextBox.Text.LastIndexOf('\\');

                    if (n != -1)
                    {
                        strResultsFolder = outputPathTextBox.Text.Substring(0);

                        strResultsFolder = strResultsFolder.Remove(n + 1);
                    }
                }
                else
                {
                    strResultsFolder = outputPathTextBox.Text;
                }


                #region Show Output Folder & Files List When Done

                try
                {
                    // The logged path is the results folder, so after packing it names the parent
                    // folder rather than the deleted one.
                    string strThisPath = StringTable.CachedText578() + strResultsFolder;
                    this.AppendErrorLine(strThisPath);
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch { }

                #endregion

                ResetControls();
                TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);

                if (showExtraMessage)
                {
                    strMsgBoxMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);
                }

                string strLogFilePath = outputDirectory + StringTable.CachedString50();

                if (System.IO.File.Exists(strLogFilePath))
                    Process.Start(StringTable.CachedText582(), strLogFilePath);

                // When packing failed, strResultsFolder is the output folder itself and is opened
                // only if it still exists.
                if (System.IO.Directory.Exists(strResultsFolder))
                    Process.Start(StringTable.CachedText582(), strResultsFolder);


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exports every file of srcMboxFiles into a folder tree under outputPathTextBox.Text, with
        /// 16 as the second argument to ReadFolderStructure. Nothing is packed or deleted
        /// afterwards, and the results folder is the output folder itself.
        /// </summary>
        private void ExportMailboxesTypeSixteen()
        {
            try
            {
                int nlength = strSourceDirectory.Length;

                string strParentKeep = string.Empty;

                int iMemberid = 0;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            // Root detection for each file happens only with an empty rootPrefix.
                            // If no CachedString16 occurs after index 2, the root is the first
                            // three characters and nlength is 3, which is lowered to 2 below.
                            if (rootPrefix.Length == 0)
                            {
                                int nx = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), 3);

                                if (nx != -1)
                                {
                                    string strx = srcMboxFiles[i].ToString().Substring(0, nx);

                                    strSourceDirectory = strx;

                                    nlength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);

                                    nlength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEMLNameNoExt = string.Empty;

                        int n = 0;

                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strEMLNameNoExt = srcMboxFiles[i].ToString().Substring(n + 1);

                            currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, n);

                            string strx = currentFolderPath2;

                            // Keeps only the last 40 characters of the folder path behind the
                            // CachedString105 prefix; shorter paths pass unchanged.
                            if (strx.Length > 40)
                            {
                                strx = strx.Remove(0, strx.Length - 40);
                                strx = StringTable.CachedString105() + strx;
                            }

                            currentFolderPath2 = strx;

                            n = strEMLNameNoExt.ToString().LastIndexOf('.');

                            if (n != -1)
                                strEMLNameNoExt = strEMLNameNoExt.ToString().Substring(0, n);
                        }

                        string strDestinationFolder = string.Empty;

                        string strDestinationFolderName = string.Empty;

                        // Without a backslash in strSourceDirectory, files go straight into the
                        // output folder and the nested-folder loop below is skipped.
                        n = strSourceDirectory.ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strDestinationFolderName = strSourceDirectory.ToString().Substring(n + 1);

                            strDestinationFolder = strDestinationFolderName;

                            try
                            {
                                strDestinationFolder = outputPathTextBox.Text + StringTable.CachedString16() + strDestinationFolder;

                                if (!Directory.Exists(strDestinationFolder))
                                {
                                    DirectoryInfo diDestinationFolder1 = Directory.CreateDirectory(strDestinationFolder);
                                }

                            }
                            catch { }
                        }
                        else
                        {
                            strDestinationFolder = outputPathTextBox.Text;
                        }

                        if (nlength == 3)
                            nlength = 2;

                        if (nlength + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strFolderName = srcMboxFiles[i].ToString().Substring(nlength + 1);

                            n = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (n != -1)
                            {
                                // Existing folders are reused, so files from the same source
                                // folder end up in the same destination folder.
                                while (n != -1)
                                {
                                    n = strFolderName.IndexOf('\\');

                                    if (n != -1)
                                    {
                                        string strDestFolderName = strFolderName.Substring(0, n);

                                        if (!Directory.Exists(strDestinationFolder + StringTable.CachedString16() + strDestFolderName))
                                        {
                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                            DirectoryInfo diDestinationFolder2 = Directory.CreateDirectory(strDestinationFolder);
                                        }
                                        else
                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                        strFolderName = strFolderName.Remove(0, n + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strParentFolder = string.Empty;

                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strParentFolder = srcMboxFiles[i].ToString().Substring(0, n);

                            // The number restarts at 1 whenever the parent folder differs from the
                            // previous file's.
                            if (strParentFolder == strParentKeep || strParentKeep.Length == 0)
                                iMemberid++;
                            else
                                iMemberid = 1;

                            strParentKeep = strParentFolder;
                        }
                        else
                            iMemberid = i;


                        // 16 is what sets this call apart from the other drivers' calls.
                        ReadFolderStructure(iMemberid, 16, null, strDestinationFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch { }
                }

                string strMsgBoxMessage;

                if (cancelRequested)
                    strMsgBoxMessage = StringTable.CachedText575();
                else
                    strMsgBoxMessage = StringTable.CachedText576();

                strMsgBoxMessage += StringTable.CachedText577() + outputPathTextBox.Text.Trim();

                #region Show Output Folder & Files List When Done

                try
                {

                    string strThisPath = StringTable.CachedText578() + outputPathTextBox.Text.Trim();

                    this.AppendErrorLine(strThisPath);
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());
                }
                catch { }

                #endregion

                // The results folder is the output folder, opened at the end only if it exists.
                string strResultsFolder = outputPathTextBox.Text;

                ResetControls();
                TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);

                if (showExtraMessage)
                {
                    strMsgBoxMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);
                }

                string strLogFilePath = outputDirectory + StringTable.CachedString50();

                if (System.IO.File.Exists(strLogFilePath))
                    Process.Start(StringTable.CachedText582(), strLogFilePath);

                if (System.IO.Directory.Exists(strResultsFolder))
                    Process.Start(StringTable.CachedText582(), strResultsFolder);


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exports each file with 13 as the second argument to ReadFolderStructure. It then
        /// archives the output folder through CreateZipArchive into a file named with a timestamp.
        /// Only if that returns true does it delete the GetString877 subfolder.
        /// </summary>
        private void ExportMailboxesAndCleanUp()
        {
            try
            {
                int nlength = strSourceDirectory.Length;

                string strParentKeep = string.Empty;

                int iMemberid = 0;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            if (rootPrefix.Length == 0)
                            {
                                int nx = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString16(), 3);

                                if (nx != -1)
                                {
                                    string strx = srcMboxFiles[i].ToString().Substring(0, nx);

                                    strSourceDirectory = strx;

                                    nlength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);

                                    nlength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strEMLNameNoExt = string.Empty;

                        int n = 0;

                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strEMLNameNoExt = srcMboxFiles[i].ToString().Substring(n + 1);

                            currentFolderPath2 = srcMboxFiles[i].ToString().Substring(0, n);

                            string strx = currentFolderPath2;

                            if (strx.Length > 40)
                            {
                                strx = strx.Remove(0, strx.Length - 40);
                                strx = StringTable.CachedString105() + strx;
                            }

                            currentFolderPath2 = strx;

                            n = strEMLNameNoExt.ToString().LastIndexOf('.');

                            if (n != -1)
                                strEMLNameNoExt = strEMLNameNoExt.ToString().Substring(0, n);
                        }

                        string strDestinationFolder = string.Empty;

                        string strDestinationFolderName = string.Empty;

                        n = strSourceDirectory.ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strDestinationFolderName = strSourceDirectory.ToString().Substring(n + 1);

                            strDestinationFolder = strDestinationFolderName;

                            try
                            {
                                // The top destination folder is joined to the output path with
                                // GetString874 rather than CachedString16. The nested folders
                                // below still use CachedString16.
                                strDestinationFolder = outputPathTextBox.Text + StringTable.GetString874() + strDestinationFolder;

                                if (!Directory.Exists(strDestinationFolder))
                                {
                                    DirectoryInfo diDestinationFolder1 = Directory.CreateDirectory(strDestinationFolder);
                                }

                            }
                            catch { }
                        }
                        else
                        {
                            strDestinationFolder = outputPathTextBox.Text;
                        }

                        // A three-character root is lowered to 2 so the copied remainder starts at
                        // index 3.
                        if (nlength == 3)
                            nlength = 2;

                        if (nlength + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strFolderName = srcMboxFiles[i].ToString().Substring(nlength + 1);

                            n = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (n != -1)
                            {
                                while (n != -1)
                                {
                                    n = strFolderName.IndexOf('\\');

                                    if (n != -1)
                                    {
                                        string strDestFolderName = strFolderName.Substring(0, n);

                                        if (!Directory.Exists(strDestinationFolder + StringTable.CachedString16() + strDestFolderName))
                                        {
                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                            DirectoryInfo diDestinationFolder2 = Directory.CreateDirectory(strDestinationFolder);
                                        }
                                        else
                                            strDestinationFolder = strDestinationFolder + StringTable.CachedString16() + strDestFolderName;

                                        strFolderName = strFolderName.Remove(0, n + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strParentFolder = string.Empty;

                        n = srcMboxFiles[i].ToString().LastIndexOf('\\');

                        if (n != -1)
                        {
                            strParentFolder = srcMboxFiles[i].ToString().Substring(0, n);

                            // Files in the same parent folder count up from 1, and a change of
                            // folder restarts the count.
                            if (strParentFolder == strParentKeep || strParentKeep.Length == 0)
                                iMemberid++;
                            else
                                iMemberid = 1;

                            strParentKeep = strParentFolder;
                        }
                        else
                            iMemberid = i;



                        // 13 is the second argument for this driver. The destination tree may
                        // differ from the other drivers only through the GetString874 join above.
                        ReadFolderStructure(iMemberid, 13, null, strDestinationFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch { }
                }

                // blnZipped stays false if CreateZipArchive throws, which also skips the deletion
                // below.
                bool blnZipped = false;
                try
                {
                    // The archive name is GetString875, the current local time formatted with
                    // CachedString51, then GetString876. Two runs in the same time unit of that
                    // format get the same name.
                    string strDateStamp = System.DateTime.Now.ToString(StringTable.CachedString51());

                    string strNewDestination = StringTable.GetString875() + strDateStamp + StringTable.GetString876();

                    string strParentFolderPathName = outputPathTextBox.Text.ToString() + StringTable.CachedString16() + strNewDestination; ;


                    // CreateZipArchive receives the output folder as its first argument and the
                    // archive path under it as its second. Its bool result alone decides the
                    // deletion.
                    blnZipped = this.CreateZipArchive(outputPathTextBox.Text.ToString(), strParentFolderPathName);
                }
                catch { }


                #region delete original folder
                // Archiving comes first so the folder content is packed before it is removed. A
                // failed archive leaves the folder in place.
                try
                {
                    if (blnZipped)
                    {
                        // Only the GetString877 subfolder is removed, recursively, after
                        // UpdateProgressStatus(-2). The output folder itself stays, so the results
                        // folder opened below still exists. A failed delete is ignored.
                        string strPathName = outputPathTextBox.Text.ToString() + StringTable.CachedString16() + StringTable.GetString877();

                        this.UpdateProgressStatus(-2);

                        Directory.Delete(strPathName, true);
                    }

                }
                catch
                {
                }

                #endregion

                string strMsgBoxMessage;

                if (cancelRequested)
                    strMsgBoxMessage = StringTable.CachedText575();
                else
                    strMsgBoxMessage = StringTable.CachedText576();

                strMsgBoxMessage += StringTable.CachedText577() + outputPathTextBox.Text.Trim();

                #region Show Output Folder & Files List When Done

                try
                {
                    string strThisPath = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(strThisPath);
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch { }

                #endregion

                // The results folder is the output folder whether or not archiving succeeded.
                string strResultsFolder = outputPathTextBox.Text;

                ResetControls();
                TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);

                if (showExtraMessage)
                {
                    strMsgBoxMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);
                }

                string strLogFilePath = outputDirectory + StringTable.CachedString50();

                if (System.IO.File.Exists(strLogFilePath))
                    Process.Start(StringTable.CachedText582(), strLogFilePath);

                if (System.IO.Directory.Exists(strResultsFolder))
                    Process.Start(StringTable.CachedText582(), strResultsFolder);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
