/*
 * Handles the main window's events: it browses for a source folder, keeps tree-node checks in step
 * with their parents, opens links, rebuilds the options page for the chosen format, and reports
 * progress from other threads. OnLoadDefaults first hides and clears nearly every option control,
 * then reads the format list's selected index into formatIndex and shows only the controls, output
 * path and outputMode that index calls for. UpdateProgress, UpdateStatus, SetInfoMessage and
 * ActivateWindow check InvokeRequired and re-enter themselves through Invoke, so their control
 * updates run on the UI thread. UpdateProgress reads formatIndex and needs status 0 before status
 * 1, because 0 clears the results grid, mailboxAddresses and the accounts menu that 1 refills and
 * matches by row index. The folder picked in OnBrowseFolderClicked is kept in strSourceDirectory,
 * which OnLoadDefaults reads when flat output is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using App.Strings;


namespace EMLConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        private void OnPurchaseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void OnLicenseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void OnUpdateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }


        /// <summary>
        /// Lets the user pick a source folder; on success the path goes both to the visible text
        /// box and to strSourceDirectory, and isDefaultName is cleared so later code can tell a
        /// picked folder from a default one.
        /// </summary>
        private void OnBrowseFolderClicked(object sender, EventArgs e)
        {
            // Any exception from building or showing the dialog is not rethrown; the catch hides
            // the whole folder group instead, so the user can no longer reach this picker.
            try
            {
                FolderSelect.FolderSelectDialog fmd = new FolderSelect.FolderSelectDialog();

                // ShowDialog takes this window's handle as owner and returns true only when a
                // folder was accepted; on cancel none of the three fields below change.
                if (fmd.ShowDialog(this.Handle))
                {
                    folderTextBox.Text = fmd.FileName;
                    isDefaultName = false;
                    // OnLoadDefaults derives its output path from this value when flat output is
                    // checked, so it must hold a full path, not only the text shown in the box.
                    strSourceDirectory = fmd.FileName;
                }
            }
            catch { folderGroup.Visible = false; }
        }

        private void OnDetailsClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reacts to a node's check change by expanding the node and pushing its new check state
        /// down to its direct children.
        /// </summary>
        private void OnTreeNodeChecked(object sender, TreeViewEventArgs e)
        {

            // Expands every level below the node on each check change, so the user sees the
            // children whose boxes are about to change; on a leaf this has nothing to open.
            e.Node.ExpandAll();
            // Leaf nodes stop here; only nodes with children pass their state on.
            if (e.Node.Nodes.Count != 0)
            {
                // Both branches end up copying the parent's current Checked value to every direct
                // child, so a check and an uncheck spread the same way.
                if (e.Node.Checked)
                {
                    SetChildNodesChecked(e.Node);
                }
                else
                {
                    ApplyCheckToChildNodes(e.Node);
                }
            }

        }

        /// <summary>
        /// Sets every direct child of treeNode to treeNode's own Checked value; grandchildren are
        /// reached only if setting a child's Checked raises this same handler again.
        /// </summary>
        private void SetChildNodesChecked(TreeNode treeNode)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                // Assigning Checked raises the TreeView's AfterCheck event for that child; if
                // OnTreeNodeChecked is wired to AfterCheck, each child re-enters it and the state
                // spreads down the whole subtree one level at a time.
                node.Checked = treeNode.Checked;
            }
        }

        /// <summary>
        /// Copies treeNode's Checked value onto each direct child, the same way
        /// SetChildNodesChecked does; it is the path taken when a parent is unchecked.
        /// </summary>
        private void ApplyCheckToChildNodes(TreeNode treeNode)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = treeNode.Checked;

            }
        }

        private void OnTreeNodeSelected(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Draws each tree node, hiding the box on root nodes and leaving the actual painting to
        /// the TreeView.
        /// </summary>
        private void OnDrawTreeNode(object sender, DrawTreeNodeEventArgs e)
        {

            // Level 0 means a root node with no parent; only these go through HideCheckBox, so
            // top-level entries show no box while nodes below them keep theirs.
            if (e.Node.Level == 0)
            {
                e.Node.HideCheckBox();

            }
            // DrawDefault set to true tells the TreeView to draw the node itself after this
            // handler returns, so no custom painting is needed here.
            e.DrawDefault = true;

        }

        private void OnOptionsChanged(object sender, EventArgs e)
        {
        }

        private void OnSearchClicked(object sender, EventArgs e)
        {
        }

        private void OnExportClicked(object sender, EventArgs e)
        {
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
        }

        private void OnNextClicked(object sender, EventArgs e)
        {
        }

        private void OnFormatChanged(object sender, EventArgs e)
        {
        }

        private void OnPaintFolderGroup(object sender, PaintEventArgs e)
        {
        }

        private void OnAccountsChanged(object sender, EventArgs e)
        {
        }

        private void OnStartClicked(object sender, EventArgs e)
        {
        }

        private void OnPaintHeader(object sender, PaintEventArgs e)
        {
        }

        private void OnProgressChanged(object sender, EventArgs e)
        {
        }

        private void OnPaintFooter(object sender, PaintEventArgs e)
        {
        }

        private void OnPaintPanel(object sender, PaintEventArgs e)
        {
        }

        private void OnPaintStatus(object sender, PaintEventArgs e)
        {
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
        }

        private void OnPaintOptions(object sender, PaintEventArgs e)
        {
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
        }

        private void OnFilterChanged(object sender, EventArgs e)
        {
        }

        private void OnPreviewClicked(object sender, EventArgs e)
        {
        }

        private void OnSplitChanged(object sender, EventArgs e)
        {
        }

        private void OnResetClicked(object sender, EventArgs e)
        {
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
        }

        private void OnPaintResults(object sender, PaintEventArgs e)
        {
        }

        private void OnValidated(object sender, EventArgs e)
        {
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
        }

        private void OnLayoutLoaded(object sender, EventArgs e)
        {
        }

        private void OnIndexChanged(object sender, EventArgs e)
        {
        }

        private void OnEnabledChanged(object sender, EventArgs e)
        {
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
        }

        private void OnOpenDocsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts a process from the string the table returns; there is no try block, so a
            // failure inside Process.Start reaches whoever raised the link click.
            Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.CachedString389()));

        }

        private void OnOpenGuideLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same pattern as the docs link: one process start from a table string, with any
            // exception left uncaught here.
            Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.CachedString425()));

        }

        private void OnOpenSupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same pattern again; the three link handlers differ only in which table string they
            // pass to Process.Start.
            Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.CachedString103()));

        }

        private void OnFormShown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the options page for the format chosen in fileFormatComboBox. It first puts
        /// every option control into one known state (hidden, unchecked, default texts), then
        /// branches on formatIndex into five groups: index 0, the ten indices 14, 15 and 30 to 37,
        /// index 23, indices 21, 26 and 27, and all others. Each group turns on its own controls
        /// and sets outputPathTextBox, outputMode and, for some, saveDialog, exportRoot or
        /// profileFound. Because of the reset, calling it twice with the same index gives the same
        /// layout.
        /// </summary>
        private void OnLoadDefaults(object sender, EventArgs e)
        {
            // The block down to the tab removal is the shared reset; later branches only switch
            // controls on, so a control not named in a branch stays as left here.
            actionButton.Text = StringTable.CachedString35();
            optionLabel.Visible = false;
            optionTextBox.Visible = false;
            secondaryLabel.Visible = false;
            portTextBox.Visible = false;
            filterLabel.Visible = false;
            mailboxCheckBox.Visible = false;
            // The output path box gets a table string here and is overwritten again in every
            // branch except the early return in the index 26 case.
            outputPathTextBox.Text = StringTable.CachedString1();
            usernameLabel.Text = StringTable.CachedString183();
            passwordTextBox.UseSystemPasswordChar = true;
            exchangeSourceCheckBox.Visible = false;
            // exchangeSourceCheckBox starts unchecked; the ten-format group later reads its
            // Checked value to decide whether the skip box and the username and password fields
            // appear.
            exchangeSourceCheckBox.Checked = false;
            singleFolderLabel.Visible = false;
            browseButton.Enabled = true;
            archiveCheckBox.Visible = false;
            flatOutputCheckBox.Text = StringTable.CachedString164();
            mailCheckBox.Text = StringTable.CachedString318();
            contactsCheckBox.Text = StringTable.CachedString308();
            mailCheckBox.Visible = false;
            journalCheckBox.Visible = false;
            tasksCheckBox.Visible = false;
            notesCheckBox.Visible = false;
            calendarCheckBox.Visible = false;
            contactsCheckBox.Visible = false;
            attachmentsCheckBox.Visible = false;
            mailCheckBox.Checked = false;
            journalCheckBox.Checked = false;
            tasksCheckBox.Checked = false;
            notesCheckBox.Checked = false;
            calendarCheckBox.Checked = false;
            contactsCheckBox.Checked = false;
            attachmentsCheckBox.Checked = false;
            // flatOutputCheckBox is reset to unchecked here, and the last branch reads its Checked
            // value to choose between a path beside the source folder and a path on the desktop.
            flatOutputCheckBox.Checked = false;
            skipCheckBox.Visible = false;
            deleteFoldersCheckBox.Visible = false;
            applyFolderMappingCheckBox.Visible = false;
            filterComboBox.Visible = false;
            // The mapping box and filter list are both hidden and disabled; branches that need
            // them turn both back on and tie the filter's Enabled to the mapping box's Checked
            // state.
            applyFolderMappingCheckBox.Enabled = false;
            filterComboBox.Enabled = false;
            reviewCheckBox.Visible = false;
            primaryLabel.Visible = false;
            primaryValueLabel.Visible = false;
            primaryValueLabel.Text = StringTable.CachedString129();
            primaryLabel.Text = StringTable.CachedString127();
            // The results tab is removed for every format; UpdateProgress inserts it again at
            // index 1 or 2 once account results exist.
            mainTabs.TabPages.Remove(resultsTab);
            // formatIndex is a field, not a local, because UpdateProgress later reads it to pick
            // column headers and the account-matching path. SelectedIndex is -1 when nothing is
            // selected, which matches no listed index and falls through to the last branch.
            formatIndex = fileFormatComboBox.SelectedIndex;
            // Index 0 writes a single file: the path, browse button and desktop box are shown,
            // while the credential fields and source format list stay hidden.
            if (formatIndex == 0)
            {
                pathLabel.Visible = true;
                outputPathTextBox.Visible = true;
                browseButton.Visible = true;
                descriptionLabel.Visible = false;
                UserNameBox.Visible = false;
                usernameLabel.Visible = false;
                passwordTextBox.Visible = false;
                optionLabel.Visible = false;
                secondaryLabel.Visible = false;
                optionTextBox.Visible = false;
                portTextBox.Visible = false;
                desktopCheckBox.Visible = true;
                flatOutputCheckBox.Visible = false;
                formatComboBox.Enabled = false;
                formatComboBox.Visible = false;
                sourceLabel.Visible = false;
                // The path starts at the current user's desktop, and saveDialog opens there so the
                // save dialog and the text box agree.
                outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveDialog.InitialDirectory = outputPathTextBox.Text;
                // outputMode takes one of two table strings in this method; this one goes with the
                // branches that build a single file name for saveDialog.
                outputMode = StringTable.CachedString99();
                string strTimeStamp = DateTime.Now.ToString(StringTable.CachedString51());
                string strFileName = string.Empty;
                // When baseFileName differs from CachedString0 it is used alone; only when it
                // equals that string is CachedString92 and a fresh timestamp appended, which gives
                // a name that changes on each call.
                if (baseFileName != StringTable.CachedString0())
                    strFileName = baseFileName;
                else
                    strFileName = baseFileName + StringTable.CachedString92() + strTimeStamp;
                saveDialog.FileName = strFileName;
                // The filter and the suffix added to the path below are specific to index 0; index
                // 23 uses the same steps with its own filter and suffix.
                saveDialog.Filter = StringTable.CachedString409();
                // The path shown is desktop folder, CachedString15, the file name and
                // CachedString426, in that order; saveDialog.FileName keeps the bare name without
                // folder or suffix.
                outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString15() + strFileName + StringTable.CachedString426();
            }
            else
            {
                // Every format other than 0 hides the desktop box and the mapping controls again
                // before its own branch decides whether to show them.
                desktopCheckBox.Visible = false;
                applyFolderMappingCheckBox.Visible = false;
                filterComboBox.Visible = false;
                applyFolderMappingCheckBox.Enabled = false;
                filterComboBox.Enabled = false;
                // These ten indices share one layout with no path box or browse button; instead
                // the description label and the UserNameBox are shown, and the block after the
                // per-index cases fills in the rest.
                if ((formatIndex == 14) || (formatIndex == 15) || (formatIndex == 30) || (formatIndex == 31) || (formatIndex == 32) || (formatIndex == 33) || (formatIndex == 34) || (formatIndex == 35) || (formatIndex == 36) || (formatIndex == 37))
                {
                    // Index 14 shows the extra source box and checks it, so the check just below
                    // takes its first branch: credentials and the primary labels are hidden and
                    // singleFolderLabel is shown.
                    if (formatIndex == 14)
                    {
                        primaryLabel.Visible = true;
                        primaryValueLabel.Visible = true;
                        exchangeSourceCheckBox.Visible = true;
                        exchangeSourceCheckBox.Checked = true;
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        // The filter list is enabled only if the mapping box is already checked at
                        // this moment; this method does not watch later changes of that box.
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                        descriptionLabel.Text = StringTable.CachedString427();
                        if (exchangeSourceCheckBox.Checked)
                        {
                            skipCheckBox.Visible = false;
                            usernameLabel.Visible = false;
                            passwordTextBox.Visible = false;
                            primaryValueLabel.Visible = false;
                            primaryLabel.Visible = false;
                            singleFolderLabel.Visible = true;
                        }
                        else
                        {
                            singleFolderLabel.Visible = false;
                            primaryValueLabel.Text = StringTable.CachedString428();
                            primaryLabel.Visible = true;
                            primaryLabel.Text = StringTable.CachedString429();
                        }
                    }
                    else if (formatIndex == 15)
                    {
                        // Index 15 leaves the extra source box unchecked, so the primary labels
                        // show here and the shared block later shows the skip box and the
                        // credential fields.
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                        primaryLabel.Visible = true;
                        primaryValueLabel.Visible = true;
                        primaryValueLabel.Text = StringTable.CachedString430();
                        primaryLabel.Text = StringTable.CachedString429();
                        descriptionLabel.Text = StringTable.CachedString431();
                    }
                    else if (formatIndex == 30)
                    {
                        // Index 30 adds only the mapping controls and a description; the shared
                        // block below hides both the skip box and the credential fields for it.
                        descriptionLabel.Text = StringTable.CachedString180();
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                    }
                    else if (formatIndex == 31)
                    {
                        // Indices 31, 32 and 33 retitle the results tab and its group, which
                        // UpdateProgress later fills, and show the mailbox box with its filter
                        // label.
                        resultsTab.Text = StringTable.CachedString432();
                        resultGroup.Text = StringTable.CachedString433();
                        descriptionLabel.Text = StringTable.CachedString434();
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                        mailboxCheckBox.Visible = true;
                        filterLabel.Visible = true;
                        filterLabel.Text = StringTable.CachedString435();
                        // With the mailbox box checked, the action button gets CachedString38
                        // instead of the CachedString35 set in the reset; the same rule repeats
                        // for 32 and 33.
                        if (mailboxCheckBox.Checked)
                            actionButton.Text = StringTable.CachedString38();
                    }
                    else if (formatIndex == 32)
                    {
                        // Index 32 differs from 31 only in its description and filter label texts;
                        // the extra option field for it is shown further down.
                        resultsTab.Text = StringTable.CachedString432();
                        resultGroup.Text = StringTable.CachedString433();
                        descriptionLabel.Text = StringTable.CachedString436();
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                        mailboxCheckBox.Visible = true;
                        filterLabel.Visible = true;
                        filterLabel.Text = StringTable.CachedString138();
                        if (mailboxCheckBox.Checked)
                            actionButton.Text = StringTable.CachedString38();
                    }
                    else if (formatIndex == 33)
                    {
                        // Index 33 takes the same layout as 32 with its own description text.
                        resultsTab.Text = StringTable.CachedString432();
                        resultGroup.Text = StringTable.CachedString433();
                        descriptionLabel.Text = StringTable.CachedString437();
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                        mailboxCheckBox.Visible = true;
                        filterLabel.Visible = true;
                        filterLabel.Text = StringTable.CachedString138();
                        if (mailboxCheckBox.Checked)
                            actionButton.Text = StringTable.CachedString38();
                    }
                    else if (formatIndex == 34)
                    {
                        // Index 34 repeats the index 14 layout with a different description,
                        // including the checked extra source box that hides credentials and shows
                        // singleFolderLabel.
                        primaryLabel.Visible = true;
                        primaryValueLabel.Visible = true;
                        exchangeSourceCheckBox.Visible = true;
                        exchangeSourceCheckBox.Checked = true;
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                        descriptionLabel.Text = StringTable.CachedString438();
                        if (exchangeSourceCheckBox.Checked)
                        {
                            skipCheckBox.Visible = false;
                            usernameLabel.Visible = false;
                            passwordTextBox.Visible = false;
                            primaryValueLabel.Visible = false;
                            primaryLabel.Visible = false;
                            singleFolderLabel.Visible = true;
                        }
                        else
                        {
                            singleFolderLabel.Visible = false;
                            primaryValueLabel.Text = StringTable.CachedString439();
                            primaryLabel.Visible = true;
                            primaryLabel.Text = StringTable.CachedString429();
                        }
                    }
                    else if (formatIndex == 35)
                    {
                        // Indices 35, 36 and 37 set only a description here; 37 gets its mapping
                        // and option fields in the block below.
                        descriptionLabel.Text = StringTable.CachedString440();
                    }
                    else if (formatIndex == 36)
                    {
                        descriptionLabel.Text = StringTable.CachedString441();
                    }
                    else if (formatIndex == 37)
                    {
                        descriptionLabel.Text = StringTable.CachedString442();
                    }
                    // From here on the code runs for all ten indices: outputMode takes
                    // CachedString93 and the source format list and flat output box are hidden.
                    outputMode = StringTable.CachedString93();
                    flatOutputCheckBox.Visible = false;
                    formatComboBox.Enabled = false;
                    formatComboBox.Visible = false;
                    sourceLabel.Visible = false;
                    // Trace of the skip box: for 30 to 33 it stays hidden; for 14 and 34 the extra
                    // source box is checked, so it also stays hidden; for 15, 35, 36 and 37 it is
                    // shown.
                    if ((formatIndex != 30) && (formatIndex != 31) && (formatIndex != 32) && (formatIndex != 33))
                    {
                        if (!exchangeSourceCheckBox.Checked)
                            skipCheckBox.Visible = true;
                    }
                    else
                    {
                        skipCheckBox.Visible = false;
                    }
                    pathLabel.Visible = false;
                    outputPathTextBox.Visible = false;
                    browseButton.Visible = false;
                    // These formats replace the path box with the description and the UserNameBox;
                    // the path box still gets a value below although it is hidden.
                    descriptionLabel.Visible = true;
                    UserNameBox.Visible = true;
                    // Trace of the credential fields: 30 and 31 hide them; 14 and 34 keep them
                    // hidden because the extra source box is checked; 15, 32, 33, 35, 36 and 37
                    // show them.
                    if (formatIndex == 30 || formatIndex == 31)
                    {
                        usernameLabel.Visible = false;
                        passwordTextBox.Visible = false;
                    }
                    else if (!exchangeSourceCheckBox.Checked)
                    {
                        usernameLabel.Visible = true;
                        passwordTextBox.Visible = true;
                    }
                    string strTimeStamp = DateTime.Now.ToString(StringTable.CachedString51());
                    // The hidden path box receives only a timestamp for these formats, with no
                    // folder or file name around it.
                    outputPathTextBox.Text = strTimeStamp;
                    // Only 31, 32 and 33 enable the mailbox box; 32 and 33 also show one option
                    // field, 37 shows both option fields and the mapping controls, and the rest
                    // hide all four option controls.
                    if (formatIndex == 31)
                    {
                        mailboxCheckBox.Enabled = true;
                    }
                    else if (formatIndex == 32 || formatIndex == 33)
                    {
                        // One option label and its text box are shown; the second label and port
                        // box stay hidden for 32 and 33.
                        optionLabel.Visible = true;
                        optionLabel.Text = StringTable.CachedString443();
                        optionTextBox.Visible = true;
                        secondaryLabel.Visible = false;
                        portTextBox.Visible = false;
                        mailboxCheckBox.Enabled = true;
                    }
                    else if (formatIndex == 37)
                    {
                        // Index 37 turns the mapping controls on a second time; they were already
                        // shown for 37 by nothing above, so this is where they first appear for
                        // it.
                        deleteFoldersCheckBox.Visible = true;
                        applyFolderMappingCheckBox.Visible = true;
                        filterComboBox.Visible = true;
                        applyFolderMappingCheckBox.Enabled = true;
                        filterComboBox.Enabled = applyFolderMappingCheckBox.Checked;
                        optionLabel.Visible = true;
                        optionLabel.Text = StringTable.CachedString444();
                        secondaryLabel.Visible = true;
                        optionTextBox.Visible = true;
                        portTextBox.Visible = true;
                    }
                    else
                    {
                        // Indices 14, 15, 30, 34, 35 and 36 end up with no option or port fields.
                        optionLabel.Visible = false;
                        secondaryLabel.Visible = false;
                        optionTextBox.Visible = false;
                        portTextBox.Visible = false;
                    }
                }
                else if (formatIndex == 23)
                {
                    // Index 23 mirrors index 0 (path box, browse button, desktop folder,
                    // saveDialog setup) but the desktop box stays hidden because the line just
                    // after the index 0 check hid it.
                    pathLabel.Visible = true;
                    outputPathTextBox.Visible = true;
                    browseButton.Visible = true;
                    descriptionLabel.Visible = false;
                    UserNameBox.Visible = false;
                    usernameLabel.Visible = false;
                    passwordTextBox.Visible = false;
                    optionLabel.Visible = false;
                    secondaryLabel.Visible = false;
                    optionTextBox.Visible = false;
                    portTextBox.Visible = false;
                    flatOutputCheckBox.Visible = false;
                    formatComboBox.Enabled = false;
                    formatComboBox.Visible = false;
                    sourceLabel.Visible = false;
                    outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    saveDialog.InitialDirectory = outputPathTextBox.Text;
                    outputMode = StringTable.CachedString99();
                    string strTimeStamp = DateTime.Now.ToString(StringTable.CachedString51());
                    string strFileName = string.Empty;
                    // The same naming rule as index 0: baseFileName alone unless it equals
                    // CachedString0, in which case CachedString92 and a timestamp are added.
                    if (baseFileName != StringTable.CachedString0())
                        strFileName = baseFileName;
                    else
                        strFileName = baseFileName + StringTable.CachedString92() + strTimeStamp;
                    saveDialog.FileName = strFileName;
                    // The filter and suffix differ from index 0, so the shown path ends in
                    // CachedString446 rather than CachedString426.
                    saveDialog.Filter = StringTable.CachedString445();
                    outputPathTextBox.Text = outputPathTextBox.Text + StringTable.CachedString15() + strFileName + StringTable.CachedString446();
                }
                else
                {
                    // All remaining indices start with the source format list, path box and browse
                    // button shown and the credential and option fields hidden; the cases below
                    // may hide the format list again.
                    formatComboBox.Enabled = true;
                    formatComboBox.Visible = true;
                    sourceLabel.Visible = true;
                    pathLabel.Visible = true;
                    outputPathTextBox.Visible = true;
                    browseButton.Visible = true;
                    descriptionLabel.Visible = false;
                    UserNameBox.Visible = false;
                    usernameLabel.Visible = false;
                    passwordTextBox.Visible = false;
                    optionLabel.Visible = false;
                    secondaryLabel.Visible = false;
                    optionTextBox.Visible = false;
                    portTextBox.Visible = false;
                    // Index 21 shows the six item boxes and checks all of them, and builds a
                    // desktop path without any suffix; it does not touch saveDialog.
                    if (formatIndex == 21)
                    {
                        mailCheckBox.Visible = true;
                        journalCheckBox.Visible = true;
                        tasksCheckBox.Visible = true;
                        notesCheckBox.Visible = true;
                        calendarCheckBox.Visible = true;
                        contactsCheckBox.Visible = true;
                        mailCheckBox.Checked = true;
                        journalCheckBox.Checked = true;
                        tasksCheckBox.Checked = true;
                        notesCheckBox.Checked = true;
                        calendarCheckBox.Checked = true;
                        contactsCheckBox.Checked = true;
                        formatComboBox.Enabled = false;
                        flatOutputCheckBox.Visible = false;
                        sourceLabel.Visible = false;
                        formatComboBox.Visible = false;
                        string strTimeStamp = DateTime.Now.ToString(StringTable.CachedString51());
                        string strOutputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        // With baseFileName differing from CachedString0 the path is desktop,
                        // CachedString15 and baseFileName; otherwise CachedString92 and a
                        // timestamp follow, so two calls at different times give different paths.
                        if (baseFileName != StringTable.CachedString0())
                            strOutputPath = strOutputPath + StringTable.CachedString15() + baseFileName;
                        else
                            strOutputPath = strOutputPath + StringTable.CachedString15() + baseFileName + StringTable.CachedString92() + strTimeStamp;
                        outputPathTextBox.Text = strOutputPath;
                        outputMode = StringTable.CachedString93();
                    }
                    else if (formatIndex == 26)
                    {
                        // Index 26 looks for a profile folder under the roaming application data
                        // folder; profileFound stays false unless a profile folder is found below.
                        flatOutputCheckBox.Visible = false;
                        profileFound = false;
                        formatComboBox.Enabled = false;
                        formatComboBox.Visible = false;
                        sourceLabel.Visible = false;
                        // If the profiles folder is missing, a warning is shown and the method
                        // returns at once, so outputMode, exportRoot and the path box keep
                        // whatever earlier calls or the reset gave them.
                        string strProfilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        strProfilesPath += StringTable.CachedString447();
                        if (!Directory.Exists(strProfilesPath))
                        {
                            MessageBox.Show(StringTable.CachedString448(), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        string strProfileName = string.Empty;
                        // Reads the settings file under application data: the first line is
                        // skipped and the second is taken as the profile name, with
                        // CachedString450 replaced by CachedString1. A missing file, a read error
                        // or a file shorter than two lines leaves the name empty.
                        try
                        {
                            string strProfilesIniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                            strProfilesIniPath += StringTable.CachedString449();
                            using (StreamReader sr1 = new StreamReader(strProfilesIniPath))
                            {
                                sr1.ReadLine();
                                strProfileName = sr1.ReadLine() ?? string.Empty;
                                strProfileName = strProfileName.Replace(StringTable.CachedString450(), StringTable.CachedString1());
                            }
                        }
                        catch
                        {
                        }
                        // outputMode is set before the search, so it is set even when no profile
                        // folder turns up below.
                        outputMode = StringTable.CachedString93();
                        DirectoryInfo profilesDirectory = new DirectoryInfo(strProfilesPath);
                        string strProfilePath = string.Empty;
                        // The named profile is used only when the name is not empty and a folder
                        // with that name exists under the profiles folder.
                        if (Directory.Exists(strProfilesPath + StringTable.CachedString15() + strProfileName) && (strProfileName.Length > 0))
                        {
                            strProfilePath = strProfilesPath + StringTable.CachedString15() + strProfileName;
                        }
                        else
                        {
                            // Otherwise the first subfolder, in file system enumeration order,
                            // whose name ends with GetString451 is taken, and the loop stops
                            // there.
                            foreach (DirectoryInfo di in profilesDirectory.EnumerateDirectories())
                            {
                                if (di.Name.EndsWith(StringTable.GetString451()))
                                {
                                    strProfilePath = di.FullName;
                                    break;
                                }
                            }
                        }
                        // A found profile gets GetString452 appended and becomes exportRoot and
                        // the shown path; with none found the user sees a warning and profileFound
                        // stays false.
                        if (strProfilePath.Length > 0)
                        {
                            profileFound = true;
                            strProfilePath += StringTable.GetString452();
                            exportRoot = strProfilePath;
                            outputPathTextBox.Text = exportRoot;
                        }
                        else
                        {
                            MessageBox.Show(StringTable.GetString453(), dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    else if (formatIndex == 27)
                    {
                        // Index 27 checks a fixed folder under local application data; outputMode
                        // is set only if that folder exists, and profileFound only if its
                        // GetString452 subfolder exists too.
                        flatOutputCheckBox.Visible = false;
                        profileFound = false;
                        formatComboBox.Enabled = false;
                        formatComboBox.Visible = false;
                        sourceLabel.Visible = false;
                        string strProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        strProfilePath += StringTable.GetString454();
                        if (Directory.Exists(strProfilePath))
                        {
                            outputMode = StringTable.CachedString93();
                            strProfilePath += StringTable.GetString452();
                            // When the subfolder is missing, exportRoot and the path box are left
                            // unchanged and no message is shown, unlike the index 26 case.
                            if (Directory.Exists(strProfilePath))
                            {
                                profileFound = true;
                                exportRoot = strProfilePath;
                                outputPathTextBox.Text = exportRoot;
                            }
                        }
                    }
                    else
                    {
                        // These indices hide the source format list and flat output box; 26 and 27
                        // are in the list but never get here, since their own branches above catch
                        // them.
                        if ((formatIndex == 5) || (formatIndex == 12) || (formatIndex == 13) || (formatIndex == 24) || (formatIndex == 26) || (formatIndex == 27))
                        {
                            formatComboBox.Enabled = false;
                            formatComboBox.Visible = false;
                            flatOutputCheckBox.Visible = false;
                            sourceLabel.Visible = false;
                            // Index 13 adds the review box; index 24 brings the flat output box
                            // back with a different label.
                            if (formatIndex == 13)
                            {
                                reviewCheckBox.Visible = true;
                            }
                            else if (formatIndex == 24)
                            {
                                flatOutputCheckBox.Text = StringTable.GetString455();
                                flatOutputCheckBox.Visible = true;
                            }
                        }
                        else
                        {
                            // Indices not in the list keep the source format list and show the
                            // flat output box, except 25, which hides that box again just below.
                            formatComboBox.Enabled = true;
                            formatComboBox.Visible = true;
                            flatOutputCheckBox.Visible = true;
                            sourceLabel.Visible = true;
                        }
                        if (formatIndex == 25)
                            flatOutputCheckBox.Visible = false;
                        // Index 22 shows the six item boxes plus attachments and archive, with two
                        // boxes relabelled, but unlike index 21 leaves them all unchecked.
                        if (formatIndex == 22)
                        {
                            mailCheckBox.Text = StringTable.GetString456();
                            mailCheckBox.Visible = true;
                            journalCheckBox.Visible = true;
                            tasksCheckBox.Visible = true;
                            notesCheckBox.Visible = true;
                            calendarCheckBox.Visible = true;
                            contactsCheckBox.Visible = true;
                            contactsCheckBox.Text = StringTable.CachedString361();
                            attachmentsCheckBox.Visible = true;
                            archiveCheckBox.Visible = true;
                        }
                        // With flat output checked, output goes beside the source folder and the
                        // browse button is disabled, so the path cannot be changed by hand.
                        if (flatOutputCheckBox.Checked)
                        {
                            // The parent folder is everything before the last backslash: for a
                            // source of C:\Mail\Inbox, iLastSlash is 7 and the path becomes
                            // C:\Mail; with no backslash the whole source string is used.
                            int iLastSlash = strSourceDirectory.LastIndexOf('\\');
                            if (iLastSlash != -1)
                                outputPathTextBox.Text = strSourceDirectory.Substring(0, iLastSlash);
                            else
                                outputPathTextBox.Text = strSourceDirectory;
                            outputMode = StringTable.CachedString93();
                            browseButton.Enabled = false;
                        }
                        else
                        {
                            string strTimeStamp = DateTime.Now.ToString(StringTable.CachedString51());
                            string strOutputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                            // Index 28 adds GetString457 after the name and, in the timestamp
                            // case, joins with GetString458 instead of CachedString92.
                            if (formatIndex == 28)
                            {
                                if (baseFileName != StringTable.CachedString0())
                                    strOutputPath = strOutputPath + StringTable.CachedString15() + baseFileName + StringTable.GetString457();
                                else
                                    strOutputPath = strOutputPath + StringTable.CachedString15() + baseFileName + StringTable.GetString458() + strTimeStamp + StringTable.GetString457();
                            }
                            else
                            {
                                // All other indices get the same desktop path rule as index 21.
                                if (baseFileName != StringTable.CachedString0())
                                    strOutputPath = strOutputPath + StringTable.CachedString15() + baseFileName;
                                else
                                    strOutputPath = strOutputPath + StringTable.CachedString15() + baseFileName + StringTable.CachedString92() + strTimeStamp;
                            }
                            outputPathTextBox.Text = strOutputPath;
                            outputMode = StringTable.CachedString93();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the selected source format index in fileNameMode; with nothing selected this is
        /// -1.
        /// </summary>
        private void OnSourceIndexChanged(object sender, EventArgs e)
        {
            fileNameMode = formatComboBox.SelectedIndex;
        }

        /// <summary>
        /// Shows progress from a background thread and, for status 1, fills the account mapping
        /// tab. Status 0 clears the grid, mailboxAddresses and the accounts menu and sets column
        /// headers; status 1 collects addresses, shows the results tab, fills one grid row per
        /// mailbox name and guesses an address for each; status -1 shows an error text. Any other
        /// value only moves the bar.
        /// </summary>
        private void UpdateProgress(int iStatus)
        {
            try
            {
                // Off the UI thread the call goes to the else branch, which calls this method
                // again through Invoke; Invoke waits, so the calling thread blocks until the UI
                // thread has finished.
                if (!mainPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    statusLabel.Visible = true;
                    // Only positive values move the bar, so 1 both sets the bar to 1 and runs the
                    // account step. A value outside the bar's Minimum to Maximum range throws, and
                    // the outer catch then skips every step below for that call.
                    if (iStatus > 0)
                    {
                        progressBar.Value = iStatus;
                    }
                    try
                    {
                        // Status 0 disables the start button and empties the grid, address list
                        // and menu that status 1 refills; without it, rows added by status 1 would
                        // not line up with mailboxNames indexes.
                        if (iStatus == 0)
                        {
                            statusLabel.Visible = true;
                            statusLabel.Text = StringTable.GetString459();
                            startButton.Enabled = false;
                            resultsGrid.Rows.Clear();
                            mailboxAddresses.Clear();
                            accountsMenu.Items.Clear();
                            // Column 1's header depends on the format: one text for 31 and another
                            // for 32 and 33.
                            if (formatIndex == 31)
                            {
                                resultsGrid.Columns[1].HeaderText = StringTable.GetString460();
                            }
                            else if (formatIndex == 32 || formatIndex == 33)
                            {
                                resultsGrid.Columns[1].HeaderText = StringTable.CachedString414();
                            }
                        }
                        else if (iStatus == 1)
                        {
                            // This first path runs only for index 31 with both the impersonation
                            // and mailbox boxes checked; the dialog gets the contacts plus
                            // mailboxNames2 and searchNames.
                            if (impersonateUserCheckBox.Checked && mailboxCheckBox.Checked && formatIndex == 31)
                            {
                                SearchMails searchMails = new SearchMails(contacts, formatIndex, mailboxNames2, searchNames);
                                try
                                {
                                    searchMails.strMessageBoxCaption = dialogTitle;
                                    searchMails.iListViewSelectedIndex = formatIndex;
                                }
                                catch
                                {
                                }
                                // The dialog is modal; any button result other than 2 resets the
                                // mapping through ResetAccountMapping and returns, leaving the
                                // start button disabled from status 0.
                                searchMails.ShowDialog();
                                if (searchMails.iButtonPressed != 2)
                                {
                                    ResetAccountMapping();
                                    return;
                                }
                                // The dialog's selected accounts replace mailboxAddresses, and the
                                // results tab goes back in at index 2 and is brought to the front
                                // with the start button enabled.
                                mailboxAddresses = searchMails.strAccountsSelected;
                                accountsSelected = true;
                                mainTabs.TabPages.Remove(resultsTab);
                                mainTabs.TabPages.Insert(2, resultsTab);
                                statusLabel.Visible = false;
                                statusLabel.Text = StringTable.CachedString1();
                                progressBar.Visible = false;
                                mainTabs.SelectedIndex = 2;
                                startButton.Enabled = true;
                                // One row per entry in mailboxNames, with placeholder texts in
                                // columns 1 and 2; the row index equals the name index only
                                // because status 0 emptied the grid.
                                for (int iRow = 0; iRow < mailboxNames.Count; iRow++)
                                {
                                    try
                                    {
                                        resultsGrid.Rows.Add();
                                        resultsGrid.Rows[iRow].Cells[0].Value = mailboxNames[iRow];
                                        resultsGrid.Rows[iRow].Cells[1].Value = StringTable.CachedString104();
                                        resultsGrid.Rows[iRow].Cells[2].Value = StringTable.CachedString416();
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Each address becomes a menu item wired to
                                // OnAccountMenuItemClicked; a failure on one item skips only that
                                // item.
                                for (int iItem = 0; iItem < mailboxAddresses.Count; iItem++)
                                {
                                    try
                                    {
                                        ToolStripMenuItem menuItem = (ToolStripMenuItem)accountsMenu.Items.Add(mailboxAddresses[iItem]);
                                        menuItem.Click += new EventHandler(OnAccountMenuItemClicked);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // For each mailbox name, the first address that contains the name,
                                // checked case-sensitively and then ignoring case, goes into
                                // column 1 and ends the search for that row.
                                for (int iRow = 0; iRow < mailboxNames.Count; iRow++)
                                {
                                    try
                                    {
                                        string strName = mailboxNames[iRow];
                                        for (int iItem = 0; iItem < mailboxAddresses.Count; iItem++)
                                        {
                                            try
                                            {
                                                string strAddress = mailboxAddresses[iItem];
                                                if (strAddress.Contains(strName))
                                                {
                                                    resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                    break;
                                                }
                                                if (strAddress.IndexOf(strName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                    break;
                                                }
                                                // If the name has a dot after its fourth character,
                                                // it is cut at the dot and tried again: "john.smith"
                                                // has its dot at 4, so "john" is tried; "al.b" has
                                                // it at 2 and is not cut. The cut name stays in use
                                                // for the remaining addresses.
                                                int iDot = strName.IndexOf('.');
                                                if (iDot != -1 && iDot > 3)
                                                {
                                                    strName = strName.Substring(0, iDot);
                                                    if (strAddress.Contains(strName))
                                                    {
                                                        resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                        break;
                                                    }
                                                    if (strAddress.IndexOf(strName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                    {
                                                        resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                        break;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else if (formatIndex == 31 || formatIndex == 32 || formatIndex == 33)
                            {
                                // The second path serves 31, 32 and 33 whenever the first path's
                                // conditions are not all met.
                                List<string> accountsChosen = new List<string>();
                                List<string> userNames = new List<string>();
                                // The search dialog is offered only with 100 or more contacts;
                                // with fewer, addresses come straight from the contacts below.
                                if (contacts.Length >= 100)
                                {
                                    SearchMails searchMails = new SearchMails(contacts, formatIndex, null, null);
                                    try
                                    {
                                        searchMails.strMessageBoxCaption = dialogTitle;
                                        searchMails.iListViewSelectedIndex = formatIndex;
                                    }
                                    catch
                                    {
                                    }
                                    searchMails.ShowDialog();
                                    // With button result 2, user names and chosen accounts are
                                    // paired by index into entries of name, GetString461, account
                                    // and GetString462; a user with no matching account throws and
                                    // is skipped.
                                    if (searchMails.iButtonPressed == 2)
                                    {
                                        userNames = searchMails.strUserName;
                                        accountsChosen = searchMails.strAccountsSelected;
                                        for (int iUser = 0; iUser < userNames.Count; iUser++)
                                        {
                                            try
                                            {
                                                string strAccount = accountsChosen[iUser];
                                                string strUser = userNames[iUser];
                                                string strEntry = strUser + StringTable.GetString461() + strAccount + StringTable.GetString462();
                                                mailboxAddresses.Add(strEntry);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                // When the dialog was skipped, cancelled or gave nothing, one
                                // entry is built per contact from its display name and an address.
                                if (mailboxAddresses.Count == 0)
                                {
                                    for (int iContact = 0; iContact < contacts.Length; iContact++)
                                    {
                                        try
                                        {
                                            // The first address is used unless it starts with
                                            // GetString463 ignoring case and a second address
                                            // exists; a contact with no addresses throws and is
                                            // skipped.
                                            string strAddress = ((Aspose.Email.MailAddress)contacts[iContact].EmailAddresses[0]).Address;
                                            if (strAddress.IndexOf(StringTable.GetString463(), 0, StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                if (contacts[iContact].EmailAddresses.Count > 1)
                                                {
                                                    strAddress = ((Aspose.Email.MailAddress)contacts[iContact].EmailAddresses[1]).Address;
                                                }
                                            }
                                            // Only the part before the first comma is kept, so
                                            // "a@x, b@y" gives "a@x".
                                            string[] addressParts = strAddress.Split(new char[] { ',' });
                                            string strEntry = contacts[iContact].DisplayName + StringTable.GetString461() + addressParts[0] + StringTable.GetString462();
                                            mailboxAddresses.Add(strEntry);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                // In this path the results tab goes in at index 1 and is selected,
                                // rather than index 2 as in the first path.
                                mainTabs.TabPages.Remove(resultsTab);
                                mainTabs.TabPages.Insert(1, resultsTab);
                                statusLabel.Visible = false;
                                statusLabel.Text = StringTable.CachedString1();
                                progressBar.Visible = false;
                                mainTabs.SelectedIndex = 1;
                                startButton.Enabled = true;
                                for (int iRow = 0; iRow < mailboxNames.Count; iRow++)
                                {
                                    try
                                    {
                                        resultsGrid.Rows.Add();
                                        resultsGrid.Rows[iRow].Cells[0].Value = mailboxNames[iRow];
                                        resultsGrid.Rows[iRow].Cells[1].Value = StringTable.CachedString104();
                                        resultsGrid.Rows[iRow].Cells[2].Value = StringTable.CachedString416();
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The menu is filled the same way as in the first path, one item
                                // per address with the same click handler.
                                for (int iItem = 0; iItem < mailboxAddresses.Count; iItem++)
                                {
                                    try
                                    {
                                        ToolStripMenuItem menuItem = (ToolStripMenuItem)accountsMenu.Items.Add(mailboxAddresses[iItem]);
                                        menuItem.Click += new EventHandler(OnAccountMenuItemClicked);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Unlike the first path, there is no break: each matching address
                                // overwrites column 1, so the last match in mailboxAddresses wins
                                // for a row.
                                for (int iRow = 0; iRow < mailboxNames.Count; iRow++)
                                {
                                    try
                                    {
                                        string strName = mailboxNames[iRow];
                                        for (int iItem = 0; iItem < mailboxAddresses.Count; iItem++)
                                        {
                                            try
                                            {
                                                string strAddress = mailboxAddresses[iItem];
                                                if (strAddress.Contains(strName))
                                                {
                                                    resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                }
                                                else if (strAddress.IndexOf(strName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                }
                                                else
                                                {
                                                    // Without a direct match the name is cut at its
                                                    // first '@', or else at its first '.', with no
                                                    // minimum position: "ann@x" becomes "ann" and
                                                    // "ann.lee" becomes "ann". The cut name stays for
                                                    // the following addresses.
                                                    int iSeparator = strName.IndexOf('@');
                                                    if (iSeparator == -1)
                                                    {
                                                        iSeparator = strName.IndexOf('.');
                                                    }
                                                    if (iSeparator != -1)
                                                    {
                                                        strName = strName.Substring(0, iSeparator);
                                                        if (strAddress.Contains(strName))
                                                        {
                                                            resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                        }
                                                        else if (strAddress.IndexOf(strName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                        {
                                                            resultsGrid.Rows[iRow].Cells[1].Value = strAddress;
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else if (iStatus == -1)
                        {
                            // Status -1 only shows a text; the bar, grid and start button stay as
                            // they were.
                            statusLabel.Visible = true;
                            statusLabel.Text = StringTable.GetString464();
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The same value is passed to the UI thread; any exception there comes back
                    // through Invoke and is swallowed by the outer catch.
                    ProgressDelegate progressDelegate = new ProgressDelegate(UpdateProgress);
                    object[] args = new object[] { iStatus };
                    this.Invoke(progressDelegate, args);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Brings this form to the front, moving the call to the UI thread through Invoke when
        /// needed; errors are swallowed.
        /// </summary>
        private void ActivateWindow()
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    Activate();
                }
                else
                {
                    ActivateDelegate activateDelegate = new ActivateDelegate(ActivateWindow);
                    this.Invoke(activateDelegate, new object[0]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows strMessage in infoLabel, cut to its last 80 characters, or hides the label when
        /// bHide is true; the bar and label are also made visible.
        /// </summary>
        private void SetInfoMessage(string strMessage, bool bHide)
        {
            try
            {
                // On a non-UI thread the first block invokes the method with both arguments, so
                // the full method runs on the UI thread before control returns here.
                if (!mainPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    infoLabel.Visible = true;
                }
                else
                {
                    InfoDelegate infoDelegate = new InfoDelegate(this.SetInfoMessage);
                    object[] args = new object[] { strMessage, bHide };
                    this.Invoke(infoDelegate, args);
                }
            }
            catch
            {
            }
            // After that, on the calling thread, this block sees InvokeRequired again and invokes
            // with only the message in the argument array; on the UI thread it does the label
            // update directly.
            try
            {
                if (infoLabel.InvokeRequired)
                {
                    InfoDelegate infoDelegate = new InfoDelegate(this.SetInfoMessage);
                    object[] args = new object[] { strMessage };
                    this.Invoke(infoDelegate, args);
                }
                else
                {
                    if (bHide)
                    {
                        infoLabel.Visible = false;
                    }
                    else
                    {
                        infoLabel.Visible = true;
                        string strText = strMessage;
                        // Long messages keep their end: a 100-character message loses its first 20
                        // characters and then gets CachedString104 put in front, so the shown text
                        // is 80 characters plus that prefix.
                        if (strText.Length > 80)
                        {
                            strText = strText.Remove(0, strText.Length - 80);
                            strText = StringTable.CachedString104() + strText;
                        }
                        infoLabel.Text = strText;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the progress bar and writes a status text chosen from iStatus, marshalling to the
        /// UI thread when needed; errors are swallowed.
        /// </summary>
        private void UpdateStatus(int iStatus)
        {
            try
            {
                if (!mainPanel.InvokeRequired)
                {
                    progressBar.Visible = true;
                    statusLabel.Visible = true;
                    // As in UpdateProgress, only positive values move the bar, so status 1 and up
                    // set both the bar and the text.
                    if (iStatus > 0)
                    {
                        progressBar.Value = iStatus;
                    }
                }
                else
                {
                    // The invoked call runs the whole method, both blocks, on the UI thread.
                    StatusDelegate statusDelegate = new StatusDelegate(UpdateStatus);
                    object[] args = new object[] { iStatus };
                    this.Invoke(statusDelegate, args);
                }
            }
            catch
            {
            }
            // When called off the UI thread, this second block invokes the method again, so the UI
            // thread runs it twice; both runs set the same bar value and text.
            try
            {
                if (statusLabel.InvokeRequired)
                {
                    StatusDelegate statusDelegate = new StatusDelegate(UpdateStatus);
                    object[] args = new object[] { iStatus };
                    this.Invoke(statusDelegate, args);
                }
                else if (iStatus == -1)
                {
                    statusLabel.Visible = true;
                    statusLabel.Text = StringTable.GetString465();
                }
                else if (iStatus == 0)
                {
                    statusLabel.Visible = true;
                    statusLabel.Text = StringTable.GetString466();
                }
                else if (iStatus == 1)
                {
                    statusLabel.Visible = true;
                    // Status 1 builds the text from currentMboxDirectory, GetString467, the number
                    // and GetString468; larger numbers use GetString469 at the end instead, so 5
                    // gives the directory, GetString467, "5" and GetString469.
                    statusLabel.Text = currentMboxDirectory + StringTable.GetString467() + iStatus.ToString() + StringTable.GetString468();
                }
                else if (iStatus != -2)
                {
                    // Every value other than -2, -1, 0 and 1 takes this branch, including other
                    // negatives such as -3; -2 leaves the label as it was.
                    statusLabel.Visible = true;
                    statusLabel.Text = currentMboxDirectory + StringTable.GetString467() + iStatus.ToString() + StringTable.GetString469();
                }
            }
            catch
            {
            }
        }
    }
}
