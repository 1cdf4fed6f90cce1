/*
 * Runs the batch conversion of the mbox files listed in srcMboxFiles and builds the folder tree
 * the user picks sources from. Three converters share one loop: for each file they rebuild the
 * file's relative folder path under the output folder, track a per-folder position number, and
 * pass the file to ReadFolderStructure. Only ConvertAllMboxes also opens and switches the shared
 * mboxWriter. The tree side enumerates folders and files on a worker thread and marshals every
 * node change onto the UI thread, reading LastAddedNode after each add. The remaining handlers
 * switch control visibility, button captions and output paths, and start threads according to
 * ConversionMode.
 */
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Converts each file in srcMboxFiles in order, passing mode 12 to ReadFolderStructure. For
        /// every folder it creates, it also opens an mboxWriter file named after that folder. When
        /// it finishes or is cancelled, it disposes the writer, writes a summary to the error log,
        /// resets the controls, shows the result, and opens the report and output folder if they
        /// exist.
        /// </summary>
        private void ConvertAllMboxes()
        {
            try
            {
                // Starts as the length of strSourceDirectory, but is replaced for each file when
                // rootPrefix is empty. It marks where the relative part of each source path
                // begins.
                int rootLength = this.strSourceDirectory.Length;
                // writerFile is the path the open mboxWriter currently writes to. writerTarget is
                // the path the current source file's messages belong in. When the two differ, the
                // writer is switched further down.
                string writerFile = string.Empty;
                string writerTarget = string.Empty;
                // Holds every output file opened with a fresh writer during this run. Only these
                // paths can later be reopened in append mode.
                System.Collections.Generic.List<string> openedFiles = new System.Collections.Generic.List<string>();
                string previousFolder = string.Empty;
                // Position of the current file among consecutive files from the same source
                // folder. It goes up by one per file and restarts at 1 when the folder changes.
                int folderIndex = 0;
                for (int fileIndex = 0; fileIndex < this.srcMboxFiles.Count; fileIndex++)
                {
                    try
                    {
                        // The cancel flag is read only here, at the start of each file, so a
                        // cancel ends the loop before the next file begins.
                        if (this.cancelRequested) { break; }
                        try
                        {
                            // With no rootPrefix, each file defines its own root. It is the text
                            // before the first CachedString16 match found at or after index 3. If
                            // there is no match, it is the first three characters. For example, a
                            // match at index 7 makes the first 7 characters the root and sets
                            // rootLength to 7.
                            if (this.rootPrefix.Length == 0)
                            {
                                int separatorIndex = this.srcMboxFiles[fileIndex].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (separatorIndex != -1)
                                {
                                    string rootPath = this.srcMboxFiles[fileIndex].ToString().Substring(0, separatorIndex);
                                    this.strSourceDirectory = rootPath;
                                    rootLength = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[fileIndex].ToString().Substring(0, 3);
                                    rootLength = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Builds currentFolderPath2, the display form of the file's folder. Paths
                        // over 40 characters are cut to their last 40. For example, a 55-character
                        // folder loses its first 15 characters and gets the CachedString105 text
                        // in front.
                        int position = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            this.currentFolderPath2 = this.srcMboxFiles[fileIndex].ToString().Substring(0, position);
                            string displayFolder = this.currentFolderPath2;
                            if (displayFolder.Length > 40)
                            {
                                displayFolder = displayFolder.Remove(0, (displayFolder.Length - 40));
                                displayFolder = StringTable.CachedString105() + displayFolder;
                            }
                            this.currentFolderPath2 = displayFolder;
                        }
                        string targetFolder = string.Empty;
                        string rootName = string.Empty;
                        // Derives the output folder for the root from the last segment of
                        // strSourceDirectory. If the root has no backslash, output goes straight
                        // into the output path box's folder and no root writer is opened.
                        position = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            rootName = this.strSourceDirectory.ToString().Substring(position + 1);
                            targetFolder = rootName;
                            try
                            {
                                // The root's folder gets the CachedString99 suffix. Its writer
                                // file, held in writerTarget, uses the same name without the
                                // suffix and sits directly in the output folder.
                                targetFolder = this.outputPathTextBox.Text + StringTable.CachedString16() + targetFolder + StringTable.CachedString99();
                                writerTarget = this.outputPathTextBox.Text + StringTable.CachedString16() + rootName;
                                // A writer is opened only when this run creates the suffixed
                                // folder and the unsuffixed file does not exist yet. Any earlier
                                // writer is disposed first, because only one mboxWriter is open at
                                // a time.
                                if (!System.IO.Directory.Exists(targetFolder))
                                {
                                    System.IO.Directory.CreateDirectory(targetFolder);
                                    this.currentOutputFile = this.outputPathTextBox.Text + StringTable.CachedString16() + rootName;
                                    if (!System.IO.File.Exists(this.currentOutputFile))
                                    {
                                        if (this.mboxWriter != null)
                                        {
                                            this.mboxWriter.Dispose();
                                            this.mboxWriter = null;
                                        }
                                        // The new writer's path is recorded in openedFiles and
                                        // writerFile, so a later file in the same folder can
                                        // append to it.
                                        this.mboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(this.currentOutputFile, false);
                                        openedFiles.Add(this.currentOutputFile);
                                        writerFile = this.currentOutputFile;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            targetFolder = this.outputPathTextBox.Text;
                        }
                        // For a three-character root, this makes the relative part start at index
                        // 3 instead of 4, so the character right after the root is kept.
                        if (rootLength == 3)
                            rootLength = 2;
                        // Skips the folder walk when the source path is no longer than the root
                        // plus one character. In that case targetFolder stays at the root's output
                        // folder.
                        if ((rootLength + 1) < this.srcMboxFiles[fileIndex].ToString().Length)
                        {
                            // remainder is the source path after the root. Each backslash-ended
                            // segment in it is one folder to mirror under targetFolder.
                            string remainder = this.srcMboxFiles[fileIndex].ToString().Substring(rootLength + 1);
                            // The walk runs only when strSourceDirectory has a backslash. The same
                            // position variable then drives the while loop, which is reassigned
                            // inside it.
                            position = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (position != -1)
                            {
                                // Each pass takes the text before the next backslash as a folder
                                // name, extends targetFolder by it, and trims it off. For example,
                                // remainder "A\B\x.mbox" yields A, then B, then stops at "x.mbox",
                                // which has no backslash.
                                while (position != -1)
                                {
                                    position = remainder.IndexOf('\\');
                                    if (position != -1)
                                    {
                                        string subFolder = remainder.Substring(0, position);
                                        if (!System.IO.Directory.Exists(targetFolder + StringTable.CachedString16() + subFolder))
                                        {
                                            // New folders get the CachedString99 suffix, while the
                                            // writer file takes the unsuffixed name in the parent
                                            // folder, so each folder created in this run gets its
                                            // own file beside it. When the folder already exists,
                                            // no suffix is added and no writer is opened for
                                            // that folder.
                                            string mboxPath = targetFolder + StringTable.CachedString16() + subFolder;
                                            targetFolder = targetFolder + StringTable.CachedString16() + subFolder + StringTable.CachedString99();
                                            System.IO.Directory.CreateDirectory(targetFolder);
                                            this.currentOutputFile = mboxPath;
                                            writerTarget = mboxPath;
                                            if (!System.IO.File.Exists(this.currentOutputFile))
                                            {
                                                if (this.mboxWriter != null)
                                                {
                                                    this.mboxWriter.Dispose();
                                                    this.mboxWriter = null;
                                                }
                                                this.mboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(this.currentOutputFile, false);
                                                openedFiles.Add(this.currentOutputFile);
                                                writerFile = this.currentOutputFile;
                                            }
                                        }
                                        else
                                            targetFolder = targetFolder + StringTable.CachedString16() + subFolder;
                                        // Removing the segment and its backslash moves the next
                                        // folder to the front of remainder.
                                        remainder = remainder.Remove(0, position + 1);
                                    }
                                    else
                                    {
                                        // Only the file name is left, so targetFolder now points
                                        // at the file's mirrored output folder.
                                        break;
                                    }
                                }
                            }
                        }
                        string fileFolder = string.Empty;
                        int lastSeparator = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        // For source folders X, X, Y, X the numbers are 1, 2, 1, 1. Equality is
                        // checked only against the previous file, not against any earlier folder.
                        // A path without a backslash uses the zero-based fileIndex instead.
                        if (lastSeparator != -1)
                        {
                            fileFolder = this.srcMboxFiles[fileIndex].ToString().Substring(0, lastSeparator);
                            if (fileFolder == previousFolder || previousFolder.Length == 0)
                                folderIndex++;
                            else
                                folderIndex = 1;
                            previousFolder = fileFolder;
                        }
                        else
                            folderIndex = fileIndex;
                        // Switches back to an output file this run opened earlier when the current
                        // file belongs there. For example, with files in A, then B, then A again,
                        // A's file is reopened. A target that was never opened here is not
                        // switched to, and the writer stays as it was.
                        if (writerTarget != writerFile && openedFiles.Contains(writerTarget))
                        {
                            if (this.mboxWriter != null)
                            {
                                this.mboxWriter.Dispose();
                                this.mboxWriter = null;
                            }
                            // Reopening through a FileStream in Append mode keeps what the earlier
                            // writer already wrote to that file. The same path is then recorded as
                            // writerFile.
                            this.mboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(new System.IO.FileStream(writerTarget, System.IO.FileMode.Append), false);
                            writerFile = writerTarget;
                        }
                        // Mode 12 is what sets this converter's ReadFolderStructure call apart
                        // from the other two. Any exception for this file is swallowed by the
                        // catch below, and the loop continues with the next file.
                        this.ReadFolderStructure(folderIndex, 12, null, targetFolder, this.srcMboxFiles[fileIndex].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch
                    {
                    }
                }
                // The writer is disposed after the loop, whether it ended normally or through
                // cancel.
                if (this.mboxWriter != null)
                {
                    this.mboxWriter.Dispose();
                    this.mboxWriter = null;
                }
                // The message opening depends on whether the run was cancelled. ConversionMode 26
                // then picks which joining text comes before the trimmed output path.
                string message;
                if (this.cancelRequested)
                    message = StringTable.CachedText575();
                else
                    message = StringTable.CachedText576();
                string outputText = this.outputPathTextBox.Text.Trim();
                if (this.ConversionMode == 26)
                    message = message + StringTable.GetString878() + outputText;
                else
                    message = message + StringTable.GetString879() + outputText;
                // Writes the output path, lastMessage and a cancelled or completed line through
                // AppendErrorLine. A failure while logging is ignored, so the result is still
                // shown.
                try
                {
                    string logLine = StringTable.CachedText578() + this.outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(logLine);
                    this.AppendErrorLine(this.lastMessage);
                    if (this.cancelRequested)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                // The output folder is read before ResetControls runs, so the later Process.Start
                // uses the path this run wrote to.
                string outputFolder = this.outputPathTextBox.Text;
                this.ResetControls();
                TopMostMessageBox.Show(message, this.messageCaption);
                if (this.showExtraMessage)
                {
                    message = StringTable.CachedText581();
                    TopMostMessageBox.Show(message, this.messageCaption);
                }
                // After the message boxes, starts the program named by CachedText582 on the report
                // file and on the output folder, but only for those that exist.
                string reportPath = this.outputDirectory + StringTable.CachedString50();
                if (System.IO.File.Exists(reportPath))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), reportPath);
                if (System.IO.Directory.Exists(outputFolder))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), outputFolder);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Does the same per-file walk as ConvertAllMboxes, but passes mode 4 to
        /// ReadFolderStructure. It opens no writers and adds no suffix to folders. Output folders
        /// mirror the source path exactly, starting from the root's last segment.
        /// </summary>
        private void ConvertMboxesSecondary()
        {
            try
            {
                // rootLength and the per-file root detection below work as in ConvertAllMboxes.
                // They determine where the relative path starts for each file.
                int rootLength = this.strSourceDirectory.Length;
                string previousFolder = string.Empty;
                int folderIndex = 0;
                for (int fileIndex = 0; fileIndex < this.srcMboxFiles.Count; fileIndex++)
                {
                    try
                    {
                        if (this.cancelRequested) { break; }
                        try
                        {
                            if (this.rootPrefix.Length == 0)
                            {
                                int separatorIndex = this.srcMboxFiles[fileIndex].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (separatorIndex != -1)
                                {
                                    string rootPath = this.srcMboxFiles[fileIndex].ToString().Substring(0, separatorIndex);
                                    this.strSourceDirectory = rootPath;
                                    rootLength = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[fileIndex].ToString().Substring(0, 3);
                                    rootLength = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        int position = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            this.currentFolderPath2 = this.srcMboxFiles[fileIndex].ToString().Substring(0, position);
                            string displayFolder = this.currentFolderPath2;
                            if (displayFolder.Length > 40)
                            {
                                displayFolder = displayFolder.Remove(0, (displayFolder.Length - 40));
                                displayFolder = StringTable.CachedString105() + displayFolder;
                            }
                            this.currentFolderPath2 = displayFolder;
                        }
                        string targetFolder = string.Empty;
                        string rootName = string.Empty;
                        position = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            rootName = this.strSourceDirectory.ToString().Substring(position + 1);
                            targetFolder = rootName;
                            try
                            {
                                // The root's output folder is the plain root name under the output
                                // path, with no suffix and no writer file beside it.
                                targetFolder = this.outputPathTextBox.Text + StringTable.CachedString16() + targetFolder;
                                if (!System.IO.Directory.Exists(targetFolder))
                                {
                                    System.IO.Directory.CreateDirectory(targetFolder);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            targetFolder = this.outputPathTextBox.Text;
                        }
                        if (rootLength == 3)
                            rootLength = 2;
                        if ((rootLength + 1) < this.srcMboxFiles[fileIndex].ToString().Length)
                        {
                            string remainder = this.srcMboxFiles[fileIndex].ToString().Substring(rootLength + 1);
                            position = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (position != -1)
                            {
                                while (position != -1)
                                {
                                    position = remainder.IndexOf('\\');
                                    if (position != -1)
                                    {
                                        string subFolder = remainder.Substring(0, position);
                                        // Both branches extend targetFolder by the same segment.
                                        // The only difference is that a missing folder is created
                                        // first.
                                        if (!System.IO.Directory.Exists(targetFolder + StringTable.CachedString16() + subFolder))
                                        {
                                            targetFolder = targetFolder + StringTable.CachedString16() + subFolder;
                                            System.IO.Directory.CreateDirectory(targetFolder);
                                        }
                                        else
                                            targetFolder = targetFolder + StringTable.CachedString16() + subFolder;
                                        remainder = remainder.Remove(0, position + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string fileFolder = string.Empty;
                        int lastSeparator = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            fileFolder = this.srcMboxFiles[fileIndex].ToString().Substring(0, lastSeparator);
                            if (fileFolder == previousFolder || previousFolder.Length == 0)
                                folderIndex++;
                            else
                                folderIndex = 1;
                            previousFolder = fileFolder;
                        }
                        else
                            folderIndex = fileIndex;
                        // Mode 4 marks this call. Because no writer is opened here, the disposal
                        // after the loop only affects a writer left open by another run.
                        this.ReadFolderStructure(folderIndex, 4, null, targetFolder, this.srcMboxFiles[fileIndex].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch
                    {
                    }
                }
                // Releases any mboxWriter still set on the form before the summary is built.
                if (this.mboxWriter != null)
                {
                    this.mboxWriter.Dispose();
                    this.mboxWriter = null;
                }
                string message;
                if (this.cancelRequested)
                    message = StringTable.CachedText575();
                else
                    message = StringTable.CachedText576();
                // Unlike ConvertAllMboxes, the joining text comes from CachedText577 whatever the
                // ConversionMode is.
                message = message + StringTable.CachedText577() + this.outputPathTextBox.Text.Trim();
                try
                {
                    string logLine = StringTable.CachedText578() + this.outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(logLine);
                    this.AppendErrorLine(this.lastMessage);
                    if (this.cancelRequested)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                string outputFolder = this.outputPathTextBox.Text;
                this.ResetControls();
                TopMostMessageBox.Show(message, this.messageCaption);
                if (this.showExtraMessage)
                {
                    message = StringTable.CachedText581();
                    TopMostMessageBox.Show(message, this.messageCaption);
                }
                string reportPath = this.outputDirectory + StringTable.CachedString50();
                if (System.IO.File.Exists(reportPath))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), reportPath);
                if (System.IO.Directory.Exists(outputFolder))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), outputFolder);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Another copy of the mirrored-folder walk, passing mode 3 to ReadFolderStructure. It
        /// differs from ConvertMboxesSecondary only in that mode number and in leaving mboxWriter
        /// untouched after the loop.
        /// </summary>
        private void ConvertMboxesShallow()
        {
            try
            {
                int rootLength = this.strSourceDirectory.Length;
                string previousFolder = string.Empty;
                int folderIndex = 0;
                for (int fileIndex = 0; fileIndex < this.srcMboxFiles.Count; fileIndex++)
                {
                    try
                    {
                        if (this.cancelRequested) { break; }
                        try
                        {
                            if (this.rootPrefix.Length == 0)
                            {
                                int separatorIndex = this.srcMboxFiles[fileIndex].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (separatorIndex != -1)
                                {
                                    string rootPath = this.srcMboxFiles[fileIndex].ToString().Substring(0, separatorIndex);
                                    this.strSourceDirectory = rootPath;
                                    rootLength = this.strSourceDirectory.Length;
                                }
                                else
                                {
                                    this.strSourceDirectory = this.srcMboxFiles[fileIndex].ToString().Substring(0, 3);
                                    rootLength = this.strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        int position = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            this.currentFolderPath2 = this.srcMboxFiles[fileIndex].ToString().Substring(0, position);
                            string displayFolder = this.currentFolderPath2;
                            if (displayFolder.Length > 40)
                            {
                                displayFolder = displayFolder.Remove(0, (displayFolder.Length - 40));
                                displayFolder = StringTable.CachedString105() + displayFolder;
                            }
                            this.currentFolderPath2 = displayFolder;
                        }
                        string targetFolder = string.Empty;
                        string rootName = string.Empty;
                        position = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (position != -1)
                        {
                            rootName = this.strSourceDirectory.ToString().Substring(position + 1);
                            targetFolder = rootName;
                            try
                            {
                                // As in ConvertMboxesSecondary, the root's output folder is the
                                // unsuffixed root name under the output path.
                                targetFolder = this.outputPathTextBox.Text + StringTable.CachedString16() + targetFolder;
                                if (!System.IO.Directory.Exists(targetFolder))
                                {
                                    System.IO.Directory.CreateDirectory(targetFolder);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            targetFolder = this.outputPathTextBox.Text;
                        }
                        if (rootLength == 3)
                            rootLength = 2;
                        if ((rootLength + 1) < this.srcMboxFiles[fileIndex].ToString().Length)
                        {
                            string remainder = this.srcMboxFiles[fileIndex].ToString().Substring(rootLength + 1);
                            position = this.strSourceDirectory.ToString().LastIndexOf('\\');
                            if (position != -1)
                            {
                                while (position != -1)
                                {
                                    position = remainder.IndexOf('\\');
                                    if (position != -1)
                                    {
                                        string subFolder = remainder.Substring(0, position);
                                        if (!System.IO.Directory.Exists(targetFolder + StringTable.CachedString16() + subFolder))
                                        {
                                            targetFolder = targetFolder + StringTable.CachedString16() + subFolder;
                                            System.IO.Directory.CreateDirectory(targetFolder);
                                        }
                                        else
                                            targetFolder = targetFolder + StringTable.CachedString16() + subFolder;
                                        remainder = remainder.Remove(0, position + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        string fileFolder = string.Empty;
                        int lastSeparator = this.srcMboxFiles[fileIndex].ToString().LastIndexOf('\\');
                        if (lastSeparator != -1)
                        {
                            fileFolder = this.srcMboxFiles[fileIndex].ToString().Substring(0, lastSeparator);
                            if (fileFolder == previousFolder || previousFolder.Length == 0)
                                folderIndex++;
                            else
                                folderIndex = 1;
                            previousFolder = fileFolder;
                        }
                        else
                            folderIndex = fileIndex;
                        // Mode 3 marks this call. An exception for one file is swallowed and the
                        // loop moves on to the next.
                        this.ReadFolderStructure(folderIndex, 3, null, targetFolder, this.srcMboxFiles[fileIndex].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch
                    {
                    }
                }
                // The summary, log, reset and folder opening follow the same steps and order as
                // the secondary converter.
                string message;
                if (this.cancelRequested)
                    message = StringTable.CachedText575();
                else
                    message = StringTable.CachedText576();
                message = message + StringTable.CachedText577() + this.outputPathTextBox.Text.Trim();
                try
                {
                    string logLine = StringTable.CachedText578() + this.outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(logLine);
                    this.AppendErrorLine(this.lastMessage);
                    if (this.cancelRequested)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());
                }
                catch
                {
                }
                string outputFolder = this.outputPathTextBox.Text;
                this.ResetControls();
                TopMostMessageBox.Show(message, this.messageCaption);
                if (this.showExtraMessage)
                {
                    message = StringTable.CachedText581();
                    TopMostMessageBox.Show(message, this.messageCaption);
                }
                string reportPath = this.outputDirectory + StringTable.CachedString50();
                if (System.IO.File.Exists(reportPath))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), reportPath);
                if (System.IO.Directory.Exists(outputFolder))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), outputFolder);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Cuts the path at its last CachedString16 match. For example, a last match at index 6
        /// returns the first 6 characters. A path with no match comes back unchanged.
        /// </summary>
        private string GetParentFolder(string path)
        {
            string parent;
            int index = path.LastIndexOf(StringTable.CachedString16());
            if (index != -1)
                parent = path.Substring(0, index);
            else
                parent = path;
            return parent;
        }

        /// <summary>
        /// Closing is refused while workerThread is alive. The thread is paused while a warning
        /// shows, then resumed, and the close is cancelled. Otherwise the user confirms: Yes
        /// deletes tempFolder and ends the process, and No cancels the close.
        /// </summary>
        private void MainWindow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            string prompt;
            System.Windows.Forms.MessageBoxButtons buttons;
            try
            {
                try
                {
                    // If any step of the running-thread check throws, the catch falls through to
                    // the normal quit prompt.
                    if (this.workerThread != null)
                    {
                        if (this.workerThread.IsAlive == true)
                        {
                            if (this.workerThread != null) this.workerThread.Suspend();
                            prompt = StringTable.GetString880();
                            buttons = System.Windows.Forms.MessageBoxButtons.OK;
                            System.Windows.Forms.MessageBox.Show(prompt, this.messageCaption, buttons, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            if (this.workerThread != null) this.workerThread.Resume();
                            // Setting Cancel keeps the form open, and the return skips the quit
                            // question.
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                catch
                {
                }
                string question = StringTable.GetString881();
                System.Windows.Forms.MessageBoxButtons questionButtons = System.Windows.Forms.MessageBoxButtons.YesNo;
                System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show(question, this.messageCaption, questionButtons, System.Windows.Forms.MessageBoxIcon.Question);
                if (answer == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        // Deletes tempFolder recursively. Any error, such as a missing folder, is
                        // ignored so the process still ends.
                        System.IO.Directory.Delete(this.tempFolder, true);
                    }
                    catch
                    {
                    }
                    // Kill ends the process at once, so no further closing code in this form runs.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch
            {
            }
        }

        #region "Form Event routines"
        /// <summary>
        /// These three handlers have empty bodies, so any control wired to them does nothing when
        /// its event fires.
        /// </summary>
        private void OnPlaceholderEvent(object sender, System.EventArgs e)
        {
        }
        private void OnPlaceholderEventTwo(object sender, System.EventArgs e)
        {
        }
        private void OnPlaceholderEventThree(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Acts only while flattenFoldersCheckBox is visible. When it is checked and ConversionMode
        /// is not 24, the output goes next to the source folder and Browse is disabled. Otherwise
        /// the output goes on the Desktop and Browse is enabled.
        /// </summary>
        private void UpdateOutputPath(object sender, System.EventArgs e)
        {
            if (this.flattenFoldersCheckBox.Visible == true)
            {
                if (this.flattenFoldersCheckBox.Checked && this.ConversionMode != 24)
                {
                    int index = this.strSourceDirectory.ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        // The output becomes strSourceDirectory up to its last backslash, which is
                        // the source folder's parent. A source with no backslash is used whole.
                        this.outputPathTextBox.Text = this.strSourceDirectory.Substring(0, index);
                    }
                    else
                        this.outputPathTextBox.Text = this.strSourceDirectory;
                    this.statusText = StringTable.CachedString94();
                    this.browseButton.Enabled = false;
                }
                else
                {
                    // When fileNamePrefix equals the CachedString0 text, the folder name gets the
                    // CachedString93 text and a timestamp formatted by CachedString51. Any other
                    // prefix is used alone, so repeated runs reuse the same Desktop path.
                    string timestamp = System.DateTime.Now.ToString(StringTable.CachedString51());
                    string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    if (this.fileNamePrefix == StringTable.CachedString0())
                        path = path + StringTable.CachedString16() + this.fileNamePrefix + StringTable.CachedString93() + timestamp;
                    else
                        path = path + StringTable.CachedString16() + this.fileNamePrefix;
                    this.outputPathTextBox.Text = path;
                    this.statusText = StringTable.CachedString94();
                    this.browseButton.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Starts the program named by GetString882 with processArguments and waits for it to exit,
        /// then refreshes and resets the controls. The bare name is checked first against the
        /// current directory, then the copy under basePath. If neither exists, nothing happens.
        /// </summary>
        private void RunExternalTool(object sender, System.EventArgs e)
        {
            try
            {
                string toolPath = this.basePath + StringTable.CachedString16() + StringTable.GetString882();
                if (System.IO.File.Exists(StringTable.GetString882()))
                {
                    this.IsExternalRunning = true;
                    System.Diagnostics.Process process;
                    process = System.Diagnostics.Process.Start(StringTable.GetString882(), this.processArguments);
                    // WaitForExit blocks the calling thread, here the event handler's, until the
                    // tool ends. Only then do RefreshAfterExternalTool and ResetControls2 run.
                    process.WaitForExit();
                    this.RefreshAfterExternalTool();
                    this.ResetControls2();
                }
                else if (System.IO.File.Exists(toolPath))
                {
                    this.IsExternalRunning = true;
                    System.Diagnostics.Process toolProcess;
                    toolProcess = System.Diagnostics.Process.Start(toolPath, this.processArguments);
                    toolProcess.WaitForExit();
                    this.RefreshAfterExternalTool();
                    this.ResetControls2();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Hands the GetString883 value to Process.Start, with no existence check or error handling
        /// in this method.
        /// </summary>
        private void OpenHelpFile(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.GetString883()));
        }
        /// <summary>
        /// Lets the user pick mbox files, sets selectFilesOnly, and puts the folder of the first
        /// picked file into folderTextBox. Cancel leaves everything unchanged.
        /// </summary>
        private void BrowseSourceFolder(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.DialogResult result = this.openMboxDialog.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.Cancel)
                {
                    // This flag makes FillTree build its tree from the dialog's FileNames instead
                    // of walking a folder.
                    this.selectFilesOnly = true;
                    string[] files = this.openMboxDialog.FileNames;
                    int count = files.Length;
                    if (count > 0)
                    {
                        int index = files[0].ToString().LastIndexOf('\\');
                        if (index != -1)
                        {
                            string folder = files[0].Substring(0, index);
                            this.folderTextBox.Text = folder;
                        }
                    }
                }
            }
            catch
            {
                // Any failure while reading the selection hides loadingGroup.
                this.loadingGroup.Visible = false;
            }
        }
        /// <summary>
        /// Sets IsStopped from a Yes/No prompt. The enumeration loops below check that flag and
        /// break when it is true.
        /// </summary>
        private void ConfirmAction(object sender, System.EventArgs e)
        {
            string prompt = StringTable.CachedString42();
            System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(prompt, this.messageCaption, buttons, System.Windows.Forms.MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.Yes)
                this.IsStopped = true;
            else
                this.IsStopped = false;

        }
        #endregion

        #region "Create Tree Structure - For Source & Destination"

        /// <summary>
        /// Adds a node whose key and text are both strSource and stores it in LastAddedNode for the
        /// caller to read. The very first node goes to the tree's root collection and is selected,
        /// whatever treeNodes is. Later nodes go under treeNodes. The whole tree is expanded after
        /// every add.
        /// </summary>
        public void AddTreeNode(System.Windows.Forms.TreeNode treeNodes, string strSource, int iImage, int yImage)
        {
            this.currentNodeLabel.Text = strSource + StringTable.GetString884();
            // An empty tree means this is the first node. The treeNodes argument is ignored in
            // that case, so callers may pass null for it.
            if (this.folderTree.Nodes.Count == 0)
            {
                this.LastAddedNode = this.folderTree.Nodes.Add(strSource, strSource, iImage, yImage);
                this.folderTree.SelectedNode = this.folderTree.Nodes[0];
                this.folderTree.Focus();
            }
            else
            {
                this.LastAddedNode = treeNodes.Nodes.Add(strSource, strSource, iImage, yImage);
            }
            this.folderTree.ExpandAll();
        }
        #endregion

        /// <summary>
        /// Counts the files directly inside folder whose extension is in MailExtensions. It stops
        /// early when IsStopped is set. An unreadable folder gives 0, and an error during iteration
        /// returns the count reached so far.
        /// </summary>
        private int CountMailFiles(string folder)
        {
            int count = 0;
            try
            {
                foreach (var file in EnumerateMailFiles(folder))
                {
                    if (IsStopped) { break; }
                    string ext = System.IO.Path.GetExtension(file);
                    // GetExtension includes the leading dot, and a file without an extension
                    // yields an empty string, which is counted only if MailExtensions contains it.
                    if (ext != null && MainWindow.MailExtensions.Contains(ext)) count++;
                }
            }
            catch { }
            return count;
        }

        /// <summary>
        /// Returns true as soon as one immediate subfolder holds a matching file. Files in folder
        /// itself and deeper levels are not checked.
        /// </summary>
        private bool FolderHasMailFiles(string folder)
        {
            try
            {
                foreach (var sub in EnumerateSubfolders(folder))
                {
                    if (IsStopped) { break; }
                    if (CountMailFiles(sub) > 0) return true;
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Null or empty input is returned as is. Otherwise exactly one CachedString16 value is
        /// appended unless the path already ends with it.
        /// </summary>
        private static string EnsureTrailingSeparator(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            return path.EndsWith(StringTable.CachedString16()) ? path : path + StringTable.CachedString16();
        }

        /// <summary>
        /// Lists only the immediate subfolders that match the CachedText722 pattern. If the folder
        /// can't be listed when the call is made, an empty sequence is returned instead of
        /// throwing.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> EnumerateSubfolders(string path)
        {
            try { return System.IO.Directory.EnumerateDirectories(path, StringTable.CachedText722(), System.IO.SearchOption.TopDirectoryOnly); }
            catch { return System.Array.Empty<string>(); }
        }

        /// <summary>
        /// Like EnumerateSubfolders but for files. Errors that appear only while iterating are left
        /// to the caller's catch.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> EnumerateMailFiles(string path)
        {
            try { return System.IO.Directory.EnumerateFiles(path, StringTable.CachedText722(), System.IO.SearchOption.TopDirectoryOnly); }
            catch { return System.Array.Empty<string>(); }
        }

        /// <summary>
        /// Builds the tree depth-first. For each subfolder of folder it adds a child node labelled
        /// with its name and a count, tags that node with the subfolder path ending in
        /// CachedString16, then recurses into it. The count covers only files directly in that
        /// subfolder whose extension matches CachedText855, 856 or 857, ignoring case.
        /// </summary>
        private void AddFolderTree(string folder, System.Windows.Forms.TreeNode parentNode)
        {
            try
            {
                System.Collections.Generic.IEnumerable<string> children;
                try
                {
                    children = System.IO.Directory.EnumerateDirectories(folder, StringTable.CachedText722(), System.IO.SearchOption.TopDirectoryOnly);
                }
                catch
                {
                    children = new string[0];
                }
                // Each child is handled completely, including its whole subtree, before the next
                // sibling. So IsStopped breaks the loop at every level as the recursion unwinds.
                foreach (var child in children)
                {
                    if (IsStopped) { break; }
                    int lightCount = 0;
                    try
                    {
                        foreach (var file in System.IO.Directory.EnumerateFiles(child, StringTable.CachedText722(), System.IO.SearchOption.TopDirectoryOnly))
                        {
                            if (IsStopped) { break; }
                            string ext = System.IO.Path.GetExtension(file);
                            if (ext != null && (ext.Equals(StringTable.CachedText855(), System.StringComparison.OrdinalIgnoreCase) || ext.Equals(StringTable.CachedText856(), System.StringComparison.OrdinalIgnoreCase) || ext.Equals(StringTable.CachedText857(), System.StringComparison.OrdinalIgnoreCase)))
                                lightCount++;
                        }
                    }
                    catch { }
                    // GetFileName gives the last segment of the child path, and the full child
                    // path is used if it returns null. For example, a folder with 3 matching files
                    // gets the label: name, the CachedText498 text, "3", then the CachedText499
                    // text.
                    string name = System.IO.Path.GetFileName(child) ?? child;
                    string label = name + StringTable.CachedText498() + lightCount.ToString() + StringTable.CachedText499();
                    InvokeOnUiThread(() => AddTreeNode(parentNode, label, 0, 0));
                    // Can be read right after InvokeOnUiThread because Invoke waits for
                    // AddTreeNode to finish on the UI thread. node is therefore the child just
                    // added.
                    System.Windows.Forms.TreeNode node = this.LastAddedNode;
                    // The tag always ends with CachedString16, matching the form
                    // EnsureTrailingSeparator gives the root's tag.
                    string tag = child.EndsWith(StringTable.CachedString16()) ? child : child + StringTable.CachedString16();
                    InvokeOnUiThread(() => { node.Tag = tag; });
                    this.AddFolderTree(child, node);
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs action directly on the UI thread. From any other thread it uses Invoke, which waits
        /// for the action to finish before returning.
        /// </summary>
        private void InvokeOnUiThread(System.Action action)
        {
            if (this.InvokeRequired) this.Invoke(action); else action();
        }

        /// <summary>
        /// Fills folderTree between BeginTreeUpdate and EndTreeUpdate, both run through
        /// RunOnUiThread. It builds either a folder walk from the chosen root or a flat list of the
        /// files picked in openMboxDialog, then calls FinishTreeFill. Any exception ends the fill
        /// silently.
        /// </summary>
        public void FillTree()
        {
            try
            {
                RunOnUiThread(BeginTreeUpdate);
                try
                {
                    RunOnUiThread(AddLocalMachineNode);
                    // Reading LastAddedNode right after RunOnUiThread relies on that call having
                    // finished; the same holds after every AddTreeNode call below.
                    var sourceRoot = LastAddedNode;

                    if (!selectFilesOnly)
                    {
                        // The root is strSourceDirectory, or the folder text box when that is
                        // empty. Only files directly in the root count toward its label, and
                        // subfolders get their own counts in AddFolderTree.
                        string root = strSourceDirectory;
                        if (string.IsNullOrEmpty(root)) root = folderTextBox.Text;
                        int lightCount = 0;
                        try
                        {
                            foreach (var file in System.IO.Directory.EnumerateFiles(root, StringTable.CachedText722(), System.IO.SearchOption.TopDirectoryOnly))
                            {
                                if (IsStopped) { break; }
                                string ext = System.IO.Path.GetExtension(file);
                                if (ext != null && (ext.Equals(StringTable.CachedText855(), System.StringComparison.OrdinalIgnoreCase) || ext.Equals(StringTable.CachedText856(), System.StringComparison.OrdinalIgnoreCase) || ext.Equals(StringTable.CachedText857(), System.StringComparison.OrdinalIgnoreCase)))
                                    lightCount++;
                            }
                        }
                        catch { }
                        string rootLabel = root + StringTable.CachedText498() + lightCount.ToString() + StringTable.CachedText499();
                        RunOnUiThread(() => AddTreeNode(sourceRoot, rootLabel, 0, 0));
                        // rootNode is the node just added under the local-machine node. Its tag
                        // gets a trailing CachedString16, and AddFolderTree then hangs the whole
                        // subfolder tree from it.
                        System.Windows.Forms.TreeNode rootNode = this.LastAddedNode;
                        RunOnUiThread(() => { rootNode.Tag = EnsureTrailingSeparator(root); });
                        this.AddFolderTree(root, rootNode);
                    }
                    else
                    {
                        // A null FileNames becomes an empty array. An empty selection then returns
                        // through the finally, so EndTreeUpdate runs but FinishTreeFill does not.
                        var selected = openMboxDialog.FileNames ?? new string[0];
                        if (selected.Length == 0) return;
                        string firstPath = selected[0];
                        string parent = System.IO.Path.GetDirectoryName(firstPath);
                        // GetDirectoryName returns null for a root path. The CachedString1 text is
                        // used then, and it also becomes strSourceDirectory.
                        if (parent == null) parent = StringTable.CachedString1();
                        strSourceDirectory = parent;
                        RunOnUiThread(() => { AddTreeNode(sourceRoot, strSourceDirectory, 0, 0); });
                        System.Windows.Forms.TreeNode directoryNode = this.LastAddedNode;
                        string srcTag = strSourceDirectory.EndsWith(StringTable.CachedString16()) ? strSourceDirectory : strSourceDirectory + StringTable.CachedString16();
                        RunOnUiThread(() => { directoryNode.Tag = srcTag; });
                        int max = selected.Length;
                        // When showExtraMessage is set, at most 25 of the picked files get nodes.
                        // For example, 40 selected files give 25 nodes.
                        if (showExtraMessage && max >= 25) max = 25;
                        for (int ix = 0; ix < max; ix++)
                        {
                            if (IsStopped) { break; }
                            string path = selected[ix];
                            string fname = System.IO.Path.GetFileName(path);
                            if (fname == null) fname = path;
                            // A name ending in the CachedText592 value, ignoring case, loses its
                            // final five characters for the label. The node's tag still holds the
                            // full path.
                            if (fname.EndsWith(StringTable.CachedText592(), System.StringComparison.OrdinalIgnoreCase) && fname.Length >= 5)
                                fname = fname.Substring(0, fname.Length - 5);
                            string lbl = fname;
                            // File nodes use image indexes 2 and 3, while folder nodes use 0 and
                            // 0. path, lbl and fileNode are declared inside the loop, so each
                            // lambda sees that iteration's values.
                            RunOnUiThread(() => AddTreeNode(directoryNode, lbl, 2, 3));
                            System.Windows.Forms.TreeNode fileNode = this.LastAddedNode;
                            RunOnUiThread(() => { fileNode.Tag = path; });
                        }
                        // The first selected file becomes the dialog's FileName and
                        // selectedNodePath.
                        openMboxDialog.FileName = selected[0];
                        selectedNodePath = openMboxDialog.FileName;
                    }
                }
                finally
                {
                    // Runs in the finally so the tree update is always closed, including on the
                    // early return and when an exception is thrown.
                    RunOnUiThread(EndTreeUpdate);
                }
                FinishTreeFill();
            }
            catch { }
        }

        // Sorts the tree and selects the topmost node.
        private void FinishTreeFill()
        {
            try
            {
                // When called from a worker thread, it re-runs itself on the UI thread through a
                // DeferredUpdate delegate. On the UI thread it hides the loading controls, clears
                // IsStopped for the next fill, sorts the tree, and selects and focuses the first
                // top-level node. If the tree is empty, selectedNodePath becomes
                // strSourceDirectory.
                if (!this.folderTree.InvokeRequired)
                {
                    this.loadButton.Visible = false;
                    IsStopped = false;
                    this.loadingGroup.Visible = false;
                    this.folderTree.Sort();
                    if (this.folderTree.Nodes.Count > 0)
                    {
                        // Runs after Sort, so the path comes from whichever node sorts first, not
                        // necessarily the first one added.
                        this.selectedNodePath = this.folderTree.Nodes[0].FullPath;
                        this.folderTree.ExpandAll();
                        this.folderTree.SelectedNode = this.folderTree.Nodes[0];
                        this.folderTree.Focus();
                    }
                    else
                    {
                        this.selectedNodePath = this.strSourceDirectory;
                        this.folderTree.ExpandAll();
                        this.folderTree.Focus();
                    }
                }
                else
                {
                    DeferredUpdate z = new DeferredUpdate(FinishTreeFill);
                    this.Invoke(z);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// DoWork handler that runs FillTree on the background worker's thread, which is why
        /// FillTree marshals every tree change. Exceptions are swallowed here.
        /// </summary>
        private void FillTreeWorker(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                this.FillTree();
            }
            catch
            {
            }
        }
        private void ShowRowContextMenu(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Opens the menu only for data cells in column 2. A negative RowIndex, which is the
            // header row, is ignored.
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                // The row index stored in the menu's Tag tells the menu's item handlers which row
                // was clicked.
                this.gridContextMenu.Tag = e.RowIndex;
                this.gridContextMenu.Show(System.Windows.Forms.Cursor.Position);
            }
        }

        /// <summary>
        /// Rebuilds mailboxNames from column 1 of every grid row. If every name equals the
        /// CachedString105 text, or there are no rows, it warns. Otherwise it starts the Exchange
        /// thread for mode 31 or the IMAP thread for modes 32 and 33.
        /// </summary>
        private void ValidateFileNames(object sender, System.EventArgs e)
        {
            bool allEmpty = true;
            this.mailboxNames.Clear();
            foreach (System.Windows.Forms.DataGridViewRow row in this.fileGrid.Rows)
            {
                try
                {
                    // A null cell Value throws here, and the outer catch then skips that row
                    // entirely without adding a name.
                    string name = row.Cells[1].Value.ToString();
                    try
                    {
                        // When the name contains the CachedText498 text, everything up to and
                        // including the first character of that match is removed. Then every
                        // GetString885 and CachedText499 text is replaced with the CachedString1
                        // text.
                        int index = name.IndexOf(StringTable.CachedText498(), 0);
                        if (index != -1)
                        {
                            name = name.Remove(0, index + 1);
                            name = name.Replace(StringTable.GetString885(), StringTable.CachedString1());
                            name = name.Replace(StringTable.CachedText499(), StringTable.CachedString1());
                        }
                    }
                    catch
                    {
                    }
                    this.mailboxNames.Add(name);
                    // Any one name other than the CachedString105 text is enough to clear
                    // allEmpty.
                    if (name != StringTable.CachedString105())
                    {
                        allEmpty = false;
                    }
                }
                catch
                {
                }
            }
            if (allEmpty)
            {
                string prompt = StringTable.GetString886();
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(prompt, this.messageCaption, buttons, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            else
            {
                // Next is disabled and the first tab is shown before a thread starts. For modes
                // other than 31, 32 and 33, no thread starts.
                this.nextButton.Enabled = false;
                this.mainTabs.SelectedIndex = 0;
                if (this.ConversionMode == 31) { StartExchangeThread(); }
                else if (this.ConversionMode == 32 || this.ConversionMode == 33) { StartImapThread(); }
            }
        }

        /// <summary>
        /// Returns the form to its first tab with the progress bar, status label, format and
        /// output-folder controls hidden, and the account fields shown and enabled. Mode 31 hides
        /// the password label and box, while every other mode shows them.
        /// </summary>
        private void ResetUiState(object sender, System.EventArgs e)
        {
            this.mainTabs.SelectedIndex = 0;
            this.progressBar.Visible = false;
            this.statusLabel.Visible = false;
            this.statusLabel.Text = StringTable.CachedString1();
            this.statusText = StringTable.CachedString94();
            this.formatCombo.Enabled = false;
            this.formatCombo.Visible = false;
            this.formatLabel.Visible = false;
            this.folderLabel.Visible = false;
            this.outputPathTextBox.Visible = false;
            this.browseButton.Visible = false;
            this.sourceLabel.Visible = true;
            this.userNameBox.Visible = true;
            if (this.ConversionMode == 31)
            {
                this.passwordLabel.Visible = false;
                this.passwordBox.Visible = false;
            }
            else
            {
                this.passwordLabel.Visible = true;
                this.passwordBox.Visible = true;
            }
            this.userNameBox.Enabled = true;
            this.passwordBox.Enabled = true;
            this.hostTextBox.Enabled = true;
            this.portTextBox.Enabled = true;
            this.startButton.Text = StringTable.CachedString38();
        }

        /// <summary>
        /// Acts only when the selected tab's trimmed text equals the CachedString36 text, where it
        /// sets the start button's caption.
        /// </summary>
        private void OnTabSelectedChanged(object sender, System.EventArgs e)
        {
            string tabText = this.mainTabs.SelectedTab.Text.Trim();
            if (tabText == StringTable.CachedString36())
            {
                // ResetControls2 runs only when both the advanced and custom-name boxes are
                // checked.
                if (this.advancedCheck.Checked == true && this.customNameCheck.Checked == true)
                {
                    this.ResetControls2();
                }
                // Keeps the CachedString41 caption if it is already there. Any other caption
                // becomes the CachedString37 text.
                if (this.startButton.Text != StringTable.CachedString41())
                    this.startButton.Text = StringTable.CachedString37();

                // For modes 31, 32 and 33 with admin mode checked, the CachedString38 caption is
                // set last, so it wins over both captions above.
                if (this.ConversionMode == 31 || this.ConversionMode == 32 || this.ConversionMode == 33)
                {
                    if (this.adminModeCheckBox.Checked == true)
                    {
                        this.startButton.Text = StringTable.CachedString38();
                    }
                }
            }
        }

        /// <summary>
        /// Admin mode checked gives the CachedString38 caption, and unchecked gives the
        /// CachedString35 caption.
        /// </summary>
        private void UpdateActionButtonText(object sender, System.EventArgs e)
        {
            if (this.adminModeCheckBox.Checked == true)
                this.startButton.Text = StringTable.CachedString38();
            else
                this.startButton.Text = StringTable.CachedString35();
        }

        /// <summary>
        /// namingModeCombo is usable only while enableOptionCheck is checked.
        /// </summary>
        private void ToggleOptionCombo(object sender, System.EventArgs e)
        {
            if (this.enableOptionCheck.Checked == true)
                this.namingModeCombo.Enabled = true;
            else
                this.namingModeCombo.Enabled = false;
        }

        /// <summary>
        /// Saves the combo's SelectedIndex in SavedComboIndex. This is -1 when nothing is selected.
        /// </summary>
        private void SaveComboIndex(object sender, System.EventArgs e)
        {
            this.SavedComboIndex = this.namingModeCombo.SelectedIndex;
        }

        /// <summary>
        /// Shows or hides the advanced panel and all its filter controls together, following
        /// advancedCheck. Their checked states and text are left unchanged.
        /// </summary>
        private void ToggleAdvancedPanel(object sender, System.EventArgs e)
        {
            if (this.advancedCheck.Checked == true)
            {
                this.advancedPanel.Visible = true;
                this.dateCheckBox.Visible = true;
                this.dateCheck.Visible = true;
                this.ccCheckBox.Visible = true;
                this.attachmentsCheck.Visible = true;
                this.bccFilterCheck.Visible = true;
                this.customNameCheck.Visible = true;
                this.startDatePicker.Visible = true;
                this.endDatePicker.Visible = true;
                this.dateLabel.Visible = true;
                this.fromTextBox.Visible = true;
                this.bodyTextBox.Visible = true;
                this.subjectFilterBox.Visible = true;
                this.bccFilterBox.Visible = true;
                this.customNameBox.Visible = true;
            }
            else
            {
                this.advancedPanel.Visible = false;
                this.dateCheckBox.Visible = false;
                this.dateCheck.Visible = false;
                this.ccCheckBox.Visible = false;
                this.attachmentsCheck.Visible = false;
                this.bccFilterCheck.Visible = false;
                this.customNameCheck.Visible = false;
                this.startDatePicker.Visible = false;
                this.endDatePicker.Visible = false;
                this.dateLabel.Visible = false;
                this.fromTextBox.Visible = false;
                this.bodyTextBox.Visible = false;
                this.subjectFilterBox.Visible = false;
                this.bccFilterBox.Visible = false;
                this.customNameBox.Visible = false;
            }
        }
    }
}
