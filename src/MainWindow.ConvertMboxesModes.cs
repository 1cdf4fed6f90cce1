/*
 * Runs one batch conversion over the paths in srcMboxFiles. Seven methods share the same body and
 * differ only in the mode number they pass to ReadFolderStructure: 1, 26, 5, 6, 7, 8 or 20. For
 * each file a method finds a source root, either from the strSourceDirectory field or from the
 * file's own path. It mirrors the file's subfolders under the folder typed in outputPathTextBox
 * and numbers the file within its run of same-folder files, then calls ReadFolderStructure. When
 * the loop ends or cancelRequested stops it, the method writes a summary to the error log, calls
 * ResetControls, shows completion messages and opens the result locations with Process.Start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Processes srcMboxFiles in list order and passes mode 1 to ReadFolderStructure. Apart
        /// from that number the body matches the other ConvertMboxesMode methods here, so a change
        /// to one usually has to be made in all seven. It returns nothing: results appear as
        /// folders under outputPathTextBox.Text, lines in the error log and message boxes.
        /// </summary>
        private void ConvertMboxesMode1()
        {
            // This outer try catches what the per-file try does not. That includes an exception
            // from reading strSourceDirectory.Length before the loop (a null field, for example),
            // from the summary and message steps, or from Process.Start. Such an exception is
            // shown in a plain MessageBox, and every step after the failing one is skipped,
            // ResetControls included.
            try
            {
                // len is the number of leading characters of each file path treated as the source
                // root. It starts from the field's value and is recomputed per file only when
                // rootPrefix is empty.
                int len = strSourceDirectory.Length;
                // strOldPath and icount carry state from one file to the next: the previous file's
                // folder, and the running position within a run of files from that folder.
                string strOldPath = string.Empty;
                int icount = 0;

                // Files are handled strictly in list order, and the folder-run numbering below
                // depends on that order, so sorting or filtering srcMboxFiles changes the number
                // each file receives.
                for (int a = 0; a < this.srcMboxFiles.Count; a++)
                {
                    // Each file runs inside its own try. An exception from one file, including one
                    // from ReadFolderStructure, is written to the error log and skips only that
                    // file, and the loop moves on. The cancel flag is read only here, before a file
                    // starts, so this method never interrupts a file already passed to
                    // ReadFolderStructure.
                    try
                    {
                        // Check to see if the process should be cancelled:
                        if (cancelRequested == true) break;

                        // Update Source Directory
                        try
                        {
                            // With no rootPrefix set, the source root is derived anew from each
                            // file's own path and written back to the strSourceDirectory field.
                            // After the loop the field therefore holds the root of the last file
                            // that reached this step.
                            if (rootPrefix.Length == 0)
                            {
                                // The search for the CachedString16 text starts at index 3, past a
                                // three-character root such as C:\. A path shorter than 3
                                // characters makes IndexOf throw, and the empty catch below then
                                // leaves strSourceDirectory and len as they were for the previous
                                // file.
                                int nSepIndex = this.srcMboxFiles[a].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (nSepIndex != -1)
                                {
                                    // The root is every character before the first match at or
                                    // after index 3; len follows it so the later Substring skips
                                    // exactly that root.
                                    string srcDir = this.srcMboxFiles[a].ToString().Substring(0, nSepIndex);
                                    strSourceDirectory = srcDir;
                                    len = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // With no match after index 3 the root falls back to the first
                                    // three characters, so len becomes 3, which the len == 3
                                    // adjustment further down relies on.
                                    strSourceDirectory = this.srcMboxFiles[a].ToString().Substring(0, 3);
                                    len = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fname = string.Empty;
                        string strPath = string.Empty;

                        // Get the path only
                        int nInt = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        // Paths with no backslash skip this block, which leaves currentFolderPath2
                        // holding whatever an earlier file or caller set.
                        if (nInt != -1)
                        {
                            fname = this.srcMboxFiles[a].ToString().Substring(nInt + 1);
                            // currentFolderPath2 is a field, not a local: it receives the file's
                            // folder, shortened below, and keeps that value after this method
                            // returns.
                            currentFolderPath2 = this.srcMboxFiles[a].ToString().Substring(0, nInt);

                            // Limit the outgoing path 

                            string strtmpPath = currentFolderPath2;
                            // Folders longer than 40 characters keep only their last 40, with the
                            // CachedString105 text placed in front. Example: a 55-character folder
                            // loses its first 15 characters, leaving the CachedString105 text
                            // followed by 40 characters.
                            if (strtmpPath.Length > 40)
                            {
                                strtmpPath = strtmpPath.Remove(0, strtmpPath.Length - 40);
                                strtmpPath = StringTable.CachedString105() + strtmpPath;
                            }

                            currentFolderPath2 = strtmpPath;										                // Folder name

                            nInt = fname.ToString().LastIndexOf(".");
                            if (nInt != -1) fname = fname.ToString().Substring(0, nInt);
                        }

                        string strTargetPath = string.Empty;
                        strPath = string.Empty;

                        // The output subfolder takes its name from the last backslash-separated
                        // segment of the source root. Example: root C:\Mail gives Mail, so the
                        // target becomes outputPathTextBox.Text + CachedString16 + Mail. For the
                        // fallback root C:\ the segment is empty, and the target is the output
                        // folder followed by CachedString16 alone.
                        nInt = strSourceDirectory.ToString().LastIndexOf(@"\");
                        if (nInt != -1)
                        {
                            strPath = strSourceDirectory.ToString().Substring(nInt + 1);
                            strTargetPath = strPath;
                            try
                            {
                                strTargetPath = outputPathTextBox.Text + StringTable.CachedString16() + strTargetPath;
                                // A CreateDirectory failure here is swallowed. strTargetPath
                                // already holds the combined path by then, so the file still goes
                                // to ReadFolderStructure with a folder that may not exist.
                                if (!Directory.Exists(strTargetPath))
                                    Directory.CreateDirectory(strTargetPath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // A root with no backslash gets no named subfolder, and the
                            // folder-mirroring loop below is also skipped, so the target stays the
                            // output folder itself.
                            strTargetPath = outputPathTextBox.Text;
                        }

                        // Substring(len + 1) below skips the root plus one character after it. A
                        // three-character root like C:\ already ends with its backslash, so len
                        // drops to 2 to keep the skip at 3 characters instead of cutting the first
                        // letter of the next folder. When rootPrefix is set, len is never
                        // recomputed, so the change persists for later files and the skip stays
                        // the same.
                        if (len == 3) len = 2;

                        // Only paths that have characters left after the root and the one
                        // character that follows it are mirrored; a shorter path adds no folders
                        // to the target.
                        if ((len + 1) < this.srcMboxFiles[a].ToString().Length)
                        {
                            // Example: root C:\Mail (len 7) and file C:\Mail\Work\Old\inbox.mbox
                            // give strTemp = Work\Old\inbox.mbox, starting at index 8.
                            string strTemp = this.srcMboxFiles[a].ToString().Substring(len + 1);
                            nInt = strSourceDirectory.ToString().LastIndexOf(@"\");

                            if (nInt != -1)
                            {
                                // Each pass peels one backslash-terminated segment off the front
                                // of strTemp, appends it to strTargetPath after CachedString16 and
                                // creates that folder. The final segment is the file name and has
                                // no backslash after it, so the loop stops there and only folders
                                // are mirrored. In the example above the target grows by Work,
                                // then by Old.
                                while (nInt != -1)
                                {
                                    nInt = strTemp.IndexOf(@"\");
                                    if (nInt != -1)
                                    {
                                        string strBuffer = strTemp.Substring(0, nInt);
                                        strTargetPath = strTargetPath + StringTable.CachedString16() + strBuffer;
                                        // Unlike the first CreateDirectory, these calls are not
                                        // wrapped in an empty catch. A failure here lands in the
                                        // per-file catch, so this file's ReadFolderStructure call
                                        // never happens.
                                        if (!Directory.Exists(strTargetPath))
                                            Directory.CreateDirectory(strTargetPath);
                                        strTemp = strTemp.Remove(0, nInt + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strPPath = string.Empty;
                        // icount numbers files within a run of consecutive files from the same
                        // folder, starting at 1. Example: folders A, A, B, A give 1, 2, 1, 1. A
                        // folder seen again after another one starts over, because only the
                        // previous file's folder is kept.
                        int nIndex = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        // For a path with no backslash, the else branch sets icount to the file's
                        // zero-based list index a instead of a run count, and strOldPath keeps its
                        // previous value.
                        if (nIndex != -1)
                        {
                            strPPath = this.srcMboxFiles[a].ToString().Substring(0, nIndex);

                            // strOldPath is empty only before the first file that had a backslash,
                            // so that file moves icount from 0 to 1.
                            if ((strPPath == strOldPath) || (strOldPath.Length == 0))
                                icount++;
                            else
                                icount = 1;

                            strOldPath = strPPath;
                        }
                        else
                            icount = a;

                        // The mode number is the only argument that differs among the seven
                        // methods. strTargetPath is the mirrored folder built above, and the full
                        // source path is passed unchanged; the remaining arguments are null or the
                        // CachedString1 text for every file.
                        ReadFolderStructure(icount, 1, null, strTargetPath, this.srcMboxFiles[a].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch (Exception oFileExc)
                    {
                        // The log line is the full source path, a colon and the exception message,
                        // so a failed file can be matched to its entry in srcMboxFiles.
                        this.AppendErrorLine(this.srcMboxFiles[a].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strComplete;

                // The summary wording depends only on cancelRequested, not on how many files
                // failed, so a run in which every file hit the catch above still gets the finished
                // text.
                if (cancelRequested == true)
                    strComplete = StringTable.CachedText575();
                else
                    strComplete = StringTable.CachedText576();

                // The path shown to the user is trimmed of surrounding whitespace, while
                // strTargetPath2 below keeps the raw text box value.
                strComplete = strComplete + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                // Log writing is wrapped in an empty catch so that a logging failure does not stop
                // the reset, the messages or the folder opening that follow.
                try
                {
                    string dirConverted = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(dirConverted);
                    // lastMessage is logged as found, between the output-path line and the cancel
                    // or finish line.
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested == true)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch
                {
                }

                // The output path is read before ResetControls, so the folder opened at the end is
                // the one this run wrote to.
                string strTargetPath2 = outputPathTextBox.Text;

                // ResetControls runs before the message boxes. Those boxes block this method until
                // the user dismisses them, and the folders are opened only afterwards.
                ResetControls();

                MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);

                // showExtraMessage adds a second box, shown only after the first one is closed.
                if (showExtraMessage == true)
                {
                    strComplete = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);
                }

                // The file checked here is outputDirectory plus the CachedString50 text, not a
                // path under outputPathTextBox. It is opened only if it exists, by starting the
                // program named by CachedText582 with the path as its argument.
                string strPath2 = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strPath2))
                    Process.Start(StringTable.CachedText582(), strPath2);
                // The output folder is opened the same way. Each Process.Start call is skipped
                // when its target does not exist, and an exception from either one goes to the
                // outer catch.
                if (Directory.Exists(strTargetPath2))
                    Process.Start(StringTable.CachedText582(), strTargetPath2);

            }
            catch (Exception e)
            {
                // An exception that reaches this point is reported only by its message; nothing is
                // written to the error log.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same steps as ConvertMboxesMode1, but mode 26 is passed to ReadFolderStructure. The
        /// locals start fresh on every call, while strSourceDirectory and currentFolderPath2 start
        /// from whatever an earlier run left in them.
        /// </summary>
        private void ConvertMboxesMode26()
        {
            try
            {
                // len starts from strSourceDirectory as any earlier run left it. When rootPrefix
                // is empty it is replaced per file, except when that file's root step throws.
                int len = strSourceDirectory.Length;
                string strOldPath = string.Empty;
                int icount = 0;

                for (int a = 0; a < this.srcMboxFiles.Count; a++)
                {
                    try
                    {
                        // Check to see if the process should be cancelled:
                        if (cancelRequested == true) break;

                        // Update Source Directory
                        try
                        {
                            if (rootPrefix.Length == 0)
                            {
                                // As in mode 1, starting the search at index 3 makes paths shorter
                                // than 3 characters throw, and the empty catch keeps the previous
                                // file's root.
                                int nSepIndex = this.srcMboxFiles[a].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (nSepIndex != -1)
                                {
                                    string srcDir = this.srcMboxFiles[a].ToString().Substring(0, nSepIndex);
                                    strSourceDirectory = srcDir;
                                    len = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = this.srcMboxFiles[a].ToString().Substring(0, 3);
                                    len = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fname = string.Empty;
                        string strPath = string.Empty;

                        // Get the path only
                        int nInt = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nInt != -1)
                        {
                            fname = this.srcMboxFiles[a].ToString().Substring(nInt + 1);
                            currentFolderPath2 = this.srcMboxFiles[a].ToString().Substring(0, nInt);

                            // Limit the outgoing path 

                            string strtmpPath = currentFolderPath2;
                            // Example of the 40-character limit: a 41-character folder drops only
                            // its first character before the CachedString105 text is prefixed; a
                            // folder of 40 or fewer characters is left unchanged.
                            if (strtmpPath.Length > 40)
                            {
                                strtmpPath = strtmpPath.Remove(0, strtmpPath.Length - 40);
                                strtmpPath = StringTable.CachedString105() + strtmpPath;
                            }

                            currentFolderPath2 = strtmpPath;										                // Folder name

                            nInt = fname.ToString().LastIndexOf(".");
                            if (nInt != -1) fname = fname.ToString().Substring(0, nInt);
                        }

                        string strTargetPath = string.Empty;
                        strPath = string.Empty;

                        // Example: root D:\Archive names the subfolder Archive under the output
                        // folder. The subfolder is created here once per file if it is missing,
                        // and a failure is ignored.
                        nInt = strSourceDirectory.ToString().LastIndexOf(@"\");
                        if (nInt != -1)
                        {
                            strPath = strSourceDirectory.ToString().Substring(nInt + 1);
                            strTargetPath = strPath;
                            try
                            {
                                strTargetPath = outputPathTextBox.Text + StringTable.CachedString16() + strTargetPath;
                                if (!Directory.Exists(strTargetPath))
                                    Directory.CreateDirectory(strTargetPath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strTargetPath = outputPathTextBox.Text;
                        }

                        if (len == 3) len = 2;

                        // A path no longer than len + 1 characters skips the mirroring and is
                        // converted straight into the subfolder named after the root.
                        if ((len + 1) < this.srcMboxFiles[a].ToString().Length)
                        {
                            string strTemp = this.srcMboxFiles[a].ToString().Substring(len + 1);
                            nInt = strSourceDirectory.ToString().LastIndexOf(@"\");

                            if (nInt != -1)
                            {
                                while (nInt != -1)
                                {
                                    // The loop ends at the first segment with no backslash after
                                    // it; folders below the root are created in order from
                                    // shallowest to deepest.
                                    nInt = strTemp.IndexOf(@"\");
                                    if (nInt != -1)
                                    {
                                        string strBuffer = strTemp.Substring(0, nInt);
                                        strTargetPath = strTargetPath + StringTable.CachedString16() + strBuffer;
                                        if (!Directory.Exists(strTargetPath))
                                            Directory.CreateDirectory(strTargetPath);
                                        strTemp = strTemp.Remove(0, nInt + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strPPath = string.Empty;
                        int nIndex = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nIndex != -1)
                        {
                            strPPath = this.srcMboxFiles[a].ToString().Substring(0, nIndex);

                            // Because the comparison is with the previous file only, files of one
                            // folder split apart in the list get separate runs, each starting at
                            // 1.
                            if ((strPPath == strOldPath) || (strOldPath.Length == 0))
                                icount++;
                            else
                                icount = 1;

                            strOldPath = strPPath;
                        }
                        else
                            icount = a;

                        // 26 is the only value that differs from the mode 1 call; the target
                        // folder and the icount rule are identical.
                        ReadFolderStructure(icount, 26, null, strTargetPath, this.srcMboxFiles[a].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch (Exception oFileExc)
                    {
                        this.AppendErrorLine(this.srcMboxFiles[a].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strComplete;

                // The first box names the output folder through the trimmed text box value; cancel
                // and finish differ only in the CachedText575 or CachedText576 text.
                if (cancelRequested == true)
                    strComplete = StringTable.CachedText575();
                else
                    strComplete = StringTable.CachedText576();

                strComplete = strComplete + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    string dirConverted = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(dirConverted);
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested == true)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch
                {
                }

                string strTargetPath2 = outputPathTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);

                if (showExtraMessage == true)
                {
                    strComplete = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);
                }

                string strPath2 = outputDirectory + StringTable.CachedString50();
                // Both Process.Start calls are gated by an existence check, so a run that produced
                // neither the file nor the folder opens nothing.
                if (File.Exists(strPath2))
                    Process.Start(StringTable.CachedText582(), strPath2);
                if (Directory.Exists(strTargetPath2))
                    Process.Start(StringTable.CachedText582(), strTargetPath2);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Runs the shared per-file loop with mode 5. The cancel flag, the error log, ResetControls
        /// and the final messages behave as described for ConvertMboxesMode1.
        /// </summary>
        private void ConvertMboxesMode5()
        {
            try
            {
                int len = strSourceDirectory.Length;
                string strOldPath = string.Empty;
                int icount = 0;

                for (int a = 0; a < this.srcMboxFiles.Count; a++)
                {
                    try
                    {
                        // Check to see if the process should be cancelled:
                        if (cancelRequested == true) break;

                        // Update Source Directory
                        try
                        {
                            // With rootPrefix set, this block does nothing, so strSourceDirectory
                            // and len keep their values from the start of the method and every
                            // file is measured against that single root.
                            if (rootPrefix.Length == 0)
                            {
                                int nSepIndex = this.srcMboxFiles[a].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (nSepIndex != -1)
                                {
                                    string srcDir = this.srcMboxFiles[a].ToString().Substring(0, nSepIndex);
                                    strSourceDirectory = srcDir;
                                    len = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = this.srcMboxFiles[a].ToString().Substring(0, 3);
                                    len = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fname = string.Empty;
                        string strPath = string.Empty;

                        // Get the path only
                        int nInt = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nInt != -1)
                        {
                            fname = this.srcMboxFiles[a].ToString().Substring(nInt + 1);
                            // The unshortened folder is stored first, then replaced by the
                            // shortened form a few lines down; only the shortened value remains in
                            // the field.
                            currentFolderPath2 = this.srcMboxFiles[a].ToString().Substring(0, nInt);

                            // Limit the outgoing path 

                            string strtmpPath = currentFolderPath2;
                            if (strtmpPath.Length > 40)
                            {
                                strtmpPath = strtmpPath.Remove(0, strtmpPath.Length - 40);
                                strtmpPath = StringTable.CachedString105() + strtmpPath;
                            }

                            currentFolderPath2 = strtmpPath;										                // Folder name

                            nInt = fname.ToString().LastIndexOf(".");
                            if (nInt != -1) fname = fname.ToString().Substring(0, nInt);
                        }

                        string strTargetPath = string.Empty;
                        strPath = string.Empty;

                        // The output subfolder name comes from strSourceDirectory, not from the
                        // file path, so all files sharing one root land under the same named
                        // subfolder.
                        nInt = strSourceDirectory.ToString().LastIndexOf(@"\");
                        if (nInt != -1)
                        {
                            strPath = strSourceDirectory.ToString().Substring(nInt + 1);
                            strTargetPath = strPath;
                            try
                            {
                                strTargetPath = outputPathTextBox.Text + StringTable.CachedString16() + strTargetPath;
                                if (!Directory.Exists(strTargetPath))
                                    Directory.CreateDirectory(strTargetPath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strTargetPath = outputPathTextBox.Text;
                        }

                        // For roots of any other length the skip is len + 1, which steps over the
                        // root and the one character that follows it.
                        if (len == 3) len = 2;

                        if ((len + 1) < this.srcMboxFiles[a].ToString().Length)
                        {
                            string strTemp = this.srcMboxFiles[a].ToString().Substring(len + 1);
                            nInt = strSourceDirectory.ToString().LastIndexOf(@"\");

                            if (nInt != -1)
                            {
                                while (nInt != -1)
                                {
                                    nInt = strTemp.IndexOf(@"\");
                                    if (nInt != -1)
                                    {
                                        string strBuffer = strTemp.Substring(0, nInt);
                                        // CachedString16 joins each mirrored folder onto the
                                        // target, the same text used between the output folder and
                                        // the root's subfolder name.
                                        strTargetPath = strTargetPath + StringTable.CachedString16() + strBuffer;
                                        if (!Directory.Exists(strTargetPath))
                                            Directory.CreateDirectory(strTargetPath);
                                        strTemp = strTemp.Remove(0, nInt + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strPPath = string.Empty;
                        int nIndex = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nIndex != -1)
                        {
                            strPPath = this.srcMboxFiles[a].ToString().Substring(0, nIndex);

                            // icount is reset to 1 when the folder changes, so ReadFolderStructure
                            // sees 1 for the first file of each new run.
                            if ((strPPath == strOldPath) || (strOldPath.Length == 0))
                                icount++;
                            else
                                icount = 1;

                            strOldPath = strPPath;
                        }
                        else
                            icount = a;

                        // Mode 5 call; an exception thrown inside ReadFolderStructure is logged by
                        // the catch below with this file's path.
                        ReadFolderStructure(icount, 5, null, strTargetPath, this.srcMboxFiles[a].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch (Exception oFileExc)
                    {
                        this.AppendErrorLine(this.srcMboxFiles[a].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strComplete;

                // The cancel test here reads the same flag that stopped the loop, so a request
                // that arrived after the last file started still yields the cancelled wording.
                if (cancelRequested == true)
                    strComplete = StringTable.CachedText575();
                else
                    strComplete = StringTable.CachedText576();

                strComplete = strComplete + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    string dirConverted = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(dirConverted);
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested == true)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch
                {
                }

                // strTargetPath2 is untrimmed, while the summary text uses the trimmed value.
                string strTargetPath2 = outputPathTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);

                if (showExtraMessage == true)
                {
                    strComplete = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);
                }

                string strPath2 = outputDirectory + StringTable.CachedString50();
                // The extra file under outputDirectory is opened before the output folder; if its
                // Process.Start throws, the output folder is not opened.
                if (File.Exists(strPath2))
                    Process.Start(StringTable.CachedText582(), strPath2);
                if (Directory.Exists(strTargetPath2))
                    Process.Start(StringTable.CachedText582(), strTargetPath2);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Runs the shared per-file loop with mode 6; the only line that differs from the other six
        /// methods is the ReadFolderStructure call.
        /// </summary>
        private void ConvertMboxesMode6()
        {
            try
            {
                int len = strSourceDirectory.Length;
                string strOldPath = string.Empty;
                int icount = 0;

                for (int a = 0; a < this.srcMboxFiles.Count; a++)
                {
                    try
                    {
                        // Check to see if the process should be cancelled:
                        if (cancelRequested == true) break;

                        // Update Source Directory
                        try
                        {
                            // An empty rootPrefix makes every file supply its own root, so files
                            // from different drives or top-level folders each get their own
                            // subfolder under the output folder.
                            if (rootPrefix.Length == 0)
                            {
                                int nSepIndex = this.srcMboxFiles[a].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (nSepIndex != -1)
                                {
                                    string srcDir = this.srcMboxFiles[a].ToString().Substring(0, nSepIndex);
                                    strSourceDirectory = srcDir;
                                    len = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // The three-character fallback also serves files whose only
                                    // separators lie within the first three characters.
                                    strSourceDirectory = this.srcMboxFiles[a].ToString().Substring(0, 3);
                                    len = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fname = string.Empty;
                        string strPath = string.Empty;

                        // Get the path only
                        int nInt = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nInt != -1)
                        {
                            fname = this.srcMboxFiles[a].ToString().Substring(nInt + 1);
                            currentFolderPath2 = this.srcMboxFiles[a].ToString().Substring(0, nInt);

                            // Limit the outgoing path 

                            string strtmpPath = currentFolderPath2;
                            // The shortening applies only to currentFolderPath2; strTargetPath and
                            // the path handed to ReadFolderStructure are never shortened.
                            if (strtmpPath.Length > 40)
                            {
                                strtmpPath = strtmpPath.Remove(0, strtmpPath.Length - 40);
                                strtmpPath = StringTable.CachedString105() + strtmpPath;
                            }

                            currentFolderPath2 = strtmpPath;										                // Folder name

                            nInt = fname.ToString().LastIndexOf(".");
                            if (nInt != -1) fname = fname.ToString().Substring(0, nInt);
                        }

                        string strTargetPath = string.Empty;
                        strPath = string.Empty;

                        nInt = strSourceDirectory.ToString().LastIndexOf(@"\");
                        if (nInt != -1)
                        {
                            strPath = strSourceDirectory.ToString().Substring(nInt + 1);
                            strTargetPath = strPath;
                            try
                            {
                                // The subfolder path is always built on the current text box
                                // value, read again for every file rather than once before the
                                // loop.
                                strTargetPath = outputPathTextBox.Text + StringTable.CachedString16() + strTargetPath;
                                if (!Directory.Exists(strTargetPath))
                                    Directory.CreateDirectory(strTargetPath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strTargetPath = outputPathTextBox.Text;
                        }

                        if (len == 3) len = 2;

                        if ((len + 1) < this.srcMboxFiles[a].ToString().Length)
                        {
                            string strTemp = this.srcMboxFiles[a].ToString().Substring(len + 1);
                            nInt = strSourceDirectory.ToString().LastIndexOf(@"\");

                            // The backslash test on strSourceDirectory decides whether folders are
                            // mirrored at all; nInt is then reused to hold positions in strTemp.
                            if (nInt != -1)
                            {
                                while (nInt != -1)
                                {
                                    nInt = strTemp.IndexOf(@"\");
                                    if (nInt != -1)
                                    {
                                        string strBuffer = strTemp.Substring(0, nInt);
                                        strTargetPath = strTargetPath + StringTable.CachedString16() + strBuffer;
                                        if (!Directory.Exists(strTargetPath))
                                            Directory.CreateDirectory(strTargetPath);
                                        // Removing nInt + 1 characters drops the folder name and
                                        // its backslash, so the next pass starts at the following
                                        // folder.
                                        strTemp = strTemp.Remove(0, nInt + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strPPath = string.Empty;
                        int nIndex = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nIndex != -1)
                        {
                            strPPath = this.srcMboxFiles[a].ToString().Substring(0, nIndex);

                            // The first file with a backslash always gets 1, whatever folder it is
                            // in.
                            if ((strPPath == strOldPath) || (strOldPath.Length == 0))
                                icount++;
                            else
                                icount = 1;

                            strOldPath = strPPath;
                        }
                        else
                            icount = a;

                        // Mode 6 call, with the same icount, target folder and source path as the
                        // other modes.
                        ReadFolderStructure(icount, 6, null, strTargetPath, this.srcMboxFiles[a].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch (Exception oFileExc)
                    {
                        this.AppendErrorLine(this.srcMboxFiles[a].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strComplete;

                if (cancelRequested == true)
                    strComplete = StringTable.CachedText575();
                else
                    strComplete = StringTable.CachedText576();

                strComplete = strComplete + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    string dirConverted = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(dirConverted);
                    // lastMessage is written even on cancel, after the output-path line.
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested == true)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch
                {
                }

                string strTargetPath2 = outputPathTextBox.Text;

                ResetControls();

                // TopMostMessageBox is used for the completion boxes, while the outer catch uses
                // the plain MessageBox.
                MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);

                if (showExtraMessage == true)
                {
                    strComplete = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);
                }

                string strPath2 = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strPath2))
                    Process.Start(StringTable.CachedText582(), strPath2);
                if (Directory.Exists(strTargetPath2))
                    Process.Start(StringTable.CachedText582(), strTargetPath2);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Runs the shared per-file loop with mode 7; see ConvertMboxesMode1 for the path rules and
        /// a worked example.
        /// </summary>
        private void ConvertMboxesMode7()
        {
            try
            {
                int len = strSourceDirectory.Length;
                string strOldPath = string.Empty;
                int icount = 0;

                for (int a = 0; a < this.srcMboxFiles.Count; a++)
                {
                    try
                    {
                        // Check to see if the process should be cancelled:
                        if (cancelRequested == true) break;

                        // Update Source Directory
                        try
                        {
                            if (rootPrefix.Length == 0)
                            {
                                // The root is searched for on each file's own path string from
                                // ToString, so an entry that yields a short or empty string falls
                                // into the empty catch.
                                int nSepIndex = this.srcMboxFiles[a].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (nSepIndex != -1)
                                {
                                    string srcDir = this.srcMboxFiles[a].ToString().Substring(0, nSepIndex);
                                    strSourceDirectory = srcDir;
                                    len = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = this.srcMboxFiles[a].ToString().Substring(0, 3);
                                    len = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fname = string.Empty;
                        string strPath = string.Empty;

                        // Get the path only
                        int nInt = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nInt != -1)
                        {
                            fname = this.srcMboxFiles[a].ToString().Substring(nInt + 1);
                            currentFolderPath2 = this.srcMboxFiles[a].ToString().Substring(0, nInt);

                            // Limit the outgoing path 

                            string strtmpPath = currentFolderPath2;
                            // The threshold is 40 characters of folder text, not counting the
                            // CachedString105 prefix, so the stored value can be longer than 40.
                            if (strtmpPath.Length > 40)
                            {
                                strtmpPath = strtmpPath.Remove(0, strtmpPath.Length - 40);
                                strtmpPath = StringTable.CachedString105() + strtmpPath;
                            }

                            currentFolderPath2 = strtmpPath;										                // Folder name

                            nInt = fname.ToString().LastIndexOf(".");
                            if (nInt != -1) fname = fname.ToString().Substring(0, nInt);
                        }

                        string strTargetPath = string.Empty;
                        strPath = string.Empty;

                        nInt = strSourceDirectory.ToString().LastIndexOf(@"\");
                        if (nInt != -1)
                        {
                            strPath = strSourceDirectory.ToString().Substring(nInt + 1);
                            strTargetPath = strPath;
                            try
                            {
                                // When the root has a backslash, the target is always one level
                                // below the output folder before any mirrored folders are added.
                                strTargetPath = outputPathTextBox.Text + StringTable.CachedString16() + strTargetPath;
                                if (!Directory.Exists(strTargetPath))
                                    Directory.CreateDirectory(strTargetPath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strTargetPath = outputPathTextBox.Text;
                        }

                        if (len == 3) len = 2;

                        // The comparison uses len after the adjustment above, so for a
                        // three-character root the test is whether the path is longer than 3
                        // characters.
                        if ((len + 1) < this.srcMboxFiles[a].ToString().Length)
                        {
                            string strTemp = this.srcMboxFiles[a].ToString().Substring(len + 1);
                            nInt = strSourceDirectory.ToString().LastIndexOf(@"\");

                            if (nInt != -1)
                            {
                                while (nInt != -1)
                                {
                                    // IndexOf looks for a literal backslash here, while the joins
                                    // use CachedString16; the source path is split on backslashes
                                    // only.
                                    nInt = strTemp.IndexOf(@"\");
                                    if (nInt != -1)
                                    {
                                        string strBuffer = strTemp.Substring(0, nInt);
                                        strTargetPath = strTargetPath + StringTable.CachedString16() + strBuffer;
                                        if (!Directory.Exists(strTargetPath))
                                            Directory.CreateDirectory(strTargetPath);
                                        strTemp = strTemp.Remove(0, nInt + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strPPath = string.Empty;
                        int nIndex = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nIndex != -1)
                        {
                            strPPath = this.srcMboxFiles[a].ToString().Substring(0, nIndex);

                            // Example: folders X, X, X then Y give 1, 2, 3 then 1.
                            if ((strPPath == strOldPath) || (strOldPath.Length == 0))
                                icount++;
                            else
                                icount = 1;

                            strOldPath = strPPath;
                        }
                        else
                            icount = a;

                        // Mode 7 call; strTargetPath already contains every mirrored folder, which
                        // was created by the loop above.
                        ReadFolderStructure(icount, 7, null, strTargetPath, this.srcMboxFiles[a].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch (Exception oFileExc)
                    {
                        this.AppendErrorLine(this.srcMboxFiles[a].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strComplete;

                if (cancelRequested == true)
                    strComplete = StringTable.CachedText575();
                else
                    strComplete = StringTable.CachedText576();

                strComplete = strComplete + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    string dirConverted = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(dirConverted);
                    // If appending any of these log lines throws, the lines after it are skipped
                    // silently.
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested == true)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch
                {
                }

                string strTargetPath2 = outputPathTextBox.Text;

                ResetControls();

                // The messageCaption field supplies the title for both completion boxes.
                MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);

                if (showExtraMessage == true)
                {
                    strComplete = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);
                }

                string strPath2 = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strPath2))
                    Process.Start(StringTable.CachedText582(), strPath2);
                if (Directory.Exists(strTargetPath2))
                    Process.Start(StringTable.CachedText582(), strTargetPath2);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Runs the shared per-file loop with mode 8; state and step order are the same as in
        /// ConvertMboxesMode1.
        /// </summary>
        private void ConvertMboxesMode8()
        {
            try
            {
                int len = strSourceDirectory.Length;
                string strOldPath = string.Empty;
                int icount = 0;

                for (int a = 0; a < this.srcMboxFiles.Count; a++)
                {
                    try
                    {
                        // Check to see if the process should be cancelled:
                        if (cancelRequested == true) break;

                        // Update Source Directory
                        try
                        {
                            // Root detection runs inside its own empty catch, so a failure there
                            // does not skip the file; the file is processed with the previous
                            // root.
                            if (rootPrefix.Length == 0)
                            {
                                int nSepIndex = this.srcMboxFiles[a].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (nSepIndex != -1)
                                {
                                    string srcDir = this.srcMboxFiles[a].ToString().Substring(0, nSepIndex);
                                    strSourceDirectory = srcDir;
                                    len = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = this.srcMboxFiles[a].ToString().Substring(0, 3);
                                    len = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fname = string.Empty;
                        string strPath = string.Empty;

                        // Get the path only
                        int nInt = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nInt != -1)
                        {
                            fname = this.srcMboxFiles[a].ToString().Substring(nInt + 1);
                            currentFolderPath2 = this.srcMboxFiles[a].ToString().Substring(0, nInt);

                            // Limit the outgoing path 

                            string strtmpPath = currentFolderPath2;
                            // Example: a 60-character folder keeps its last 40 characters after
                            // Remove(0, 20), then gets the CachedString105 prefix.
                            if (strtmpPath.Length > 40)
                            {
                                strtmpPath = strtmpPath.Remove(0, strtmpPath.Length - 40);
                                strtmpPath = StringTable.CachedString105() + strtmpPath;
                            }

                            currentFolderPath2 = strtmpPath;										                // Folder name

                            nInt = fname.ToString().LastIndexOf(".");
                            if (nInt != -1) fname = fname.ToString().Substring(0, nInt);
                        }

                        string strTargetPath = string.Empty;
                        strPath = string.Empty;

                        // If strSourceDirectory is C:\ from the fallback, the segment after the
                        // last backslash is empty, and the target is the output folder plus
                        // CachedString16.
                        nInt = strSourceDirectory.ToString().LastIndexOf(@"\");
                        if (nInt != -1)
                        {
                            strPath = strSourceDirectory.ToString().Substring(nInt + 1);
                            strTargetPath = strPath;
                            try
                            {
                                strTargetPath = outputPathTextBox.Text + StringTable.CachedString16() + strTargetPath;
                                if (!Directory.Exists(strTargetPath))
                                    Directory.CreateDirectory(strTargetPath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strTargetPath = outputPathTextBox.Text;
                        }

                        // After this adjustment a C:\ root and a root such as C:\Mail both skip
                        // their own characters plus one, so mirroring starts at the first folder
                        // below the root.
                        if (len == 3) len = 2;

                        if ((len + 1) < this.srcMboxFiles[a].ToString().Length)
                        {
                            string strTemp = this.srcMboxFiles[a].ToString().Substring(len + 1);
                            nInt = strSourceDirectory.ToString().LastIndexOf(@"\");

                            if (nInt != -1)
                            {
                                // Existing folders are left in place, since each CreateDirectory
                                // is guarded by Directory.Exists.
                                while (nInt != -1)
                                {
                                    nInt = strTemp.IndexOf(@"\");
                                    if (nInt != -1)
                                    {
                                        string strBuffer = strTemp.Substring(0, nInt);
                                        strTargetPath = strTargetPath + StringTable.CachedString16() + strBuffer;
                                        if (!Directory.Exists(strTargetPath))
                                            Directory.CreateDirectory(strTargetPath);
                                        strTemp = strTemp.Remove(0, nInt + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strPPath = string.Empty;
                        int nIndex = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nIndex != -1)
                        {
                            strPPath = this.srcMboxFiles[a].ToString().Substring(0, nIndex);

                            // strOldPath is compared as an exact string, so the same folder
                            // written with different letter case starts a new run.
                            if ((strPPath == strOldPath) || (strOldPath.Length == 0))
                                icount++;
                            else
                                icount = 1;

                            strOldPath = strPPath;
                        }
                        else
                            icount = a;

                        // Mode 8 call; icount, strTargetPath and the source path are computed
                        // exactly as for the other modes.
                        ReadFolderStructure(icount, 8, null, strTargetPath, this.srcMboxFiles[a].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch (Exception oFileExc)
                    {
                        this.AppendErrorLine(this.srcMboxFiles[a].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strComplete;

                if (cancelRequested == true)
                    strComplete = StringTable.CachedText575();
                else
                    strComplete = StringTable.CachedText576();

                strComplete = strComplete + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    string dirConverted = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(dirConverted);
                    // lastMessage is logged after the output path and before the cancel or finish
                    // line.
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested == true)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch
                {
                }

                string strTargetPath2 = outputPathTextBox.Text;

                ResetControls();

                // The summary box appears only after ResetControls has returned.
                MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);

                if (showExtraMessage == true)
                {
                    strComplete = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);
                }

                // outputDirectory is a field separate from outputPathTextBox; the file built from
                // it is checked and opened independently of the output folder.
                string strPath2 = outputDirectory + StringTable.CachedString50();
                if (File.Exists(strPath2))
                    Process.Start(StringTable.CachedText582(), strPath2);
                if (Directory.Exists(strTargetPath2))
                    Process.Start(StringTable.CachedText582(), strTargetPath2);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Runs the shared per-file loop with mode 20; it is the last of the seven near-identical
        /// methods.
        /// </summary>
        private void ConvertMboxesMode20()
        {
            try
            {
                int len = strSourceDirectory.Length;
                string strOldPath = string.Empty;
                int icount = 0;

                for (int a = 0; a < this.srcMboxFiles.Count; a++)
                {
                    try
                    {
                        // Check to see if the process should be cancelled:
                        if (cancelRequested == true) break;

                        // Update Source Directory
                        try
                        {
                            // Only an empty rootPrefix triggers per-file root detection; any
                            // non-empty value keeps the root fixed for the whole run.
                            if (rootPrefix.Length == 0)
                            {
                                int nSepIndex = this.srcMboxFiles[a].ToString().IndexOf(StringTable.CachedString16(), 3);
                                if (nSepIndex != -1)
                                {
                                    string srcDir = this.srcMboxFiles[a].ToString().Substring(0, nSepIndex);
                                    strSourceDirectory = srcDir;
                                    len = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = this.srcMboxFiles[a].ToString().Substring(0, 3);
                                    len = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string fname = string.Empty;
                        string strPath = string.Empty;

                        // Get the path only
                        int nInt = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nInt != -1)
                        {
                            fname = this.srcMboxFiles[a].ToString().Substring(nInt + 1);
                            // currentFolderPath2 is overwritten by every file that has a
                            // backslash, so after the loop it reflects the last such file.
                            currentFolderPath2 = this.srcMboxFiles[a].ToString().Substring(0, nInt);

                            // Limit the outgoing path 

                            string strtmpPath = currentFolderPath2;
                            if (strtmpPath.Length > 40)
                            {
                                strtmpPath = strtmpPath.Remove(0, strtmpPath.Length - 40);
                                strtmpPath = StringTable.CachedString105() + strtmpPath;
                            }

                            currentFolderPath2 = strtmpPath;										                // Folder name

                            nInt = fname.ToString().LastIndexOf(".");
                            if (nInt != -1) fname = fname.ToString().Substring(0, nInt);
                        }

                        string strTargetPath = string.Empty;
                        strPath = string.Empty;

                        nInt = strSourceDirectory.ToString().LastIndexOf(@"\");
                        if (nInt != -1)
                        {
                            strPath = strSourceDirectory.ToString().Substring(nInt + 1);
                            strTargetPath = strPath;
                            try
                            {
                                // Example: output folder E:\Out and root C:\Mail give E:\Out +
                                // CachedString16 + Mail.
                                strTargetPath = outputPathTextBox.Text + StringTable.CachedString16() + strTargetPath;
                                if (!Directory.Exists(strTargetPath))
                                    Directory.CreateDirectory(strTargetPath);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            strTargetPath = outputPathTextBox.Text;
                        }

                        if (len == 3) len = 2;

                        if ((len + 1) < this.srcMboxFiles[a].ToString().Length)
                        {
                            // With root C:\ and file C:\Work\Old\a.mbox, len is 2, so strTemp is
                            // Work\Old\a.mbox and the folders Work and Old are mirrored.
                            string strTemp = this.srcMboxFiles[a].ToString().Substring(len + 1);
                            nInt = strSourceDirectory.ToString().LastIndexOf(@"\");

                            if (nInt != -1)
                            {
                                while (nInt != -1)
                                {
                                    nInt = strTemp.IndexOf(@"\");
                                    if (nInt != -1)
                                    {
                                        string strBuffer = strTemp.Substring(0, nInt);
                                        strTargetPath = strTargetPath + StringTable.CachedString16() + strBuffer;
                                        if (!Directory.Exists(strTargetPath))
                                            Directory.CreateDirectory(strTargetPath);
                                        strTemp = strTemp.Remove(0, nInt + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strPPath = string.Empty;
                        int nIndex = this.srcMboxFiles[a].ToString().LastIndexOf(@"\");

                        if (nIndex != -1)
                        {
                            strPPath = this.srcMboxFiles[a].ToString().Substring(0, nIndex);

                            // When the folder changes, icount drops back to 1 rather than
                            // continuing the earlier count.
                            if ((strPPath == strOldPath) || (strOldPath.Length == 0))
                                icount++;
                            else
                                icount = 1;

                            strOldPath = strPPath;
                        }
                        else
                            icount = a;

                        // Mode 20 call; after it returns the loop checks the cancel flag before
                        // starting the next file.
                        ReadFolderStructure(icount, 20, null, strTargetPath, this.srcMboxFiles[a].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch (Exception oFileExc)
                    {
                        this.AppendErrorLine(this.srcMboxFiles[a].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strComplete;

                // The final text is built after the loop, so it reflects cancelRequested as it
                // stands when the last file finishes.
                if (cancelRequested == true)
                    strComplete = StringTable.CachedText575();
                else
                    strComplete = StringTable.CachedText576();

                strComplete = strComplete + StringTable.CachedText577() + outputPathTextBox.Text.Trim();
                try
                {
                    string dirConverted = StringTable.CachedText578() + outputPathTextBox.Text.Trim();
                    this.AppendErrorLine(dirConverted);
                    this.AppendErrorLine(lastMessage);

                    if (cancelRequested == true)
                        this.AppendErrorLine(StringTable.CachedText579());
                    else
                        this.AppendErrorLine(StringTable.CachedText580());

                }
                catch
                {
                }

                // Captured before ResetControls, like the other modes, so the folder opened at the
                // end matches the one used during the run.
                string strTargetPath2 = outputPathTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);

                if (showExtraMessage == true)
                {
                    strComplete = StringTable.CachedText581();
                    MainWindow.TopMostMessageBox.Show(strComplete, messageCaption);
                }

                string strPath2 = outputDirectory + StringTable.CachedString50();
                // The file is opened only when it exists; the output folder is then opened when it
                // exists.
                if (File.Exists(strPath2))
                    Process.Start(StringTable.CachedText582(), strPath2);
                if (Directory.Exists(strTargetPath2))
                    Process.Start(StringTable.CachedText582(), strTargetPath2);

            }
            catch (Exception e)
            {
                // An exception from the summary, reset or opening steps ends the method here after
                // its message is shown.
                MessageBox.Show(e.Message);
            }
        }
    }
}
