/*
 * Converts a list of mbox file paths one at a time. For each file it builds a mirrored output
 * folder under the path typed in outputPathTextBox, then hands the file to ReadFolderStructure
 * along with a per-directory counter. The seven ConvertMboxesLevel methods share the same body and
 * differ only in the integer passed as ReadFolderStructure's second argument. They read and write
 * shared form fields: srcMboxFiles supplies the paths, cancelRequested stops the loop between
 * files, and strSourceDirectory and currentMboxDirectory are overwritten for each file. After the
 * loop, each method writes a summary to the log, calls ResetControls, shows one or two message
 * boxes and opens the log file and the output folder if they exist.
 */
using System;
using System.IO;
using System.Windows.Forms;
using App.Strings;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs the conversion with 1 as ReadFolderStructure's second argument, processing files in
        /// list order. Per-file errors go to the log. An exception outside the per-file block skips
        /// every later step, including ResetControls if it has not run yet, and is shown in a plain
        /// MessageBox. One example is strSourceDirectory being null when its Length is first read.
        /// </summary>
        private void ConvertMboxesLevel1()
        {
            try
            {
                // lenSourcePath is the number of characters to cut from the front of each file
                // path to get the part below the source root. It starts from the field's current
                // value and is refreshed whenever the root is recomputed for a file below.
                int lenSourcePath = strSourceDirectory.Length;
                // prevDnsMbxPath holds the directory of the previous file, and folderCount counts
                // how many files in a row came from that directory. Both keep their values across
                // iterations.
                string prevDnsMbxPath = string.Empty;
                int folderCount = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // A failure for one file is written to the log and the loop moves on to the
                    // next file. Nothing is shown on the screen for that file.
                    try
                    {
                        // Cancellation is checked only at the start of each file, so a file
                        // already handed to ReadFolderStructure is not interrupted here. The break
                        // leaves the for loop and goes straight to the summary.
                        if (cancelRequested) break;

                        try
                        {
                            // When sourceRootPrefix is empty, the source root is derived from each
                            // file's own path instead of being fixed for the whole run, so files
                            // under different top folders get their own roots.
                            if (sourceRootPrefix.Length == 0)
                            {
                                // The search for StringTable.CachedString15() starts at index 3,
                                // skipping the first three characters, so the root ends at the
                                // first occurrence after them. For example, if it is found at
                                // index 7, strSourceDirectory becomes the first 7 characters and
                                // lenSourcePath becomes 7.
                                int indexOfSep = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (indexOfSep != -1)
                                {
                                    string strSrcPath = srcMboxFiles[i].ToString().Substring(0, indexOfSep);
                                    strSourceDirectory = strSrcPath;
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // With no occurrence after index 3, the root is just the first
                                    // three characters and lenSourcePath becomes 3, which the
                                    // adjustment further down turns into 2. A path shorter than
                                    // three characters makes IndexOf or Substring throw, and the
                                    // empty catch then leaves strSourceDirectory and lenSourcePath
                                    // as they were for the previous file.
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        // The last backslash splits the file path into its directory and its file
                        // name. A path with no backslash skips this block, leaving
                        // currentMboxDirectory as it was for the previous file.
                        int lastIndexOfSep = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(lastIndexOfSep + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastIndexOfSep);
                            string strShortFolderName = currentMboxDirectory;
                            // Directories longer than 40 characters are cut to their last 40
                            // characters and prefixed with StringTable.CachedString104(). For a
                            // 55-character directory, Remove(0, 15) keeps characters 15 to 54. A
                            // directory of exactly 40 characters is kept whole.
                            if (strShortFolderName.Length > 40)
                            {
                                strShortFolderName = strShortFolderName.Remove(0, strShortFolderName.Length - 40);
                                strShortFolderName = StringTable.CachedString104() + strShortFolderName;
                            }
                            // currentMboxDirectory is a form field, so this assignment happens
                            // before ReadFolderStructure is called for the same file.
                            currentMboxDirectory = strShortFolderName;

                            lastIndexOfSep = strFileName.ToString().LastIndexOf('.');
                            if (lastIndexOfSep != -1) strFileName = strFileName.ToString().Substring(0, lastIndexOfSep);
                        }

                        string strNewFolderPath = string.Empty;
                        string strFileFolderName = string.Empty;
                        // The output tree starts with a folder named after the last component of
                        // the source root, created under the output path. For root D:\Mail that
                        // name is Mail. For a three-character root such as C:\, the text after the
                        // last backslash is empty, so the path is the output text followed only by
                        // the joining string.
                        lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileFolderName = strSourceDirectory.ToString().Substring(lastIndexOfSep + 1);
                            strNewFolderPath = strFileFolderName;
                            try
                            {
                                // StringTable.CachedString15() is placed between the output path
                                // and the folder name. If creating the folder fails, the empty
                                // catch swallows the error and strNewFolderPath still holds the
                                // combined path.
                                strNewFolderPath = outputPathTextBox.Text + StringTable.CachedString15() + strNewFolderPath;
                                if (Directory.Exists(strNewFolderPath) == false)
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            // When the root has no backslash, no top folder is added and files go
                            // directly below the output path text.
                            strNewFolderPath = outputPathTextBox.Text;
                        }

                        // A root of length 3 is treated as length 2 so that
                        // Substring(lenSourcePath + 1) below starts at index 3, right after a
                        // three-character root. With any other root, the +1 skips the one
                        // character that follows it. For root D:\Mail (length 7) and file
                        // D:\Mail\Work\Inbox.mbox, the remainder is Work\Inbox.mbox.
                        if (lenSourcePath == 3) lenSourcePath = 2;
                        // Paths no longer than lenSourcePath + 1 characters have nothing below the
                        // root, so no subfolders are added and strNewFolderPath stays at the top
                        // folder.
                        if (lenSourcePath + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempSrcDir = srcMboxFiles[i].ToString().Substring(lenSourcePath + 1);
                            // This LastIndexOf result only gates the loop: subfolders are mirrored
                            // only when the root itself contains a backslash. The same variable is
                            // then reused as the loop's position within the remainder.
                            lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (lastIndexOfSep != -1)
                            {
                                while (lastIndexOfSep != -1)
                                {
                                    // Each pass takes the text before the first backslash of the
                                    // remainder as one folder level, so every directory between
                                    // the root and the file becomes a nested folder. The final
                                    // segment has no backslash and ends the loop. Tracing
                                    // Work\Inbox.mbox: index 4 gives Work, the remainder becomes
                                    // Inbox.mbox, and the next pass breaks.
                                    lastIndexOfSep = strTempSrcDir.IndexOf('\\');
                                    if (lastIndexOfSep != -1)
                                    {
                                        string strTempSrcFolder = strTempSrcDir.Substring(0, lastIndexOfSep);
                                        // Both branches extend strNewFolderPath by the same
                                        // folder; the check only avoids calling CreateDirectory
                                        // for a folder an earlier file already produced. This
                                        // creation has no inner catch, so a failure here skips the
                                        // file through the per-file catch.
                                        if (Directory.Exists(strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder) == false)
                                        {
                                            strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                            DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                        }
                                        else strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                        strTempSrcDir = strTempSrcDir.Remove(0, lastIndexOfSep + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strCurDnsMbxPath = string.Empty;
                        // folderCount numbers consecutive files from the same directory and
                        // restarts at 1 when the directory changes. For files A\x, A\y, B\z, A\w
                        // the values are 1, 2, 1, 1, because only the immediately previous
                        // directory is compared.
                        int slshCurDnsMbxPath = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slshCurDnsMbxPath != -1)
                        {
                            strCurDnsMbxPath = srcMboxFiles[i].ToString().Substring(0, slshCurDnsMbxPath);
                            // For the first file prevDnsMbxPath is empty, so folderCount rises
                            // from 0 to 1 through the first condition rather than through the
                            // reset.
                            if (strCurDnsMbxPath == prevDnsMbxPath || prevDnsMbxPath.Length == 0) folderCount++;
                            else folderCount = 1;
                            prevDnsMbxPath = strCurDnsMbxPath;
                        }
                        else folderCount = i;
                        // For a path without a backslash, folderCount is instead the file's
                        // zero-based index, so such a file at position 0 gets 0.
                        // ReadFolderStructure receives the counter, the value 1, the built output
                        // folder, the full source path and StringTable.CachedString1(), with null
                        // for the other arguments.
                        ReadFolderStructure(folderCount, 1, null, strNewFolderPath, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch (Exception oFileExc)
                    {
                        // The file path is placed before the exception message so each log line
                        // identifies the file that failed.
                        AppendLineToLog(srcMboxFiles[i].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strBuffer;
                // The opening message depends on whether the run was cancelled. Both variants are
                // followed by StringTable.GetString531() and the trimmed output path.
                if (cancelRequested) strBuffer = StringTable.GetString529();
                else strBuffer = StringTable.GetString530();
                strBuffer = strBuffer + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    // The log receives the output path followed by either a cancelled line or a
                    // finished line. An exception from AppendLineToLog here is swallowed so that
                    // the controls are still reset and the messages still shown.
                    string strLogPath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strLogPath);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533());
                    else AppendLineToLog(StringTable.GetString534());
                }
                catch { }

                // The untrimmed output path is read before ResetControls runs. The folder opened
                // at the end is this copy, not the text box as it stands afterwards.
                string strFinalDestination = outputPathTextBox.Text;

                ResetControls();

                // The summary box comes first. The second notice appears only when
                // showCompletionNotice is set, and both use dialogTitle.
                MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                if (showCompletionNotice)
                {
                    strBuffer = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                }

                // The log file path is LogFolder joined directly with
                // StringTable.CachedString50(), with no separator added here. Each Process.Start
                // uses StringTable.GetString536() as the program and runs only when its target
                // exists. A failure to start either one reaches the outer catch and is shown in a
                // MessageBox.
                string strLogFile = LogFolder + StringTable.CachedString50();
                if (File.Exists(strLogFile)) System.Diagnostics.Process.Start(StringTable.GetString536(), strLogFile);
                if (Directory.Exists(strFinalDestination)) System.Diagnostics.Process.Start(StringTable.GetString536(), strFinalDestination);
            }
            catch (Exception oExc)
            {
                MessageBox.Show(oExc.Message);
            }
        }

        /// <summary>
        /// Same steps as ConvertMboxesLevel1, except that 26 is passed as ReadFolderStructure's
        /// second argument. Because the body is duplicated, a change to the path handling or the
        /// summary in one ConvertMboxesLevel method has to be repeated in all seven to keep them
        /// alike.
        /// </summary>
        private void ConvertMboxesLevel26()
        {
            try
            {
                int lenSourcePath = strSourceDirectory.Length;
                string prevDnsMbxPath = string.Empty;
                int folderCount = 0;
                // Items of srcMboxFiles are visited from index 0 to Count - 1, and each is turned
                // into a path string by calling ToString() at every use.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // As in the first method, each file's work sits in its own try, so one failing
                    // path is logged and the loop continues with the next.
                    try
                    {
                        if (cancelRequested) break;

                        try
                        {
                            if (sourceRootPrefix.Length == 0)
                            {
                                // Because the search begins at index 3, an occurrence at index 2
                                // is never found. A match at index 5 would make the root five
                                // characters long and lenSourcePath 5.
                                int indexOfSep = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (indexOfSep != -1)
                                {
                                    string strSrcPath = srcMboxFiles[i].ToString().Substring(0, indexOfSep);
                                    strSourceDirectory = strSrcPath;
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        int lastIndexOfSep = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(lastIndexOfSep + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastIndexOfSep);
                            string strShortFolderName = currentMboxDirectory;
                            // A 41-character directory loses only its first character. The prefix
                            // from StringTable.CachedString104() is added after the cut, so the
                            // shown text is that prefix plus 40 characters.
                            if (strShortFolderName.Length > 40)
                            {
                                strShortFolderName = strShortFolderName.Remove(0, strShortFolderName.Length - 40);
                                strShortFolderName = StringTable.CachedString104() + strShortFolderName;
                            }
                            currentMboxDirectory = strShortFolderName;

                            lastIndexOfSep = strFileName.ToString().LastIndexOf('.');
                            if (lastIndexOfSep != -1) strFileName = strFileName.ToString().Substring(0, lastIndexOfSep);
                        }

                        string strNewFolderPath = string.Empty;
                        string strFileFolderName = string.Empty;
                        // strSourceDirectory may have been replaced for this file above, so when
                        // sourceRootPrefix is empty the top output folder can differ from one file
                        // to the next.
                        lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileFolderName = strSourceDirectory.ToString().Substring(lastIndexOfSep + 1);
                            strNewFolderPath = strFileFolderName;
                            try
                            {
                                strNewFolderPath = outputPathTextBox.Text + StringTable.CachedString15() + strNewFolderPath;
                                if (Directory.Exists(strNewFolderPath) == false)
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strNewFolderPath = outputPathTextBox.Text;
                        }

                        // Once reduced to 2, lenSourcePath stays 2 for later files unless the root
                        // is recomputed, and recomputation happens only when sourceRootPrefix is
                        // empty.
                        if (lenSourcePath == 3) lenSourcePath = 2;
                        if (lenSourcePath + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempSrcDir = srcMboxFiles[i].ToString().Substring(lenSourcePath + 1);
                            lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (lastIndexOfSep != -1)
                            {
                                while (lastIndexOfSep != -1)
                                {
                                    // For a remainder of A\B\C.mbox, the first pass adds A under
                                    // the top folder, the second adds B inside A, and the third
                                    // finds no backslash in C.mbox and stops.
                                    lastIndexOfSep = strTempSrcDir.IndexOf('\\');
                                    if (lastIndexOfSep != -1)
                                    {
                                        string strTempSrcFolder = strTempSrcDir.Substring(0, lastIndexOfSep);
                                        if (Directory.Exists(strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder) == false)
                                        {
                                            strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                            DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                        }
                                        else strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                        strTempSrcDir = strTempSrcDir.Remove(0, lastIndexOfSep + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strCurDnsMbxPath = string.Empty;
                        int slshCurDnsMbxPath = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slshCurDnsMbxPath != -1)
                        {
                            strCurDnsMbxPath = srcMboxFiles[i].ToString().Substring(0, slshCurDnsMbxPath);
                            // prevDnsMbxPath is updated before ReadFolderStructure runs, so a file
                            // that fails inside that call still counts as the previous directory
                            // for the next comparison.
                            if (strCurDnsMbxPath == prevDnsMbxPath || prevDnsMbxPath.Length == 0) folderCount++;
                            else folderCount = 1;
                            prevDnsMbxPath = strCurDnsMbxPath;
                        }
                        else folderCount = i;
                        // The value 26 here is the only thing that sets this method apart from the
                        // other six.
                        ReadFolderStructure(folderCount, 26, null, strNewFolderPath, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch (Exception oFileExc)
                    {
                        AppendLineToLog(srcMboxFiles[i].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strBuffer;
                // cancelRequested is read again after the loop, so the message reflects the flag
                // as it stands then. The flag is set whenever the loop stopped early through it.
                if (cancelRequested) strBuffer = StringTable.GetString529();
                else strBuffer = StringTable.GetString530();
                strBuffer = strBuffer + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    string strLogPath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strLogPath);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533());
                    else AppendLineToLog(StringTable.GetString534());
                }
                catch { }

                string strFinalDestination = outputPathTextBox.Text;

                // ResetControls runs after the log lines are written and before any message box is
                // shown.
                ResetControls();

                MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                if (showCompletionNotice)
                {
                    strBuffer = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                }

                string strLogFile = LogFolder + StringTable.CachedString50();
                // The log file and the output folder are both opened with the program named by
                // StringTable.GetString536(). The folder check uses the untrimmed path copied
                // before ResetControls.
                if (File.Exists(strLogFile)) System.Diagnostics.Process.Start(StringTable.GetString536(), strLogFile);
                if (Directory.Exists(strFinalDestination)) System.Diagnostics.Process.Start(StringTable.GetString536(), strFinalDestination);
            }
            catch (Exception oExc)
            {
                MessageBox.Show(oExc.Message);
            }
        }

        /// <summary>
        /// Same flow as the other ConvertMboxesLevel methods, with 5 passed to ReadFolderStructure.
        /// strSourceDirectory must be non-null, since its Length is read outside every per-file
        /// handler. A null sourceRootPrefix throws inside the empty catch, which leaves the root
        /// fixed as if a prefix were set.
        /// </summary>
        private void ConvertMboxesLevel5()
        {
            try
            {
                int lenSourcePath = strSourceDirectory.Length;
                string prevDnsMbxPath = string.Empty;
                int folderCount = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (cancelRequested) break;

                        // The inner empty catch means that any failure while deriving the root
                        // keeps the previous root for this file instead of skipping it.
                        try
                        {
                            if (sourceRootPrefix.Length == 0)
                            {
                                int indexOfSep = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (indexOfSep != -1)
                                {
                                    string strSrcPath = srcMboxFiles[i].ToString().Substring(0, indexOfSep);
                                    strSourceDirectory = strSrcPath;
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        // For D:\Mail\Inbox.mbox, LastIndexOf returns 7, so currentMboxDirectory
                        // is D:\Mail and the file name starts at index 8.
                        int lastIndexOfSep = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(lastIndexOfSep + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastIndexOfSep);
                            string strShortFolderName = currentMboxDirectory;
                            if (strShortFolderName.Length > 40)
                            {
                                strShortFolderName = strShortFolderName.Remove(0, strShortFolderName.Length - 40);
                                strShortFolderName = StringTable.CachedString104() + strShortFolderName;
                            }
                            currentMboxDirectory = strShortFolderName;

                            lastIndexOfSep = strFileName.ToString().LastIndexOf('.');
                            if (lastIndexOfSep != -1) strFileName = strFileName.ToString().Substring(0, lastIndexOfSep);
                        }

                        string strNewFolderPath = string.Empty;
                        string strFileFolderName = string.Empty;
                        lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileFolderName = strSourceDirectory.ToString().Substring(lastIndexOfSep + 1);
                            strNewFolderPath = strFileFolderName;
                            try
                            {
                                strNewFolderPath = outputPathTextBox.Text + StringTable.CachedString15() + strNewFolderPath;
                                // Directory.Exists is checked for every file, even when an earlier
                                // file already created the top folder. With an unchanged root the
                                // check finds the folder and nothing is created.
                                if (Directory.Exists(strNewFolderPath) == false)
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strNewFolderPath = outputPathTextBox.Text;
                        }

                        // With root C:\ from the three-character fallback and file C:\Work\a.mbox,
                        // lenSourcePath 2 makes Substring(3) yield Work\a.mbox. Without this
                        // change, Substring(4) would start at ork and lose the first letter of the
                        // folder name.
                        if (lenSourcePath == 3) lenSourcePath = 2;
                        if (lenSourcePath + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempSrcDir = srcMboxFiles[i].ToString().Substring(lenSourcePath + 1);
                            // If the root has no backslash, the subfolder loop is skipped even
                            // when the remainder contains folders, so every file under such a root
                            // lands in the same output folder.
                            lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (lastIndexOfSep != -1)
                            {
                                while (lastIndexOfSep != -1)
                                {
                                    lastIndexOfSep = strTempSrcDir.IndexOf('\\');
                                    if (lastIndexOfSep != -1)
                                    {
                                        string strTempSrcFolder = strTempSrcDir.Substring(0, lastIndexOfSep);
                                        if (Directory.Exists(strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder) == false)
                                        {
                                            strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                            DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                        }
                                        else strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                        // Remove cuts the folder name together with the backslash
                                        // after it, so the next pass finds the next level starting
                                        // at index 0.
                                        strTempSrcDir = strTempSrcDir.Remove(0, lastIndexOfSep + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strCurDnsMbxPath = string.Empty;
                        int slshCurDnsMbxPath = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slshCurDnsMbxPath != -1)
                        {
                            strCurDnsMbxPath = srcMboxFiles[i].ToString().Substring(0, slshCurDnsMbxPath);
                            // The comparison is exact, case-sensitive string equality, so two
                            // spellings of one directory that differ only in case count as
                            // different directories and reset the counter.
                            if (strCurDnsMbxPath == prevDnsMbxPath || prevDnsMbxPath.Length == 0) folderCount++;
                            else folderCount = 1;
                            prevDnsMbxPath = strCurDnsMbxPath;
                        }
                        else folderCount = i;
                        // ReadFolderStructure receives 5 here; every other argument is built
                        // exactly as in the other methods.
                        ReadFolderStructure(folderCount, 5, null, strNewFolderPath, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch (Exception oFileExc)
                    {
                        AppendLineToLog(srcMboxFiles[i].ToString() + ": " + oFileExc.Message);
                    }
                }

                // strBuffer is reused: it first holds the summary, then, if the notice is enabled,
                // the completion notice.
                string strBuffer;
                if (cancelRequested) strBuffer = StringTable.GetString529();
                else strBuffer = StringTable.GetString530();
                strBuffer = strBuffer + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    string strLogPath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strLogPath);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533());
                    else AppendLineToLog(StringTable.GetString534());
                }
                catch { }

                string strFinalDestination = outputPathTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                if (showCompletionNotice)
                {
                    strBuffer = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                }

                string strLogFile = LogFolder + StringTable.CachedString50();
                if (File.Exists(strLogFile)) System.Diagnostics.Process.Start(StringTable.GetString536(), strLogFile);
                if (Directory.Exists(strFinalDestination)) System.Diagnostics.Process.Start(StringTable.GetString536(), strFinalDestination);
            }
            catch (Exception oExc)
            {
                // Errors from the outer catch use MessageBox.Show directly, without dialogTitle or
                // TopMostMessageBox.
                MessageBox.Show(oExc.Message);
            }
        }

        /// <summary>
        /// Processes the same file list as the other methods, passing 6 to ReadFolderStructure. Its
        /// field reads and writes are the same as theirs, so running it leaves strSourceDirectory
        /// and currentMboxDirectory holding values from the last file processed.
        /// </summary>
        private void ConvertMboxesLevel6()
        {
            try
            {
                int lenSourcePath = strSourceDirectory.Length;
                string prevDnsMbxPath = string.Empty;
                int folderCount = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // A cancel request set while ReadFolderStructure is working on one file
                        // takes effect when the next iteration begins.
                        if (cancelRequested) break;

                        try
                        {
                            if (sourceRootPrefix.Length == 0)
                            {
                                int indexOfSep = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (indexOfSep != -1)
                                {
                                    string strSrcPath = srcMboxFiles[i].ToString().Substring(0, indexOfSep);
                                    strSourceDirectory = strSrcPath;
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // With sourceRootPrefix empty, a path whose only occurrences
                                    // of the joining string lie in its first three characters gets
                                    // a three-character root here.
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        int lastIndexOfSep = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(lastIndexOfSep + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastIndexOfSep);
                            string strShortFolderName = currentMboxDirectory;
                            // A directory of exactly 40 characters is left unchanged and gets no
                            // prefix, since the test is strictly greater than 40.
                            if (strShortFolderName.Length > 40)
                            {
                                strShortFolderName = strShortFolderName.Remove(0, strShortFolderName.Length - 40);
                                strShortFolderName = StringTable.CachedString104() + strShortFolderName;
                            }
                            currentMboxDirectory = strShortFolderName;

                            lastIndexOfSep = strFileName.ToString().LastIndexOf('.');
                            if (lastIndexOfSep != -1) strFileName = strFileName.ToString().Substring(0, lastIndexOfSep);
                        }

                        string strNewFolderPath = string.Empty;
                        string strFileFolderName = string.Empty;
                        // For a root such as E:\Archive\Old, the text after its last backslash is
                        // Old, so the first output folder is Old under the output path.
                        lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileFolderName = strSourceDirectory.ToString().Substring(lastIndexOfSep + 1);
                            strNewFolderPath = strFileFolderName;
                            try
                            {
                                strNewFolderPath = outputPathTextBox.Text + StringTable.CachedString15() + strNewFolderPath;
                                if (Directory.Exists(strNewFolderPath) == false)
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strNewFolderPath = outputPathTextBox.Text;
                        }

                        if (lenSourcePath == 3) lenSourcePath = 2;
                        if (lenSourcePath + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempSrcDir = srcMboxFiles[i].ToString().Substring(lenSourcePath + 1);
                            lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (lastIndexOfSep != -1)
                            {
                                while (lastIndexOfSep != -1)
                                {
                                    // A remainder X\Y\Z\f.mbox takes four passes: three create or
                                    // reuse the nested folders X, Y and Z, and the fourth stops at
                                    // f.mbox. strNewFolderPath then points at the deepest of them.
                                    lastIndexOfSep = strTempSrcDir.IndexOf('\\');
                                    if (lastIndexOfSep != -1)
                                    {
                                        string strTempSrcFolder = strTempSrcDir.Substring(0, lastIndexOfSep);
                                        if (Directory.Exists(strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder) == false)
                                        {
                                            strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                            DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                        }
                                        else strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                        strTempSrcDir = strTempSrcDir.Remove(0, lastIndexOfSep + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strCurDnsMbxPath = string.Empty;
                        int slshCurDnsMbxPath = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slshCurDnsMbxPath != -1)
                        {
                            strCurDnsMbxPath = srcMboxFiles[i].ToString().Substring(0, slshCurDnsMbxPath);
                            // Files A\x, A\y, A\z listed one after another give folderCount 1, 2,
                            // 3.
                            if (strCurDnsMbxPath == prevDnsMbxPath || prevDnsMbxPath.Length == 0) folderCount++;
                            else folderCount = 1;
                            prevDnsMbxPath = strCurDnsMbxPath;
                        }
                        else folderCount = i;
                        // The value 6 is passed as the second argument; the output folder is the
                        // deepest one built for this file.
                        ReadFolderStructure(folderCount, 6, null, strNewFolderPath, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch (Exception oFileExc)
                    {
                        AppendLineToLog(srcMboxFiles[i].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strBuffer;
                if (cancelRequested) strBuffer = StringTable.GetString529();
                else strBuffer = StringTable.GetString530();
                strBuffer = strBuffer + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                // Both log lines are written before the controls are reset and the dialogs are
                // shown, so they are in the log file by the time it is opened.
                try
                {
                    string strLogPath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strLogPath);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533());
                    else AppendLineToLog(StringTable.GetString534());
                }
                catch { }

                string strFinalDestination = outputPathTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                // When showCompletionNotice is false, only the summary box appears.
                if (showCompletionNotice)
                {
                    strBuffer = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                }

                string strLogFile = LogFolder + StringTable.CachedString50();
                // The log file and the output folder are checked independently, so either can be
                // opened without the other.
                if (File.Exists(strLogFile)) System.Diagnostics.Process.Start(StringTable.GetString536(), strLogFile);
                if (Directory.Exists(strFinalDestination)) System.Diagnostics.Process.Start(StringTable.GetString536(), strFinalDestination);
            }
            catch (Exception oExc)
            {
                MessageBox.Show(oExc.Message);
            }
        }

        /// <summary>
        /// Identical to ConvertMboxesLevel1 apart from passing 7 to ReadFolderStructure. Every file
        /// goes through the same root, folder and counter steps before that call.
        /// </summary>
        private void ConvertMboxesLevel7()
        {
            try
            {
                int lenSourcePath = strSourceDirectory.Length;
                string prevDnsMbxPath = string.Empty;
                int folderCount = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Breaking here also skips the per-file catch, so a cancelled run adds no
                        // log line for the files that were never started.
                        if (cancelRequested) break;

                        try
                        {
                            if (sourceRootPrefix.Length == 0)
                            {
                                // lenSourcePath follows each recomputed root, so the cut made
                                // further down always matches the root chosen for this same file.
                                int indexOfSep = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (indexOfSep != -1)
                                {
                                    string strSrcPath = srcMboxFiles[i].ToString().Substring(0, indexOfSep);
                                    strSourceDirectory = strSrcPath;
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        int lastIndexOfSep = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(lastIndexOfSep + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastIndexOfSep);
                            string strShortFolderName = currentMboxDirectory;
                            if (strShortFolderName.Length > 40)
                            {
                                // Remove(0, Length - 40) keeps the tail of the directory, so the
                                // part closest to the file stays visible after shortening.
                                strShortFolderName = strShortFolderName.Remove(0, strShortFolderName.Length - 40);
                                strShortFolderName = StringTable.CachedString104() + strShortFolderName;
                            }
                            currentMboxDirectory = strShortFolderName;

                            lastIndexOfSep = strFileName.ToString().LastIndexOf('.');
                            if (lastIndexOfSep != -1) strFileName = strFileName.ToString().Substring(0, lastIndexOfSep);
                        }

                        string strNewFolderPath = string.Empty;
                        string strFileFolderName = string.Empty;
                        lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileFolderName = strSourceDirectory.ToString().Substring(lastIndexOfSep + 1);
                            strNewFolderPath = strFileFolderName;
                            try
                            {
                                // Creating a folder that already exists is avoided by the Exists
                                // check; any other creation error is ignored here and surfaces
                                // later, if at all, when subfolders or output are written.
                                strNewFolderPath = outputPathTextBox.Text + StringTable.CachedString15() + strNewFolderPath;
                                if (Directory.Exists(strNewFolderPath) == false)
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strNewFolderPath = outputPathTextBox.Text;
                        }

                        // The change to 2 applies only to length 3. A root of length 4 keeps
                        // lenSourcePath 4, and the remainder starts at index 5.
                        if (lenSourcePath == 3) lenSourcePath = 2;
                        if (lenSourcePath + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempSrcDir = srcMboxFiles[i].ToString().Substring(lenSourcePath + 1);
                            lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (lastIndexOfSep != -1)
                            {
                                while (lastIndexOfSep != -1)
                                {
                                    lastIndexOfSep = strTempSrcDir.IndexOf('\\');
                                    if (lastIndexOfSep != -1)
                                    {
                                        string strTempSrcFolder = strTempSrcDir.Substring(0, lastIndexOfSep);
                                        // Existing folders are reused without error, so several
                                        // files from the same source directory share one output
                                        // folder.
                                        if (Directory.Exists(strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder) == false)
                                        {
                                            strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                            DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                        }
                                        else strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                        strTempSrcDir = strTempSrcDir.Remove(0, lastIndexOfSep + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strCurDnsMbxPath = string.Empty;
                        int slshCurDnsMbxPath = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slshCurDnsMbxPath != -1)
                        {
                            strCurDnsMbxPath = srcMboxFiles[i].ToString().Substring(0, slshCurDnsMbxPath);
                            // A file whose directory differs from the previous one resets the
                            // counter to 1, even if that directory appeared earlier in the list.
                            if (strCurDnsMbxPath == prevDnsMbxPath || prevDnsMbxPath.Length == 0) folderCount++;
                            else folderCount = 1;
                            prevDnsMbxPath = strCurDnsMbxPath;
                        }
                        else folderCount = i;
                        // The value 7 goes to ReadFolderStructure together with the folder built
                        // above and the full source path.
                        ReadFolderStructure(folderCount, 7, null, strNewFolderPath, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch (Exception oFileExc)
                    {
                        AppendLineToLog(srcMboxFiles[i].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strBuffer;
                if (cancelRequested) strBuffer = StringTable.GetString529();
                else strBuffer = StringTable.GetString530();
                // The summary is built before the log lines are written, and both use the trimmed
                // output path.
                strBuffer = strBuffer + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    string strLogPath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strLogPath);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533());
                    else AppendLineToLog(StringTable.GetString534());
                }
                catch { }

                string strFinalDestination = outputPathTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                if (showCompletionNotice)
                {
                    strBuffer = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                }

                string strLogFile = LogFolder + StringTable.CachedString50();
                if (File.Exists(strLogFile)) System.Diagnostics.Process.Start(StringTable.GetString536(), strLogFile);
                // The destination is opened only if the untrimmed output text names an existing
                // directory.
                if (Directory.Exists(strFinalDestination)) System.Diagnostics.Process.Start(StringTable.GetString536(), strFinalDestination);
            }
            catch (Exception oExc)
            {
                MessageBox.Show(oExc.Message);
            }
        }

        /// <summary>
        /// Identical to the other methods apart from passing 8 to ReadFolderStructure.
        /// </summary>
        private void ConvertMboxesLevel8()
        {
            try
            {
                int lenSourcePath = strSourceDirectory.Length;
                string prevDnsMbxPath = string.Empty;
                int folderCount = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (cancelRequested) break;

                        try
                        {
                            if (sourceRootPrefix.Length == 0)
                            {
                                // The starting index 3 is used regardless of where the path's
                                // first separator falls.
                                int indexOfSep = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (indexOfSep != -1)
                                {
                                    string strSrcPath = srcMboxFiles[i].ToString().Substring(0, indexOfSep);
                                    strSourceDirectory = strSrcPath;
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        int lastIndexOfSep = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(lastIndexOfSep + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastIndexOfSep);
                            string strShortFolderName = currentMboxDirectory;
                            if (strShortFolderName.Length > 40)
                            {
                                strShortFolderName = strShortFolderName.Remove(0, strShortFolderName.Length - 40);
                                strShortFolderName = StringTable.CachedString104() + strShortFolderName;
                            }
                            currentMboxDirectory = strShortFolderName;

                            lastIndexOfSep = strFileName.ToString().LastIndexOf('.');
                            if (lastIndexOfSep != -1) strFileName = strFileName.ToString().Substring(0, lastIndexOfSep);
                        }

                        string strNewFolderPath = string.Empty;
                        string strFileFolderName = string.Empty;
                        // The top folder name is taken from strSourceDirectory, not from the file
                        // path, so files sharing a root share a top folder.
                        lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileFolderName = strSourceDirectory.ToString().Substring(lastIndexOfSep + 1);
                            strNewFolderPath = strFileFolderName;
                            try
                            {
                                strNewFolderPath = outputPathTextBox.Text + StringTable.CachedString15() + strNewFolderPath;
                                if (Directory.Exists(strNewFolderPath) == false)
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strNewFolderPath = outputPathTextBox.Text;
                        }

                        if (lenSourcePath == 3) lenSourcePath = 2;
                        // Substring(lenSourcePath + 1) needs the path to be at least that long.
                        // The check demands strictly more characters, so the remainder is never
                        // empty.
                        if (lenSourcePath + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempSrcDir = srcMboxFiles[i].ToString().Substring(lenSourcePath + 1);
                            lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (lastIndexOfSep != -1)
                            {
                                while (lastIndexOfSep != -1)
                                {
                                    lastIndexOfSep = strTempSrcDir.IndexOf('\\');
                                    if (lastIndexOfSep != -1)
                                    {
                                        string strTempSrcFolder = strTempSrcDir.Substring(0, lastIndexOfSep);
                                        if (Directory.Exists(strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder) == false)
                                        {
                                            strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                            DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                        }
                                        else strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                        strTempSrcDir = strTempSrcDir.Remove(0, lastIndexOfSep + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strCurDnsMbxPath = string.Empty;
                        int slshCurDnsMbxPath = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slshCurDnsMbxPath != -1)
                        {
                            strCurDnsMbxPath = srcMboxFiles[i].ToString().Substring(0, slshCurDnsMbxPath);
                            // Because prevDnsMbxPath is only updated when the path has a
                            // backslash, a path without one leaves the previous directory in place
                            // for the next comparison.
                            if (strCurDnsMbxPath == prevDnsMbxPath || prevDnsMbxPath.Length == 0) folderCount++;
                            else folderCount = 1;
                            prevDnsMbxPath = strCurDnsMbxPath;
                        }
                        else folderCount = i;
                        // The value 8 is passed here; the other arguments match the other methods.
                        ReadFolderStructure(folderCount, 8, null, strNewFolderPath, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch (Exception oFileExc)
                    {
                        AppendLineToLog(srcMboxFiles[i].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strBuffer;
                if (cancelRequested) strBuffer = StringTable.GetString529();
                else strBuffer = StringTable.GetString530();
                strBuffer = strBuffer + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    string strLogPath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strLogPath);
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533());
                    else AppendLineToLog(StringTable.GetString534());
                }
                catch { }

                string strFinalDestination = outputPathTextBox.Text;

                // ResetControls is called on every path through the end of the try, whether or not
                // the run was cancelled.
                ResetControls();

                MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                if (showCompletionNotice)
                {
                    strBuffer = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                }

                string strLogFile = LogFolder + StringTable.CachedString50();
                if (File.Exists(strLogFile)) System.Diagnostics.Process.Start(StringTable.GetString536(), strLogFile);
                if (Directory.Exists(strFinalDestination)) System.Diagnostics.Process.Start(StringTable.GetString536(), strFinalDestination);
            }
            catch (Exception oExc)
            {
                MessageBox.Show(oExc.Message);
            }
        }

        /// <summary>
        /// Identical to the other methods apart from passing 20 to ReadFolderStructure. An empty
        /// srcMboxFiles skips the loop and goes straight to the summary, log lines, dialogs and
        /// opening steps.
        /// </summary>
        private void ConvertMboxesLevel20()
        {
            try
            {
                int lenSourcePath = strSourceDirectory.Length;
                string prevDnsMbxPath = string.Empty;
                int folderCount = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (cancelRequested) break;

                        try
                        {
                            // When sourceRootPrefix is not empty, strSourceDirectory keeps the
                            // value it had when the method started, for every file.
                            if (sourceRootPrefix.Length == 0)
                            {
                                int indexOfSep = srcMboxFiles[i].ToString().IndexOf(StringTable.CachedString15(), 3);
                                if (indexOfSep != -1)
                                {
                                    string strSrcPath = srcMboxFiles[i].ToString().Substring(0, indexOfSep);
                                    strSourceDirectory = strSrcPath;
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);
                                    lenSourcePath = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileName = string.Empty;
                        int lastIndexOfSep = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileName = srcMboxFiles[i].ToString().Substring(lastIndexOfSep + 1);
                            currentMboxDirectory = srcMboxFiles[i].ToString().Substring(0, lastIndexOfSep);
                            string strShortFolderName = currentMboxDirectory;
                            if (strShortFolderName.Length > 40)
                            {
                                strShortFolderName = strShortFolderName.Remove(0, strShortFolderName.Length - 40);
                                strShortFolderName = StringTable.CachedString104() + strShortFolderName;
                            }
                            currentMboxDirectory = strShortFolderName;

                            lastIndexOfSep = strFileName.ToString().LastIndexOf('.');
                            if (lastIndexOfSep != -1) strFileName = strFileName.ToString().Substring(0, lastIndexOfSep);
                        }

                        string strNewFolderPath = string.Empty;
                        string strFileFolderName = string.Empty;
                        lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (lastIndexOfSep != -1)
                        {
                            strFileFolderName = strSourceDirectory.ToString().Substring(lastIndexOfSep + 1);
                            strNewFolderPath = strFileFolderName;
                            try
                            {
                                // The top folder is joined to the raw text of outputPathTextBox,
                                // not the trimmed text used in the messages.
                                strNewFolderPath = outputPathTextBox.Text + StringTable.CachedString15() + strNewFolderPath;
                                if (Directory.Exists(strNewFolderPath) == false)
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strNewFolderPath = outputPathTextBox.Text;
                        }

                        if (lenSourcePath == 3) lenSourcePath = 2;
                        if (lenSourcePath + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strTempSrcDir = srcMboxFiles[i].ToString().Substring(lenSourcePath + 1);
                            lastIndexOfSep = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (lastIndexOfSep != -1)
                            {
                                while (lastIndexOfSep != -1)
                                {
                                    // The loop re-reads the first backslash of the shrinking
                                    // remainder on each pass. The while condition and the break
                                    // end it in the same case: no backslash left.
                                    lastIndexOfSep = strTempSrcDir.IndexOf('\\');
                                    if (lastIndexOfSep != -1)
                                    {
                                        string strTempSrcFolder = strTempSrcDir.Substring(0, lastIndexOfSep);
                                        if (Directory.Exists(strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder) == false)
                                        {
                                            strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                            DirectoryInfo di = Directory.CreateDirectory(strNewFolderPath);
                                        }
                                        else strNewFolderPath = strNewFolderPath + StringTable.CachedString15() + strTempSrcFolder;
                                        strTempSrcDir = strTempSrcDir.Remove(0, lastIndexOfSep + 1);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        string strCurDnsMbxPath = string.Empty;
                        int slshCurDnsMbxPath = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (slshCurDnsMbxPath != -1)
                        {
                            strCurDnsMbxPath = srcMboxFiles[i].ToString().Substring(0, slshCurDnsMbxPath);
                            // The per-directory counter is local to this call, so each conversion
                            // run starts counting from 0 again.
                            if (strCurDnsMbxPath == prevDnsMbxPath || prevDnsMbxPath.Length == 0) folderCount++;
                            else folderCount = 1;
                            prevDnsMbxPath = strCurDnsMbxPath;
                        }
                        else folderCount = i;
                        // The value 20 is passed here, with the same folder, path and
                        // StringTable.CachedString1() arguments as in the other methods.
                        ReadFolderStructure(folderCount, 20, null, strNewFolderPath, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);
                    }
                    catch (Exception oFileExc)
                    {
                        AppendLineToLog(srcMboxFiles[i].ToString() + ": " + oFileExc.Message);
                    }
                }

                string strBuffer;
                if (cancelRequested) strBuffer = StringTable.GetString529();
                else strBuffer = StringTable.GetString530();
                strBuffer = strBuffer + StringTable.GetString531() + outputPathTextBox.Text.Trim();
                try
                {
                    string strLogPath = StringTable.GetString532() + outputPathTextBox.Text.Trim();
                    AppendLineToLog(strLogPath);
                    // Which closing line is written depends on cancelRequested, matching the
                    // choice of summary message above.
                    if (cancelRequested) AppendLineToLog(StringTable.GetString533());
                    else AppendLineToLog(StringTable.GetString534());
                }
                catch { }

                string strFinalDestination = outputPathTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                if (showCompletionNotice)
                {
                    strBuffer = StringTable.GetString535();
                    MainWindow.TopMostMessageBox.Show(strBuffer, dialogTitle);
                }

                string strLogFile = LogFolder + StringTable.CachedString50();
                // Both targets are opened only after the dialogs have been shown.
                if (File.Exists(strLogFile)) System.Diagnostics.Process.Start(StringTable.GetString536(), strLogFile);
                if (Directory.Exists(strFinalDestination)) System.Diagnostics.Process.Start(StringTable.GetString536(), strFinalDestination);
            }
            catch (Exception oExc)
            {
                MessageBox.Show(oExc.Message);
            }
        }
    }
}
