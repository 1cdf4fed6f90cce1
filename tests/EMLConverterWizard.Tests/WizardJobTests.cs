/*
 * Exercises the wizard window end to end through the Wizard helper, one real window per test. Each
 * test opens a Wizard (window shown on step 1, a timer answering its dialogs), moves through the
 * steps with Click, reads and sets private fields and controls by name, and waits on background
 * scans and workers with Pump. Dialogs are answered from static state (Answer, FilesToPick and
 * Watch's handler), so each test sets that state before the action that opens the dialog; the
 * assembly-wide setting that turns off test parallelization keeps tests from sharing it. The
 * Wizard part here adds Watch, which records the button captions of each dialog answered during an
 * action, and two helpers that choose a folder and raise protected control events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EMLConverterWizard.Tests
{
    /// <summary>The wizard's general jobs: source, tree, selection, format, destination, run, options, settings, links, drop, close.</summary>
    public class WizardJobTests
    {
        /// <summary>
        /// Writes count plain messages, each with its own subject, into the folder and returns only
        /// their bare names, which the file dialog resolves against its InitialDirectory; for count
        /// 3 the names are m0, m1 and m2, each followed by Mail.Ending.
        /// </summary>
        private static string[] PickedFiles(string folder, int count)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                // The four-space ending is the one the program takes as a mail file, so these
                // files are listed and picked.
                names[i] = "m" + i + Mail.Ending;
                File.WriteAllText(Path.Combine(folder, names[i]), Mail.Message("Subject " + i));
            }
            return names;
        }

        /// <summary>Steps 1 → 4 with the given number of picked mail files; returns the output folder.</summary>
        private static string ToOptions(Wizard wizard, int files, out string source)
        {
            // A new folder for each call, so no files from another test show up in the tree or the
            // counts.
            source = Mail.NewFolder();
            // GoToOptions picks the files, scans, ticks every node and asserts that the wizard is
            // on step 4.
            wizard.GoToOptions(source, PickedFiles(source, files));
            // The output folder is a separate empty folder, so a test can count exactly the files
            // a run wrote there.
            return Mail.NewFolder();
        }

        /// <summary>Starts an EML run (format 2) and returns before the UI thread lets the worker get on.</summary>
        private static Thread StartRun(Wizard wizard, string outputFolder)
        {
            // Format 2 writes one EML file per message into the output folder.
            wizard.Control<ComboBox>("formatComboBox").SelectedIndex = 2;
            // Files named by item number, so each message gets its own.
            wizard.Control<ComboBox>("formatCombo").SelectedIndex = 10;
            wizard.Control<TextBox>("outputPathTextBox").Text = outputFolder;
            // With the wizard on step 4 this click starts the run and stores the new thread in
            // workerThread, which is read straight away.
            wizard.Click("startButton");
            Thread worker = wizard.Get<Thread>("workerThread");
            // The worker soon waits, on its conversion tasks or on the window, which pumps no
            // messages now; suspending it there (cancel, back, close) holds no lock the window needs.
            Assert.True(SpinWait.SpinUntil(() => (worker.ThreadState & ThreadState.WaitSleepJoin) != 0, 60000));
            // The worker is returned still blocked; it only gets on once the caller pumps
            // messages, for example through AwaitEnd.
            return worker;
        }

        /// <summary>
        /// Format 0's page ends by giving the save dialog its filter from the table, which the
        /// blank placeholder makes invalid; the page is set up by then (as at start-up).
        /// </summary>
        private static void SelectFormatZero(ComboBox formats)
        {
            // Only ArgumentException is swallowed; any other failure of the selection handler
            // still fails the test.
            try
            {
                // Setting the index runs the selection handler at once, so the mode and visible
                // controls are set before the filter throws, as the format tests then assert.
                formats.SelectedIndex = 0;
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>Waits until the worker has shown its closing notices and ended.</summary>
        private static void AwaitEnd(Thread worker) => Wizard.Pump(() => !worker.IsAlive);

        /// <summary>
        /// Covers the folder browse on step 2, both confirmed and cancelled.
        /// </summary>
        [Fact]
        public void Browsing_for_a_source_folder_puts_it_in_the_source_box()
        {
            string folder = Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                // The first click moves from the welcome step to the source step, where the browse
                // buttons are.
                wizard.Click("startButton");
                // PickFolder answers the folder dialog itself; Single checks that the browse
                // opened exactly one dialog.
                List<string> boxes = Wizard.Watch(() => wizard.Click("browseFolderButton"), dialog => Wizard.PickFolder(dialog, folder));
                Assert.Single(boxes);
                Assert.Equal(folder, wizard.Control<TextBox>("folderTextBox").Text);
                Assert.Equal(folder, wizard.Get<string>("strSourceDirectory"));
                // A folder browse clears the files-only flag that a file pick sets.
                Assert.False(wizard.Get<bool>("selectFilesOnly"));

                // A cancelled browse leaves the box as it was.
                Wizard.Answer = DialogResult.Cancel;
                // The timer answers the folder dialog with Cancel, since Watch supplies no handler
                // here.
                wizard.Click("browseFolderButton");
                Assert.Equal(folder, wizard.Control<TextBox>("folderTextBox").Text);
            }
        }

        /// <summary>
        /// Picks 27 files, two more than the tree lists, to show the trial limit of 25.
        /// </summary>
        [Fact]
        public void Picked_files_are_listed_under_their_folder_up_to_the_trial_limit()
        {
            string source = Mail.NewFolder();
            string[] names = PickedFiles(source, 27);
            using (Wizard wizard = new Wizard())
            {
                wizard.Click("startButton");
                // The bare names in FilesToPick are typed into the dialog, so it has to open in
                // the folder that holds them.
                wizard.Get<OpenFileDialog>("openMboxDialog").InitialDirectory = source;
                // Cleared in finally, so a failing click leaves no names that a later file dialog
                // would be given.
                Wizard.FilesToPick = names;
                try
                {
                    wizard.Click("browseFilesButton");
                }
                finally
                {
                    Wizard.FilesToPick = null;
                }
                Assert.True(wizard.Get<bool>("selectFilesOnly"));
                // The source box is set as well, since the files were picked by bare name only, as
                // in GoToOptions.
                wizard.Control<TextBox>("folderTextBox").Text = source;
                wizard.Click("startButton");
                TreeView tree = wizard.Control<TreeView>("folderTree");
                // The scan runs in the background; the tree is ready once the loading group is
                // hidden and a node exists.
                Wizard.Pump(() => !wizard.Control<GroupBox>("loadingGroup").Visible && tree.Nodes.Count > 0);

                // The machine node holds the folder node, which lists the first 25 picked files.
                TreeNode machine = Assert.Single(tree.Nodes.Cast<TreeNode>());
                Assert.Equal(Environment.MachineName, machine.Text);
                TreeNode folder = Assert.Single(machine.Nodes.Cast<TreeNode>());
                Assert.Equal(source, folder.Text);
                // Of 27 picked files only 25 appear, the trial limit.
                Assert.Equal(25, folder.Nodes.Count);
                // Each file node's Tag holds its path; the name part must be one of the picked
                // files.
                string[] tags = folder.Nodes.Cast<TreeNode>().Select(n => (string)n.Tag).ToArray();
                Assert.All(tags, tag => Assert.Contains(Path.GetFileName(tag), names));
                // Twenty-five distinct tags prove no file was listed twice to fill the limit.
                Assert.Equal(25, tags.Distinct().Count());
            }
        }

        /// <summary>
        /// Covers the stop question during a listing and the reset of the stop flag by the next
        /// fill.
        /// </summary>
        [Fact]
        public void The_stop_button_ends_the_listing_and_the_next_listing_starts_afresh()
        {
            string source;
            using (Wizard wizard = new Wizard())
            {
                // On step 4, then back to step 3, where the tree and its listing live.
                ToOptions(wizard, 3, out source);
                // Yes confirms the back step's question; it also answers the stop question further
                // on.
                Wizard.Answer = DialogResult.Yes;
                wizard.Click("backButton");
                Assert.Equal(3, wizard.Get<int>("wizardStep"));

                // Yes to the stop question stops the listing at its next item; the fill still ends.
                wizard.Call("ConfirmAction", null, EventArgs.Empty);
                // Yes to the question sets the flag the listing checks before each item.
                Assert.True(wizard.Get<bool>("IsStopped"));
                TreeView tree = wizard.Control<TreeView>("folderTree");
                // The tree is emptied so that only nodes added by the next fill are counted.
                tree.Nodes.Clear();
                // FillTree runs here on the test thread, so the result can be checked as soon as
                // it returns.
                wizard.Call("FillTree");
                // The machine and folder nodes are still made, but the stopped listing adds no
                // file under the folder.
                Assert.Empty(tree.Nodes[0].Nodes[0].Nodes);
                // The fill clears the flag when it ends, so a later listing is not stopped by an
                // old answer.
                Assert.False(wizard.Get<bool>("IsStopped"));
                Assert.False(wizard.Control<GroupBox>("loadingGroup").Visible);

                // No keeps the listing going.
                Wizard.Answer = DialogResult.No;
                // With No the flag stays clear.
                wizard.Call("ConfirmAction", null, EventArgs.Empty);
                Assert.False(wizard.Get<bool>("IsStopped"));
            }
        }

        /// <summary>
        /// Covers the empty-source warning, the back question, tree ticking and the selection
        /// collected when step 4 is reached.
        /// </summary>
        [Fact]
        public void Ticking_a_folder_ticks_its_files_and_the_selection_is_checked_before_step_4()
        {
            string source = Mail.NewFolder();
            string[] names = PickedFiles(source, 3);
            using (Wizard wizard = new Wizard())
            {
                // From step 1 to the source step.
                wizard.Click("startButton");
                // An empty source box keeps the wizard on step 2 with a warning.
                wizard.Control<TextBox>("folderTextBox").Text = string.Empty;
                // One warning box and no move on.
                Assert.Single(Wizard.Watch(() => wizard.Click("startButton")));
                Assert.Equal(2, wizard.Get<int>("wizardStep"));
                // With Answer still No the back question is refused and the step stays at 2.
                wizard.Click("backButton");
                Assert.Equal(2, wizard.Get<int>("wizardStep"));
                // Yes lets the back step go through; the Next below comes back to the source step
                // before the files are picked.
                Wizard.Answer = DialogResult.Yes;
                wizard.Click("backButton");
                // Back to No so that later questions are refused unless a test says otherwise.
                Wizard.Answer = DialogResult.No;

                // The file dialog opens in the source folder so that the bare names resolve there.
                wizard.Get<OpenFileDialog>("openMboxDialog").InitialDirectory = source;
                wizard.Click("startButton");
                Wizard.FilesToPick = names;
                try
                {
                    wizard.Click("browseFilesButton");
                }
                finally
                {
                    Wizard.FilesToPick = null;
                }
                // The box is set after the pick, as in GoToOptions, so the scan has a folder to
                // list.
                wizard.Control<TextBox>("folderTextBox").Text = source;
                wizard.Click("startButton");
                TreeView tree = wizard.Control<TreeView>("folderTree");
                Wizard.Pump(() => !wizard.Control<GroupBox>("loadingGroup").Visible && tree.Nodes.Count > 0);

                // Nothing ticked: a warning, and the wizard stays on step 3.
                Assert.Single(Wizard.Watch(() => wizard.Click("startButton")));
                // An empty selection keeps the wizard on the tree step.
                Assert.Equal(3, wizard.Get<int>("wizardStep"));

                // Ticking the machine node ticks the folder and its files; unticking clears them.
                TreeNode machine = tree.Nodes[0];
                // Ticking the top node cascades through its folder to each file, and unticking
                // cascades the same way.
                machine.Checked = true;
                Assert.All(machine.Nodes[0].Nodes.Cast<TreeNode>(), n => Assert.True(n.Checked));
                machine.Checked = false;
                Assert.All(machine.Nodes[0].Nodes.Cast<TreeNode>(), n => Assert.False(n.Checked));

                // The folder ticked with its second file then unticked leaves m0 and m2 selected.
                machine.Nodes[0].Checked = true;
                machine.Nodes[0].Nodes[1].Checked = false;
                // Next collects the ticked files as it moves to step 4.
                wizard.Click("startButton");
                Assert.Equal(4, wizard.Get<int>("wizardStep"));
                List<string> picked = wizard.Get<List<string>>("srcMboxFiles");
                // srcMboxFiles holds full paths; their names, sorted, must be the first and third
                // picked file.
                Assert.Equal(new[] { names[0], names[2] }, picked.Select(Path.GetFileName).OrderBy(n => n).ToArray());
                // The count of items kept matches the two ticked files.
                Assert.Equal(2, wizard.Get<int>("selectedItemCount"));
            }
        }

        /// <summary>
        /// Checks which options each output format shows.
        /// </summary>
        [Fact]
        public void Each_format_shows_its_own_controls()
        {
            using (Wizard wizard = new Wizard())
            {
                ToOptions(wizard, 1, out _);
                ComboBox formats = wizard.Control<ComboBox>("formatComboBox");
                // Output paths made by default start at the desktop folder.
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                // Format 0 writes one file: the per-store option is shown, the naming list is not.
                formats.SelectedIndex = 1;
                // Index 1 is chosen first, so that moving to 0 is a change and raises the
                // selection handler even if 0 was already selected.
                SelectFormatZero(formats);
                // For these formats the mode equals the list index, as with 2 below.
                Assert.Equal(0, wizard.Get<int>("ConversionMode"));
                Assert.True(wizard.Control<CheckBox>("desktopCheckBox").Visible);
                Assert.False(wizard.Control<CheckBox>("flattenFoldersCheckBox").Visible);
                Assert.False(wizard.Control<ComboBox>("formatCombo").Visible);
                // Format 0 gets a default output path on the desktop.
                Assert.StartsWith(desktop, wizard.Control<TextBox>("outputPathTextBox").Text);

                // A folder format shows the naming list and the next-to-source option instead.
                formats.SelectedIndex = 2;
                Assert.Equal(2, wizard.Get<int>("ConversionMode"));
                Assert.False(wizard.Control<CheckBox>("desktopCheckBox").Visible);
                Assert.True(wizard.Control<CheckBox>("flattenFoldersCheckBox").Visible);
                Assert.True(wizard.Control<ComboBox>("formatCombo").Visible);

                // An upload hides the output folder and shows the account fields, anonymous sign-in ticked.
                formats.SelectedIndex = 14;
                // The anonymous sign-in box is ticked by default, which keeps the password box
                // hidden while the user name box stays shown.
                Assert.True(wizard.Control<CheckBox>("anonymousCheckBox").Visible);
                Assert.True(wizard.Control<CheckBox>("anonymousCheckBox").Checked);
                Assert.False(wizard.Control<TextBox>("passwordBox").Visible);
                Assert.False(wizard.Control<TextBox>("outputPathTextBox").Visible);
                Assert.True(wizard.Control<TextBox>("userNameBox").Visible);
            }
        }

        /// <summary>
        /// Covers the destination browse for a folder format and for the single-file format.
        /// </summary>
        [Fact]
        public void Browsing_for_the_destination_sets_the_output_box()
        {
            string chosen = Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                ToOptions(wizard, 1, out _);
                ComboBox formats = wizard.Control<ComboBox>("formatComboBox");

                // A folder format makes a new folder inside the chosen one.
                formats.SelectedIndex = 2;
                // PickFolder sets the chosen path on the folder dialog and confirms it.
                Wizard.Watch(() => wizard.Click("browseButton"), dialog => Wizard.PickFolder(dialog, chosen));
                string output = wizard.Control<TextBox>("outputPathTextBox").Text;
                Assert.StartsWith(chosen, output);
                // The program adds a folder of its own below the chosen one rather than writing
                // into it directly.
                Assert.NotEqual(chosen, output);
                // That inner folder is created at once, not only when the run starts.
                Assert.True(Directory.Exists(output));

                // Format 0 takes the file named in the save dialog.
                SelectFormatZero(formats);
                // The save dialog resolves the bare name "store" in the chosen folder, giving
                // chosen/store in the box.
                wizard.Get<SaveFileDialog>("outputFileDialog").InitialDirectory = chosen;
                Wizard.FilesToPick = new[] { "store" };
                try
                {
                    wizard.Click("browseButton");
                }
                finally
                {
                    Wizard.FilesToPick = null;
                }
                Assert.Equal(Path.Combine(chosen, "store"), wizard.Control<TextBox>("outputPathTextBox").Text);
            }
        }

        /// <summary>
        /// Covers a full two-file EML run: progress state during it, files written, the notices at
        /// its end and the lines added to the logs.
        /// </summary>
        [Fact]
        public void A_run_shows_progress_then_writes_the_logs_and_ends_with_the_notices()
        {
            using (Wizard wizard = new Wizard())
            {
                string output = ToOptions(wizard, 2, out _);
                // outputDirectory holds the program's log files, not the conversion output.
                string logFolder = wizard.Get<string>("outputDirectory");
                // Sizes taken before the run, so only what the run appends is read later, even if
                // the logs already held lines.
                Dictionary<string, long> before = Directory.GetFiles(logFolder).ToDictionary(f => f, f => new FileInfo(f).Length);
                // The whole run is inside Watch, so the worker's closing notices are recorded as
                // well.
                List<string> boxes = Wizard.Watch(() =>
                {
                    Thread worker = StartRun(wizard, output);
                    // The run has started: the button now cancels, and progress counts the two files.
                    Assert.NotNull(worker);
                    Assert.True(wizard.Control<ProgressBar>("progressBar").Visible);
                    Assert.True(wizard.Control<Label>("percentLabel").Visible);
                    // The progress maximum is the number of selected items, here the two files.
                    Assert.Equal(2, wizard.Control<ProgressBar>("progressBar").Maximum);
                    Assert.False(wizard.Control<ComboBox>("formatComboBox").Enabled);
                    // AwaitEnd pumps messages, which lets the blocked worker go on, and answers
                    // its notices until the thread ends.
                    AwaitEnd(worker);
                    Assert.True(wizard.Control<ComboBox>("formatComboBox").Enabled);
                });
                // One file per message, since StartRun names files by item number.
                Assert.Equal(2, Directory.GetFiles(output, "*", SearchOption.AllDirectories).Length);
                Assert.False(wizard.Control<ProgressBar>("progressBar").Visible);

                // The completion message, the trial notice, then the error of opening the log with
                // the table's blank program name.
                Assert.Equal(new[] { "OK", "OK", "OK" }, boxes);

                // Both logs got the run header; the summary log names the output folder.
                string[] grown = Directory.GetFiles(logFolder)
                    .Where(f => !before.ContainsKey(f) || new FileInfo(f).Length > before[f]).ToArray();
                // Exactly two log files grew or appeared during the run.
                Assert.Equal(2, grown.Length);
                foreach (string log in grown)
                {
                    string[] added = NewLines(log, before);
                    Assert.True(added.Length >= 4);
                    Assert.Equal(added[0], added[2]);
                }
                // At least one of the logs records the output folder in the lines the run added.
                Assert.Contains(grown, log => NewLines(log, before).Any(line => line.Contains(output)));
            }
        }

        /// <summary>
        /// Returns the lines a log gained after its size was recorded: a log of 120 bytes that is
        /// now 200 gives the last 80 bytes decoded, and a log that is new is read whole. The skip
        /// is counted in bytes, so it starts at the first appended byte whatever the text's
        /// encoding width; leading empty lines are dropped so a header after a blank line lands at
        /// index 0.
        /// </summary>
        private static string[] NewLines(string log, Dictionary<string, long> before)
        {
            byte[] all = File.ReadAllBytes(log);
            int skip = before.ContainsKey(log) ? (int)before[log] : 0;
            return Encoding.UTF8.GetString(all, skip, all.Length - skip).Split(new[] { Environment.NewLine }, StringSplitOptions.None)
                .SkipWhile(line => line.Length == 0).ToArray();
        }

        /// <summary>
        /// Covers cancelling a running conversion and the cancel label it shows.
        /// </summary>
        [Fact]
        public void A_running_conversion_is_cancelled_after_yes_to_the_question()
        {
            using (Wizard wizard = new Wizard())
            {
                // Eight files, so the run is still going when the cancel click comes.
                string output = ToOptions(wizard, 8, out _);
                Thread worker = StartRun(wizard, output);
                // Yes is set before the click, as the question's answer is taken when the dialog
                // is first seen.
                Wizard.Answer = DialogResult.Yes;
                // While a run is going the start button asks whether to cancel instead of
                // starting.
                List<string> boxes = Wizard.Watch(() => wizard.Click("startButton"));
                // Only the first box is checked; later boxes come from the worker as it ends.
                Assert.Equal(new[] { "Yes|No" }, boxes.Take(1));
                Assert.True(wizard.Get<bool>("cancelRequested"));
                Assert.True(wizard.Control<Label>("cancelLabel").Visible);
                // No for the worker's remaining boxes, which are notices.
                Wizard.Answer = DialogResult.No;
                AwaitEnd(worker);
                // The cancelled run wrote fewer than all eight files.
                Assert.True(Directory.GetFiles(output, "*", SearchOption.AllDirectories).Length < 8);
                // The label is hidden again once the worker has ended.
                Assert.False(wizard.Control<Label>("cancelLabel").Visible);
            }
        }

        /// <summary>
        /// Each of six filter boxes, ticked on its own with its text left empty, must block the
        /// run.
        /// </summary>
        [Fact]
        public void A_ticked_filter_without_its_text_stops_the_run_from_starting()
        {
            using (Wizard wizard = new Wizard())
            {
                string output = ToOptions(wizard, 1, out _);
                wizard.Control<ComboBox>("formatComboBox").SelectedIndex = 2;
                wizard.Control<TextBox>("outputPathTextBox").Text = output;
                wizard.Control<CheckBox>("advancedCheck").Checked = true;
                string[] filters = { "ccCheckBox", "dateCheck", "attachmentsCheck", "ccFilterCheck", "bccFilterCheck", "customNameCheck" };
                foreach (string filter in filters)
                {
                    // Exactly one filter is ticked on each pass, and the others are cleared.
                    foreach (string other in filters) wizard.Control<CheckBox>(other).Checked = other == filter;
                    // One warning per refused start.
                    Assert.Single(Wizard.Watch(() => wizard.Click("startButton")));
                    // No worker is made, and the format list stays enabled since no run began.
                    Assert.Null(wizard.Get<Thread>("workerThread"));
                    Assert.True(wizard.Control<ComboBox>("formatComboBox").Enabled);
                }
                // Nothing at all is written to the output folder by the refused starts.
                Assert.Empty(Directory.GetFileSystemEntries(output));
            }
        }

        /// <summary>
        /// Covers the advanced filter switch, the next-to-source option, the per-folder store
        /// option and the options panel.
        /// </summary>
        [Fact]
        public void Option_switches_show_the_filters_and_lock_or_set_the_destination()
        {
            using (Wizard wizard = new Wizard())
            {
                ToOptions(wizard, 1, out string source);
                TabControl tabs = wizard.Control<TabControl>("mainTabs");
                // The filters tab is shown first, since a control on a hidden tab reports Visible
                // false whatever its own setting.
                tabs.SelectedTab = wizard.Get<TabPage>("filtersTabPage");
                CheckBox advanced = wizard.Control<CheckBox>("advancedCheck");
                string[] filterControls = { "advancedPanel", "ccCheckBox", "subjectFilterBox", "dateCheck", "fromTextBox", "attachmentsCheck", "bodyTextBox", "dateCheckBox", "startDatePicker", "customNameBox" };
                advanced.Checked = true;
                // The control's name is the assertion message, so a failure says which control was
                // wrong.
                Assert.All(filterControls, name => Assert.True(wizard.Control<Control>(name).Visible, name));
                advanced.Checked = false;
                Assert.All(filterControls, name => Assert.False(wizard.Control<Control>(name).Visible, name));

                // Output next to the source: browsing is locked and the box takes the source's
                // parent, found by a backslash, so with this path the source itself.
                tabs.SelectedTab = wizard.Get<TabPage>("runTabPage");
                wizard.Control<ComboBox>("formatComboBox").SelectedIndex = 2;
                CheckBox nextToSource = wizard.Control<CheckBox>("flattenFoldersCheckBox");
                nextToSource.Checked = true;
                Assert.False(wizard.Control<Button>("browseButton").Enabled);
                // With this path the box takes the source folder itself.
                Assert.Equal(source, wizard.Control<TextBox>("outputPathTextBox").Text);
                nextToSource.Checked = false;
                Assert.True(wizard.Control<Button>("browseButton").Enabled);
                // Unticking unlocks browsing and puts the desktop default back.
                Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), wizard.Control<TextBox>("outputPathTextBox").Text);

                // Format 0: one store per top folder turns the output file into a folder name.
                SelectFormatZero(wizard.Control<ComboBox>("formatComboBox"));
                CheckBox perFolder = wizard.Control<CheckBox>("desktopCheckBox");
                // Ticked, the box holds a folder path on the desktop; unticked, it holds a file
                // path that extends that folder path.
                perFolder.Checked = true;
                string folderName = wizard.Control<TextBox>("outputPathTextBox").Text;
                perFolder.Checked = false;
                string fileName = wizard.Control<TextBox>("outputPathTextBox").Text;
                Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), folderName);
                Assert.StartsWith(folderName, fileName);
                Assert.True(fileName.Length > folderName.Length);

                // The options tick box enables its panel.
                CheckBox options = wizard.Control<CheckBox>("optionsCheckBox");
                // The tick box enables and disables the panel rather than showing or hiding it.
                options.Checked = true;
                Assert.True(wizard.Control<Panel>("optionsPanel").Enabled);
                options.Checked = false;
                Assert.False(wizard.Control<Panel>("optionsPanel").Enabled);
            }
        }

        /// <summary>
        /// Covers exporting the filter settings and refusing to import a file that is not an
        /// export.
        /// </summary>
        [Fact]
        public void Filter_settings_are_saved_to_a_base64_file_and_a_foreign_file_is_refused()
        {
            string folder = Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                ToOptions(wizard, 1, out _);
                wizard.Control<TabControl>("mainTabs").SelectedTab = wizard.Get<TabPage>("filtersTabPage");
                // Advanced on first, so that the filter controls are in use before their values
                // are set.
                wizard.Control<CheckBox>("advancedCheck").Checked = true;
                wizard.Control<CheckBox>("dateCheck").Checked = true;
                wizard.Control<TextBox>("fromTextBox").Text = "ann@example.test";
                wizard.Control<CheckBox>("attachmentsCheck").Checked = true;
                wizard.Control<TextBox>("bodyTextBox").Text = "bob@example.test";
                wizard.Control<CheckBox>("ccCheckBox").Checked = true;
                wizard.Control<TextBox>("subjectFilterBox").Text = "Invoice";
                wizard.Control<CheckBox>("customNameCheck").Checked = true;
                wizard.Control<TextBox>("customNameBox").Text = "Archive";

                // The save dialog resolves the bare name "filters" in the test folder, where the
                // export is then read.
                wizard.Get<SaveFileDialog>("exportSaveDialog").InitialDirectory = folder;
                Wizard.FilesToPick = new[] { "filters" };
                try
                {
                    wizard.Click("exportButton");
                }
                finally
                {
                    Wizard.FilesToPick = null;
                }
                string saved = Path.Combine(folder, "filters");
                // The export is Base64 text of UTF-8 settings, so decoding it back gives readable
                // values.
                string text = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(saved)));
                // Sender, recipient, subject and custom name in the order the import reads them.
                int from = text.IndexOf("ann@example.test"), to = text.IndexOf("bob@example.test");
                int subject = text.IndexOf("Invoice"), name = text.IndexOf("Archive");
                // The decoded text is the assertion message, so a failure shows what was written.
                Assert.True(from >= 0 && from < to && to < subject && subject < name, text);

                // A file that is not Base64 is refused and changes no filter.
                string foreign = Path.Combine(folder, "foreign");
                // The foreign file is plain text and not Base64.
                File.WriteAllText(foreign, "not a settings file");
                wizard.Get<OpenFileDialog>("importOpenDialog").InitialDirectory = folder;
                Wizard.FilesToPick = new[] { "foreign" };
                try
                {
                    wizard.Click("importButton");
                }
                finally
                {
                    Wizard.FilesToPick = null;
                }
                // The filters set above are all still in place after the refused import.
                Assert.True(wizard.Control<CheckBox>("dateCheck").Checked);
                Assert.True(wizard.Control<CheckBox>("ccCheckBox").Checked);
                Assert.Equal("Invoice", wizard.Control<TextBox>("subjectFilterBox").Text);
            }
        }

        /// <summary>
        /// Covers the link handlers and the external tool button when no tool is set up.
        /// </summary>
        [Fact]
        public void Help_links_hand_their_target_to_the_system_and_the_tool_button_without_a_tool_does_nothing()
        {
            using (Wizard wizard = new Wizard())
            {
                // The blank table names no page, so the system start refuses each one.
                foreach (string handler in new[] { "OpenHelpLink", "OnOpenSupportPageClick", "OnOpenWebPageClick", "OnOpenHelpClick", "OpenHelpFile", "OpenFirstWebLink", "OpenSecondWebLink", "OpenThirdWebLink", "OnOpenProjectLinkClicked" })
                {
                    // Call rethrows the handler's own exception, so the assertion sees its real
                    // type; a handler that throws nothing fails too, since null is neither type.
                    Exception refused = Record.Exception(() => wizard.Call(handler, null, null));
                    Assert.True(refused is System.ComponentModel.Win32Exception || refused is InvalidOperationException, handler + ": " + refused);
                }
                // These three must just return without throwing.
                foreach (string handler in new[] { "OnHeaderLinkClicked", "OnFooterLinkClicked", "OnSupportLinkClicked" })
                    wizard.Call(handler, null, null);

                int formats = wizard.Control<ComboBox>("formatComboBox").Items.Count;
                // With no tool the button opens no dialog, leaves the running flag clear and adds
                // no format.
                Assert.Empty(Wizard.Watch(() => wizard.Call("RunExternalTool", null, EventArgs.Empty)));
                Assert.False(wizard.Get<bool>("IsExternalRunning"));
                Assert.Equal(formats, wizard.Control<ComboBox>("formatComboBox").Items.Count);
            }
        }

        /// <summary>
        /// Covers drag and drop of a source path onto the source box.
        /// </summary>
        [Fact]
        public void A_single_dropped_path_becomes_the_source_setting_and_more_are_refused()
        {
            string folder = Mail.NewFolder();
            using (Wizard wizard = new Wizard())
            {
                wizard.Click("startButton");
                TextBox box = wizard.Control<TextBox>("folderTextBox");
                // A file drop is accepted as a copy.
                DragEventArgs enter = Drop(new DataObject(DataFormats.FileDrop, new[] { folder }));
                Wizard.Raise(box, "OnDragEnter", enter);
                Assert.Equal(DragDropEffects.Copy, enter.Effect);
                // Plain text is refused with no effect.
                DragEventArgs text = Drop(new DataObject(DataFormats.Text, "text"));
                Wizard.Raise(box, "OnDragEnter", text);
                Assert.Equal(DragDropEffects.None, text.Effect);

                // The trailing spaces are trimmed before the path is stored.
                Wizard.Raise(box, "OnDragDrop", Drop(new DataObject(DataFormats.FileDrop, new[] { folder + "  " })));
                // The drop writes to the shared source setting as well as the box.
                Assert.Equal(folder, global::A.SourceSettings.Instance().SourcePath);
                Assert.Equal(folder, box.Text);

                // Two paths are refused with one warning, and the earlier path is kept.
                List<string> boxes = Wizard.Watch(() => Wizard.Raise(box, "OnDragDrop", Drop(new DataObject(DataFormats.FileDrop, new[] { folder, folder + "2" }))));
                Assert.Single(boxes);
                Assert.Equal(folder, global::A.SourceSettings.Instance().SourcePath);
                Assert.Equal(folder, box.Text);
                // Next goes on with the dropped folder.
                wizard.Click("startButton");
                // The wizard moves to step 3 with the dropped path.
                Assert.Equal(3, wizard.Get<int>("wizardStep"));
            }
        }

        /// <summary>
        /// Key state and position zero, all effects allowed and none set, so the effect read later
        /// is the one the handler set.
        /// </summary>
        private static DragEventArgs Drop(IDataObject data) => new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);

        /// <summary>
        /// Covers the close and back questions and their refusal while a worker lives.
        /// </summary>
        [Fact]
        public void Back_and_close_ask_first_and_are_refused_while_a_conversion_runs()
        {
            using (Wizard wizard = new Wizard())
            {
                string output = ToOptions(wizard, 8, out _);
                // Answer No: the window stays open and on its step.
                Wizard.Answer = DialogResult.No;
                // Close asks first; No cancels it, so the window is neither closed nor disposed.
                Assert.Equal(new[] { "Yes|No" }, Wizard.Watch(() => wizard.Window.Close()));
                Assert.False(wizard.Window.IsDisposed);
                Assert.True(wizard.Window.Visible);
                // Back asks the same question and No keeps the wizard on step 4.
                Assert.Equal(new[] { "Yes|No" }, Wizard.Watch(() => wizard.Click("backButton")));
                Assert.Equal(4, wizard.Get<int>("wizardStep"));

                // While the worker lives, both only show a warning.
                Thread worker = StartRun(wizard, output);
                // During the run both back and close only warn, with a single OK button.
                Assert.Equal(new[] { "OK" }, Wizard.Watch(() => wizard.Click("backButton")));
                Assert.Equal(new[] { "OK" }, Wizard.Watch(() => wizard.Window.Close()));
                Assert.Equal(4, wizard.Get<int>("wizardStep"));
                Assert.False(wizard.Window.IsDisposed);
                // The worker has to end before back is allowed again.
                AwaitEnd(worker);

                // With the run over, Yes steps back.
                Wizard.Answer = DialogResult.Yes;
                wizard.Click("backButton");
                Assert.Equal(3, wizard.Get<int>("wizardStep"));
                // Back to No, so the window's disposal at the end of the test is not met with Yes.
                Wizard.Answer = DialogResult.No;
            }
        }
    }

    internal sealed partial class Wizard
    {
        /// <summary>
        /// Runs the action and returns the button captions, joined by '|', of each dialog answered
        /// meanwhile. Each is handed to handle, or else (or if handle fails) answered with
        /// <see cref="Answer"/>.
        /// </summary>
        public static List<string> Watch(Action action, Action<Form> handle = null)
        {
            // A new list for each call, so captions from earlier actions are never mixed in.
            List<string> seen = new List<string>();
            // Read from static fields by AnswerOpenDialogs, which runs from the timer or from Pump
            // while the action waits in a dialog's modal loop.
            watchSeen = seen;
            watchHandle = handle;
            try
            {
                // The action runs on this thread, so any dialog it opens is shown, answered and
                // recorded before it returns.
                action();
            }
            finally
            {
                // Cleared in finally, so a failing action leaves no handler or list for later
                // dialogs; a dialog already seen keeps the handler it was given.
                watchSeen = null;
                watchHandle = null;
            }
            return seen;
        }

        /// <summary>Chooses the folder in an open folder dialog and confirms it.</summary>
        public static void PickFolder(Form dialog, string folder)
        {
            // All nested controls of the dialog are gathered, to find its folder tree.
            List<System.Windows.Forms.Control> all = new List<System.Windows.Forms.Control>();
            Collect(dialog, all);
            TreeView tree = all.OfType<TreeView>().First();
            // The dialog object is reached through the tree's private parentDialog field, so that
            // its SelectedPath can be set directly rather than by walking the tree.
            FolderBrowserDialog owner = (FolderBrowserDialog)tree.GetType().GetField("parentDialog", Members).GetValue(tree);
            owner.SelectedPath = folder;
            // Setting the result closes the dialog with OK, and the program reads the path set
            // above.
            dialog.DialogResult = DialogResult.OK;
        }

        /// <summary>Raises a control's event through its protected On… method, as the control would.</summary>
        public static void Raise(System.Windows.Forms.Control control, string method, EventArgs args)
        {
            try
            {
                // The protected On… method is found on the Control type with nonpublic flags and
                // runs the handlers attached to that event.
                typeof(System.Windows.Forms.Control).GetMethod(method, Members).Invoke(control, new object[] { args });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // The handler's own exception is rethrown, so tests see its type and not the
                // reflection wrapper.
                throw e.InnerException;
            }
        }
    }
}
