/*
 * ExportMailboxesTypeEighteen walks srcMboxFiles in order, rebuilds each file's folder path under
 * outputPathTextBox.Text, numbers files per parent folder and passes each one to
 * ReadFolderStructure with 18 as the second argument. It reads and rewrites the shared fields
 * strSourceDirectory and currentFolderPath2, stops between files once cancelRequested is set, and
 * swallows errors for each file. Afterwards it logs through AppendErrorLine, calls ResetControls,
 * shows the summary boxes and opens the log file and output folder with Process.Start when they
 * exist.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow
    {
        /// <summary>
        /// Nothing is packed or deleted after the loop, and the folder opened at the end is the
        /// output folder itself.
        /// </summary>
        private void ExportMailboxesTypeEighteen()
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
                        // The flag is read only before each file, so a file already passed to
                        // ReadFolderStructure is allowed to finish.
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            // With an empty rootPrefix, each file sets its own root. Example: a
                            // first CachedString16 at index 12 gives a 12-character root and
                            // nlength 12. If there is no match, the first three characters are
                            // used. A path too short for these calls throws, and the empty catch
                            // keeps the old root.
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

                            // Example: a 70-character folder path loses its first 30 characters,
                            // so currentFolderPath2 holds CachedString105 plus the last 40.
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

                        // The top destination folder is named after the last segment of the root.
                        // If creation throws, the path is still used, and the catch hides the
                        // error.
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

                        // With a three-character root, nlength becomes 2 and the remainder starts
                        // at index 3. Otherwise the character after the root is skipped.
                        if (nlength == 3)
                            nlength = 2;

                        if (nlength + 1 < srcMboxFiles[i].ToString().Length)
                        {
                            string strFolderName = srcMboxFiles[i].ToString().Substring(nlength + 1);

                            n = strSourceDirectory.ToString().LastIndexOf('\\');

                            if (n != -1)
                            {
                                // Each backslash-ended segment of the remainder becomes a nested
                                // folder. Example: X\Y\f.mbox adds X, then Y, and the file name
                                // ends the loop.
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

                            // Example: p\1, p\2, q\1 are numbered 1, 2, 1. A path without a
                            // backslash uses the zero-based index.
                            if (strParentFolder == strParentKeep || strParentKeep.Length == 0)
                                iMemberid++;
                            else
                                iMemberid = 1;

                            strParentKeep = strParentFolder;
                        }
                        else
                            iMemberid = i;


                        // Only the second argument, 18, distinguishes this call from the other
                        // drivers' calls.
                        ReadFolderStructure(iMemberid, 18, null, strDestinationFolder, srcMboxFiles[i].ToString(), StringTable.CachedString1(), null, null, null, null);

                    }
                    catch { }
                }

                string strMsgBoxMessage;

                // The summary text switches on cancelRequested and ends with CachedText577 and the
                // trimmed output path.
                if (cancelRequested)
                    strMsgBoxMessage = StringTable.CachedText575();
                else
                    strMsgBoxMessage = StringTable.CachedText576();

                strMsgBoxMessage += StringTable.CachedText577() + outputPathTextBox.Text.Trim();

                #region Show Output Folder & Files List When Done

                try
                {
                    string strThisPath = StringTable.CachedText578() + outputPathTextBox.Text.Trim();

                    // Logging failures are swallowed so the message boxes and process starts still
                    // happen.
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

                ResetControls();
                TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);

                if (showExtraMessage)
                {
                    strMsgBoxMessage = StringTable.CachedText581();
                    TopMostMessageBox.Show(strMsgBoxMessage, messageCaption);
                }

                // The log path is built from the outputDirectory field, not from the text box, and
                // the file is opened only if present.
                string strLogFilePath = outputDirectory + StringTable.CachedString50();

                if (System.IO.File.Exists(strLogFilePath))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), strLogFilePath);

                if (System.IO.Directory.Exists(strResultsFolder))
                    System.Diagnostics.Process.Start(StringTable.CachedText582(), strResultsFolder);
            }
            catch (Exception ex)
            {
                // Exceptions outside the per-file try land here and skip any remaining closing
                // steps, including ResetControls if it had not run yet.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
