/*
 * Handles the main wizard form's UI events. ResetWizardPage reads the chosen conversion mode from
 * formatComboBox into ConversionMode. It then decides which source, credential, output and option
 * controls are shown and proposes a default output path. UpdateProgress later reads ConversionMode
 * to decide where the mapping tab goes and how the mailbox mapping grid is filled. UpdateProgress,
 * ActivateWindow, SetStatusMessage and ReportProgress may be called from worker threads, so each
 * first moves itself onto the UI thread before touching controls. StartTimer has to run before
 * ReportProgress for elapsed and remaining times to appear, and StopTimer freezes the stopwatch
 * those times come from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using App.Text;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        private void OnHeaderLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }
        private void OnFooterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }
        private void OnSupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }
        /// <summary>
        /// Lets the user pick a source folder. On confirmation the path goes both to folderTextBox
        /// and to strSourceDirectory, and selectFilesOnly is cleared so the choice counts as a
        /// whole folder rather than single files. strSourceDirectory is read again by
        /// ResetWizardPage when the flatten option is checked.
        /// </summary>
        private void BrowseSourceFolder2(object sender, EventArgs e)
        {
            try
            {
                // The dialog is shown modally against this form's window handle, and ShowDialog
                // returns true only when the user confirms a folder.
                var dialog = new FolderSelect.FolderSelectDialog();
                if (dialog.ShowDialog(this.Handle))
                {
                    folderTextBox.Text = dialog.FileName;
                    selectFilesOnly = false;
                    strSourceDirectory = dialog.FileName;
                }
            }
            catch
            {
                // Any exception from creating or showing the dialog is swallowed; its only visible
                // effect is that loadingGroup is hidden.
                loadingGroup.Visible = false;
            }
        }
        private void OnWizardPageShown(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Reacts to a node's check state by expanding it fully and then copying its new state to
        /// its children; a node without children is only expanded.
        /// </summary>
        private void OnTreeNodeChecked(object sender, TreeViewEventArgs e)
        {
            // Expansion happens for every node whose state changed, leaf or not, before the child
            // count is tested.
            e.Node.ExpandAll();
            if (e.Node.Nodes.Count != 0)
            {
                // Children follow the parent in both directions, so checking or unchecking a
                // parent gives its children the same state.
                if (e.Node.Checked)
                {
                    this.ApplyCheckToChildren(e.Node);
                }
                else
                {
                    ApplyCheckToSubtree(e.Node);
                }
            }
        }
        /// <summary>
        /// Copies the parent's Checked value onto each direct child. Only one level is assigned
        /// here; grandchildren change only if the tree raises its check event again for each child.
        /// </summary>
        private void ApplyCheckToChildren(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
            }
        }
        /// <summary>
        /// Makes the same assignment as ApplyCheckToChildren: each direct child takes the parent's
        /// Checked value. OnTreeNodeChecked uses it on the unchecked path.
        /// </summary>
        private void ApplyCheckToSubtree(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
            }
        }
        private void OnTreeNodeSelected(object sender, TreeViewEventArgs e)
        {
        }
        /// <summary>
        /// Owner-draw hook for the folder tree. Root nodes (Level 0) are passed to
        /// TreeViewExtensions.HideCheckBox, and every node, root or not, is then drawn by the
        /// default renderer because DrawDefault is set.
        /// </summary>
        private void OnDrawFolderTreeNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (e.Node.Level == 0) { TreeViewExtensions.HideCheckBox(e.Node); }
            e.DrawDefault = true;
        }
        private void OnWizardLoadCompleted(object sender, EventArgs e)
        {
        }
        private void OnOptionsChanged(object sender, EventArgs e)
        {
        }
        private void OnDestinationChanged(object sender, EventArgs e)
        {
        }
        private void OnFormatChanged(object sender, EventArgs e)
        {
        }
        private void OnFilterChanged(object sender, EventArgs e)
        {
        }
        private void OnSelectionChanged(object sender, EventArgs e)
        {
        }
        private void PaintHeaderPanel(object sender, PaintEventArgs e)
        {
        }
        private void OnProgressStepChanged(object sender, EventArgs e)
        {
        }
        private void OnPasswordChanged(object sender, EventArgs e)
        {
        }
        private void PaintFooterPanel(object sender, PaintEventArgs e)
        {
        }
        private void OnResultViewChanged(object sender, EventArgs e)
        {
        }
        private void PaintSummaryPanel(object sender, PaintEventArgs e)
        {
        }
        private void PaintProgressPanel(object sender, PaintEventArgs e)
        {
        }
        private void PaintStatusPanel(object sender, PaintEventArgs e)
        {
        }
        private void OnAccountsChanged(object sender, EventArgs e)
        {
        }
        private void PaintNavigationPanel(object sender, PaintEventArgs e)
        {
        }
        private void OnWizardClosing(object sender, CancelEventArgs e)
        {
        }
        private void OnLanguageChanged(object sender, EventArgs e)
        {
        }
        private void OnModeChanged(object sender, EventArgs e)
        {
        }
        private void OnOutputFolderChanged(object sender, EventArgs e)
        {
        }
        private void OnAttachmentsChanged(object sender, EventArgs e)
        {
        }
        private void OnDateRangeChanged(object sender, EventArgs e)
        {
        }
        private void PaintButtonPanel(object sender, PaintEventArgs e)
        {
        }
        private void OnSplitOptionChanged(object sender, EventArgs e)
        {
        }
        private void OnEncodingChanged(object sender, EventArgs e)
        {
        }
        private void OnPreviewRequested(object sender, EventArgs e)
        {
        }
        private void OnPreviewClosed(object sender, EventArgs e)
        {
        }
        private void OnCheckAllChanged(object sender, EventArgs e)
        {
        }
        private void OnCheckNoneChanged(object sender, EventArgs e)
        {
        }
        private void OnHelpRequested(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the link through the shell with a ProcessStartInfo built from a StringTable entry;
        /// there is no try here, so an exception from Process.Start reaches the caller.
        /// </summary>
        private void OpenFirstWebLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.CachedText459()));
        }
        /// <summary>
        /// Same pattern as OpenFirstWebLink, with its target text taken from
        /// StringTable.CachedText460.
        /// </summary>
        private void OpenSecondWebLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.CachedText460()));
        }
        /// <summary>
        /// Same pattern as the two link handlers above, with its target text taken from
        /// StringTable.CachedString104.
        /// </summary>
        private void OpenThirdWebLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.CachedString104()));
        }
        private void OnResetRequested(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the options page for the mode chosen in formatComboBox. Every optional control
        /// is first reset, then one branch per mode group turns on what that mode uses and fills in
        /// a default output path. The branch also sets statusText, and for modes 26 and 27 it sets
        /// profileFolderFound and exportRootPath.
        /// </summary>
        private void ResetWizardPage(object sender, EventArgs e)
        {
            // Every optional control goes back to a known default: hidden, unchecked and with its
            // standard label. The mode branches below then only turn on what they need; without
            // this, controls from an earlier mode would stay visible or checked.
            startButton.Text = StringTable.CachedString35();
            hostLabel.Visible = false;
            hostTextBox.Visible = false;
            portLabel.Visible = false;
            portTextBox.Visible = false;
            adminModeLabel.Visible = false;
            adminModeCheckBox.Visible = false;
            // The output path text is cleared here, and most branches below replace it with a
            // mode-specific default.
            outputPathTextBox.Text = StringTable.CachedString1();
            passwordLabel.Text = StringTable.CachedString184();
            passwordBox.UseSystemPasswordChar = true;
            anonymousCheckBox.Visible = false;
            anonymousCheckBox.Checked = false;
            infoLabel.Visible = false;
            browseButton.Enabled = true;
            noteLabel.Visible = false;
            flattenFoldersCheckBox.Text = StringTable.CachedString165();
            extractEnabled.Text = StringTable.CachedString325();
            extractFromBody.Text = StringTable.CachedString315();
            extractEnabled.Visible = false;
            contactsCheckBox.Visible = false;
            calendarCheckBox.Visible = false;
            includeCc.Visible = false;
            includeBcc.Visible = false;
            extractFromBody.Visible = false;
            remindersCheckBox.Visible = false;
            extractEnabled.Checked = false;
            contactsCheckBox.Checked = false;
            calendarCheckBox.Checked = false;
            includeCc.Checked = false;
            includeBcc.Checked = false;
            extractFromBody.Checked = false;
            remindersCheckBox.Checked = false;
            flattenFoldersCheckBox.Checked = false;
            pathCheckBox.Visible = false;
            flatLayoutCheckBox.Visible = false;
            enableOptionCheck.Visible = false;
            namingModeCombo.Visible = false;
            enableOptionCheck.Enabled = false;
            namingModeCombo.Enabled = false;
            extraOptionsPanel.Visible = false;
            hintLabel2.Visible = false;
            captionLabel.Visible = false;
            captionLabel.Text = StringTable.CachedString131();
            hintLabel2.Text = StringTable.CachedString129();
            // The mapping tab is removed on every reset, and UpdateProgress inserts it again at a
            // mode-dependent index once accounts are loaded.
            mainTabs.TabPages.Remove(mappingTabPage);
            // ConversionMode is the shared value that picks the branch below and that
            // UpdateProgress reads later. Modes 0 and 23 write one output file; modes 14, 15 and
            // 30 through 37 take account-style input; every other mode writes into an output
            // folder.
            ConversionMode = formatComboBox.SelectedIndex;
            if (ConversionMode == 0)
            {
                // Mode 0 writes a single output file. The account fields are hidden, and the path
                // box, browse button and desktop checkbox are shown.
                folderLabel.Visible = true;
                outputPathTextBox.Visible = true;
                browseButton.Visible = true;
                sourceLabel.Visible = false;
                userNameBox.Visible = false;
                passwordLabel.Visible = false;
                passwordBox.Visible = false;
                hostLabel.Visible = false;
                portLabel.Visible = false;
                hostTextBox.Visible = false;
                portTextBox.Visible = false;
                desktopCheckBox.Visible = true;
                flattenFoldersCheckBox.Visible = false;
                // The format choice is disabled and hidden for this mode, so no format or flatten
                // option applies here.
                formatCombo.Enabled = false;
                formatCombo.Visible = false;
                formatLabel.Visible = false;
                // The dialog's InitialDirectory is copied from the text box while it still holds
                // only the desktop folder, before the file name is appended below.
                outputPathTextBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                outputFileDialog.InitialDirectory = outputPathTextBox.Text;
                statusText = StringTable.CachedString100();
                // The timestamp uses the format string StringTable.CachedString51 and is used only
                // when the default prefix rule applies.
                string timestamp = System.DateTime.Now.ToString(StringTable.CachedString51());
                string fileName = string.Empty;
                // If fileNamePrefix differs from StringTable.CachedString0, it is used alone as
                // the name. Otherwise the name is built as prefix + StringTable.CachedString93 +
                // timestamp, so a run with that prefix gets a time-stamped name.
                if (fileNamePrefix != StringTable.CachedString0()) fileName = fileNamePrefix;
                else fileName = fileNamePrefix + StringTable.CachedString93() + timestamp;
                outputFileDialog.FileName = fileName;
                outputFileDialog.Filter = StringTable.CachedText445();
                // The shown path is desktop folder + StringTable.CachedString16 + file name +
                // StringTable.CachedText461, while the dialog's FileName keeps only the bare name.
                outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString16() + fileName + StringTable.CachedText461();
            }
            else
            {
                // All non-zero modes hide the desktop checkbox and the naming controls; later
                // branches turn the naming controls back on where they apply.
                desktopCheckBox.Visible = false;
                enableOptionCheck.Visible = false;
                namingModeCombo.Visible = false;
                enableOptionCheck.Enabled = false;
                namingModeCombo.Enabled = false;
                // The condition is true for modes 14, 15 and 30 through 36, where none of the
                // inequalities holds, and also for 37, which the final OR adds. These modes show a
                // user name field instead of an output folder.
                if (!(ConversionMode != 14 && ConversionMode != 15 && ConversionMode != 30 && ConversionMode != 31 && ConversionMode != 32 && ConversionMode != 33 && ConversionMode != 34 && ConversionMode != 35 && ConversionMode != 36) || ConversionMode == 37)
                {
                    // Mode 14 offers anonymous access, checked by default, together with the
                    // layout and naming controls.
                    if (ConversionMode == 14)
                    {
                        hintLabel2.Visible = true;
                        captionLabel.Visible = true;
                        anonymousCheckBox.Visible = true;
                        anonymousCheckBox.Checked = true;
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        // The naming combo is enabled only while enableOptionCheck is checked; the
                        // same pairing repeats in each account mode below.
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                        sourceLabel.Text = StringTable.CachedText462();
                        // With anonymous access checked, the path option, password fields and
                        // captions are hidden and infoLabel is shown. Unchecked, the caption and
                        // hint get mode-specific texts instead.
                        if (anonymousCheckBox.Checked)
                        {
                            pathCheckBox.Visible = false;
                            passwordLabel.Visible = false;
                            passwordBox.Visible = false;
                            captionLabel.Visible = false;
                            hintLabel2.Visible = false;
                            infoLabel.Visible = true;
                        }
                        else
                        {
                            infoLabel.Visible = false;
                            captionLabel.Text = StringTable.CachedText463();
                            hintLabel2.Visible = true;
                            hintLabel2.Text = StringTable.CachedText464();
                        }
                    }
                    else if (ConversionMode == 15)
                    {
                        // Mode 15 has no anonymous option; it shows the layout and naming controls
                        // plus its own caption, hint and source label texts.
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                        hintLabel2.Visible = true;
                        captionLabel.Visible = true;
                        captionLabel.Text = StringTable.CachedText465();
                        hintLabel2.Text = StringTable.CachedText464();
                        sourceLabel.Text = StringTable.CachedText466();
                    }
                    else if (ConversionMode == 30)
                    {
                        // Mode 30 only relabels the source and turns on the layout and naming
                        // controls; its password fields are hidden further down.
                        sourceLabel.Text = StringTable.CachedString181();
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                    }
                    else if (ConversionMode == 31)
                    {
                        // Modes 31, 32 and 33 share the mapping tab title and title label texts
                        // and differ in the source label and the admin-mode label text.
                        mappingTabPage.Text = StringTable.CachedText467();
                        mappingTitleLabel.Text = StringTable.CachedText468();
                        sourceLabel.Text = StringTable.CachedText469();
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                        adminModeCheckBox.Visible = true;
                        adminModeLabel.Visible = true;
                        adminModeLabel.Text = StringTable.CachedText470();
                        // When admin mode is already checked, the start button gets
                        // StringTable.CachedString38; otherwise it keeps the text set at the top
                        // of the method.
                        if (adminModeCheckBox.Checked) startButton.Text = StringTable.CachedString38();
                    }
                    else if (ConversionMode == 32)
                    {
                        mappingTabPage.Text = StringTable.CachedText467();
                        mappingTitleLabel.Text = StringTable.CachedText468();
                        sourceLabel.Text = StringTable.CachedText471();
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                        adminModeCheckBox.Visible = true;
                        adminModeLabel.Visible = true;
                        adminModeLabel.Text = StringTable.CachedString139();
                        if (adminModeCheckBox.Checked) startButton.Text = StringTable.CachedString38();
                    }
                    else if (ConversionMode == 33)
                    {
                        mappingTabPage.Text = StringTable.CachedText467();
                        mappingTitleLabel.Text = StringTable.CachedText468();
                        sourceLabel.Text = StringTable.CachedText472();
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                        adminModeCheckBox.Visible = true;
                        adminModeLabel.Visible = true;
                        adminModeLabel.Text = StringTable.CachedString139();
                        if (adminModeCheckBox.Checked) startButton.Text = StringTable.CachedString38();
                    }
                    else if (ConversionMode == 34)
                    {
                        // Mode 34 repeats the mode 14 setup with its own source label and caption
                        // text.
                        hintLabel2.Visible = true;
                        captionLabel.Visible = true;
                        anonymousCheckBox.Visible = true;
                        anonymousCheckBox.Checked = true;
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                        sourceLabel.Text = StringTable.CachedText473();
                        if (anonymousCheckBox.Checked)
                        {
                            pathCheckBox.Visible = false;
                            passwordLabel.Visible = false;
                            passwordBox.Visible = false;
                            captionLabel.Visible = false;
                            hintLabel2.Visible = false;
                            infoLabel.Visible = true;
                        }
                        else
                        {
                            infoLabel.Visible = false;
                            captionLabel.Text = StringTable.CachedText474();
                            hintLabel2.Visible = true;
                            hintLabel2.Text = StringTable.CachedText464();
                        }
                    }
                    else if (ConversionMode == 35)
                        sourceLabel.Text = StringTable.CachedText475();
                    else if (ConversionMode == 36)
                        sourceLabel.Text = StringTable.CachedText476();
                    else if (ConversionMode == 37)
                        sourceLabel.Text = StringTable.CachedText477();
                    // Shared tail for every account mode: status text, hidden flatten and format
                    // controls, and then the visibility of the path, password and server fields.
                    statusText = StringTable.CachedString94();
                    flattenFoldersCheckBox.Visible = false;
                    formatCombo.Enabled = false;
                    formatCombo.Visible = false;
                    formatLabel.Visible = false;
                    // The path option stays hidden for modes 30 through 33. For the other account
                    // modes it is shown only while anonymous access is unchecked, so with
                    // anonymous on it remains hidden.
                    if (ConversionMode != 30 && ConversionMode != 31 && ConversionMode != 32 && ConversionMode != 33)
                    {
                        if (!anonymousCheckBox.Checked) pathCheckBox.Visible = true;
                    }
                    else
                        pathCheckBox.Visible = false;
                    // Account modes hide the output folder box and browse button and show the
                    // source label and user name field in their place.
                    folderLabel.Visible = false;
                    outputPathTextBox.Visible = false;
                    browseButton.Visible = false;
                    sourceLabel.Visible = true;
                    userNameBox.Visible = true;
                    // Modes 30 and 31 never show the password. The others show it unless anonymous
                    // access is checked, in which case the visibility set earlier in the branch
                    // stands.
                    if (ConversionMode == 30 || ConversionMode == 31)
                    {
                        passwordLabel.Visible = false;
                        passwordBox.Visible = false;
                    }
                    else
                    {
                        if (!anonymousCheckBox.Checked)
                        {
                            passwordLabel.Visible = true;
                            passwordBox.Visible = true;
                        }
                    }
                    // The output path box is hidden in these modes but still receives the current
                    // timestamp text.
                    string timestampText = System.DateTime.Now.ToString(StringTable.CachedString51());
                    outputPathTextBox.Text = timestampText;
                    // Server fields per mode: 31 only enables admin mode; 32 and 33 show a host
                    // field without a port and enable admin mode; 37 shows host and port plus the
                    // layout and naming controls; the other account modes hide host and port.
                    if (ConversionMode == 31)
                    {
                        adminModeCheckBox.Enabled = true;
                    }
                    else if (ConversionMode == 32 || ConversionMode == 33)
                    {
                        hostLabel.Visible = true;
                        hostLabel.Text = StringTable.CachedText478();
                        hostTextBox.Visible = true;
                        portLabel.Visible = false;
                        portTextBox.Visible = false;
                        adminModeCheckBox.Enabled = true;
                    }
                    else if (ConversionMode == 37)
                    {
                        flatLayoutCheckBox.Visible = true;
                        enableOptionCheck.Visible = true;
                        namingModeCombo.Visible = true;
                        enableOptionCheck.Enabled = true;
                        if (enableOptionCheck.Checked) namingModeCombo.Enabled = true;
                        else namingModeCombo.Enabled = false;
                        hostLabel.Visible = true;
                        hostLabel.Text = StringTable.CachedText479();
                        portLabel.Visible = true;
                        hostTextBox.Visible = true;
                        portTextBox.Visible = true;
                    }
                    else
                    {
                        hostLabel.Visible = false;
                        portLabel.Visible = false;
                        hostTextBox.Visible = false;
                        portTextBox.Visible = false;
                    }
                }
                else if (ConversionMode == 23)
                {
                    // Mode 23 follows the same single-file pattern as mode 0, using its own dialog
                    // filter and trailing text. It leaves the desktop checkbox hidden, as set for
                    // all non-zero modes.
                    folderLabel.Visible = true;
                    outputPathTextBox.Visible = true;
                    browseButton.Visible = true;
                    sourceLabel.Visible = false;
                    userNameBox.Visible = false;
                    passwordLabel.Visible = false;
                    passwordBox.Visible = false;
                    hostLabel.Visible = false;
                    portLabel.Visible = false;
                    hostTextBox.Visible = false;
                    portTextBox.Visible = false;
                    flattenFoldersCheckBox.Visible = false;
                    formatCombo.Enabled = false;
                    formatCombo.Visible = false;
                    formatLabel.Visible = false;
                    outputPathTextBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    outputFileDialog.InitialDirectory = outputPathTextBox.Text;
                    statusText = StringTable.CachedString100();
                    string timestamp = System.DateTime.Now.ToString(StringTable.CachedString51());
                    string fileName = string.Empty;
                    if (fileNamePrefix != StringTable.CachedString0()) fileName = fileNamePrefix;
                    else fileName = fileNamePrefix + StringTable.CachedString93() + timestamp;
                    outputFileDialog.FileName = fileName;
                    outputFileDialog.Filter = StringTable.CachedText480();
                    outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString16() + fileName + StringTable.CachedText481();
                }
                else
                {
                    // Folder-output modes start with the format combo and output folder visible
                    // and all account fields hidden; the sub-branches below adjust this further.
                    formatCombo.Enabled = true;
                    formatCombo.Visible = true;
                    formatLabel.Visible = true;
                    folderLabel.Visible = true;
                    outputPathTextBox.Visible = true;
                    browseButton.Visible = true;
                    sourceLabel.Visible = false;
                    userNameBox.Visible = false;
                    passwordLabel.Visible = false;
                    passwordBox.Visible = false;
                    hostLabel.Visible = false;
                    portLabel.Visible = false;
                    hostTextBox.Visible = false;
                    portTextBox.Visible = false;
                    if (ConversionMode == 21)
                    {
                        // Mode 21 shows the six extraction checkboxes and checks all of them, and
                        // it hides the format choice. It proposes a desktop output path with the
                        // same prefix-or-timestamp rule as mode 0, but with no trailing file text.
                        extractEnabled.Visible = true;
                        contactsCheckBox.Visible = true;
                        calendarCheckBox.Visible = true;
                        includeCc.Visible = true;
                        includeBcc.Visible = true;
                        extractFromBody.Visible = true;
                        extractEnabled.Checked = true;
                        contactsCheckBox.Checked = true;
                        calendarCheckBox.Checked = true;
                        includeCc.Checked = true;
                        includeBcc.Checked = true;
                        extractFromBody.Checked = true;
                        formatCombo.Enabled = false;
                        flattenFoldersCheckBox.Visible = false;
                        formatLabel.Visible = false;
                        formatCombo.Visible = false;
                        string timestamp = System.DateTime.Now.ToString(StringTable.CachedString51());
                        string outputPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                        if (fileNamePrefix != StringTable.CachedString0()) outputPath = outputPath + StringTable.CachedString16() + fileNamePrefix;
                        else outputPath = outputPath + StringTable.CachedString16() + fileNamePrefix + StringTable.CachedString93() + timestamp;
                        outputPathTextBox.Text = outputPath;
                        statusText = StringTable.CachedString94();
                    }
                    else if (ConversionMode == 26)
                    {
                        // Mode 26 looks for a profile folder under the roaming application-data
                        // folder. profileFolderFound starts false and becomes true only when a
                        // folder is chosen below.
                        flattenFoldersCheckBox.Visible = false;
                        profileFolderFound = false;
                        formatCombo.Enabled = false;
                        formatCombo.Visible = false;
                        formatLabel.Visible = false;
                        string profilesRoot = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                        profilesRoot += StringTable.CachedText482();
                        // If the profiles root does not exist, a warning is shown and the method
                        // returns at once, leaving the controls as already set above.
                        if (!System.IO.Directory.Exists(profilesRoot))
                        {
                            string missingMessage = StringTable.CachedText483();
                            System.Windows.Forms.MessageBoxButtons missingButtons = MessageBoxButtons.OK;
                            System.Windows.Forms.DialogResult missingResult = MessageBox.Show(missingMessage, messageCaption, missingButtons, MessageBoxIcon.Exclamation);

                            return;
                        }
                        string profileName = string.Empty;
                        // Reads the second line of a settings file under application data as the
                        // preferred profile name. A missing file, a read error, or a file with
                        // fewer than two lines throws and is swallowed, leaving profileName empty
                        // or null.
                        try
                        {
                            string iniPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                            iniPath += StringTable.CachedText484();
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(iniPath))
                            {
                                reader.ReadLine();//Skip 1st line as we need to read 2nd line
                                profileName = reader.ReadLine();
                                // Every occurrence of StringTable.CachedText485 in the line is
                                // replaced with StringTable.CachedString1.
                                profileName = profileName.Replace(StringTable.CachedText485(), StringTable.CachedString1());
                            }
                        }
                        catch { }
                        statusText = StringTable.CachedString94();
                        System.IO.DirectoryInfo rootInfo = new System.IO.DirectoryInfo(profilesRoot);
                        string profilePath = string.Empty;
                        // The named profile is used only if its folder exists and the name is
                        // non-empty. Otherwise the first subfolder whose name ends with
                        // StringTable.CachedText486 is taken, in whatever order
                        // EnumerateDirectories yields them.
                        if (System.IO.Directory.Exists(profilesRoot + StringTable.CachedString16() + profileName) && !string.IsNullOrEmpty(profileName))
                        {
                            profilePath = profilesRoot + StringTable.CachedString16() + profileName;
                        }
                        else
                        {
                            foreach (System.IO.DirectoryInfo directory in rootInfo.EnumerateDirectories())
                            {
                                if (directory.Name.EndsWith(StringTable.CachedText486()))
                                {
                                    profilePath = directory.FullName;
                                    break;
                                }
                            }
                        }

                        // An empty profilePath means neither the named profile nor any matching
                        // subfolder was found; the user is warned, and the output box keeps its
                        // earlier text.
                        if (profilePath.Length > 0)
                        {
                            profileFolderFound = true;
                            // StringTable.CachedText487 is appended to the chosen folder, and the
                            // result becomes exportRootPath, which is also shown as the output
                            // path.
                            profilePath += StringTable.CachedText487();
                            exportRootPath = profilePath;
                            outputPathTextBox.Text = exportRootPath;
                        }
                        else
                        {
                            string notFoundMessage = StringTable.CachedText488();
                            System.Windows.Forms.MessageBoxButtons notFoundButtons = MessageBoxButtons.OK;
                            System.Windows.Forms.DialogResult notFoundResult = MessageBox.Show(notFoundMessage, messageCaption, notFoundButtons, MessageBoxIcon.Exclamation);

                        }
                    }
                    else if (ConversionMode == 27)
                    {
                        // Mode 27 checks a fixed folder under local application data and then that
                        // folder plus StringTable.CachedText487. profileFolderFound and
                        // exportRootPath are set only when both exist, and nothing is shown to the
                        // user if either is missing.
                        flattenFoldersCheckBox.Visible = false;
                        profileFolderFound = false;
                        formatCombo.Enabled = false;
                        formatCombo.Visible = false;
                        formatLabel.Visible = false;
                        string localProfilesPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                        localProfilesPath += StringTable.CachedText489();
                        if (System.IO.Directory.Exists(localProfilesPath))
                        {
                            // statusText is set as soon as the first folder exists, even if the
                            // sub-path checked next does not.
                            statusText = StringTable.CachedString94();
                            localProfilesPath += StringTable.CachedText487();
                            if (System.IO.Directory.Exists(localProfilesPath))
                            {
                                profileFolderFound = true;
                                exportRootPath = localProfilesPath;
                                outputPathTextBox.Text = exportRootPath;
                            }
                        }

                    }
                    else
                    {
                        // These modes hide the format choice and the flatten option. Mode 13 also
                        // shows extraOptionsPanel, and mode 24 brings the flatten checkbox back
                        // under a different caption.
                        if (ConversionMode == 5 || ConversionMode == 12 || ConversionMode == 13 || ConversionMode == 24 || ConversionMode == 26 || ConversionMode == 27)
                        {
                            formatCombo.Enabled = false;
                            formatCombo.Visible = false;
                            flattenFoldersCheckBox.Visible = false;
                            formatLabel.Visible = false;
                            flattenFoldersCheckBox.Visible = false;

                            if (ConversionMode == 13)
                            {
                                extraOptionsPanel.Visible = true;
                            }
                            else if (ConversionMode == 24)
                            {
                                flattenFoldersCheckBox.Text = StringTable.CachedText490();
                                flattenFoldersCheckBox.Visible = true;
                            }
                        }
                        else
                        {
                            // Any other folder mode shows both the format combo and the flatten
                            // option.
                            formatCombo.Enabled = true;
                            formatCombo.Visible = true;
                            flattenFoldersCheckBox.Visible = true;
                            formatLabel.Visible = true;
                        }
                        // Mode 25 keeps the format combo but hides the flatten option, overriding
                        // the branch above.
                        if (ConversionMode == 25) flattenFoldersCheckBox.Visible = false;
                        // Mode 22 shows the extraction checkboxes with alternate captions plus the
                        // reminders box. They stay unchecked because they were cleared at the top.
                        if (ConversionMode == 22)
                        {
                            extractEnabled.Text = StringTable.CachedText491();
                            extractEnabled.Visible = true;
                            contactsCheckBox.Visible = true;
                            calendarCheckBox.Visible = true;
                            includeCc.Visible = true;
                            includeBcc.Visible = true;
                            extractFromBody.Visible = true;
                            extractFromBody.Text = StringTable.CachedString368();
                            remindersCheckBox.Visible = true;
                        }
                        // Mode 22 also shows its hint and caption labels with their own texts.
                        if (ConversionMode == 22)
                        {
                            hintLabel2.Visible = true;
                            captionLabel.Visible = true;
                            hintLabel2.Text = StringTable.CachedText492();
                            captionLabel.Text = StringTable.CachedText493();
                        }
                        // With flatten checked, the output goes to the parent of
                        // strSourceDirectory: for "C:\Mail\Inbox" the last backslash is at index
                        // 7, giving "C:\Mail". A path without a backslash is used whole. The
                        // browse button is disabled in this case.
                        if (flattenFoldersCheckBox.Checked)
                        {
                            int separatorIndex = strSourceDirectory.LastIndexOf('\\');
                            if (separatorIndex != -1)
                            {
                                string sourceDirectory = strSourceDirectory;
                                outputPathTextBox.Text = sourceDirectory.Substring(0, separatorIndex);
                            }
                            else outputPathTextBox.Text = strSourceDirectory;
                            statusText = StringTable.CachedString94();
                            browseButton.Enabled = false;
                        }
                        else
                        {
                            // Otherwise the output goes to the desktop using the
                            // prefix-or-timestamp rule. Mode 28 uses StringTable.CachedText495 as
                            // the separator before the timestamp and always appends
                            // StringTable.CachedText494.
                            string timestamp = System.DateTime.Now.ToString(StringTable.CachedString51());
                            string outputPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                            if (ConversionMode == 28)
                            {
                                if (fileNamePrefix != StringTable.CachedString0()) outputPath = outputPath + StringTable.CachedString16() + fileNamePrefix + StringTable.CachedText494();
                                else outputPath = outputPath + StringTable.CachedString16() + fileNamePrefix + StringTable.CachedText495() + timestamp + StringTable.CachedText494();
                            }
                            else
                            {
                                if (fileNamePrefix != StringTable.CachedString0()) outputPath = outputPath + StringTable.CachedString16() + fileNamePrefix;
                                else outputPath = outputPath + StringTable.CachedString16() + fileNamePrefix + StringTable.CachedString93() + timestamp;
                            }

                            outputPathTextBox.Text = outputPath;
                            statusText = StringTable.CachedString94();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores the selected index of formatCombo in fileNamingMode each time the selection
        /// changes.
        /// </summary>
        private void OnAccountSelectionChanged(object sender, EventArgs e)
        {
            fileNamingMode = formatCombo.SelectedIndex;
        }

        /// <summary>
        /// Drives the account-loading stage by code. 0 clears the mapping state, 1 builds the
        /// mapping grid from the loaded accounts, and -1 shows StringTable.CachedText501; any
        /// positive value also moves the progress bar. From a non-UI thread the call is re-sent
        /// through Invoke, which blocks the caller until the UI thread has run it. Every exception
        /// is swallowed.
        /// </summary>
        private void UpdateProgress(int value)
        {
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    statusLabel.Visible = true;
                    // A positive value is written straight to the progress bar. A value outside
                    // the bar's range throws, and the outer catch absorbs it, skipping the rest of
                    // this call.
                    if (value > 0)
                    {
                        progressBar.Value = value;
                    }
                    try
                    {
                        // Code 0 resets the mapping state. Grid rows, mailboxNames and the context
                        // menu are cleared, Next is disabled, and column 1's header is renamed for
                        // modes 31, 32 and 33.
                        if (value == 0)
                        {
                            statusLabel.Visible = true;
                            statusLabel.Text = StringTable.CachedText496();
                            nextButton.Enabled = false;
                            fileGrid.Rows.Clear();
                            mailboxNames.Clear();
                            gridContextMenu.Items.Clear();
                            if (ConversionMode == 31)
                            {
                                fileGrid.Columns[1].HeaderText = StringTable.CachedText497();
                            }
                            else if (ConversionMode == 32 || ConversionMode == 33)
                            {
                                fileGrid.Columns[1].HeaderText = StringTable.CachedText450();
                            }
                        }
                        else if (value == 1)
                        {
                            // Admin path, taken only for mode 31 with both the online mailbox and
                            // admin boxes checked. The user picks accounts in SearchMails, which
                            // is given the contacts plus mailboxAddresses and mailboxIds. Any
                            // result other than button 2 resets the controls and ends the call.
                            if (onlineMailboxCheckBox.Checked == true && adminModeCheckBox.Checked == true && ConversionMode == 31)
                            {
                                SearchMails searchDialog = new SearchMails(contacts, ConversionMode, mailboxAddresses, mailboxIds);
                                try
                                {
                                    searchDialog.strMessageBoxCaption = messageCaption;
                                    searchDialog.iListViewSelectedIndex = ConversionMode;
                                }
                                catch { }
                                // ShowDialog is modal, so iButtonPressed and strAccountsSelected
                                // are read only after the dialog closes.
                                searchDialog.ShowDialog();
                                if (searchDialog.iButtonPressed != 2)
                                {
                                    ResetControls();
                                    return;
                                }
                                // The dialog's selected accounts become mailboxNames,
                                // includeAllMailboxes is set, and the mapping tab is placed at
                                // index 3 and selected.
                                mailboxNames = searchDialog.strAccountsSelected;
                                includeAllMailboxes = true;
                                mainTabs.TabPages.Remove(mappingTabPage);
                                mainTabs.TabPages.Insert(3, mappingTabPage);
                                statusLabel.Visible = false;
                                statusLabel.Text = StringTable.CachedString1();
                                progressBar.Visible = false;
                                mainTabs.SelectedIndex = 3;
                                nextButton.Enabled = true;
                                // Adds one grid row per entry of mailboxPrefixes. Column 0 holds
                                // the prefix, and columns 1 and 2 hold placeholder texts; the
                                // matching step below may overwrite column 1.
                                int rowIndex = 0;
                                while (rowIndex < mailboxPrefixes.Count)
                                {
                                    try
                                    {
                                        fileGrid.Rows.Add();
                                        fileGrid.Rows[rowIndex].Cells[0].Value = mailboxPrefixes[rowIndex];
                                        fileGrid.Rows[rowIndex].Cells[1].Value = StringTable.CachedString105();
                                        fileGrid.Rows[rowIndex].Cells[2].Value = StringTable.CachedText452();
                                    }
                                    catch { }
                                    rowIndex++;
                                }
                                // Each mailbox name becomes a context-menu item handled by
                                // OnMappingMenuItemClick, so a name can also be assigned to a row
                                // by hand.
                                ToolStripMenuItem menuItem = null;
                                int itemIndex = 0;
                                while (itemIndex < mailboxNames.Count)
                                {
                                    try
                                    {
                                        menuItem = (ToolStripMenuItem)gridContextMenu.Items.Add(mailboxNames[itemIndex]);
                                        menuItem.Click += new EventHandler(OnMappingMenuItemClick);
                                    }
                                    catch { }

                                    itemIndex++;
                                }
                                // For each row, the first mailbox name containing its prefix,
                                // tested case-sensitively and then case-insensitively, goes to
                                // column 1, and the search stops there. If neither test matches
                                // and the prefix has a '.' past index 3, the prefix is cut at the
                                // dot and retried: "jsmith.old" has its dot at 6, so "jsmith" is
                                // searched.
                                int row = 0;
                                while (row < mailboxPrefixes.Count)
                                {
                                    try
                                    {
                                        string prefix = mailboxPrefixes[row];
                                        int nameIndex = 0;
                                        while (nameIndex < mailboxNames.Count)
                                        {
                                            try
                                            {
                                                string mailboxName = mailboxNames[nameIndex];
                                                if (mailboxName.Contains(prefix))
                                                {
                                                    fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                    break;
                                                }
                                                else if (mailboxName.IndexOf(prefix, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                    break;
                                                }
                                                else
                                                {
                                                    int dotIndex = prefix.IndexOf('.');
                                                    if (dotIndex != -1)
                                                    {
                                                        if (dotIndex > 3)
                                                        {
                                                            // The shortened prefix replaces the row's prefix for
                                                            // the remaining names in this row's search.
                                                            prefix = prefix.Substring(0, dotIndex);
                                                            if (mailboxName.Contains(prefix))
                                                            {
                                                                fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                                break;
                                                            }
                                                            else if (mailboxName.IndexOf(prefix, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                                            {
                                                                fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                            catch { }
                                            nameIndex++;
                                        }
                                    }
                                    catch { }
                                    row++;
                                }
                            }
                            else if (ConversionMode == 31 || ConversionMode == 32 || ConversionMode == 33)
                            {
                                System.Collections.Generic.List<string> selectedAccounts = new System.Collections.Generic.List<string>();
                                System.Collections.Generic.List<string> userNames = new System.Collections.Generic.List<string>();
                                // With 100 or more contacts, the user picks accounts in
                                // SearchMails, which gets no address or id lists. On button 2,
                                // each user name and account at the same index are joined with
                                // StringTable texts into one entry. An index missing from
                                // selectedAccounts throws, and that entry is skipped.
                                if (contacts.Length >= 100)
                                {
                                    SearchMails searchDialog = new SearchMails(contacts, ConversionMode, null, null);
                                    try
                                    {
                                        searchDialog.strMessageBoxCaption = messageCaption;
                                        searchDialog.iListViewSelectedIndex = ConversionMode;
                                    }
                                    catch { }
                                    searchDialog.ShowDialog();
                                    if (searchDialog.iButtonPressed == 2)
                                    {
                                        userNames = searchDialog.strUserName;
                                        selectedAccounts = searchDialog.strAccountsSelected;
                                        int accountIndex = 0;
                                        while (accountIndex < userNames.Count)
                                        {
                                            try
                                            {
                                                string account = selectedAccounts[accountIndex];
                                                string userName = userNames[accountIndex];
                                                string entry = userName + StringTable.CachedText498() + account + StringTable.CachedText499();
                                                mailboxNames.Add(entry);
                                            }
                                            catch { }
                                            accountIndex++;
                                        }
                                    }
                                }
                                // Falls back to every contact whenever nothing was selected: fewer
                                // than 100 contacts, the dialog closed without button 2, or an
                                // empty selection.
                                if (mailboxNames.Count == 0)
                                {
                                    int contactIndex = 0;
                                    while (contactIndex < contacts.Length)
                                    {
                                        try
                                        {
                                            // Uses a contact's first address. If that address
                                            // begins with StringTable.CachedText500
                                            // (case-insensitive, at position 0) and a second
                                            // address exists, the second is used instead. Only the
                                            // text before the first comma is kept. A contact with
                                            // no address throws at index 0 and is skipped.
                                            string address = ((Aspose.Email.MailAddress)contacts[contactIndex].EmailAddresses[0]).Address;
                                            if (address.IndexOf(StringTable.CachedText500(), 0, System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                if (contacts[contactIndex].EmailAddresses.Count > 1)
                                                {
                                                    address = ((Aspose.Email.MailAddress)contacts[contactIndex].EmailAddresses[1]).Address;
                                                }
                                            }
                                            string addressText = address;
                                            string[] addressParts = addressText.Split(new char[] { ',' });
                                            string displayEntry = contacts[contactIndex].DisplayName + StringTable.CachedText498() + addressParts[0] + StringTable.CachedText499();
                                            mailboxNames.Add(displayEntry);
                                        }
                                        catch { }
                                        contactIndex++;
                                    }
                                }
                                // On this path the mapping tab is placed at index 1 and selected.
                                mainTabs.TabPages.Remove(mappingTabPage);
                                mainTabs.TabPages.Insert(1, mappingTabPage);
                                statusLabel.Visible = false;
                                statusLabel.Text = StringTable.CachedString1();
                                progressBar.Visible = false;
                                mainTabs.SelectedIndex = 1;
                                nextButton.Enabled = true;
                                int rowIndex = 0;
                                while (rowIndex < mailboxPrefixes.Count)
                                {
                                    try
                                    {
                                        fileGrid.Rows.Add();
                                        fileGrid.Rows[rowIndex].Cells[0].Value = mailboxPrefixes[rowIndex];
                                        fileGrid.Rows[rowIndex].Cells[1].Value = StringTable.CachedString105();
                                        fileGrid.Rows[rowIndex].Cells[2].Value = StringTable.CachedText452();
                                    }
                                    catch { }
                                    rowIndex++;
                                }
                                ToolStripMenuItem menuItem = null;
                                int itemIndex = 0;
                                while (itemIndex < mailboxNames.Count)
                                {
                                    try
                                    {
                                        menuItem = (ToolStripMenuItem)gridContextMenu.Items.Add(mailboxNames[itemIndex]);
                                        menuItem.Click += new EventHandler(OnMappingMenuItemClick);
                                    }
                                    catch { }
                                    itemIndex++;
                                }
                                // Matching here has no break: every name is tested, and the last
                                // one that matches a row stays in column 1. The fallback cuts the
                                // prefix before the first '@', or before the first '.' if there is
                                // no '@', with no minimum position, so "ab.cd" becomes "ab".
                                int row = 0;
                                while (row < mailboxPrefixes.Count)
                                {
                                    try
                                    {
                                        string prefix = mailboxPrefixes[row];
                                        int nameIndex = 0;
                                        while (nameIndex < mailboxNames.Count)
                                        {
                                            try
                                            {
                                                string mailboxName = mailboxNames[nameIndex];
                                                if (mailboxName.Contains(prefix))
                                                {
                                                    fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                }
                                                else if (mailboxName.IndexOf(prefix, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                }
                                                else
                                                {
                                                    int separatorIndex = prefix.IndexOf('@');
                                                    if (separatorIndex == -1)
                                                    {
                                                        separatorIndex = prefix.IndexOf('.');
                                                    }
                                                    if (separatorIndex != -1)
                                                    {
                                                        // The shortened prefix is kept for the remaining
                                                        // names in this row.
                                                        prefix = prefix.Substring(0, separatorIndex);
                                                        if (mailboxName.Contains(prefix))
                                                        {
                                                            fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                        }
                                                        else if (mailboxName.IndexOf(prefix, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                                        {
                                                            fileGrid.Rows[row].Cells[1].Value = mailboxName;
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                            nameIndex++;
                                        }
                                    }
                                    catch { }
                                    row++;
                                }
                            }
                        }
                        else if (value == -1)
                        {
                            // Code -1 shows the status label with StringTable.CachedText501. Other
                            // codes, such as 2 or -2, only affect the bar and label visibility set
                            // above.
                            statusLabel.Visible = true;
                            statusLabel.Text = StringTable.CachedText501();
                        }
                    }
                    catch { }
                }
                else
                {
                    // Off the UI thread, the same value is handed back to UpdateProgress through a
                    // ProgressValueHandler, and Invoke waits until the UI thread has finished it.
                    ProgressValueHandler handler = new ProgressValueHandler(UpdateProgress);
                    object[] args = new object[1];
                    args[0] = value;
                    this.Invoke(handler, args);
                }
            }
            catch { }
        }
        /// <summary>
        /// Brings the form to the front. Off the UI thread it re-runs itself through Invoke with no
        /// arguments; exceptions are swallowed.
        /// </summary>
        private void ActivateWindow()
        {
            try
            {
                if (!contentPanel.InvokeRequired)
                {
                    Activate();
                }
                else
                {
                    ActivateHandler handler = new ActivateHandler(ActivateWindow);
                    this.Invoke(handler, new object[] { });
                }
            }
            catch { }
        }
        /// <summary>
        /// Shows or hides a status message in hintLabel. When hide is true the label is only
        /// hidden; when hide is false it shows the message, trimmed to its last 80 characters.
        /// </summary>
        private void SetStatusMessage(string message, bool hide)
        {
            try
            {
                // On the UI thread the progress bar and hint label are made visible; off it, the
                // whole method is re-run on the UI thread through Invoke with the same arguments.
                if (!contentPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    hintLabel.Visible = true;
                }
                else
                {
                    StatusTextHandler handler = new StatusTextHandler(this.SetStatusMessage);
                    object[] args = new object[] { message, hide };
                    this.Invoke(handler, args);
                }
            }
            catch { }
            try
            {
                // The label update checks hintLabel's own thread and marshals again if needed, so
                // the text is only set on the UI thread.
                if (hintLabel.InvokeRequired)
                {
                    StatusTextHandler labelHandler = new StatusTextHandler(this.SetStatusMessage);
                    object[] labelArgs = new object[] { message, hide };
                    this.Invoke(labelHandler, labelArgs);
                }
                else
                {
                    if (hide)
                    {
                        hintLabel.Visible = false;
                    }
                    else
                    {
                        hintLabel.Visible = true;
                        string text = string.Empty;
                        text = message;
                        string displayText = text;
                        // Long messages keep their tail: a 100-character text loses its first 20
                        // characters through Remove(0, 20) and gets StringTable.CachedString105 in
                        // front, so the end of a long path stays readable.
                        if (displayText.Length > 80)
                        {
                            displayText = displayText.Remove(0, displayText.Length - 80);
                            displayText = StringTable.CachedString105() + displayText;
                        }
                        hintLabel.Text = displayText;
                    }
                }
            }
            catch { }
        }

        // Prepare phase progress state and start report timer
        private void StartTimer(int total)
        {
            // A negative total becomes 0, which makes ReportProgress skip the determinate bar and
            // the remaining-time estimate. StartNew replaces any earlier stopwatch with a fresh
            // one started from zero.
            totalItemCount = Math.Max(0, total);
            progressStopwatch = System.Diagnostics.Stopwatch.StartNew();
        }
        // Stop report timer
        private void StopTimer()
        {
            // Does nothing when the timer was never started or is already stopped; Elapsed can
            // still be read after stopping.
            if (progressStopwatch != null && progressStopwatch.IsRunning) progressStopwatch.Stop();
        }

        /// <summary>
        /// Picks a format by size. Under 60 seconds it shows total seconds with format
        /// StringTable.CachedText502 and a suffix. Under 60 minutes it shows the Minutes and
        /// Seconds components, so 75 seconds gives 1 and 15. An hour or more goes through
        /// TimeSpan.ToString with the custom format StringTable.CachedText507.
        /// </summary>
        private static string FormatElapsed(TimeSpan span)
        {
            if (span.TotalSeconds < 60) return span.TotalSeconds.ToString(StringTable.CachedText502()) + StringTable.CachedText503();
            else if (span.TotalMinutes < 60) return span.Minutes.ToString(StringTable.CachedText504()) + StringTable.CachedText505() + span.Seconds.ToString(StringTable.CachedText504()) + StringTable.CachedText506();
            else return span.ToString(StringTable.CachedText507());
        }

        /// <summary>
        /// Updates the bar, status text and elapsed/remaining label from totalItemCount and
        /// itemCount. The value is carried in an OwnerCall. Off the UI thread, call.Invoke is
        /// posted with BeginInvoke, which does not wait, and this call ends there. Exceptions from
        /// posting and from the update are swallowed.
        /// </summary>
        private void ReportProgress(int value)
        {
            var call = new OwnerCall();
            call.Owner = this;
            call.Index = value;
            if (this.InvokeRequired)
            {
                try { this.BeginInvoke((Action)call.Invoke); } catch { }
                return;
            }
            try
            {
                // Default texts are used when no stopwatch exists: an empty-style elapsed text
                // from StringTable.CachedString1 and the remaining text from
                // StringTable.CachedText508.
                string elapsedText = StringTable.CachedString1();
                string remainingText = StringTable.CachedText508();
                if (progressStopwatch != null)
                {
                    var elapsed = progressStopwatch.Elapsed;
                    elapsedText = FormatElapsed(elapsed);
                    if (totalItemCount > 0 && itemCount > 0)
                    {
                        // Linear estimate from the average time per item. 30 seconds for 10 of 40
                        // items gives 3 seconds per item; times the 30 items left, that is 90
                        // seconds, which FormatElapsed shows as 1 and 30. Both counts must be
                        // above zero, so the division never uses zero.
                        double secondsPerItem = (elapsed.TotalSeconds) / itemCount;
                        double remainingSeconds = secondsPerItem * Math.Max(0, totalItemCount - itemCount);
                        remainingText = FormatElapsed(TimeSpan.FromSeconds(remainingSeconds));
                    }
                }
                contentPanel.Visible = true;
                progressBar.Visible = true;
                statusLabel.Visible = true;
                percentLabel.Visible = true;
                if (percentLabel != null) percentLabel.Visible = true;
                // With a known total, the bar's Maximum follows totalItemCount and its value is
                // itemCount clamped to 0..total and then to the bar's own range. Without a total,
                // only positive values are written directly.
                if (totalItemCount > 0)
                {
                    // Configure determinate progress
                    if (progressBar.Maximum != totalItemCount) progressBar.Maximum = totalItemCount;
                    // For a total of 40, an itemCount of 55 becomes 40 and -3 becomes 0.
                    int position = Math.Max(0, Math.Min(totalItemCount, (itemCount < 0 ? 0 : itemCount)));
                    if (position < progressBar.Minimum) position = progressBar.Minimum;
                    if (position > progressBar.Maximum) position = progressBar.Maximum;
                    progressBar.Value = position;
                }
                else if (call.Index > 0)
                {
                    progressBar.Value = call.Index;
                }

                // Status text by code: -1 and 0 get fixed texts. 1 and every other value except -2
                // combine currentFolderPath2 with the value and one of two suffixes. -2 leaves the
                // text unchanged.
                if (call.Index == -1)
                {
                    statusLabel.Text = StringTable.CachedText509();
                }
                else if (call.Index == 0)
                {
                    statusLabel.Text = StringTable.CachedText510();
                }
                else if (call.Index == 1)
                {
                    string message = currentFolderPath2 + StringTable.CachedText511() + call.Index.ToString() + StringTable.CachedText512();
                    statusLabel.Text = message;
                }
                else if (call.Index != -2)
                {
                    string message = currentFolderPath2 + StringTable.CachedText511() + call.Index.ToString() + StringTable.CachedText513();
                    statusLabel.Text = message;
                }

                // Elapsed/Est remaining - set only on UI
                if (percentLabel != null)
                {
                    // Builds the label from the elapsed and remaining texts, using
                    // StringTable.CachedText508 when the remaining text is empty. lastMessage
                    // keeps a copy of what was shown.
                    percentLabel.Text = StringTable.CachedText514() + elapsedText + StringTable.CachedText515() + (string.IsNullOrEmpty(remainingText) ? StringTable.CachedText508() : remainingText);
                    lastMessage = percentLabel.Text;
                }
            }
            catch { }

            // The off-thread path returned earlier, so this runs only on the UI thread. It is
            // called with the running count once at least one item has been counted.
            if (itemCount > 0) this.CollectGarbagePeriodically(itemCount);
        }
    }
}
