/*
 * Runs a multi-step wizard form that gathers checked source folders and files, validates options,
 * writes run headers to two log files and starts the conversion worker chosen by ConversionMode.
 * HandleNextClick compares wizardStep + 1 with the step about to be entered, so the same button
 * validates, collects paths, loads the tree, starts a job or cancels one. Fields such as
 * wizardStep, srcMboxFiles, mailboxPrefixes, workerThread, cancelRequested and cancellationSource
 * are shared between these handlers and the worker methods. PrepareTempFolder runs at startup and
 * prepares a fresh temp folder before initializing the wizard, licenses and certificate callback,
 * in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region Wizard navigation

        /// <summary>
        /// The target step is wizardStep + 1. Entering step 3 or 4 first runs checks, and a failed
        /// check returns before the increment, so the page does not change. From step 5 onward the
        /// handler always returns early, so the button never advances past that point. For example,
        /// at wizardStep 2 with a folder chosen, the code falls through to the increment, shows
        /// step 3 and starts loading the folder tree.
        /// </summary>
        private void HandleNextClick(object sender, EventArgs e)
        {
            // Step 3 needs a source folder. When the folder box is empty, the selected tab's
            // caption is replaced with a table string, a warning is shown and the wizard stays
            // where it is.
            if (wizardStep + 1 == 3 && folderTextBox.Text.Length == 0)
            {
                mainTabs.SelectedTab.Text = StringTable.CachedString33();
                MessageBox.Show(StringTable.CachedString39(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Entering step 4 turns the checked tree nodes into the source list. selectedItemCount
            // is zeroed first because CollectCheckedPaths adds to it through the ref parameter
            // rather than assigning it.
            if (wizardStep + 1 == 4)
            {
                selectedItemCount = 0;
                List<string> checkedPaths = CollectCheckedPaths(folderTree.Nodes, ref selectedItemCount);
                if (checkedPaths.Count == 0)
                {
                    MessageBox.Show(StringTable.CachedString40(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // These lists are cleared before they are refilled, so going Back and then Next
                // again does not duplicate entries from an earlier pass.
                itemCount = 0;
                mailboxPrefixes.Clear();
                srcMboxFiles.Clear();
                strSourceDirectory = folderTextBox.Text;
                ListSelectedPath = checkedPaths;
                // Each checked path is added to srcMboxFiles. The first folder name below the
                // source directory is also recorded once in mailboxPrefixes.
                for (int index = 0; index < checkedPaths.Count; index++)
                {
                    srcMboxFiles.Add(checkedPaths[index]);
                    try
                    {
                        // Skips the source directory plus one separator character. For example,
                        // source C:\Mail and path C:\Mail\Inbox\a.mbox give "Inbox\a.mbox", which
                        // is then cut to "Inbox". A path no longer than the source directory makes
                        // Substring throw, so the outer catch leaves that path in srcMboxFiles
                        // with no prefix.
                        string topFolder = checkedPaths[index].Substring(strSourceDirectory.Length + 1);
                        int separator = topFolder.IndexOf('\\');
                        if (separator != -1)
                            topFolder = topFolder.Substring(0, separator);

                        bool known = false;
                        for (int prefixIndex = 0; prefixIndex < mailboxPrefixes.Count; prefixIndex++)
                        {
                            try
                            {
                                // A match at index 0 with equal lengths amounts to a
                                // case-insensitive equality test, so "inbox" and "Inbox" are
                                // stored as one prefix.
                                if (topFolder.IndexOf(mailboxPrefixes[prefixIndex], 0, topFolder.Length, StringComparison.OrdinalIgnoreCase) == 0
                                    && mailboxPrefixes[prefixIndex].Length == topFolder.Length)
                                {
                                    known = true;
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }

                        // An empty name, which comes from a path only one character longer than
                        // the source directory, is never added.
                        if (!known && topFolder.Length > 0)
                            mailboxPrefixes.Add(topFolder);
                    }
                    catch
                    {
                    }
                }
            }
            else if (wizardStep + 1 >= 5)
            {
                // From step 5 on, the start button text decides the action. CachedString41 is set
                // on it once a job starts, so a match means a job is running and this click is a
                // cancel request; any other text starts a new run. Every exception on either path
                // ends in the message box below.
                try
                {
                    if (startButton.Text == StringTable.CachedString41())
                    {
                        // The worker thread is suspended while the confirmation dialog is open and
                        // resumed afterwards whatever the answer. A null thread means the job runs
                        // on scanWorker instead, and nothing is suspended.
                        if (workerThread != null) workerThread.Suspend();
                        DialogResult answer = MessageBox.Show(StringTable.CachedString42(), messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (answer == DialogResult.Yes)
                        {
                            // On Yes, both the cancelRequested flag and the token source are set.
                            // The Cancel call is wrapped so that an exception from it still lets
                            // both client release helpers run.
                            cancelLabel.Visible = true;
                            cancelRequested = true;
                            try
                            {
                                cancellationSource.Cancel();
                            }
                            catch
                            {
                            }
                            DisposeMailClients();
                            ReleaseGraphClients();
                        }
                        else
                        {
                            // On No, cancelRequested is explicitly left false and the job
                            // continues.
                            cancelRequested = false;
                        }
                        if (workerThread != null) workerThread.Resume();
                    }
                    else
                    {
                        // The progress bar gets one unit per source entry. Its maximum is set
                        // before the empty-list check, so an empty list leaves it at zero.
                        rootPrefix = strSourceDirectory;
                        progressBar.Maximum = srcMboxFiles.Count;
                        if (srcMboxFiles.Count == 0)
                        {
                            MessageBox.Show(StringTable.CachedString43(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        // fileNamePrefix starts as CachedString0 and is replaced only by a
                        // non-empty custom name. Later comparisons against CachedString0 use this
                        // to tell whether a custom name was given.
                        fileNamePrefix = StringTable.CachedString0();
                        // Each enabled advanced option needs its paired text box to be non-empty,
                        // using the pairs exactly as written here. The first failing pair shows
                        // its own warning and stops the start before any logging or timers begin.
                        if (advancedCheck.Checked)
                        {
                            if (ccCheckBox.Checked && subjectFilterBox.Text.Length == 0)
                            {
                                MessageBox.Show(StringTable.CachedString44(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (dateCheck.Checked && fromTextBox.Text.Length == 0)
                            {
                                MessageBox.Show(StringTable.CachedString45(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (attachmentsCheck.Checked && bodyTextBox.Text.Length == 0)
                            {
                                MessageBox.Show(StringTable.CachedString46(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (ccFilterCheck.Checked && ccFilterBox.Text.Length == 0)
                            {
                                MessageBox.Show(StringTable.CachedString47(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (bccFilterCheck.Checked && bccFilterBox.Text.Length == 0)
                            {
                                MessageBox.Show(StringTable.CachedString48(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                            if (customNameCheck.Checked)
                            {
                                if (customNameBox.Text.Length == 0)
                                {
                                    MessageBox.Show(StringTable.CachedString49(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                fileNamePrefix = customNameBox.Text;
                            }
                        }

                        // The limit from limitNumeric is copied into both maxCount and
                        // collectEveryCount before the timer starts with the item total gathered
                        // at step 4.
                        ResetSemaphores();
                        maxCount = (int)limitNumeric.Value;
                        collectEveryCount = maxCount;
                        StartTimer(selectedItemCount);

                        // There are 38 descriptions, CachedString54 through CachedString91, so
                        // ConversionMode values 0 to 37 each map to one entry by index.
                        string[] modeDescriptions =
                        {
                            StringTable.CachedString54(), StringTable.CachedString55(), StringTable.CachedString56(), StringTable.CachedString57(),
                            StringTable.CachedString58(), StringTable.CachedString59(), StringTable.CachedString60(), StringTable.CachedString61(),
                            StringTable.CachedString62(), StringTable.CachedString63(), StringTable.CachedString64(), StringTable.CachedString65(),
                            StringTable.CachedString66(), StringTable.CachedString67(), StringTable.CachedString68(), StringTable.CachedString69(),
                            StringTable.CachedString70(), StringTable.CachedString71(), StringTable.CachedString72(), StringTable.CachedString73(),
                            StringTable.CachedString74(), StringTable.CachedString75(), StringTable.CachedString76(), StringTable.CachedString77(),
                            StringTable.CachedString78(), StringTable.CachedString79(), StringTable.CachedString80(), StringTable.CachedString81(),
                            StringTable.CachedString82(), StringTable.CachedString83(), StringTable.CachedString84(), StringTable.CachedString85(),
                            StringTable.CachedString86(), StringTable.CachedString87(), StringTable.CachedString88(), StringTable.CachedString89(),
                            StringTable.CachedString90(), StringTable.CachedString91()
                        };

                        // When the error log already exists, two CachedString1 lines separate this
                        // run from the previous one. A three-line header with the start time
                        // follows, then the mode description. Failures are swallowed, so logging
                        // can never block the start.
                        try
                        {
                            string errorLogFile = outputDirectory + StringTable.CachedString50();
                            if (File.Exists(errorLogFile))
                            {
                                AppendErrorLine(StringTable.CachedString1());
                                AppendErrorLine(StringTable.CachedString1());
                            }
                            timeStamp = DateTime.Now.ToString(StringTable.CachedString51());
                            string header = StringTable.CachedString52() + timeStamp;
                            AppendErrorLine(StringTable.CachedString53());
                            AppendErrorLine(header);
                            AppendErrorLine(StringTable.CachedString53());
                            // The bounds check means an out-of-range mode writes no description
                            // line instead of throwing.
                            if (ConversionMode >= 0 && ConversionMode < modeDescriptions.Length)
                                AppendErrorLine(modeDescriptions[ConversionMode]);
                        }
                        catch
                        {
                        }

                        // The same header is written to the general log. timeStamp is reassigned
                        // here, and this later value is what cases 26 and 27 use in their file
                        // names.
                        try
                        {
                            string logFile = outputDirectory + StringTable.CachedString92();
                            if (File.Exists(logFile))
                            {
                                AppendLogLine(StringTable.CachedString1());
                                AppendLogLine(StringTable.CachedString1());
                            }
                            timeStamp = DateTime.Now.ToString(StringTable.CachedString51());
                            string header = StringTable.CachedString52() + timeStamp;
                            AppendLogLine(StringTable.CachedString53());
                            AppendLogLine(header);
                            AppendLogLine(StringTable.CachedString53());
                            if (ConversionMode >= 0 && ConversionMode < modeDescriptions.Length)
                                AppendLogLine(modeDescriptions[ConversionMode]);
                        }
                        catch
                        {
                        }

                        // Progress is reported with -1 before any file is processed.
                        ReportProgress(-1);
                        string startTime = DateTime.Now.ToString(StringTable.CachedString51());
                        // The desktop output path ends in the custom name alone when one was
                        // given. Otherwise it ends in the default prefix, CachedString93 and the
                        // start time, so runs without a custom name do not share a path.
                        desktopOutputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        if (fileNamePrefix != StringTable.CachedString0())
                            desktopOutputPath = desktopOutputPath + StringTable.CachedString16() + fileNamePrefix;
                        else
                            desktopOutputPath = desktopOutputPath + StringTable.CachedString16() + fileNamePrefix + StringTable.CachedString93() + startTime;

                        // Modes 14, 15 and 30 to 37 do not create a worker thread. They fill the
                        // output box with the name, lock and trim the user name and password
                        // boxes, clear Client, create a new token source and run scanWorker.
                        bool onlineTarget = ConversionMode == 14 || ConversionMode == 15
                            || (ConversionMode >= 30 && ConversionMode <= 37);
                        if (onlineTarget)
                        {
                            string stamp = DateTime.Now.ToString(StringTable.CachedString51());
                            if (fileNamePrefix != StringTable.CachedString0())
                                outputPathTextBox.Text = fileNamePrefix;
                            else
                                outputPathTextBox.Text = fileNamePrefix + StringTable.CachedString93() + stamp;
                            startButton.Text = StringTable.CachedString41();
                            userNameBox.Enabled = false;
                            passwordBox.Enabled = false;
                            Client = null;
                            try
                            {
                                userNameBox.Text = userNameBox.Text.Trim();
                                passwordBox.Text = passwordBox.Text.Trim();
                            }
                            catch
                            {
                            }
                            cancelRequested = false;
                            cancellationSource = new CancellationTokenSource();
                            formatComboBox.Enabled = false;
                            scanWorker.RunWorkerAsync();
                        }
                        else if (outputPathTextBox.Text.Trim() != string.Empty)
                        {
                            // All other modes need a non-empty output path. statusText then
                            // selects between two groups of modes, and a status matching neither
                            // string starts nothing.
                            if (statusText == StringTable.CachedString94())
                            {
                                // The output directory is created when it is missing, except for
                                // mode 26, which builds its own folder under exportRootPath below.
                                if (!Directory.Exists(outputPathTextBox.Text) && ConversionMode != 26)
                                    Directory.CreateDirectory(outputPathTextBox.Text);

                                // Each listed mode gets its thread entry method, and several modes
                                // share one exporter, such as 2, 3 and 11, or 16 to 20. Modes 0
                                // and 23 are started in the other status branch.
                                switch (ConversionMode)
                                {
                                    case 1:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesMode1));
                                        break;
                                    case 2:
                                    case 3:
                                    case 11:
                                        workerThread = new Thread(new ThreadStart(ExportMailboxesTypeTwo));
                                        break;
                                    case 4:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesMode20));
                                        break;
                                    case 5:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesSecondary));
                                        break;
                                    case 6:
                                    case 7:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesShallow));
                                        break;
                                    case 8:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesMode6));
                                        break;
                                    case 9:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesMode7));
                                        break;
                                    case 10:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesMode8));
                                        break;
                                    case 12:
                                        workerThread = new Thread(new ThreadStart(ExportMailboxesTypeNineteen));
                                        break;
                                    case 13:
                                        workerThread = new Thread(new ThreadStart(ExportMailboxesTypeEighteen));
                                        break;
                                    case 16:
                                    case 17:
                                    case 18:
                                    case 19:
                                    case 20:
                                        workerThread = new Thread(new ThreadStart(ExportMboxFolders));
                                        break;
                                    case 21:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesMode26));
                                        break;
                                    case 22:
                                        workerThread = new Thread(new ThreadStart(ConvertMboxesMode5));
                                        break;
                                    case 24:
                                        // The archive path is the output folder plus
                                        // CachedString16, a timestamp in the CachedString95 format
                                        // and CachedString96. The output box then has
                                        // CachedString97 appended and that folder is created, so
                                        // the worker writes into a subfolder while the archive
                                        // path points to a separate name.
                                        string archiveStamp = DateTime.Now.ToString(StringTable.CachedString95());
                                        archivePath = outputPathTextBox.Text;
                                        archivePath = archivePath + StringTable.CachedString16() + archiveStamp + StringTable.CachedString96();
                                        outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString97();
                                        Directory.CreateDirectory(outputPathTextBox.Text);
                                        workerThread = new Thread(new ThreadStart(ExportMboxToTarGz));
                                        break;
                                    case 25:
                                        workerThread = new Thread(new ThreadStart(ExportMailboxesTypeSixteen));
                                        break;
                                    case 26:
                                    case 27:
                                        formatCombo.Enabled = false;
                                        // The export root is created if missing, and a failure
                                        // there is ignored. A file named CachedString98 plus
                                        // timeStamp is created, then a folder with the same name
                                        // plus CachedString99, and that folder becomes the output
                                        // path shown to the user.
                                        if (!Directory.Exists(exportRootPath))
                                        {
                                            try
                                            {
                                                Directory.CreateDirectory(exportRootPath);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        currentOutputFile = exportRootPath + StringTable.CachedString16() + StringTable.CachedString98() + timeStamp;
                                        File.Create(currentOutputFile);
                                        currentOutputFile = exportRootPath + StringTable.CachedString16() + StringTable.CachedString98() + timeStamp + StringTable.CachedString99();
                                        Directory.CreateDirectory(currentOutputFile);
                                        outputPathTextBox.Text = currentOutputFile;
                                        workerThread = new Thread(new ThreadStart(ConvertAllMboxes));
                                        break;
                                    case 28:
                                        workerThread = new Thread(new ThreadStart(ExportMailboxesToZip));
                                        break;
                                    case 29:
                                        workerThread = new Thread(new ThreadStart(ExportMailboxesAndCleanUp));
                                        break;
                                }

                                // The controls are locked and a fresh token source is created only
                                // when a thread was assigned above.
                                if (workerThread != null)
                                {
                                    cancelRequested = false;
                                    cancellationSource = new CancellationTokenSource();
                                    startButton.Text = StringTable.CachedString41();
                                    browseButton.Enabled = false;
                                    formatCombo.Enabled = false;
                                    formatComboBox.Enabled = false;
                                }
                                workerThread.Start();
                            }
                            else if (statusText == StringTable.CachedString100())
                            {
                                // This status group covers only mode 0 and mode 23.
                                if (ConversionMode == 0)
                                    workerThread = new Thread(new ThreadStart(ConvertMailboxes));
                                else if (ConversionMode == 23)
                                    workerThread = new Thread(new ThreadStart(ExportToNotes));

                                if (workerThread != null)
                                {
                                    cancelRequested = false;
                                    cancellationSource = new CancellationTokenSource();
                                    startButton.Text = StringTable.CachedString41();
                                    formatCombo.Enabled = false;
                                    formatComboBox.Enabled = false;
                                }
                                workerThread.Start();
                            }
                        }
                        else
                        {
                            // An empty output path resets the controls and warns the user instead
                            // of starting.
                            ResetControls();
                            MessageBox.Show(StringTable.CachedString101(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the start or cancel path is shown in full, including its
                    // stack trace.
                    MessageBox.Show(ex.ToString());
                }
                return;
            }

            // Only steps that passed their checks reach here, and step 4 arrives after its paths
            // have been collected.
            wizardStep++;
            ShowWizardStep(wizardStep);
            // Entering step 3 clears the old tree, the root node and the prefixes, and shows the
            // loading controls. It then starts treeWorker, so the tree is rebuilt each time this
            // step is entered.
            if (wizardStep == 3)
            {
                IsStopped = false;
                if (rootNode != null) rootNode.Nodes.Clear();
                if (folderTree != null) folderTree.Nodes.Clear();
                mailboxPrefixes.Clear();
                loadingGroup.Visible = true;
                loadButton.Visible = true;
                treeWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// While workerThread holds any thread, Back only shows a message and never changes the
        /// step. The field is not cleared here, so this holds even after the thread has finished.
        /// Without a thread, the step goes back only after a Yes answer.
        /// </summary>
        private void HandleBackClick(object sender, EventArgs e)
        {
            if (workerThread != null)
            {
                // Suspend and Resume are called only on a live thread, so a finished thread still
                // gets the message without a thread-state exception.
                if (workerThread.IsAlive) workerThread.Suspend();
                MessageBox.Show(StringTable.CachedString102(), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                if (workerThread.IsAlive) workerThread.Resume();
            }
            else
            {
                DialogResult answer = MessageBox.Show(StringTable.CachedString103(), messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                {
                    wizardStep--;
                    ShowWizardStep(wizardStep);
                }
            }
        }

        /// <summary>
        /// Passes table string 104 to Process.Start.
        /// </summary>
        private void OpenHelpLink(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo(StringTable.CachedString104()));
        }

        #endregion

        #region function returning all of the sub-folers

        /// <summary>
        /// Builds a root named after the machine with one child for the chosen folder. The child's
        /// Tag holds the full path, which CollectCheckedPaths later reads. Its single
        /// CachedString105 child makes the node expandable before any subfolders are loaded.
        /// LoadRootNode is run through Invoke so the tree is updated on the form's thread.
        /// </summary>
        private void BuildSourceTree()
        {
            rootNode = new TreeNode(Environment.MachineName, 0, 0);
            TreeNode Child = new TreeNode(folderTextBox.Text, 2, 2);
            Child.Tag = folderTextBox.Text;
            // Set the caption of the node.
            Child.Text = folderTextBox.Text;
            Child.Nodes.Add(StringTable.CachedString105());
            rootNode.Nodes.Add(Child);
            this.Invoke(new MethodInvoker(LoadRootNode));
        }

        //travel all of the folders from object of the provided tree and return all of the folders selected
        private List<string> CollectCheckedPaths(TreeNodeCollection nodes, ref int itemNum)
        {
            // Check the parameter for null value.
            List<string> fileName = new List<string>();
            // A null collection yields an empty list. The walk is depth-first, with each node's
            // own path listed before its descendants. Children are visited whether or not their
            // parent is checked, so checking a parent does not stop checked children from being
            // added as well.
            if (nodes != null)
            {
                // Get each node from the object.
                foreach (TreeNode node in nodes)
                {
                    // Check the node selected.
                    if (node.Checked)
                    {
                        try
                        {
                            // A node without a Tag throws here, and the catch skips only that
                            // node. The recursion below sits outside the try, so its children are
                            // still visited.
                            string path = node.Tag.ToString();
                            if (path != null)
                            {
                                FileAttributes attributes = File.GetAttributes(path);
                                bool isDirectory = (attributes & FileAttributes.Directory) == FileAttributes.Directory;
                                // With selectFilesOnly set, only checked files are taken, and each
                                // adds 1 to the count. Otherwise only checked directories are
                                // taken.
                                if (selectFilesOnly)
                                {
                                    if (!isDirectory)
                                    {
                                        itemNum = itemNum + 1;
                                        fileName.Add(path);
                                    }
                                }
                                else if (isDirectory)
                                {
                                    // With both the advanced and flag options set, a directory is
                                    // taken only if a top-level search with the CachedString106
                                    // pattern finds at least one file. A search error leaves the
                                    // initial array in place.
                                    if (advancedCheck.Checked && flagCheckBox.Checked)
                                    {
                                        string[] files = new string[this.Controls.Count];
                                        try
                                        {
                                            files = Directory.GetFiles(path, StringTable.CachedString106(), SearchOption.TopDirectoryOnly);
                                        }
                                        catch
                                        {
                                        }
                                        if (files.Length != 0)
                                        {
                                            // The item count for a directory comes from group 1 of
                                            // the CachedString107 match on node.Name. If int.Parse
                                            // fails, the catch is reached before the Add, so that
                                            // directory is dropped from the list.
                                            Match count = Regex.Match(node.Name, StringTable.CachedString107());
                                            if (count.Success)
                                                itemNum = itemNum + int.Parse(count.Groups[1].Value);
                                            fileName.Add(path);
                                        }
                                    }
                                    else
                                    {
                                        Match count = Regex.Match(node.Name, StringTable.CachedString107());
                                        if (count.Success)
                                            itemNum = itemNum + int.Parse(count.Groups[1].Value);
                                        fileName.Add(path);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Find and check the child nodes.
                    fileName.AddRange(CollectCheckedPaths(node.Nodes, ref itemNum));
                }
            }

            return fileName;
        }

        #endregion

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void HandlePlaceholder(object sender, EventArgs e)
        {
        }

        private void HandleFileDrop(object sender, DragEventArgs e)
        {
            // Only a single dropped item is accepted. Any other count shows a message and changes
            // nothing.
            string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (paths.Length != 1)
            {
                MessageBox.Show(this, global::A.EmbeddedResources.SingleDropMessage());
                return;
            }

            // The trimmed path is stored as SourcePath on the shared SourceSettings instance.
            global::A.SourceSettings.Instance().SourcePath = paths[0].Trim();
        }

        /// <summary>
        /// The Copy effect is offered only for file drops, so any other data shows a no-drop cursor
        /// and never reaches HandleFileDrop.
        /// </summary>
        private void HandleDragEnter(object sender, DragEventArgs e)
        {
            //judge drag dropping data
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        #region All sort of initialization of widget
        /// <summary>
        /// Adds a callback that accepts a server certificate only when no SSL policy errors are
        /// reported. Because it uses +=, each call adds another handler instead of replacing one.
        /// </summary>
        public static void BypassCertificateError()
        {
            ServicePointManager.ServerCertificateValidationCallback += (s, ce, ca, p) => p == SslPolicyErrors.None;
        }
        //Initialize widget
        private void PrepareTempFolder(object sender, EventArgs e)
        {
            // The temp folder is the system temp path plus CachedString108, CachedString93 and a
            // timestamp. An existing folder with that name is deleted and recreated, so each run
            // starts empty. Errors are ignored, and CachedString16 is appended only after
            // creation, so tempFolder ends ready for file names to be added.
            tempFolder = Path.GetTempPath();

            try
            {
                //temporary folder
                string time = DateTime.Now.ToString(StringTable.CachedString51());
                tempFolder += StringTable.CachedString108() + StringTable.CachedString93() + time;
                try
                {
                    if (!Directory.Exists(tempFolder))
                        Directory.CreateDirectory(tempFolder);
                    else
                    {
                        Directory.Delete(tempFolder, true);
                        Directory.CreateDirectory(tempFolder);
                    }
                }
                catch { }
                tempFolder += StringTable.CachedString16();
            }
            catch
            {
            }

            // The wizard, licenses and certificate callback are set up only after tempFolder is
            // prepared.
            InitializeWizard();

            ApplyLicenses();

            BypassCertificateError();
        }
        #endregion
    }
}
