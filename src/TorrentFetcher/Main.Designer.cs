namespace TorrentFetcher
{
    partial class Main
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.ComboBox lstCategories;
        private System.Windows.Forms.ComboBox lstResultCap;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSaveTo;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem programToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem torrentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startImmediatelyAfterDownloadToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon ntfyMin;
        private BrightIdeasSoftware.ObjectListView oblstTorrents;
        private BrightIdeasSoftware.OLVColumn olvTitle;
        private BrightIdeasSoftware.OLVColumn olvVotes;
        private BrightIdeasSoftware.OLVColumn olvComments;
        private BrightIdeasSoftware.OLVColumn olvSize;
        private BrightIdeasSoftware.OLVColumn olvSeeds;
        private BrightIdeasSoftware.OLVColumn olvPeers;
        private BrightIdeasSoftware.OLVColumn olvDate;
        private BrightIdeasSoftware.OLVColumn olvTorrentValue;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutTorrentFetToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip mnuRightClick;
        private System.Windows.Forms.ToolStripMenuItem downloadTorrentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openTorrentDetailslaunchesBrowserToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.label1 = new System.Windows.Forms.Label();
            this.btnGo = new System.Windows.Forms.Button();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lstCategories = new System.Windows.Forms.ComboBox();
            this.lstResultCap = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSaveTo = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.programToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.torrentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startImmediatelyAfterDownloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutTorrentFetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ntfyMin = new System.Windows.Forms.NotifyIcon(this.components);
            this.oblstTorrents = new BrightIdeasSoftware.ObjectListView();
            this.olvTitle = new BrightIdeasSoftware.OLVColumn();
            this.olvVotes = new BrightIdeasSoftware.OLVColumn();
            this.olvComments = new BrightIdeasSoftware.OLVColumn();
            this.olvSize = new BrightIdeasSoftware.OLVColumn();
            this.olvSeeds = new BrightIdeasSoftware.OLVColumn();
            this.olvPeers = new BrightIdeasSoftware.OLVColumn();
            this.olvDate = new BrightIdeasSoftware.OLVColumn();
            this.olvTorrentValue = new BrightIdeasSoftware.OLVColumn();
            this.mnuRightClick = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.downloadTorrentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openTorrentDetailslaunchesBrowserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oblstTorrents)).BeginInit();
            this.mnuRightClick.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Search:";
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGo.Location = new System.Drawing.Point(549, 27);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(75, 23);
            this.btnGo.TabIndex = 4;
            this.btnGo.Text = "&Search";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitle.Location = new System.Drawing.Point(61, 28);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(249, 20);
            this.txtTitle.TabIndex = 1;
            // 
            // lstCategories
            // 
            this.lstCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lstCategories.DropDownHeight = 300;
            this.lstCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstCategories.FormattingEnabled = true;
            this.lstCategories.IntegralHeight = false;
            this.lstCategories.Items.AddRange(new object[] {
            "All Categories",
            "Animé",
            "Audio & Music",
            "Games",
            "Games (Nintendo DS)",
            "Games (PSP)",
            "Games (Wii)",
            "Games (Xbox 360)",
            "General video",
            "Movies (aXXo)",
            "Movies (DVD releases)",
            "Movies (high def)",
            "Software",
            "T.V. Episodes",
            "T.V. Full Seasons",
            "Unsorted / Other",
            "XXX",
            "XXX (DVD releases)",
            "XXX (high def)"});
            this.lstCategories.Location = new System.Drawing.Point(316, 28);
            this.lstCategories.Name = "lstCategories";
            this.lstCategories.Size = new System.Drawing.Size(130, 21);
            this.lstCategories.TabIndex = 2;
            // 
            // lstResultCap
            // 
            this.lstResultCap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lstResultCap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstResultCap.FormattingEnabled = true;
            this.lstResultCap.Items.AddRange(new object[] {
            "50 results",
            "100 results",
            "250 results",
            "500 results",
            "1,000 results"});
            this.lstResultCap.Location = new System.Drawing.Point(452, 29);
            this.lstResultCap.Name = "lstResultCap";
            this.lstResultCap.Size = new System.Drawing.Size(91, 21);
            this.lstResultCap.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Save torrents to:";
            // 
            // txtSaveTo
            // 
            this.txtSaveTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSaveTo.Location = new System.Drawing.Point(103, 57);
            this.txtSaveTo.Name = "txtSaveTo";
            this.txtSaveTo.Size = new System.Drawing.Size(440, 20);
            this.txtSaveTo.TabIndex = 5;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(549, 55);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.programToolStripMenuItem,
            this.torrentsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(636, 24);
            this.menuStrip1.TabIndex = 16;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // programToolStripMenuItem
            // 
            this.programToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.programToolStripMenuItem.Name = "programToolStripMenuItem";
            this.programToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.programToolStripMenuItem.Text = "&Program";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // torrentsToolStripMenuItem
            // 
            this.torrentsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startImmediatelyAfterDownloadToolStripMenuItem});
            this.torrentsToolStripMenuItem.Name = "torrentsToolStripMenuItem";
            this.torrentsToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.torrentsToolStripMenuItem.Text = "&Torrents";
            // 
            // startImmediatelyAfterDownloadToolStripMenuItem
            // 
            this.startImmediatelyAfterDownloadToolStripMenuItem.Name = "startImmediatelyAfterDownloadToolStripMenuItem";
            this.startImmediatelyAfterDownloadToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.startImmediatelyAfterDownloadToolStripMenuItem.Text = "&Start immediately after download";
            this.startImmediatelyAfterDownloadToolStripMenuItem.Click += new System.EventHandler(this.startImmediatelyAfterDownloadToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutTorrentFetToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutTorrentFetToolStripMenuItem
            // 
            this.aboutTorrentFetToolStripMenuItem.Name = "aboutTorrentFetToolStripMenuItem";
            this.aboutTorrentFetToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.aboutTorrentFetToolStripMenuItem.Text = "&About TorrentFetcher";
            this.aboutTorrentFetToolStripMenuItem.Click += new System.EventHandler(this.aboutTorrentFetToolStripMenuItem_Click);
            // 
            // ntfyMin
            // 
            this.ntfyMin.Icon = ((System.Drawing.Icon)(resources.GetObject("ntfyMin.Icon")));
            this.ntfyMin.Text = "TorrentFetcher";
            this.ntfyMin.Visible = true;
            this.ntfyMin.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ntfyMin_MouseDoubleClick);
            // 
            // oblstTorrents
            // 
            this.oblstTorrents.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.oblstTorrents.AllColumns.Add(this.olvTitle);
            this.oblstTorrents.AllColumns.Add(this.olvVotes);
            this.oblstTorrents.AllColumns.Add(this.olvComments);
            this.oblstTorrents.AllColumns.Add(this.olvSize);
            this.oblstTorrents.AllColumns.Add(this.olvSeeds);
            this.oblstTorrents.AllColumns.Add(this.olvPeers);
            this.oblstTorrents.AllColumns.Add(this.olvDate);
            this.oblstTorrents.AllColumns.Add(this.olvTorrentValue);
            this.oblstTorrents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.oblstTorrents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvTitle,
            this.olvVotes,
            this.olvComments,
            this.olvSize,
            this.olvSeeds,
            this.olvPeers,
            this.olvDate,
            this.olvTorrentValue});
            this.oblstTorrents.ContextMenuStrip = this.mnuRightClick;
            this.oblstTorrents.Cursor = System.Windows.Forms.Cursors.Default;
            this.oblstTorrents.FullRowSelect = true;
            this.oblstTorrents.GridLines = true;
            this.oblstTorrents.Location = new System.Drawing.Point(13, 84);
            this.oblstTorrents.MultiSelect = false;
            this.oblstTorrents.Name = "oblstTorrents";
            this.oblstTorrents.OwnerDraw = true;
            this.oblstTorrents.ShowItemCountOnGroups = true;
            this.oblstTorrents.Size = new System.Drawing.Size(611, 295);
            this.oblstTorrents.SortGroupItemsByPrimaryColumn = false;
            this.oblstTorrents.TabIndex = 17;
            this.oblstTorrents.TintSortColumn = true;
            this.oblstTorrents.UseCompatibleStateImageBehavior = false;
            this.oblstTorrents.UseExplorerTheme = true;
            this.oblstTorrents.UseHotItem = true;
            this.oblstTorrents.UseTranslucentHotItem = true;
            this.oblstTorrents.UseTranslucentSelection = true;
            this.oblstTorrents.View = System.Windows.Forms.View.Details;
            this.oblstTorrents.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.oblstTorrents_MouseDoubleClick);
            this.oblstTorrents.FormatRow += new System.EventHandler<BrightIdeasSoftware.FormatRowEventArgs>(this.oblstTorrents_FormatRow);
            // 
            // olvTitle
            // 
            this.olvTitle.AspectName = "Title";
            this.olvTitle.FillsFreeSpace = true;
            this.olvTitle.HeaderFont = null;
            this.olvTitle.Text = "Title";
            // 
            // olvVotes
            // 
            this.olvVotes.AspectName = "iVotes";
            this.olvVotes.HeaderFont = null;
            this.olvVotes.Text = "+";
            this.olvVotes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvVotes.Width = 30;
            // 
            // olvComments
            // 
            this.olvComments.AspectName = "iComments";
            this.olvComments.HeaderFont = null;
            this.olvComments.Text = "?";
            this.olvComments.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvComments.Width = 30;
            // 
            // olvSize
            // 
            this.olvSize.AspectName = "iSize";
            this.olvSize.HeaderFont = null;
            this.olvSize.Text = "Size";
            this.olvSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // olvSeeds
            // 
            this.olvSeeds.AspectName = "iSeeds";
            this.olvSeeds.HeaderFont = null;
            this.olvSeeds.Text = "Seeds";
            this.olvSeeds.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvSeeds.Width = 45;
            // 
            // olvPeers
            // 
            this.olvPeers.AspectName = "iPeers";
            this.olvPeers.HeaderFont = null;
            this.olvPeers.Text = "Peers";
            this.olvPeers.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvPeers.Width = 45;
            // 
            // olvDate
            // 
            this.olvDate.AspectName = "DateReal";
            this.olvDate.HeaderFont = null;
            this.olvDate.Text = "Added";
            this.olvDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvDate.Width = 50;
            // 
            // olvTorrentValue
            // 
            this.olvTorrentValue.AspectName = "TorrentValue";
            this.olvTorrentValue.HeaderFont = null;
            this.olvTorrentValue.Text = "Weight";
            this.olvTorrentValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvTorrentValue.Width = 65;
            // 
            // mnuRightClick
            // 
            this.mnuRightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadTorrentToolStripMenuItem,
            this.openTorrentDetailslaunchesBrowserToolStripMenuItem});
            this.mnuRightClick.Name = "mnuRightClick";
            this.mnuRightClick.Size = new System.Drawing.Size(283, 70);
            this.mnuRightClick.Opening += new System.ComponentModel.CancelEventHandler(this.mnuRightClick_Opening);
            // 
            // downloadTorrentToolStripMenuItem
            // 
            this.downloadTorrentToolStripMenuItem.Name = "downloadTorrentToolStripMenuItem";
            this.downloadTorrentToolStripMenuItem.Size = new System.Drawing.Size(282, 22);
            this.downloadTorrentToolStripMenuItem.Text = "&Download torrent";
            this.downloadTorrentToolStripMenuItem.Click += new System.EventHandler(this.downloadTorrentToolStripMenuItem_Click);
            // 
            // openTorrentDetailslaunchesBrowserToolStripMenuItem
            // 
            this.openTorrentDetailslaunchesBrowserToolStripMenuItem.Name = "openTorrentDetailslaunchesBrowserToolStripMenuItem";
            this.openTorrentDetailslaunchesBrowserToolStripMenuItem.Size = new System.Drawing.Size(282, 22);
            this.openTorrentDetailslaunchesBrowserToolStripMenuItem.Text = "&Open torrent details (launches browser)";
            this.openTorrentDetailslaunchesBrowserToolStripMenuItem.Click += new System.EventHandler(this.openTorrentDetailslaunchesBrowserToolStripMenuItem_Click);
            // 
            // Main
            // 
            this.AcceptButton = this.btnGo;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 392);
            this.Controls.Add(this.oblstTorrents);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtSaveTo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lstResultCap);
            this.Controls.Add(this.lstCategories);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnGo);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(642, 420);
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TorrentFetcher";
            this.SizeChanged += new System.EventHandler(this.Main_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oblstTorrents)).EndInit();
            this.mnuRightClick.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
