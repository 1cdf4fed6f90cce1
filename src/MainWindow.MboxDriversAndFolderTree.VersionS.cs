/*
 * Turns a list of source mailbox paths into an output folder tree. For each file it recreates the
 * file's directory path under the chosen output folder, then passes the file to
 * ReadFolderStructure; it also builds the source TreeView on a background worker. The three
 * conversion loops share strSourceDirectory, currentMboxDirectory and cancelRequested, and the
 * writer variant also shares currentWriter and exportFolder across iterations, so one MBOX writer
 * stays open until a new folder level needs its own file. Tree filling runs off the UI thread,
 * adds each node through Invoke on AddTreeNode and reads it back from lastAddedNode, and
 * FinishTreeLoad returns to the UI thread to sort and select. treeLoaded serves as the abort flag
 * for the scan loops and is cleared again by FinishTreeLoad.
 */
using Aspose.Email.Storage.Mbox;
using App.Strings;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace EMLConverterWizard
{
    /// <summary>
    /// Main application window. Partial class split for readability.
    /// </summary>
    public partial class MainWindow : Form
    {
        #region Conversion

        /// <summary>Converts the source mailboxes and writes an MBOX file for each new folder level.</summary>
        private void ConvertMailboxesWithWriters()
        {
            // The outer try means a failure outside the per-file loop ends with a plain message
            // box instead of the completion dialogs. A failure on a single file is swallowed by
            // the inner try, and the loop moves on to the next path.
            try
            {
                // sourceStart holds the length of the source root and decides where the relative
                // part of each path begins. It is recomputed for each file when no
                // sourceRootPrefix is set.
                int     sourceStart = strSourceDirectory.Length;
                // prevNode and folderIndex number the files within the same parent directory; see
                // the counting step after the folder walk.
                string  prevNode    = string.Empty;
                int     folderIndex = 0;
                string  message, outputPath, openPath, logFile;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Cancellation is only checked between files, so a file already handed to
                        // ReadFolderStructure finishes before the loop stops.
                        if (cancelRequested)
                        {
                            break;
                        }
                        try
                        {
                            // Without a fixed root prefix, each file's root is taken from its own
                            // path. The search for CachedString15 starts at index 3, so a match in
                            // the first three characters is skipped. For a match at index 12, the
                            // root becomes the first 12 characters and sourceStart becomes 12.
                            if (sourceRootPrefix.Length == 0)
                            {
                                int drive = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (!(drive == -1))
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, drive);
                                    sourceStart        = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // When there is no match after index 3, the root is just the
                                    // first three characters of the path, and sourceStart becomes
                                    // 3.
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    sourceStart        = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string fileName = string.Empty;
                        // currentMboxDirectory receives the directory part of the path. fileName
                        // gets the last component with everything from its final dot cut off.
                        int loc         = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (!(loc == -1))
                        {
                            fileName             = srcMboxFiles[i].ToString().Substring(loc + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, loc);
                            // A long directory is cut to its last 40 characters and prefixed with
                            // CachedString104, so a 55-character directory loses its first 15
                            // characters.
                            if (currentMboxDirectory.Length > 40)
                            {
                                currentMboxDirectory = currentMboxDirectory.Remove(0, currentMboxDirectory.Length - 40);
                                currentMboxDirectory = StringTable.CachedString104() + currentMboxDirectory;
                            }
                            loc = fileName.ToString().LastIndexOf('.');
                            if (!(loc == -1))
                                fileName = fileName.ToString().Substring(0, loc);
                        }

                        string targetFolder = string.Empty;
                        string sourceName   = string.Empty;
                        // The output subfolder is named after the last component of the source
                        // root. If the root has no backslash, output goes straight into the folder
                        // named in outputPathTextBox.
                        loc = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (!(loc == -1))
                        {
                            sourceName   = strSourceDirectory.ToString().Substring(loc + 1);
                            targetFolder = sourceName;
                            try
                            {
                                // The created folder carries the CachedString98 suffix, while
                                // exportFolder is the same path without it, so the MBOX file sits
                                // next to its folder rather than inside it.
                                targetFolder = outputPathTextBox.Text + StringTable.CachedString15() + targetFolder + StringTable.CachedString98();
                                // A writer for the root-level file is opened only when this folder
                                // is newly created and no file exists at exportFolder yet. Any
                                // older writer is disposed first, so only one writer is held at a
                                // time.
                                if (!Directory.Exists(targetFolder))
                                {
                                    Directory.CreateDirectory(targetFolder);
                                    exportFolder = outputPathTextBox.Text + StringTable.CachedString15() + sourceName;
                                    if (!File.Exists(exportFolder))
                                    {
                                        if (currentWriter != null)
                                        {
                                            currentWriter.Dispose();
                                            currentWriter = null;
                                        }
                                        currentWriter = new MboxrdStorageWriter(exportFolder, false);
                                    }
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            targetFolder = outputPathTextBox.Text;
                        }

                        // A three-character root is lowered to 2 so that Substring(sourceStart +
                        // 1) starts right after it, at index 3. For a longer root, the character
                        // at index sourceStart, where the root search matched, is skipped.
                        // Example: a root of length 12 on a 30-character path leaves a remainder
                        // running from index 13 to 29.
                        if (sourceStart == 3) sourceStart = 2;
                        if (sourceStart + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string remainder = srcMboxFiles[i].ToString().Substring(sourceStart + 1);
                            // The walk runs only when the source root contains a backslash; loc is
                            // then reused as a position inside remainder.
                            loc = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (!(loc == -1))
                            {
                                // Each pass peels the next directory name off remainder up to its
                                // first backslash and descends into it. The last component, the
                                // mailbox file itself, has no backslash after it and ends the
                                // loop. For "A\B\box" the steps are A, then B, then a break on
                                // "box".
                                while (!(loc == -1))
                                {
                                    loc = remainder.IndexOf('\\');
                                    if (!(loc == -1))
                                    {
                                        string segment = remainder.Substring(0, loc);
                                        // Only a newly created level gets the suffixed folder and
                                        // its own MBOX file at the unsuffixed path. An existing
                                        // level just extends targetFolder without the suffix and
                                        // keeps the current writer.
                                        if (!Directory.Exists(targetFolder + StringTable.CachedString15() + segment))
                                        {
                                            string mboxPath = targetFolder + StringTable.CachedString15() + segment;
                                            targetFolder    = targetFolder + StringTable.CachedString15() + segment + StringTable.CachedString98();
                                            Directory.CreateDirectory(targetFolder);
                                            // writerPath records which file the open writer
                                            // belongs to before exportFolder moves to the new
                                            // level, so the append branch can tell whether a
                                            // reopen is needed.
                                            string writerPath = exportFolder;
                                            exportFolder = mboxPath;
                                            // An existing file at this path is reopened for appending
                                            // unless the current writer already writes to it.
                                            if (!File.Exists(exportFolder))
                                            {
                                                if (currentWriter != null)
                                                {
                                                    currentWriter.Dispose();
                                                    currentWriter = null;
                                                }
                                                currentWriter = new MboxrdStorageWriter(exportFolder, false);
                                            }
                                            else if (currentWriter == null || writerPath != exportFolder)
                                            {
                                                if (currentWriter != null)
                                                {
                                                    currentWriter.Dispose();
                                                    currentWriter = null;
                                                }
                                                currentWriter = new MboxrdStorageWriter(new FileStream(exportFolder, FileMode.Append, FileAccess.Write), false);
                                            }
                                        }
                                        else targetFolder = targetFolder + StringTable.CachedString15() + segment;
                                        // Removing through loc + 1 drops the segment and its
                                        // backslash, so the next IndexOf finds the following
                                        // level.
                                        remainder = remainder.Remove(0, loc + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string parentPath = string.Empty;
                        int parentLoc     = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (!(parentLoc == -1))
                        {
                            parentPath = srcMboxFiles[i].ToString().Substring(0, parentLoc);
                            // folderIndex counts files that share a parent directory and restarts
                            // at 1 when the parent changes. The first file counts too, because
                            // prevNode starts empty. Files a\x, a\y and b\z get 1, 2 and 1.
                            if (parentPath == prevNode || prevNode.Length == 0) folderIndex++; else folderIndex = 1;
                            prevNode = parentPath;
                        }
                        else folderIndex = i;
                        // ReadFolderStructure receives the per-parent position, the mode value 12,
                        // the destination folder built above and the full source path. The two
                        // folder-only variants pass 4 and 3 in place of 12.
                        ReadFolderStructure(folderIndex, 12, null, targetFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch { }
                }

                // The last writer opened in the loop stays open until here, so it is disposed once
                // all files are done or the loop was cancelled.
                if (currentWriter != null)
                {
                    currentWriter.Dispose();
                    currentWriter = null;
                }
                // The dialog text depends on whether the run was cancelled, and formatIndex 26
                // selects a different lead-in string before the output path.
                if (cancelRequested) message = StringTable.GetString529(); else message = StringTable.GetString530();
                outputPath = outputPathTextBox.Text.Trim();
                if (formatIndex == 26) message = message + StringTable.GetString880() + outputPath; else message = message + StringTable.GetString881() + outputPath;
                try
                {
                    // The log gets the output path plus a cancelled or finished line. Logging
                    // errors are ignored so the dialogs still appear.
                    string logLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(logLine);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533()); else AppendLineToLog(StringTable.GetString534());
                }
                catch { }
                // openPath is captured before ResetControls runs, so the folder opened at the end
                // is the one used during conversion even if resetting changes the text box.
                openPath = outputPathTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(message, dialogTitle);
                // When showCompletionNotice is set, a second message follows the result dialog.
                if (showCompletionNotice)
                {
                    message = StringTable.GetString535();
                    TopMostMessageBox.Show(message, dialogTitle);
                }
                // After the dialogs, the log file and then the output folder are each passed to
                // Process.Start with GetString536, but only when they exist.
                logFile = LogFolder + StringTable.CachedString50();
                if (File.Exists(logFile)) Process.Start(StringTable.GetString536(), logFile);
                if (Directory.Exists(openPath)) Process.Start(StringTable.GetString536(), openPath);
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, and any steps after the failing one,
                // including ResetControls, do not run.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>Converts the source mailboxes into a matching folder hierarchy.</summary>
        private void ConvertMailboxesWithFolders()
        {
            // Uses the same path walk as ConvertMailboxesWithWriters, but opens no MBOX writer.
            // The source-named folder and every directory level are created without a suffix, and
            // mode 4 is passed to ReadFolderStructure.
            try
            {
                int     sourceStart = strSourceDirectory.Length;
                string  prevNode    = string.Empty;
                int     folderIndex = 0;
                string  message, openPath, logFile;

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
                            // Per-file root detection matches the writer variant, and sourceStart
                            // follows each new root.
                            if (sourceRootPrefix.Length == 0)
                            {
                                int drive = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (!(drive == -1))
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, drive);
                                    sourceStart        = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    sourceStart        = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string fileName = string.Empty;
                        int loc         = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (!(loc == -1))
                        {
                            fileName             = srcMboxFiles[i].ToString().Substring(loc + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, loc);
                            // The shown directory is trimmed to its last 40 characters with the
                            // CachedString104 prefix, as in the writer variant.
                            if (currentMboxDirectory.Length > 40)
                            {
                                currentMboxDirectory = currentMboxDirectory.Remove(0, currentMboxDirectory.Length - 40);
                                currentMboxDirectory = StringTable.CachedString104() + currentMboxDirectory;
                            }
                            loc = fileName.ToString().LastIndexOf('.');
                            if (!(loc == -1))
                                fileName = fileName.ToString().Substring(0, loc);
                        }

                        string targetFolder = string.Empty;
                        string sourceName   = string.Empty;
                        loc = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (!(loc == -1))
                        {
                            sourceName   = strSourceDirectory.ToString().Substring(loc + 1);
                            targetFolder = sourceName;
                            try
                            {
                                // Here targetFolder is the output folder joined with the source
                                // name and no suffix, so the output tree mirrors the source names
                                // exactly.
                                targetFolder = outputPathTextBox.Text + StringTable.CachedString15() + targetFolder;
                                if (!Directory.Exists(targetFolder))
                                {
                                    Directory.CreateDirectory(targetFolder);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            targetFolder = outputPathTextBox.Text;
                        }

                        // Uses the same root-length adjustment as the writer variant; afterwards
                        // remainder begins just past the root.
                        if (sourceStart == 3) sourceStart = 2;
                        if (sourceStart + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string remainder = srcMboxFiles[i].ToString().Substring(sourceStart + 1);
                            loc = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (!(loc == -1))
                            {
                                while (!(loc == -1))
                                {
                                    loc = remainder.IndexOf('\\');
                                    if (!(loc == -1))
                                    {
                                        string segment = remainder.Substring(0, loc);
                                        // New and existing levels both extend targetFolder the
                                        // same way. The branch only decides whether
                                        // CreateDirectory is needed, so running into an existing
                                        // output tree reuses its folders.
                                        if (!Directory.Exists(targetFolder + StringTable.CachedString15() + segment))
                                        {
                                            targetFolder = targetFolder + StringTable.CachedString15() + segment;
                                            Directory.CreateDirectory(targetFolder);
                                        }
                                        else targetFolder = targetFolder + StringTable.CachedString15() + segment;
                                        // Dropping the segment and its backslash exposes the next
                                        // level for the following pass.
                                        remainder = remainder.Remove(0, loc + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string parentPath = string.Empty;
                        int parentLoc     = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (!(parentLoc == -1))
                        {
                            parentPath = srcMboxFiles[i].ToString().Substring(0, parentLoc);
                            // Uses the same per-parent numbering as the writer variant: it
                            // restarts at 1 whenever the parent directory changes.
                            if (parentPath == prevNode || prevNode.Length == 0) folderIndex++; else folderIndex = 1;
                            prevNode = parentPath;
                        }
                        else folderIndex = i;
                        // Mode 4 is passed here, against 12 in the writer variant and 3 in
                        // ConvertMailboxesFoldersOnly.
                        ReadFolderStructure(folderIndex, 4, null, targetFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch { }
                }

                // This method creates no writer, but any writer still held in currentWriter is
                // disposed here.
                if (currentWriter != null)
                {
                    currentWriter.Dispose();
                    currentWriter = null;
                }
                if (cancelRequested) message = StringTable.GetString529(); else message = StringTable.GetString530();
                // Unlike the writer variant, the message always uses GetString531 before the
                // output path, whatever formatIndex is.
                message = message + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    string logLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(logLine);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533()); else AppendLineToLog(StringTable.GetString534());
                }
                catch { }
                openPath = outputPathTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(message, dialogTitle);
                if (showCompletionNotice)
                {
                    message = StringTable.GetString535();
                    TopMostMessageBox.Show(message, dialogTitle);
                }
                logFile = LogFolder + StringTable.CachedString50();
                if (File.Exists(logFile)) Process.Start(StringTable.GetString536(), logFile);
                if (Directory.Exists(openPath)) Process.Start(StringTable.GetString536(), openPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>Converts the source mailboxes into a matching folder hierarchy without an MBOX writer.</summary>
        private void ConvertMailboxesFoldersOnly()
        {
            // Path handling is identical to ConvertMailboxesWithFolders. This method differs in
            // passing mode 3 to ReadFolderStructure and in leaving currentWriter untouched at the
            // end.
            try
            {
                int     sourceStart = strSourceDirectory.Length;
                string  prevNode    = string.Empty;
                int     folderIndex = 0;
                string  message, openPath, logFile;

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
                            // Root detection again starts its search at index 3 and falls back to
                            // the first three characters.
                            if (sourceRootPrefix.Length == 0)
                            {
                                int drive = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (!(drive == -1))
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, drive);
                                    sourceStart        = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    sourceStart        = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string fileName = string.Empty;
                        int loc         = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (!(loc == -1))
                        {
                            fileName             = srcMboxFiles[i].ToString().Substring(loc + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, loc);
                            if (currentMboxDirectory.Length > 40)
                            {
                                currentMboxDirectory = currentMboxDirectory.Remove(0, currentMboxDirectory.Length - 40);
                                currentMboxDirectory = StringTable.CachedString104() + currentMboxDirectory;
                            }
                            loc = fileName.ToString().LastIndexOf('.');
                            if (!(loc == -1))
                                fileName = fileName.ToString().Substring(0, loc);
                        }

                        string targetFolder = string.Empty;
                        string sourceName   = string.Empty;
                        loc = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (!(loc == -1))
                        {
                            sourceName   = strSourceDirectory.ToString().Substring(loc + 1);
                            targetFolder = sourceName;
                            try
                            {
                                // The source-named output folder is created without a suffix, and
                                // a creation failure is ignored so the walk below still runs.
                                targetFolder = outputPathTextBox.Text + StringTable.CachedString15() + targetFolder;
                                if (!Directory.Exists(targetFolder))
                                {
                                    Directory.CreateDirectory(targetFolder);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            targetFolder = outputPathTextBox.Text;
                        }

                        // Lowering a three-character root to 2 makes remainder start at index 3,
                        // just past the root.
                        if (sourceStart == 3) sourceStart = 2;
                        if (sourceStart + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string remainder = srcMboxFiles[i].ToString().Substring(sourceStart + 1);
                            loc = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (!(loc == -1))
                            {
                                while (!(loc == -1))
                                {
                                    loc = remainder.IndexOf('\\');
                                    if (!(loc == -1))
                                    {
                                        string segment = remainder.Substring(0, loc);
                                        // Each missing directory level is created as the walk
                                        // descends; existing ones are reused unchanged.
                                        if (!Directory.Exists(targetFolder + StringTable.CachedString15() + segment))
                                        {
                                            targetFolder = targetFolder + StringTable.CachedString15() + segment;
                                            Directory.CreateDirectory(targetFolder);
                                        }
                                        else targetFolder = targetFolder + StringTable.CachedString15() + segment;
                                        remainder = remainder.Remove(0, loc + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string parentPath = string.Empty;
                        int parentLoc     = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (!(parentLoc == -1))
                        {
                            parentPath = srcMboxFiles[i].ToString().Substring(0, parentLoc);
                            // Files under the same parent get consecutive numbers starting at 1.
                            if (parentPath == prevNode || prevNode.Length == 0) folderIndex++; else folderIndex = 1;
                            prevNode = parentPath;
                        }
                        else folderIndex = i;
                        // Mode 3 distinguishes this call from the other two conversion loops.
                        ReadFolderStructure(folderIndex, 3, null, targetFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch { }
                }

                // No writer disposal happens here. The result message and the log lines follow the
                // same cancelled-or-finished choice as the other loops.
                if (cancelRequested) message = StringTable.GetString529(); else message = StringTable.GetString530();
                message = message + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    string logLine = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(logLine);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533()); else AppendLineToLog(StringTable.GetString534());
                }
                catch { }
                openPath = outputPathTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(message, dialogTitle);
                if (showCompletionNotice)
                {
                    message = StringTable.GetString535();
                    TopMostMessageBox.Show(message, dialogTitle);
                }
                logFile = LogFolder + StringTable.CachedString50();
                // The log file and the output folder are opened with GetString536 only if they
                // exist.
                if (File.Exists(logFile)) Process.Start(StringTable.GetString536(), logFile);
                if (Directory.Exists(openPath)) Process.Start(StringTable.GetString536(), openPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region Tree-folder Construction

        /// <summary>
        /// Returns the text before the last occurrence of CachedString15, or the input unchanged
        /// when it does not occur. For "X" + CachedString15 + "Y" the result is "X", with the
        /// separator dropped.
        /// </summary>
        private string TrimLastSegment(string strFilePath)
        {
            string result;
            int index = strFilePath.LastIndexOf(StringTable.CachedString15());
            if (index != -1)
            {
                result = strFilePath.Substring(0, index);
            }
            else
            {
                result = strFilePath;
            }
            return result;
        }

        /// <summary>
        /// Called through Invoke from the tree-filling worker, so it runs on the UI thread. The
        /// delegate returns nothing, so the new node is handed back in lastAddedNode, which callers
        /// read right after Invoke returns. Key and text are both strSource; iImage and yImage are
        /// the normal and selected image indices.
        /// </summary>
        public void AddTreeNode(TreeNode treeNodes, string strSource, int iImage, int yImage)
        {
            treeStatusLabel.Text = strSource + StringTable.GetString886();
            // The first node ever added becomes a root of the TreeView and is selected, and
            // treeNodes is ignored then, so callers pass null for the machine node. Every later
            // call adds under treeNodes, which must then be non-null.
            if (sourceTreeView.Nodes.Count == 0)
            {
                lastAddedNode = sourceTreeView.Nodes.Add(strSource, strSource, iImage, yImage);
                sourceTreeView.SelectedNode = sourceTreeView.Nodes[0];
                sourceTreeView.Focus();
            }
            else
            {
                lastAddedNode = treeNodes.Nodes.Add(strSource, strSource, iImage, yImage);
            }
            // ExpandAll after every add keeps the whole tree open while it grows.
            sourceTreeView.ExpandAll();
        }

        /// <summary>
        /// Recursively adds one node per subfolder that holds mail files anywhere below it. A
        /// folder whose whole subtree has none is skipped together with its descendants. treeLoaded
        /// is checked in every loop, so an abort stops the scan promptly.
        /// </summary>
        private void ScanFolders(string path, TreeNode parentNode)
        {
            try
            {
                string folder = string.Empty;
                // Only immediate subfolders are listed here; deeper levels are reached through the
                // recursive call.
                string[] folders = Directory.GetDirectories(path, StringTable.CachedString105(), SearchOption.TopDirectoryOnly);
                for (int i = 0; i < folders.Length; i++)
                {
                    if (treeLoaded)
                    {
                        break;
                    }
                    folder = folders[i];
                    string folderName = string.Empty;
                    int idx = folder.ToString().LastIndexOf('\\');
                    if (!(idx == -1))
                    {
                        folderName = folder.ToString().Substring(idx + 1);
                    }
                    // A folder that cannot be read is skipped without stopping the scan of its
                    // siblings.
                    try
                    {
                        // This first search covers the folder's whole subtree and decides whether
                        // the folder is shown at all.
                        string[] files = Directory.GetFiles(folder, StringTable.CachedString105(), SearchOption.AllDirectories);
                        if (files.Length != 0)
                        {
                            bool hasMailFiles = false;
                            for (int j = 0; j < files.Length; j++)
                            {
                                if (treeLoaded)
                                {
                                    break;
                                }
                                string lower = files[j].ToLower();
                                // A file counts as mail when its lower-cased name ends with one of
                                // the strings from GetString783, GetString784 or GetString785. The
                                // first hit is enough, so the search stops there.
                                if (lower.EndsWith(StringTable.GetString783()) || lower.EndsWith(StringTable.GetString784()) || lower.EndsWith(StringTable.GetString785()))
                                {
                                    hasMailFiles = true;
                                    break;
                                }
                            }
                            if (hasMailFiles)
                            {
                                int count = 0;
                                // The count in the label covers only files directly in this
                                // folder, so a folder whose mail sits only in subfolders shows 0.
                                files = Directory.GetFiles(folder, StringTable.CachedString105(), SearchOption.TopDirectoryOnly);
                                for (int j = 0; j < files.Length; j++)
                                {
                                    if (treeLoaded)
                                    {
                                        break;
                                    }
                                    string lower = files[j].ToLower();
                                    if (lower.EndsWith(StringTable.GetString783()) || lower.EndsWith(StringTable.GetString784()) || lower.EndsWith(StringTable.GetString785()))
                                    {
                                        count++;
                                    }
                                }
                                // The label is the folder name, GetString461, the count and
                                // GetString462. A folder with three matching files shows its name
                                // with 3 between those two strings.
                                string label = string.Concat(new object[] { folderName, StringTable.GetString461(), count, StringTable.GetString462() });
                                // Invoke is synchronous, so lastAddedNode already holds the new
                                // node on the next line.
                                sourceTreeView.Invoke(new Add(AddTreeNode), new object[] { parentNode, label, 2, 2 });
                                TreeNode node = lastAddedNode;
                                // The Tag stores the full folder path followed by CachedString15.
                                node.Tag = folder + StringTable.CachedString15();
                                // Recursion depth follows folder depth, and each level repeats the
                                // full-subtree search for its own children.
                                ScanFolders(folder, node);
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs on the background worker. The branch depends on isDefaultName, which OnBrowseClick
        /// sets to true after files are picked in the dialog.
        /// </summary>
        public void FillTree()
        {
            try
            {
                // In folder mode the tree gets a machine-name root and a child for
                // strSourceDirectory labelled with its count of top-level mail files. ScanFolders
                // then runs under that child, starting from folderTextBox.Text.
                if (!isDefaultName)
                {
                    sourceTreeView.Invoke(new Add(AddTreeNode), new object[] { null, Environment.MachineName, 0, 0 });
                    TreeNode rootNode = lastAddedNode;
                    string label = string.Empty;
                    try
                    {
                        int count = 0;
                        string[] files = Directory.GetFiles(strSourceDirectory, StringTable.CachedString105(), SearchOption.TopDirectoryOnly);
                        for (int i = 0; i < files.Length; i++)
                        {
                            if (treeLoaded)
                            {
                                break;
                            }
                            string lower = files[i].ToLower();
                            if (lower.EndsWith(StringTable.GetString783()) || lower.EndsWith(StringTable.GetString784()) || lower.EndsWith(StringTable.GetString785()))
                            {
                                count++;
                            }
                        }
                        label = string.Concat(new object[] { strSourceDirectory, StringTable.GetString461(), count, StringTable.GetString462() });
                    }
                    catch
                    {
                        // If counting fails, the label is the bare source path with no count.
                        label = strSourceDirectory;
                    }
                    sourceTreeView.Invoke(new Add(AddTreeNode), new object[] { rootNode, label, 2, 2 });
                    rootNode = lastAddedNode;
                    // The source node's Tag holds strSourceDirectory itself, without the trailing
                    // CachedString15 that ScanFolders adds to subfolder tags.
                    rootNode.Tag = strSourceDirectory;
                    ScanFolders(folderTextBox.Text, rootNode);
                    // FinishTreeLoad is reached only when nothing above throws. The outer catch
                    // swallows exceptions, which leaves the tree unsorted and treeLoaded
                    // unchanged.
                    FinishTreeLoad();
                }
                else
                {
                    // In file mode the tree shows the selected files under their folder, which is
                    // taken from the first file.
                    string filePath = string.Empty;
                    string[] fileNames = fileDialog.FileNames;
                    int fileCount = fileNames.Length;
                    if (fileNames.Length != 0)
                    {
                        string folderPath = string.Empty;
                        int idx = fileNames[0].ToString().LastIndexOf('\\');
                        if (!(idx == -1))
                        {
                            folderPath = fileNames[0].ToString().Substring(0, idx + 1);
                            // strSourceDirectory becomes the folder of the first selected file,
                            // without the trailing backslash.
                            strSourceDirectory = fileNames[0].ToString().Substring(0, idx);
                            sourceTreeView.Invoke(new Add(AddTreeNode), new object[] { null, Environment.MachineName, 0, 0 });
                            TreeNode folderNode = lastAddedNode;
                            sourceTreeView.Invoke(new Add(AddTreeNode), new object[] { folderNode, strSourceDirectory, 2, 2 });
                            folderNode = lastAddedNode;
                            folderNode.Tag = strSourceDirectory;
                            // With showCompletionNotice set, at most 25 files are listed. Of 40
                            // selected files only the first 25 appear, while 10 selected files all
                            // appear.
                            if (showCompletionNotice && !(fileCount < 25))
                            {
                                fileCount = 25;
                            }
                            for (int i = 0; i < fileCount; i++)
                            {
                                filePath = fileNames[i];
                                string name = string.Empty;
                                int pos = filePath.ToString().LastIndexOf('\\');
                                if (!(pos == -1))
                                {
                                    name = filePath.ToString().Substring(pos + 1);
                                }
                                // When a name is longer than five characters and its last five
                                // characters equal GetString546, every occurrence of that string
                                // is replaced with CachedString1 before display. The Tag keeps the
                                // full path.
                                if (name.Length > 5)
                                {
                                    string ending = name.Substring(name.Length - 5, 5);
                                    if (ending == StringTable.GetString546()) name = name.Replace(StringTable.GetString546(), StringTable.CachedString1());
                                }
                                // Image index 23 marks file nodes, apart from folder nodes, which
                                // use 2, and the machine node, which uses 0.
                                sourceTreeView.Invoke(new Add(AddTreeNode), new object[] { folderNode, name, 23, 23 });
                                TreeNode fileNode = lastAddedNode;
                                fileNode.Tag = filePath;
                            }
                        }
                        // The dialog's FileName and selectedPath are both set to the first
                        // selected file.
                        fileDialog.FileName = fileNames[0];
                        selectedPath = fileDialog.FileName;
                        FinishTreeLoad();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When called off the UI thread, the method re-enters itself through Invoke, so every
        /// control change below happens on the UI thread.
        /// </summary>
        private void FinishTreeLoad()
        {
            try
            {
                if (!sourceTreeView.InvokeRequired)
                {
                    toggleButton.Visible = false;
                    // Clearing treeLoaded resets the abort flag so the next scan does not stop at
                    // once.
                    treeLoaded = false;
                    folderGroup.Visible = false;
                    // Sort runs before selection, so Nodes[0] is the first root in sorted order.
                    sourceTreeView.Sort();
                    if (sourceTreeView.Nodes.Count > 0)
                    {
                        // selectedPath takes the first root's FullPath, or strSourceDirectory when
                        // the tree is empty.
                        selectedPath = sourceTreeView.Nodes[0].FullPath;
                        sourceTreeView.ExpandAll();
                        sourceTreeView.SelectedNode = sourceTreeView.Nodes[0];
                        sourceTreeView.Focus();
                    }
                    else
                    {
                        selectedPath = strSourceDirectory;
                        sourceTreeView.ExpandAll();
                        sourceTreeView.Focus();
                    }
                }
                else
                {
                    FinishTreeLoadDelegate finish = new FinishTreeLoadDelegate(FinishTreeLoad);
                    this.Invoke(finish, new object[0]);
                }
            }
            catch { }
        }

        /// <summary>
        /// This DoWork handler runs on a BackgroundWorker thread, which is why FillTree adds nodes
        /// through Invoke. Any exception is dropped, so the worker completes normally.
        /// </summary>
        private void OnFillTreeWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                FillTree();
            }
            catch { }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Closing is refused while workerThread is alive. Otherwise the user confirms, and Yes
        /// ends the whole process.
        /// </summary>
        private void OnFormClosing(object source, FormClosingEventArgs eventArgs)
        {
            try
            {
                try
                {
                    if (workerThread != null)
                    {
                        if (workerThread.IsAlive)
                        {
                            // The worker is suspended while the message box is shown and resumed
                            // afterwards, and then the close is cancelled.
                            if (workerThread != null)
                                workerThread.Suspend();

                            string x_cant_close = StringTable.GetString882();
                            MessageBoxButtons buttons2 = MessageBoxButtons.OK;
                            MessageBox.Show(x_cant_close, dialogTitle, buttons2, MessageBoxIcon.Exclamation);

                            if (workerThread != null)
                                workerThread.Resume();

                            eventArgs.Cancel = true;
                            return;
                        }
                    }
                }
                catch { }

                // If checking the thread throws, control falls through to the normal confirmation
                // prompt.
                string confirmText = StringTable.GetString883();
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result = MessageBox.Show(confirmText, dialogTitle, buttons, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        // The temporary directory is deleted recursively. Failures are ignored so
                        // the process still ends.
                        Directory.Delete(tempDirectory, true);
                    }
                    catch { }
                    // Killing the current process ends it immediately, so no further closing code
                    // runs after a Yes.
                    Process.GetCurrentProcess().Kill();
                }
                else
                {
                    // Answering No cancels the close and the form stays open.
                    eventArgs.Cancel = true;
                }
            }
            catch { }
        }

        private void OnUnusedEventOne(object sender, EventArgs e) { }
        private void OnUnusedEventTwo(object sender, EventArgs e) { }
        private void OnUnusedEventThree(object sender, EventArgs e) { }

        /// <summary>
        /// The handler acts only while flatOutputCheckBox is visible.
        /// </summary>
        private void OnSameAsSourceChanged(object sender, EventArgs e)
        {
            if (flatOutputCheckBox.Visible)
            {
                // When the box is checked and formatIndex is not 24, output goes to the text
                // before the last backslash of strSourceDirectory. Browsing is disabled so that
                // choice is kept.
                if (flatOutputCheckBox.Checked && !(formatIndex == 24))
                {
                    int idx = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (idx != -1) outputPathTextBox.Text = strSourceDirectory.Substring(0, idx);
                    else outputPathTextBox.Text = strSourceDirectory;

                    outputMode = StringTable.CachedString93();
                    browseButton.Enabled = false;
                }
                else
                {
                    // Otherwise output defaults to a Desktop subfolder named baseFileName. When
                    // baseFileName equals CachedString0, the name also gets CachedString92 and the
                    // current time formatted with CachedString51.
                    string strTime = DateTime.Now.ToString(StringTable.CachedString51());
                    string strDesk = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    strDesk = baseFileName != StringTable.CachedString0()
                        ? strDesk + StringTable.CachedString15() + baseFileName
                        : strDesk + StringTable.CachedString15() + baseFileName + StringTable.CachedString92() + strTime;
                    outputPathTextBox.Text = strDesk;
                    // outputMode receives the same value in both branches.
                    outputMode = StringTable.CachedString93();
                    browseButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Looks for the GetString884 program first relative to the working directory, then inside
        /// folderNameTemplate, and runs the first one found with launchArguments.
        /// </summary>
        private void OnOpenViewerClick(object sender, EventArgs e)
        {
            try
            {
                string viewerPath = folderNameTemplate + StringTable.CachedString15() + StringTable.GetString884();
                if (File.Exists(StringTable.GetString884()))
                {
                    viewerOpened = true;
                    Process viewer = Process.Start(StringTable.GetString884(), launchArguments);
                    // WaitForExit blocks this click handler, and with it the UI thread, until the
                    // viewer closes. RefreshAfterViewer and InitializeDefaults run only after
                    // that.
                    viewer.WaitForExit();
                    RefreshAfterViewer();
                    InitializeDefaults();
                }
                else if (File.Exists(viewerPath))
                {
                    viewerOpened = true;
                    Process viewer = Process.Start(viewerPath, launchArguments);
                    viewer.WaitForExit();
                    RefreshAfterViewer();
                    InitializeDefaults();
                }
            }
            catch { }
        }

        private void OnOpenHelpClick(object sender, EventArgs e)
        {
            // Hands GetString885 to Process.Start as the target of a ProcessStartInfo.
            Process.Start(new ProcessStartInfo(StringTable.GetString885()));
        }

        /// <summary>
        /// Any result other than Cancel switches FillTree to file mode through isDefaultName and
        /// puts the first file's folder into folderTextBox.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = fileDialog.ShowDialog();
                if (!(result == DialogResult.Cancel))
                {
                    isDefaultName = true;
                    string[] fileNames = fileDialog.FileNames;
                    int count = fileNames.Length;
                    if (count > 0)
                    {
                        int idx = fileNames[0].ToString().LastIndexOf('\\');
                        if (!(idx == -1))
                        {
                            string folder = fileNames[0].Substring(0, idx);
                            folderTextBox.Text = folder;
                        }
                    }
                }
            }
            catch
            {
                // A failure while handling the dialog hides folderGroup.
                folderGroup.Visible = false;
            }
        }

        private void OnAbortPromptClick(object sender, EventArgs e)
        {
            string prompt = StringTable.CachedString42();
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(prompt, dialogTitle, buttons, MessageBoxIcon.Question);
            // Yes sets treeLoaded, which the loops in FillTree and ScanFolders read as a stop
            // request. No clears it so scanning goes on.
            if (result == DialogResult.Yes) treeLoaded = true; else treeLoaded = false;
        }

        private void OnRowsCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks on data rows in column 2 open accountsMenu at the cursor; header clicks
            // have RowIndex -1. The clicked row index is kept in the menu's Tag.
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                accountsMenu.Tag = e.RowIndex;
                accountsMenu.Show(Cursor.Position);
            }
        }

        private void OnRowsValidated(object sender, EventArgs e)
        {
            // Rebuilds mailboxAddresses from column 1 of every grid row. The matching worker
            // starts unless no value differs from CachedString104.
            bool allEmpty = true;
            mailboxAddresses.Clear();
            foreach (DataGridViewRow row in resultsGrid.Rows)
            {
                try
                {
                    // A null cell makes ToString throw, and the outer catch then skips the row, so
                    // it adds nothing and does not count as filled.
                    string value = row.Cells[1].Value.ToString();
                    try
                    {
                        // When GetString461 occurs, everything up to and including the first
                        // character of the match is removed. The GetString887 and GetString462
                        // strings are then replaced with CachedString1.
                        int idx = value.IndexOf(StringTable.GetString461(), 0);
                        if (!(idx == -1))
                        {
                            value = value.Remove(0, idx + 1);
                            value = value.Replace(StringTable.GetString887(), StringTable.CachedString1());
                            value = value.Replace(StringTable.GetString462(), StringTable.CachedString1());
                        }
                    }
                    catch { }
                    mailboxAddresses.Add(value);
                    if (value != StringTable.CachedString104())
                    {
                        allEmpty = false;
                    }
                }
                catch { }
            }
            // allEmpty also stays true when the grid has no rows, so the warning appears then too.
            if (allEmpty)
            {
                string warning = StringTable.GetString888();
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(warning, dialogTitle, buttons, MessageBoxIcon.Exclamation);
            }
            else
            {
                startButton.Enabled = false;
                mainTabs.SelectedIndex = 0;
                // formatIndex 31 runs StartWorker, and 32 or 33 runs StartImapWorker. Any other
                // value only disables the start button and switches tab.
                if (formatIndex == 31)
                {
                    StartWorker();
                }
                else if (formatIndex == 32 || formatIndex == 33)
                {
                    StartImapWorker();
                }
            }
        }

        private void OnResetView(object sender, EventArgs e)
        {
            mainTabs.SelectedIndex = 0;
            progressBar.Visible = false;
            statusLabel.Visible = false;
            statusLabel.Text = StringTable.CachedString1();
            outputMode = StringTable.CachedString93();
            formatComboBox.Enabled = false;
            formatComboBox.Visible = false;
            sourceLabel.Visible = false;
            pathLabel.Visible = false;
            outputPathTextBox.Visible = false;
            browseButton.Visible = false;
            descriptionLabel.Visible = true;
            UserNameBox.Visible = true;
            // The username label and password box are hidden only for formatIndex 31; every
            // account field is re-enabled either way.
            if (formatIndex == 31)
            {
                usernameLabel.Visible = false;
                passwordTextBox.Visible = false;
            }
            else
            {
                usernameLabel.Visible = true;
                passwordTextBox.Visible = true;
            }
            UserNameBox.Enabled = true;
            passwordTextBox.Enabled = true;
            optionTextBox.Enabled = true;
            portTextBox.Enabled = true;
            actionButton.Text = StringTable.CachedString38();
        }

        private void OnTabSelected(object sender, EventArgs e)
        {
            // The handler acts only when the selected tab's trimmed text equals CachedString36.
            string tabText = mainTabs.SelectedTab.Text.Trim();
            if (tabText == StringTable.CachedString36())
            {
                // InitializeDefaults runs only when both custom folder boxes are checked.
                if (customFolderCheckBox.Checked && customFolderCheckBox2.Checked)
                {
                    InitializeDefaults();
                }
                // The button text becomes CachedString37 unless it already reads CachedString41.
                // For formats 31 to 33 with mailboxCheckBox checked, CachedString38 then overrides
                // it.
                if (actionButton.Text != StringTable.CachedString41()) actionButton.Text = StringTable.CachedString37();
                if (formatIndex == 31 || formatIndex == 32 || formatIndex == 33)
                {
                    if (mailboxCheckBox.Checked)
                    {
                        actionButton.Text = StringTable.CachedString38();
                    }
                }
            }
        }

        private void OnKeepOpenChanged(object sender, EventArgs e)
        {
            // This keeps the action button text in line with the rule OnTabSelected applies:
            // CachedString38 while checked, CachedString35 otherwise.
            if (mailboxCheckBox.Checked) actionButton.Text = StringTable.CachedString38(); else actionButton.Text = StringTable.CachedString35();
        }

        private void OnSplitCheckChanged(object sender, EventArgs e)
        {
            // filterComboBox can be used only while applyFolderMappingCheckBox is checked.
            if (applyFolderMappingCheckBox.Checked) filterComboBox.Enabled = true; else filterComboBox.Enabled = false;
        }

        private void OnSplitIndexChanged(object sender, EventArgs e)
        {
            // conversionMode mirrors the combo's SelectedIndex, which is -1 when nothing is
            // selected.
            conversionMode = filterComboBox.SelectedIndex;
        }

        private void OnDateFilterChanged(object sender, EventArgs e)
        {
            // All filter controls are shown or hidden together with customFolderCheckBox, so a new
            // filter control has to be added to both lists.
            if (customFolderCheckBox.Checked)
            {
                dateFilterPanel.Visible = true;
                DateFilterCheck.Visible = true;
                FolderFilterCheck.Visible = true;
                SubjectFilterCheck.Visible = true;
                RecipientFilterCheck.Visible = true;
                suffixCheckBox.Visible = true;
                customFolderCheckBox2.Visible = true;
                DateFilterStartPicker.Visible = true;
                DateFilterEndPicker.Visible = true;
                fromLabel.Visible = true;
                FolderFilterBox.Visible = true;
                RecipientFilterBox.Visible = true;
                SubjectFilterBox.Visible = true;
                suffixTextBox.Visible = true;
                customFolderTextBox.Visible = true;
            }
            else
            {
                dateFilterPanel.Visible = false;
                DateFilterCheck.Visible = false;
                FolderFilterCheck.Visible = false;
                SubjectFilterCheck.Visible = false;
                RecipientFilterCheck.Visible = false;
                suffixCheckBox.Visible = false;
                customFolderCheckBox2.Visible = false;
                DateFilterStartPicker.Visible = false;
                DateFilterEndPicker.Visible = false;
                fromLabel.Visible = false;
                FolderFilterBox.Visible = false;
                RecipientFilterBox.Visible = false;
                SubjectFilterBox.Visible = false;
                suffixTextBox.Visible = false;
                customFolderTextBox.Visible = false;
            }
        }

        #endregion
    }
}
