namespace EMLConverterWizard
{
    partial class MainWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MainWindow()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.helpButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.stepPanel1 = new System.Windows.Forms.Panel();
            this.stepPanel2 = new System.Windows.Forms.Panel();
            this.stepPanel3 = new System.Windows.Forms.Panel();
            this.stepPanel4 = new System.Windows.Forms.Panel();
            this.firstWebLinkLabel = new System.Windows.Forms.LinkLabel();
            this.secondWebLinkLabel = new System.Windows.Forms.LinkLabel();
            this.thirdWebLinkLabel = new System.Windows.Forms.LinkLabel();
            this.supportButton = new System.Windows.Forms.Button();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.browseFolderButton = new System.Windows.Forms.Button();
            this.browseFilesButton = new System.Windows.Forms.Button();
            this.folderTree = new System.Windows.Forms.TreeView();
            this.loadingGroup = new System.Windows.Forms.GroupBox();
            this.currentNodeLabel = new System.Windows.Forms.Label();
            this.loadButton = new System.Windows.Forms.Button();
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.runTabPage = new System.Windows.Forms.TabPage();
            this.filtersTabPage = new System.Windows.Forms.TabPage();
            this.toolsTabPage = new System.Windows.Forms.TabPage();
            this.mappingTabPage = new System.Windows.Forms.TabPage();
            this.formatComboBox = new System.Windows.Forms.ComboBox();
            this.folderLabel = new System.Windows.Forms.Label();
            this.outputPathTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.desktopCheckBox = new System.Windows.Forms.CheckBox();
            this.flattenFoldersCheckBox = new System.Windows.Forms.CheckBox();
            this.formatLabel = new System.Windows.Forms.Label();
            this.formatCombo = new System.Windows.Forms.ComboBox();
            this.extractEnabled = new System.Windows.Forms.CheckBox();
            this.contactsCheckBox = new System.Windows.Forms.CheckBox();
            this.calendarCheckBox = new System.Windows.Forms.CheckBox();
            this.includeCc = new System.Windows.Forms.CheckBox();
            this.includeBcc = new System.Windows.Forms.CheckBox();
            this.extractFromBody = new System.Windows.Forms.CheckBox();
            this.remindersCheckBox = new System.Windows.Forms.CheckBox();
            this.extraOptionsPanel = new System.Windows.Forms.Panel();
            this.noteLabel = new System.Windows.Forms.Label();
            this.optionsCheckBox = new System.Windows.Forms.CheckBox();
            this.optionsPanel = new System.Windows.Forms.Panel();
            this.threadLimitUpDown = new System.Windows.Forms.NumericUpDown();
            this.messageLimitUpDown = new System.Windows.Forms.NumericUpDown();
            this.connectionLimitUpDown = new System.Windows.Forms.NumericUpDown();
            this.limitNumeric = new System.Windows.Forms.NumericUpDown();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.userNameBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.anonymousCheckBox = new System.Windows.Forms.CheckBox();
            this.pathCheckBox = new System.Windows.Forms.CheckBox();
            this.infoLabel = new System.Windows.Forms.Label();
            this.webPageButton = new System.Windows.Forms.Button();
            this.hostLabel = new System.Windows.Forms.Label();
            this.portLabel = new System.Windows.Forms.Label();
            this.hostTextBox = new System.Windows.Forms.TextBox();
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.adminModeCheckBox = new System.Windows.Forms.CheckBox();
            this.adminModeLabel = new System.Windows.Forms.Label();
            this.onlineMailboxCheckBox = new System.Windows.Forms.CheckBox();
            this.flatLayoutCheckBox = new System.Windows.Forms.CheckBox();
            this.enableOptionCheck = new System.Windows.Forms.CheckBox();
            this.namingModeCombo = new System.Windows.Forms.ComboBox();
            this.captionLabel = new System.Windows.Forms.Label();
            this.formatHelpButton = new System.Windows.Forms.Button();
            this.hintLabel2 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusLabel = new System.Windows.Forms.Label();
            this.percentLabel = new System.Windows.Forms.Label();
            this.hintLabel = new System.Windows.Forms.Label();
            this.cancelLabel = new System.Windows.Forms.Label();
            this.reportLinkLabel = new System.Windows.Forms.LinkLabel();
            this.logLinkLabel = new System.Windows.Forms.LinkLabel();
            this.advancedCheck = new System.Windows.Forms.CheckBox();
            this.advancedPanel = new System.Windows.Forms.Panel();
            this.dateCheckBox = new System.Windows.Forms.CheckBox();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.dateLabel = new System.Windows.Forms.Label();
            this.endDatePicker = new System.Windows.Forms.DateTimePicker();
            this.dateCheck = new System.Windows.Forms.CheckBox();
            this.fromTextBox = new System.Windows.Forms.TextBox();
            this.attachmentsCheck = new System.Windows.Forms.CheckBox();
            this.bodyTextBox = new System.Windows.Forms.TextBox();
            this.ccCheckBox = new System.Windows.Forms.CheckBox();
            this.subjectFilterBox = new System.Windows.Forms.TextBox();
            this.ccFilterCheck = new System.Windows.Forms.CheckBox();
            this.ccFilterBox = new System.Windows.Forms.TextBox();
            this.bccFilterCheck = new System.Windows.Forms.CheckBox();
            this.bccFilterBox = new System.Windows.Forms.TextBox();
            this.customNameCheck = new System.Windows.Forms.CheckBox();
            this.customNameBox = new System.Windows.Forms.TextBox();
            this.flagCheckBox = new System.Windows.Forms.CheckBox();
            this.importButton = new System.Windows.Forms.Button();
            this.exportButton = new System.Windows.Forms.Button();
            this.externalToolButton = new System.Windows.Forms.Button();
            this.helpFileButton = new System.Windows.Forms.Button();
            this.projectLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mappingTitleLabel = new System.Windows.Forms.Label();
            this.fileGrid = new System.Windows.Forms.DataGridView();
            this.nextButton = new System.Windows.Forms.Button();
            this.sourceFolderColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.targetMailboxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chooseMailboxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.folderImages = new System.Windows.Forms.ImageList(this.components);
            this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.scanWorker = new System.ComponentModel.BackgroundWorker();
            this.treeWorker = new System.ComponentModel.BackgroundWorker();
            this.openMboxDialog = new System.Windows.Forms.OpenFileDialog();
            this.outputFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.importOpenDialog = new System.Windows.Forms.OpenFileDialog();
            this.exportSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.contentPanel.SuspendLayout();
            this.stepPanel1.SuspendLayout();
            this.stepPanel2.SuspendLayout();
            this.stepPanel3.SuspendLayout();
            this.stepPanel4.SuspendLayout();
            this.loadingGroup.SuspendLayout();
            this.mainTabs.SuspendLayout();
            this.runTabPage.SuspendLayout();
            this.filtersTabPage.SuspendLayout();
            this.toolsTabPage.SuspendLayout();
            this.mappingTabPage.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            this.advancedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.threadLimitUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageLimitUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionLimitUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.limitNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.Controls.Add(this.stepPanel1);
            this.contentPanel.Controls.Add(this.stepPanel2);
            this.contentPanel.Controls.Add(this.stepPanel3);
            this.contentPanel.Controls.Add(this.stepPanel4);
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(884, 560);
            this.contentPanel.TabIndex = 0;
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpButton.Location = new System.Drawing.Point(12, 571);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(94, 28);
            this.helpButton.TabIndex = 1;
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.OpenHelpLink);
            // 
            // backButton
            // 
            this.backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.backButton.Location = new System.Drawing.Point(678, 571);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(94, 28);
            this.backButton.TabIndex = 2;
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.HandleBackClick);
            // 
            // startButton
            // 
            this.startButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.startButton.Location = new System.Drawing.Point(778, 571);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(94, 28);
            this.startButton.TabIndex = 3;
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.HandleNextClick);
            // 
            // stepPanel1
            // 
            this.stepPanel1.Controls.Add(this.firstWebLinkLabel);
            this.stepPanel1.Controls.Add(this.secondWebLinkLabel);
            this.stepPanel1.Controls.Add(this.thirdWebLinkLabel);
            this.stepPanel1.Controls.Add(this.supportButton);
            this.stepPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepPanel1.Location = new System.Drawing.Point(0, 0);
            this.stepPanel1.Name = "stepPanel1";
            this.stepPanel1.Size = new System.Drawing.Size(884, 560);
            this.stepPanel1.TabIndex = 0;
            // 
            // stepPanel2
            // 
            this.stepPanel2.Controls.Add(this.folderTextBox);
            this.stepPanel2.Controls.Add(this.browseFolderButton);
            this.stepPanel2.Controls.Add(this.browseFilesButton);
            this.stepPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepPanel2.Location = new System.Drawing.Point(0, 0);
            this.stepPanel2.Name = "stepPanel2";
            this.stepPanel2.Size = new System.Drawing.Size(884, 560);
            this.stepPanel2.TabIndex = 1;
            // 
            // stepPanel3
            // 
            this.stepPanel3.Controls.Add(this.folderTree);
            this.stepPanel3.Controls.Add(this.loadingGroup);
            this.stepPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepPanel3.Location = new System.Drawing.Point(0, 0);
            this.stepPanel3.Name = "stepPanel3";
            this.stepPanel3.Size = new System.Drawing.Size(884, 560);
            this.stepPanel3.TabIndex = 2;
            // 
            // stepPanel4
            // 
            this.stepPanel4.Controls.Add(this.mainTabs);
            this.stepPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepPanel4.Location = new System.Drawing.Point(0, 0);
            this.stepPanel4.Name = "stepPanel4";
            this.stepPanel4.Size = new System.Drawing.Size(884, 560);
            this.stepPanel4.TabIndex = 3;
            // 
            // firstWebLinkLabel
            // 
            this.firstWebLinkLabel.Location = new System.Drawing.Point(24, 24);
            this.firstWebLinkLabel.Name = "firstWebLinkLabel";
            this.firstWebLinkLabel.Size = new System.Drawing.Size(400, 15);
            this.firstWebLinkLabel.TabIndex = 0;
            this.firstWebLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenFirstWebLink);
            // 
            // secondWebLinkLabel
            // 
            this.secondWebLinkLabel.Location = new System.Drawing.Point(24, 48);
            this.secondWebLinkLabel.Name = "secondWebLinkLabel";
            this.secondWebLinkLabel.Size = new System.Drawing.Size(400, 15);
            this.secondWebLinkLabel.TabIndex = 1;
            this.secondWebLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenSecondWebLink);
            // 
            // thirdWebLinkLabel
            // 
            this.thirdWebLinkLabel.Location = new System.Drawing.Point(24, 72);
            this.thirdWebLinkLabel.Name = "thirdWebLinkLabel";
            this.thirdWebLinkLabel.Size = new System.Drawing.Size(400, 15);
            this.thirdWebLinkLabel.TabIndex = 2;
            this.thirdWebLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenThirdWebLink);
            // 
            // supportButton
            // 
            this.supportButton.Location = new System.Drawing.Point(24, 100);
            this.supportButton.Name = "supportButton";
            this.supportButton.Size = new System.Drawing.Size(120, 28);
            this.supportButton.TabIndex = 3;
            this.supportButton.UseVisualStyleBackColor = true;
            this.supportButton.Click += new System.EventHandler(this.OnOpenSupportPageClick);
            // 
            // folderTextBox
            // 
            this.folderTextBox.AllowDrop = true;
            this.folderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.folderTextBox.Location = new System.Drawing.Point(24, 60);
            this.folderTextBox.Name = "folderTextBox";
            this.folderTextBox.Size = new System.Drawing.Size(620, 20);
            this.folderTextBox.TabIndex = 0;
            this.folderTextBox.DataBindings.Add("Text", global::A.SourceSettings.Instance(), "SourcePath", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.folderTextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleFileDrop);
            this.folderTextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.HandleDragEnter);
            // 
            // browseFolderButton
            // 
            this.browseFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseFolderButton.Location = new System.Drawing.Point(656, 57);
            this.browseFolderButton.Name = "browseFolderButton";
            this.browseFolderButton.Size = new System.Drawing.Size(100, 26);
            this.browseFolderButton.TabIndex = 1;
            this.browseFolderButton.UseVisualStyleBackColor = true;
            this.browseFolderButton.Click += new System.EventHandler(this.BrowseSourceFolder2);
            // 
            // browseFilesButton
            // 
            this.browseFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseFilesButton.Location = new System.Drawing.Point(764, 57);
            this.browseFilesButton.Name = "browseFilesButton";
            this.browseFilesButton.Size = new System.Drawing.Size(100, 26);
            this.browseFilesButton.TabIndex = 2;
            this.browseFilesButton.UseVisualStyleBackColor = true;
            this.browseFilesButton.Click += new System.EventHandler(this.BrowseSourceFolder);
            // 
            // folderTree
            // 
            this.folderTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.folderTree.CheckBoxes = true;
            this.folderTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.folderTree.ImageIndex = 0;
            this.folderTree.ImageList = this.folderImages;
            this.folderTree.Location = new System.Drawing.Point(12, 12);
            this.folderTree.Name = "folderTree";
            this.folderTree.SelectedImageIndex = 0;
            this.folderTree.Size = new System.Drawing.Size(860, 466);
            this.folderTree.TabIndex = 0;
            this.folderTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeNodeChecked);
            this.folderTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeNodeSelected);
            this.folderTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.OnDrawFolderTreeNode);
            // 
            // loadingGroup
            // 
            this.loadingGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.loadingGroup.Controls.Add(this.currentNodeLabel);
            this.loadingGroup.Controls.Add(this.loadButton);
            this.loadingGroup.Location = new System.Drawing.Point(12, 484);
            this.loadingGroup.Name = "loadingGroup";
            this.loadingGroup.Size = new System.Drawing.Size(860, 64);
            this.loadingGroup.TabIndex = 1;
            this.loadingGroup.TabStop = false;
            // 
            // currentNodeLabel
            // 
            this.currentNodeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.currentNodeLabel.Location = new System.Drawing.Point(10, 28);
            this.currentNodeLabel.Name = "currentNodeLabel";
            this.currentNodeLabel.Size = new System.Drawing.Size(730, 15);
            this.currentNodeLabel.TabIndex = 0;
            // 
            // loadButton
            // 
            this.loadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.loadButton.Location = new System.Drawing.Point(756, 21);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(94, 28);
            this.loadButton.TabIndex = 1;
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new System.EventHandler(this.ConfirmAction);
            // 
            // mainTabs
            // 
            this.mainTabs.Controls.Add(this.runTabPage);
            this.mainTabs.Controls.Add(this.filtersTabPage);
            this.mainTabs.Controls.Add(this.toolsTabPage);
            this.mainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabs.Location = new System.Drawing.Point(0, 0);
            this.mainTabs.Name = "mainTabs";
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.Size = new System.Drawing.Size(884, 560);
            this.mainTabs.TabIndex = 0;
            this.mainTabs.SelectedIndexChanged += new System.EventHandler(this.OnTabSelectedChanged);
            // 
            // runTabPage
            // 
            this.runTabPage.Controls.Add(this.formatComboBox);
            this.runTabPage.Controls.Add(this.folderLabel);
            this.runTabPage.Controls.Add(this.outputPathTextBox);
            this.runTabPage.Controls.Add(this.browseButton);
            this.runTabPage.Controls.Add(this.desktopCheckBox);
            this.runTabPage.Controls.Add(this.flattenFoldersCheckBox);
            this.runTabPage.Controls.Add(this.formatLabel);
            this.runTabPage.Controls.Add(this.formatCombo);
            this.runTabPage.Controls.Add(this.extractEnabled);
            this.runTabPage.Controls.Add(this.contactsCheckBox);
            this.runTabPage.Controls.Add(this.calendarCheckBox);
            this.runTabPage.Controls.Add(this.includeCc);
            this.runTabPage.Controls.Add(this.includeBcc);
            this.runTabPage.Controls.Add(this.extractFromBody);
            this.runTabPage.Controls.Add(this.remindersCheckBox);
            this.runTabPage.Controls.Add(this.extraOptionsPanel);
            this.runTabPage.Controls.Add(this.noteLabel);
            this.runTabPage.Controls.Add(this.optionsCheckBox);
            this.runTabPage.Controls.Add(this.optionsPanel);
            this.runTabPage.Controls.Add(this.limitNumeric);
            this.runTabPage.Controls.Add(this.sourceLabel);
            this.runTabPage.Controls.Add(this.userNameBox);
            this.runTabPage.Controls.Add(this.passwordLabel);
            this.runTabPage.Controls.Add(this.passwordBox);
            this.runTabPage.Controls.Add(this.anonymousCheckBox);
            this.runTabPage.Controls.Add(this.pathCheckBox);
            this.runTabPage.Controls.Add(this.infoLabel);
            this.runTabPage.Controls.Add(this.webPageButton);
            this.runTabPage.Controls.Add(this.hostLabel);
            this.runTabPage.Controls.Add(this.portLabel);
            this.runTabPage.Controls.Add(this.hostTextBox);
            this.runTabPage.Controls.Add(this.portTextBox);
            this.runTabPage.Controls.Add(this.adminModeCheckBox);
            this.runTabPage.Controls.Add(this.adminModeLabel);
            this.runTabPage.Controls.Add(this.onlineMailboxCheckBox);
            this.runTabPage.Controls.Add(this.flatLayoutCheckBox);
            this.runTabPage.Controls.Add(this.enableOptionCheck);
            this.runTabPage.Controls.Add(this.namingModeCombo);
            this.runTabPage.Controls.Add(this.captionLabel);
            this.runTabPage.Controls.Add(this.formatHelpButton);
            this.runTabPage.Controls.Add(this.hintLabel2);
            this.runTabPage.Controls.Add(this.progressBar);
            this.runTabPage.Controls.Add(this.statusLabel);
            this.runTabPage.Controls.Add(this.percentLabel);
            this.runTabPage.Controls.Add(this.hintLabel);
            this.runTabPage.Controls.Add(this.cancelLabel);
            this.runTabPage.Controls.Add(this.reportLinkLabel);
            this.runTabPage.Controls.Add(this.logLinkLabel);
            this.runTabPage.Location = new System.Drawing.Point(4, 22);
            this.runTabPage.Name = "runTabPage";
            this.runTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.runTabPage.Size = new System.Drawing.Size(876, 534);
            this.runTabPage.TabIndex = 0;
            this.runTabPage.UseVisualStyleBackColor = true;
            // 
            // filtersTabPage
            // 
            this.filtersTabPage.Controls.Add(this.advancedCheck);
            this.filtersTabPage.Controls.Add(this.advancedPanel);
            this.filtersTabPage.Controls.Add(this.importButton);
            this.filtersTabPage.Controls.Add(this.exportButton);
            this.filtersTabPage.Location = new System.Drawing.Point(4, 22);
            this.filtersTabPage.Name = "filtersTabPage";
            this.filtersTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.filtersTabPage.Size = new System.Drawing.Size(876, 534);
            this.filtersTabPage.TabIndex = 1;
            this.filtersTabPage.UseVisualStyleBackColor = true;
            // 
            // toolsTabPage
            // 
            this.toolsTabPage.Controls.Add(this.externalToolButton);
            this.toolsTabPage.Controls.Add(this.helpFileButton);
            this.toolsTabPage.Controls.Add(this.projectLinkLabel);
            this.toolsTabPage.Location = new System.Drawing.Point(4, 22);
            this.toolsTabPage.Name = "toolsTabPage";
            this.toolsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.toolsTabPage.Size = new System.Drawing.Size(876, 534);
            this.toolsTabPage.TabIndex = 2;
            this.toolsTabPage.UseVisualStyleBackColor = true;
            // 
            // mappingTabPage
            // 
            this.mappingTabPage.Controls.Add(this.mappingTitleLabel);
            this.mappingTabPage.Controls.Add(this.fileGrid);
            this.mappingTabPage.Controls.Add(this.nextButton);
            this.mappingTabPage.Location = new System.Drawing.Point(4, 22);
            this.mappingTabPage.Name = "mappingTabPage";
            this.mappingTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mappingTabPage.Size = new System.Drawing.Size(876, 534);
            this.mappingTabPage.UseVisualStyleBackColor = true;
            // 
            // formatComboBox
            // 
            this.formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatComboBox.FormattingEnabled = true;
            this.formatComboBox.Items.AddRange(new object[] {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty});
            this.formatComboBox.Location = new System.Drawing.Point(12, 12);
            this.formatComboBox.Name = "formatComboBox";
            this.formatComboBox.Size = new System.Drawing.Size(400, 21);
            this.formatComboBox.TabIndex = 0;
            this.formatComboBox.SelectedIndexChanged += new System.EventHandler(this.ResetWizardPage);
            // 
            // folderLabel
            // 
            this.folderLabel.Location = new System.Drawing.Point(12, 45);
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.Size = new System.Drawing.Size(400, 15);
            this.folderLabel.TabIndex = 1;
            // 
            // outputPathTextBox
            // 
            this.outputPathTextBox.Location = new System.Drawing.Point(12, 63);
            this.outputPathTextBox.Name = "outputPathTextBox";
            this.outputPathTextBox.Size = new System.Drawing.Size(318, 20);
            this.outputPathTextBox.TabIndex = 2;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(336, 60);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(76, 26);
            this.browseButton.TabIndex = 3;
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.OnBrowseOutputClick);
            // 
            // desktopCheckBox
            // 
            this.desktopCheckBox.AutoSize = true;
            this.desktopCheckBox.Location = new System.Drawing.Point(12, 92);
            this.desktopCheckBox.Name = "desktopCheckBox";
            this.desktopCheckBox.TabIndex = 4;
            this.desktopCheckBox.UseVisualStyleBackColor = true;
            this.desktopCheckBox.CheckedChanged += new System.EventHandler(this.OnDesktopCheckChanged);
            // 
            // flattenFoldersCheckBox
            // 
            this.flattenFoldersCheckBox.AutoSize = true;
            this.flattenFoldersCheckBox.Location = new System.Drawing.Point(12, 115);
            this.flattenFoldersCheckBox.Name = "flattenFoldersCheckBox";
            this.flattenFoldersCheckBox.TabIndex = 5;
            this.flattenFoldersCheckBox.UseVisualStyleBackColor = true;
            this.flattenFoldersCheckBox.CheckedChanged += new System.EventHandler(this.UpdateOutputPath);
            // 
            // formatLabel
            // 
            this.formatLabel.Location = new System.Drawing.Point(12, 142);
            this.formatLabel.Name = "formatLabel";
            this.formatLabel.Size = new System.Drawing.Size(400, 15);
            this.formatLabel.TabIndex = 6;
            // 
            // formatCombo
            // 
            this.formatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatCombo.FormattingEnabled = true;
            this.formatCombo.Items.AddRange(new object[] {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty});
            this.formatCombo.Location = new System.Drawing.Point(12, 160);
            this.formatCombo.Name = "formatCombo";
            this.formatCombo.Size = new System.Drawing.Size(400, 21);
            this.formatCombo.TabIndex = 7;
            this.formatCombo.SelectedIndexChanged += new System.EventHandler(this.OnAccountSelectionChanged);
            // 
            // extractEnabled
            // 
            this.extractEnabled.AutoSize = true;
            this.extractEnabled.Location = new System.Drawing.Point(12, 192);
            this.extractEnabled.Name = "extractEnabled";
            this.extractEnabled.TabIndex = 8;
            this.extractEnabled.UseVisualStyleBackColor = true;
            this.extractEnabled.CheckedChanged += new System.EventHandler(this.OnSelectAllChanged);
            // 
            // contactsCheckBox
            // 
            this.contactsCheckBox.AutoSize = true;
            this.contactsCheckBox.Location = new System.Drawing.Point(30, 215);
            this.contactsCheckBox.Name = "contactsCheckBox";
            this.contactsCheckBox.TabIndex = 9;
            this.contactsCheckBox.UseVisualStyleBackColor = true;
            // 
            // calendarCheckBox
            // 
            this.calendarCheckBox.AutoSize = true;
            this.calendarCheckBox.Location = new System.Drawing.Point(220, 215);
            this.calendarCheckBox.Name = "calendarCheckBox";
            this.calendarCheckBox.TabIndex = 10;
            this.calendarCheckBox.UseVisualStyleBackColor = true;
            // 
            // includeCc
            // 
            this.includeCc.AutoSize = true;
            this.includeCc.Location = new System.Drawing.Point(30, 238);
            this.includeCc.Name = "includeCc";
            this.includeCc.TabIndex = 11;
            this.includeCc.UseVisualStyleBackColor = true;
            // 
            // includeBcc
            // 
            this.includeBcc.AutoSize = true;
            this.includeBcc.Location = new System.Drawing.Point(220, 238);
            this.includeBcc.Name = "includeBcc";
            this.includeBcc.TabIndex = 12;
            this.includeBcc.UseVisualStyleBackColor = true;
            // 
            // extractFromBody
            // 
            this.extractFromBody.AutoSize = true;
            this.extractFromBody.Location = new System.Drawing.Point(30, 261);
            this.extractFromBody.Name = "extractFromBody";
            this.extractFromBody.TabIndex = 13;
            this.extractFromBody.UseVisualStyleBackColor = true;
            // 
            // remindersCheckBox
            // 
            this.remindersCheckBox.AutoSize = true;
            this.remindersCheckBox.Location = new System.Drawing.Point(220, 261);
            this.remindersCheckBox.Name = "remindersCheckBox";
            this.remindersCheckBox.TabIndex = 14;
            this.remindersCheckBox.UseVisualStyleBackColor = true;
            // 
            // extraOptionsPanel
            // 
            this.extraOptionsPanel.Location = new System.Drawing.Point(12, 286);
            this.extraOptionsPanel.Name = "extraOptionsPanel";
            this.extraOptionsPanel.Size = new System.Drawing.Size(400, 22);
            this.extraOptionsPanel.TabIndex = 15;
            // 
            // noteLabel
            // 
            this.noteLabel.Location = new System.Drawing.Point(12, 312);
            this.noteLabel.Name = "noteLabel";
            this.noteLabel.Size = new System.Drawing.Size(400, 15);
            this.noteLabel.TabIndex = 16;
            // 
            // optionsCheckBox
            // 
            this.optionsCheckBox.AutoSize = true;
            this.optionsCheckBox.Location = new System.Drawing.Point(12, 335);
            this.optionsCheckBox.Name = "optionsCheckBox";
            this.optionsCheckBox.TabIndex = 17;
            this.optionsCheckBox.UseVisualStyleBackColor = true;
            this.optionsCheckBox.CheckedChanged += new System.EventHandler(this.OnOptionsCheckChanged);
            // 
            // optionsPanel
            // 
            this.optionsPanel.Controls.Add(this.threadLimitUpDown);
            this.optionsPanel.Controls.Add(this.messageLimitUpDown);
            this.optionsPanel.Controls.Add(this.connectionLimitUpDown);
            this.optionsPanel.Enabled = false;
            this.optionsPanel.Location = new System.Drawing.Point(12, 356);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.Size = new System.Drawing.Size(220, 28);
            this.optionsPanel.TabIndex = 18;
            // 
            // threadLimitUpDown
            // 
            this.threadLimitUpDown.Location = new System.Drawing.Point(0, 4);
            this.threadLimitUpDown.Maximum = new decimal(new int[] {
                64,
                0,
                0,
                0});
            this.threadLimitUpDown.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.threadLimitUpDown.Name = "threadLimitUpDown";
            this.threadLimitUpDown.Size = new System.Drawing.Size(64, 20);
            this.threadLimitUpDown.TabIndex = 0;
            this.threadLimitUpDown.Value = new decimal(new int[] {
                4,
                0,
                0,
                0});
            // 
            // messageLimitUpDown
            // 
            this.messageLimitUpDown.Location = new System.Drawing.Point(72, 4);
            this.messageLimitUpDown.Maximum = new decimal(new int[] {
                64,
                0,
                0,
                0});
            this.messageLimitUpDown.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.messageLimitUpDown.Name = "messageLimitUpDown";
            this.messageLimitUpDown.Size = new System.Drawing.Size(64, 20);
            this.messageLimitUpDown.TabIndex = 1;
            this.messageLimitUpDown.Value = new decimal(new int[] {
                4,
                0,
                0,
                0});
            // 
            // connectionLimitUpDown
            // 
            this.connectionLimitUpDown.Location = new System.Drawing.Point(144, 4);
            this.connectionLimitUpDown.Maximum = new decimal(new int[] {
                64,
                0,
                0,
                0});
            this.connectionLimitUpDown.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.connectionLimitUpDown.Name = "connectionLimitUpDown";
            this.connectionLimitUpDown.Size = new System.Drawing.Size(64, 20);
            this.connectionLimitUpDown.TabIndex = 2;
            this.connectionLimitUpDown.Value = new decimal(new int[] {
                4,
                0,
                0,
                0});
            // 
            // limitNumeric
            // 
            this.limitNumeric.Location = new System.Drawing.Point(252, 360);
            this.limitNumeric.Maximum = new decimal(new int[] {
                100000,
                0,
                0,
                0});
            this.limitNumeric.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.limitNumeric.Name = "limitNumeric";
            this.limitNumeric.Size = new System.Drawing.Size(80, 20);
            this.limitNumeric.TabIndex = 19;
            this.limitNumeric.Value = new decimal(new int[] {
                50,
                0,
                0,
                0});
            // 
            // sourceLabel
            // 
            this.sourceLabel.Location = new System.Drawing.Point(440, 12);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Size = new System.Drawing.Size(410, 15);
            this.sourceLabel.TabIndex = 20;
            // 
            // userNameBox
            // 
            this.userNameBox.Location = new System.Drawing.Point(440, 30);
            this.userNameBox.Name = "userNameBox";
            this.userNameBox.Size = new System.Drawing.Size(300, 20);
            this.userNameBox.TabIndex = 21;
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(440, 58);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(410, 15);
            this.passwordLabel.TabIndex = 22;
            // 
            // passwordBox
            // 
            this.passwordBox.Location = new System.Drawing.Point(440, 76);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.Size = new System.Drawing.Size(300, 20);
            this.passwordBox.TabIndex = 23;
            this.passwordBox.UseSystemPasswordChar = true;
            // 
            // anonymousCheckBox
            // 
            this.anonymousCheckBox.AutoSize = true;
            this.anonymousCheckBox.Location = new System.Drawing.Point(440, 104);
            this.anonymousCheckBox.Name = "anonymousCheckBox";
            this.anonymousCheckBox.TabIndex = 24;
            this.anonymousCheckBox.UseVisualStyleBackColor = true;
            this.anonymousCheckBox.CheckedChanged += new System.EventHandler(this.OnWebCheckChanged);
            // 
            // pathCheckBox
            // 
            this.pathCheckBox.AutoSize = true;
            this.pathCheckBox.Location = new System.Drawing.Point(440, 127);
            this.pathCheckBox.Name = "pathCheckBox";
            this.pathCheckBox.TabIndex = 25;
            this.pathCheckBox.UseVisualStyleBackColor = true;
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(440, 150);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(320, 30);
            this.infoLabel.TabIndex = 26;
            // 
            // webPageButton
            // 
            this.webPageButton.Location = new System.Drawing.Point(770, 150);
            this.webPageButton.Name = "webPageButton";
            this.webPageButton.Size = new System.Drawing.Size(76, 26);
            this.webPageButton.TabIndex = 27;
            this.webPageButton.UseVisualStyleBackColor = true;
            this.webPageButton.Click += new System.EventHandler(this.OnOpenWebPageClick);
            // 
            // hostLabel
            // 
            this.hostLabel.Location = new System.Drawing.Point(440, 186);
            this.hostLabel.Name = "hostLabel";
            this.hostLabel.Size = new System.Drawing.Size(230, 15);
            this.hostLabel.TabIndex = 28;
            // 
            // portLabel
            // 
            this.portLabel.Location = new System.Drawing.Point(680, 186);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(100, 15);
            this.portLabel.TabIndex = 29;
            // 
            // hostTextBox
            // 
            this.hostTextBox.Location = new System.Drawing.Point(440, 204);
            this.hostTextBox.Name = "hostTextBox";
            this.hostTextBox.Size = new System.Drawing.Size(230, 20);
            this.hostTextBox.TabIndex = 30;
            // 
            // portTextBox
            // 
            this.portTextBox.Location = new System.Drawing.Point(680, 204);
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new System.Drawing.Size(70, 20);
            this.portTextBox.TabIndex = 31;
            // 
            // adminModeCheckBox
            // 
            this.adminModeCheckBox.AutoSize = true;
            this.adminModeCheckBox.Location = new System.Drawing.Point(440, 234);
            this.adminModeCheckBox.Name = "adminModeCheckBox";
            this.adminModeCheckBox.TabIndex = 32;
            this.adminModeCheckBox.UseVisualStyleBackColor = true;
            this.adminModeCheckBox.CheckedChanged += new System.EventHandler(this.UpdateActionButtonText);
            // 
            // adminModeLabel
            // 
            this.adminModeLabel.Location = new System.Drawing.Point(462, 235);
            this.adminModeLabel.Name = "adminModeLabel";
            this.adminModeLabel.Size = new System.Drawing.Size(388, 15);
            this.adminModeLabel.TabIndex = 33;
            // 
            // onlineMailboxCheckBox
            // 
            this.onlineMailboxCheckBox.AutoSize = true;
            this.onlineMailboxCheckBox.Location = new System.Drawing.Point(440, 257);
            this.onlineMailboxCheckBox.Name = "onlineMailboxCheckBox";
            this.onlineMailboxCheckBox.TabIndex = 34;
            this.onlineMailboxCheckBox.UseVisualStyleBackColor = true;
            // 
            // flatLayoutCheckBox
            // 
            this.flatLayoutCheckBox.AutoSize = true;
            this.flatLayoutCheckBox.Location = new System.Drawing.Point(440, 280);
            this.flatLayoutCheckBox.Name = "flatLayoutCheckBox";
            this.flatLayoutCheckBox.TabIndex = 35;
            this.flatLayoutCheckBox.UseVisualStyleBackColor = true;
            // 
            // enableOptionCheck
            // 
            this.enableOptionCheck.AutoSize = true;
            this.enableOptionCheck.Location = new System.Drawing.Point(440, 306);
            this.enableOptionCheck.Name = "enableOptionCheck";
            this.enableOptionCheck.TabIndex = 36;
            this.enableOptionCheck.UseVisualStyleBackColor = true;
            this.enableOptionCheck.CheckedChanged += new System.EventHandler(this.ToggleOptionCombo);
            // 
            // namingModeCombo
            // 
            this.namingModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.namingModeCombo.FormattingEnabled = true;
            this.namingModeCombo.Items.AddRange(new object[] {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty});
            this.namingModeCombo.Location = new System.Drawing.Point(466, 303);
            this.namingModeCombo.Name = "namingModeCombo";
            this.namingModeCombo.Size = new System.Drawing.Size(280, 21);
            this.namingModeCombo.TabIndex = 37;
            this.namingModeCombo.SelectedIndexChanged += new System.EventHandler(this.SaveComboIndex);
            // 
            // captionLabel
            // 
            this.captionLabel.Location = new System.Drawing.Point(440, 335);
            this.captionLabel.Name = "captionLabel";
            this.captionLabel.Size = new System.Drawing.Size(320, 30);
            this.captionLabel.TabIndex = 38;
            // 
            // formatHelpButton
            // 
            this.formatHelpButton.Location = new System.Drawing.Point(770, 335);
            this.formatHelpButton.Name = "formatHelpButton";
            this.formatHelpButton.Size = new System.Drawing.Size(76, 26);
            this.formatHelpButton.TabIndex = 39;
            this.formatHelpButton.UseVisualStyleBackColor = true;
            this.formatHelpButton.Click += new System.EventHandler(this.OnOpenHelpClick);
            // 
            // hintLabel2
            // 
            this.hintLabel2.Location = new System.Drawing.Point(440, 368);
            this.hintLabel2.Name = "hintLabel2";
            this.hintLabel2.Size = new System.Drawing.Size(410, 30);
            this.hintLabel2.TabIndex = 40;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 404);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(838, 20);
            this.progressBar.TabIndex = 41;
            this.progressBar.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 430);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(600, 15);
            this.statusLabel.TabIndex = 42;
            this.statusLabel.Visible = false;
            // 
            // percentLabel
            // 
            this.percentLabel.Location = new System.Drawing.Point(620, 430);
            this.percentLabel.Name = "percentLabel";
            this.percentLabel.Size = new System.Drawing.Size(230, 15);
            this.percentLabel.TabIndex = 43;
            this.percentLabel.Visible = false;
            // 
            // hintLabel
            // 
            this.hintLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.hintLabel.Location = new System.Drawing.Point(12, 450);
            this.hintLabel.Name = "hintLabel";
            this.hintLabel.Size = new System.Drawing.Size(838, 15);
            this.hintLabel.TabIndex = 44;
            this.hintLabel.Visible = false;
            // 
            // cancelLabel
            // 
            this.cancelLabel.Location = new System.Drawing.Point(12, 472);
            this.cancelLabel.Name = "cancelLabel";
            this.cancelLabel.Size = new System.Drawing.Size(300, 15);
            this.cancelLabel.TabIndex = 45;
            this.cancelLabel.Visible = false;
            // 
            // reportLinkLabel
            // 
            this.reportLinkLabel.Location = new System.Drawing.Point(440, 472);
            this.reportLinkLabel.Name = "reportLinkLabel";
            this.reportLinkLabel.Size = new System.Drawing.Size(200, 15);
            this.reportLinkLabel.TabIndex = 46;
            this.reportLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnOpenReportLinkClicked);
            // 
            // logLinkLabel
            // 
            this.logLinkLabel.Location = new System.Drawing.Point(650, 472);
            this.logLinkLabel.Name = "logLinkLabel";
            this.logLinkLabel.Size = new System.Drawing.Size(200, 15);
            this.logLinkLabel.TabIndex = 47;
            this.logLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnOpenLogLinkClicked);
            // 
            // advancedCheck
            // 
            this.advancedCheck.AutoSize = true;
            this.advancedCheck.Location = new System.Drawing.Point(12, 12);
            this.advancedCheck.Name = "advancedCheck";
            this.advancedCheck.TabIndex = 0;
            this.advancedCheck.UseVisualStyleBackColor = true;
            this.advancedCheck.CheckedChanged += new System.EventHandler(this.ToggleAdvancedPanel);
            // 
            // advancedPanel
            // 
            this.advancedPanel.Controls.Add(this.dateCheckBox);
            this.advancedPanel.Controls.Add(this.startDatePicker);
            this.advancedPanel.Controls.Add(this.dateLabel);
            this.advancedPanel.Controls.Add(this.endDatePicker);
            this.advancedPanel.Controls.Add(this.dateCheck);
            this.advancedPanel.Controls.Add(this.fromTextBox);
            this.advancedPanel.Controls.Add(this.attachmentsCheck);
            this.advancedPanel.Controls.Add(this.bodyTextBox);
            this.advancedPanel.Controls.Add(this.ccCheckBox);
            this.advancedPanel.Controls.Add(this.subjectFilterBox);
            this.advancedPanel.Controls.Add(this.ccFilterCheck);
            this.advancedPanel.Controls.Add(this.ccFilterBox);
            this.advancedPanel.Controls.Add(this.bccFilterCheck);
            this.advancedPanel.Controls.Add(this.bccFilterBox);
            this.advancedPanel.Controls.Add(this.customNameCheck);
            this.advancedPanel.Controls.Add(this.customNameBox);
            this.advancedPanel.Controls.Add(this.flagCheckBox);
            this.advancedPanel.Location = new System.Drawing.Point(12, 38);
            this.advancedPanel.Name = "advancedPanel";
            this.advancedPanel.Size = new System.Drawing.Size(838, 250);
            this.advancedPanel.TabIndex = 1;
            this.advancedPanel.Visible = false;
            // 
            // dateCheckBox
            // 
            this.dateCheckBox.AutoSize = true;
            this.dateCheckBox.Location = new System.Drawing.Point(0, 6);
            this.dateCheckBox.Name = "dateCheckBox";
            this.dateCheckBox.TabIndex = 0;
            this.dateCheckBox.UseVisualStyleBackColor = true;
            // 
            // startDatePicker
            // 
            this.startDatePicker.Location = new System.Drawing.Point(200, 4);
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Size = new System.Drawing.Size(160, 20);
            this.startDatePicker.TabIndex = 1;
            // 
            // dateLabel
            // 
            this.dateLabel.Location = new System.Drawing.Point(368, 8);
            this.dateLabel.Name = "dateLabel";
            this.dateLabel.Size = new System.Drawing.Size(40, 15);
            this.dateLabel.TabIndex = 2;
            // 
            // endDatePicker
            // 
            this.endDatePicker.Location = new System.Drawing.Point(414, 4);
            this.endDatePicker.Name = "endDatePicker";
            this.endDatePicker.Size = new System.Drawing.Size(160, 20);
            this.endDatePicker.TabIndex = 3;
            // 
            // dateCheck
            // 
            this.dateCheck.AutoSize = true;
            this.dateCheck.Location = new System.Drawing.Point(0, 38);
            this.dateCheck.Name = "dateCheck";
            this.dateCheck.TabIndex = 4;
            this.dateCheck.UseVisualStyleBackColor = true;
            // 
            // fromTextBox
            // 
            this.fromTextBox.Location = new System.Drawing.Point(200, 36);
            this.fromTextBox.Name = "fromTextBox";
            this.fromTextBox.Size = new System.Drawing.Size(374, 20);
            this.fromTextBox.TabIndex = 5;
            // 
            // attachmentsCheck
            // 
            this.attachmentsCheck.AutoSize = true;
            this.attachmentsCheck.Location = new System.Drawing.Point(0, 68);
            this.attachmentsCheck.Name = "attachmentsCheck";
            this.attachmentsCheck.TabIndex = 6;
            this.attachmentsCheck.UseVisualStyleBackColor = true;
            // 
            // bodyTextBox
            // 
            this.bodyTextBox.Location = new System.Drawing.Point(200, 66);
            this.bodyTextBox.Name = "bodyTextBox";
            this.bodyTextBox.Size = new System.Drawing.Size(374, 20);
            this.bodyTextBox.TabIndex = 7;
            // 
            // ccCheckBox
            // 
            this.ccCheckBox.AutoSize = true;
            this.ccCheckBox.Location = new System.Drawing.Point(0, 98);
            this.ccCheckBox.Name = "ccCheckBox";
            this.ccCheckBox.TabIndex = 8;
            this.ccCheckBox.UseVisualStyleBackColor = true;
            // 
            // subjectFilterBox
            // 
            this.subjectFilterBox.Location = new System.Drawing.Point(200, 96);
            this.subjectFilterBox.Name = "subjectFilterBox";
            this.subjectFilterBox.Size = new System.Drawing.Size(374, 20);
            this.subjectFilterBox.TabIndex = 9;
            // 
            // ccFilterCheck
            // 
            this.ccFilterCheck.AutoSize = true;
            this.ccFilterCheck.Location = new System.Drawing.Point(0, 128);
            this.ccFilterCheck.Name = "ccFilterCheck";
            this.ccFilterCheck.TabIndex = 10;
            this.ccFilterCheck.UseVisualStyleBackColor = true;
            // 
            // ccFilterBox
            // 
            this.ccFilterBox.Location = new System.Drawing.Point(200, 126);
            this.ccFilterBox.Name = "ccFilterBox";
            this.ccFilterBox.Size = new System.Drawing.Size(374, 20);
            this.ccFilterBox.TabIndex = 11;
            // 
            // bccFilterCheck
            // 
            this.bccFilterCheck.AutoSize = true;
            this.bccFilterCheck.Location = new System.Drawing.Point(0, 158);
            this.bccFilterCheck.Name = "bccFilterCheck";
            this.bccFilterCheck.TabIndex = 12;
            this.bccFilterCheck.UseVisualStyleBackColor = true;
            // 
            // bccFilterBox
            // 
            this.bccFilterBox.Location = new System.Drawing.Point(200, 156);
            this.bccFilterBox.Name = "bccFilterBox";
            this.bccFilterBox.Size = new System.Drawing.Size(374, 20);
            this.bccFilterBox.TabIndex = 13;
            // 
            // customNameCheck
            // 
            this.customNameCheck.AutoSize = true;
            this.customNameCheck.Location = new System.Drawing.Point(0, 188);
            this.customNameCheck.Name = "customNameCheck";
            this.customNameCheck.TabIndex = 14;
            this.customNameCheck.UseVisualStyleBackColor = true;
            // 
            // customNameBox
            // 
            this.customNameBox.Location = new System.Drawing.Point(200, 186);
            this.customNameBox.Name = "customNameBox";
            this.customNameBox.Size = new System.Drawing.Size(374, 20);
            this.customNameBox.TabIndex = 15;
            // 
            // flagCheckBox
            // 
            this.flagCheckBox.AutoSize = true;
            this.flagCheckBox.Location = new System.Drawing.Point(0, 218);
            this.flagCheckBox.Name = "flagCheckBox";
            this.flagCheckBox.TabIndex = 16;
            this.flagCheckBox.UseVisualStyleBackColor = true;
            // 
            // importButton
            // 
            this.importButton.Location = new System.Drawing.Point(12, 300);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(94, 28);
            this.importButton.TabIndex = 2;
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new System.EventHandler(this.OnImportClick);
            // 
            // exportButton
            // 
            this.exportButton.Location = new System.Drawing.Point(112, 300);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(94, 28);
            this.exportButton.TabIndex = 3;
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.OnExportClick);
            // 
            // externalToolButton
            // 
            this.externalToolButton.Location = new System.Drawing.Point(12, 12);
            this.externalToolButton.Name = "externalToolButton";
            this.externalToolButton.Size = new System.Drawing.Size(150, 28);
            this.externalToolButton.TabIndex = 0;
            this.externalToolButton.UseVisualStyleBackColor = true;
            this.externalToolButton.Click += new System.EventHandler(this.RunExternalTool);
            // 
            // helpFileButton
            // 
            this.helpFileButton.Location = new System.Drawing.Point(12, 48);
            this.helpFileButton.Name = "helpFileButton";
            this.helpFileButton.Size = new System.Drawing.Size(150, 28);
            this.helpFileButton.TabIndex = 1;
            this.helpFileButton.UseVisualStyleBackColor = true;
            this.helpFileButton.Click += new System.EventHandler(this.OpenHelpFile);
            // 
            // projectLinkLabel
            // 
            this.projectLinkLabel.Location = new System.Drawing.Point(12, 88);
            this.projectLinkLabel.Name = "projectLinkLabel";
            this.projectLinkLabel.Size = new System.Drawing.Size(400, 15);
            this.projectLinkLabel.TabIndex = 2;
            this.projectLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnOpenProjectLinkClicked);
            // 
            // mappingTitleLabel
            // 
            this.mappingTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mappingTitleLabel.Location = new System.Drawing.Point(12, 12);
            this.mappingTitleLabel.Name = "mappingTitleLabel";
            this.mappingTitleLabel.Size = new System.Drawing.Size(838, 20);
            this.mappingTitleLabel.TabIndex = 0;
            // 
            // fileGrid
            // 
            this.fileGrid.AllowUserToAddRows = false;
            this.fileGrid.AllowUserToDeleteRows = false;
            this.fileGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.fileGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.fileGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fileGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.sourceFolderColumn,
                this.targetMailboxColumn,
                this.chooseMailboxColumn});
            this.fileGrid.Location = new System.Drawing.Point(12, 38);
            this.fileGrid.Name = "fileGrid";
            this.fileGrid.RowHeadersVisible = false;
            this.fileGrid.Size = new System.Drawing.Size(838, 452);
            this.fileGrid.TabIndex = 1;
            this.fileGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ShowRowContextMenu);
            // 
            // nextButton
            // 
            this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nextButton.Location = new System.Drawing.Point(756, 496);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(94, 28);
            this.nextButton.TabIndex = 2;
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.ValidateFileNames);
            // 
            // sourceFolderColumn
            // 
            this.sourceFolderColumn.HeaderText = string.Empty;
            this.sourceFolderColumn.Name = "sourceFolderColumn";
            this.sourceFolderColumn.ReadOnly = true;
            // 
            // targetMailboxColumn
            // 
            this.targetMailboxColumn.HeaderText = string.Empty;
            this.targetMailboxColumn.Name = "targetMailboxColumn";
            // 
            // chooseMailboxColumn
            // 
            this.chooseMailboxColumn.HeaderText = string.Empty;
            this.chooseMailboxColumn.Name = "chooseMailboxColumn";
            this.chooseMailboxColumn.ReadOnly = true;
            // 
            // folderImages
            // 
            this.folderImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.folderImages.ImageSize = new System.Drawing.Size(16, 16);
            // Four blank placeholder images: the tree uses indices 0, 2 and 3.
            this.folderImages.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.folderImages.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.folderImages.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.folderImages.Images.Add(new System.Drawing.Bitmap(16, 16));
            // 
            // gridContextMenu
            // 
            this.gridContextMenu.Name = "gridContextMenu";
            this.gridContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // scanWorker
            // 
            this.scanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunSelectedConversion);
            // 
            // treeWorker
            // 
            this.treeWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.FillTreeWorker);
            // 
            // openMboxDialog
            // 
            this.openMboxDialog.Multiselect = true;
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 611);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.startButton);
            this.MinimumSize = new System.Drawing.Size(900, 650);
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.Load += new System.EventHandler(this.PrepareTempFolder);
            ((System.ComponentModel.ISupportInitialize)(this.fileGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.limitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionLimitUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageLimitUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.threadLimitUpDown)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.stepPanel1.ResumeLayout(false);
            this.stepPanel1.PerformLayout();
            this.stepPanel2.ResumeLayout(false);
            this.stepPanel2.PerformLayout();
            this.stepPanel3.ResumeLayout(false);
            this.stepPanel4.ResumeLayout(false);
            this.loadingGroup.ResumeLayout(false);
            this.loadingGroup.PerformLayout();
            this.mainTabs.ResumeLayout(false);
            this.runTabPage.ResumeLayout(false);
            this.runTabPage.PerformLayout();
            this.filtersTabPage.ResumeLayout(false);
            this.filtersTabPage.PerformLayout();
            this.toolsTabPage.ResumeLayout(false);
            this.toolsTabPage.PerformLayout();
            this.mappingTabPage.ResumeLayout(false);
            this.mappingTabPage.PerformLayout();
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.advancedPanel.ResumeLayout(false);
            this.advancedPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Panel stepPanel1;
        private System.Windows.Forms.Panel stepPanel2;
        private System.Windows.Forms.Panel stepPanel3;
        private System.Windows.Forms.Panel stepPanel4;
        private System.Windows.Forms.LinkLabel firstWebLinkLabel;
        private System.Windows.Forms.LinkLabel secondWebLinkLabel;
        private System.Windows.Forms.LinkLabel thirdWebLinkLabel;
        private System.Windows.Forms.Button supportButton;
        private System.Windows.Forms.TextBox folderTextBox;
        private System.Windows.Forms.Button browseFolderButton;
        private System.Windows.Forms.Button browseFilesButton;
        private System.Windows.Forms.TreeView folderTree;
        private System.Windows.Forms.GroupBox loadingGroup;
        private System.Windows.Forms.Label currentNodeLabel;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.TabControl mainTabs;
        private System.Windows.Forms.TabPage runTabPage;
        private System.Windows.Forms.TabPage filtersTabPage;
        private System.Windows.Forms.TabPage toolsTabPage;
        private System.Windows.Forms.TabPage mappingTabPage;
        private System.Windows.Forms.ComboBox formatComboBox;
        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.TextBox outputPathTextBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.CheckBox desktopCheckBox;
        private System.Windows.Forms.CheckBox flattenFoldersCheckBox;
        private System.Windows.Forms.Label formatLabel;
        private System.Windows.Forms.ComboBox formatCombo;
        private System.Windows.Forms.CheckBox extractEnabled;
        private System.Windows.Forms.CheckBox contactsCheckBox;
        private System.Windows.Forms.CheckBox calendarCheckBox;
        private System.Windows.Forms.CheckBox includeCc;
        private System.Windows.Forms.CheckBox includeBcc;
        private System.Windows.Forms.CheckBox extractFromBody;
        private System.Windows.Forms.CheckBox remindersCheckBox;
        private System.Windows.Forms.Panel extraOptionsPanel;
        private System.Windows.Forms.Label noteLabel;
        private System.Windows.Forms.CheckBox optionsCheckBox;
        private System.Windows.Forms.Panel optionsPanel;
        private System.Windows.Forms.NumericUpDown threadLimitUpDown;
        private System.Windows.Forms.NumericUpDown messageLimitUpDown;
        private System.Windows.Forms.NumericUpDown connectionLimitUpDown;
        private System.Windows.Forms.NumericUpDown limitNumeric;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.TextBox userNameBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordBox;
        private System.Windows.Forms.CheckBox anonymousCheckBox;
        private System.Windows.Forms.CheckBox pathCheckBox;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Button webPageButton;
        private System.Windows.Forms.Label hostLabel;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.TextBox hostTextBox;
        private System.Windows.Forms.TextBox portTextBox;
        private System.Windows.Forms.CheckBox adminModeCheckBox;
        private System.Windows.Forms.Label adminModeLabel;
        private System.Windows.Forms.CheckBox onlineMailboxCheckBox;
        private System.Windows.Forms.CheckBox flatLayoutCheckBox;
        private System.Windows.Forms.CheckBox enableOptionCheck;
        private System.Windows.Forms.ComboBox namingModeCombo;
        private System.Windows.Forms.Label captionLabel;
        private System.Windows.Forms.Button formatHelpButton;
        private System.Windows.Forms.Label hintLabel2;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label percentLabel;
        private System.Windows.Forms.Label hintLabel;
        private System.Windows.Forms.Label cancelLabel;
        private System.Windows.Forms.LinkLabel reportLinkLabel;
        private System.Windows.Forms.LinkLabel logLinkLabel;
        private System.Windows.Forms.CheckBox advancedCheck;
        private System.Windows.Forms.Panel advancedPanel;
        private System.Windows.Forms.CheckBox dateCheckBox;
        private System.Windows.Forms.DateTimePicker startDatePicker;
        private System.Windows.Forms.Label dateLabel;
        private System.Windows.Forms.DateTimePicker endDatePicker;
        private System.Windows.Forms.CheckBox dateCheck;
        private System.Windows.Forms.TextBox fromTextBox;
        private System.Windows.Forms.CheckBox attachmentsCheck;
        private System.Windows.Forms.TextBox bodyTextBox;
        private System.Windows.Forms.CheckBox ccCheckBox;
        private System.Windows.Forms.TextBox subjectFilterBox;
        private System.Windows.Forms.CheckBox ccFilterCheck;
        private System.Windows.Forms.TextBox ccFilterBox;
        private System.Windows.Forms.CheckBox bccFilterCheck;
        private System.Windows.Forms.TextBox bccFilterBox;
        private System.Windows.Forms.CheckBox customNameCheck;
        private System.Windows.Forms.TextBox customNameBox;
        private System.Windows.Forms.CheckBox flagCheckBox;
        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button externalToolButton;
        private System.Windows.Forms.Button helpFileButton;
        private System.Windows.Forms.LinkLabel projectLinkLabel;
        private System.Windows.Forms.Label mappingTitleLabel;
        private System.Windows.Forms.DataGridView fileGrid;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn sourceFolderColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn targetMailboxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn chooseMailboxColumn;
        private System.Windows.Forms.ImageList folderImages;
        private System.Windows.Forms.ContextMenuStrip gridContextMenu;
        private System.ComponentModel.BackgroundWorker scanWorker;
        private System.ComponentModel.BackgroundWorker treeWorker;
        private System.Windows.Forms.OpenFileDialog openMboxDialog;
        private System.Windows.Forms.SaveFileDialog outputFileDialog;
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.Windows.Forms.OpenFileDialog importOpenDialog;
        private System.Windows.Forms.SaveFileDialog exportSaveDialog;
    }
}
