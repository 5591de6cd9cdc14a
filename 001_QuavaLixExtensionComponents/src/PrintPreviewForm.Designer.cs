namespace QuavaLix.ExtensionComponents
{
    partial class PrintPreviewForm
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.SettingsGroup = new System.Windows.Forms.GroupBox();
            this.CancelSettingsButton = new AxXtremeSuiteControls.AxPushButton();
            this.SaveSettingsButton = new AxXtremeSuiteControls.AxPushButton();
            this.PrinterCombo = new AxXtremeSuiteControls.AxComboBox();
            this.RightOffsetTextBox = new System.Windows.Forms.TextBox();
            this.DownOffsetTextBox = new System.Windows.Forms.TextBox();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.CodeLabel = new System.Windows.Forms.Label();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.ReportGrid = new System.Windows.Forms.DataGridView();
            this.ValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImageManager = new AxXtremeCommandBars.AxImageManager();
            this.PrintViewer = new Axgregn6Lib.AxGRPrintViewer();
            this.NotifyButton = new AxXtremeSuiteControls.AxPushButton();
            this.PriceModeCombo = new AxXtremeSuiteControls.AxComboBox();
            this.FlatEditBox = new AxXtremeSuiteControls.AxFlatEdit();
            this.ZoomComboBox = new AxXtremeSuiteControls.AxComboBox();
            this.ZoomOutButton = new AxXtremeSuiteControls.AxPushButton();
            this.NextPageButton = new AxXtremeSuiteControls.AxPushButton();
            this.PreviousPageButton = new AxXtremeSuiteControls.AxPushButton();
            this.ZoomInButton = new AxXtremeSuiteControls.AxPushButton();
            this.ExportButton = new AxXtremeSuiteControls.AxPushButton();
            this.StyleButton = new AxXtremeSuiteControls.AxPushButton();
            this.ToolsButton = new AxXtremeSuiteControls.AxPushButton();
            this.PrintButton = new AxXtremeSuiteControls.AxPushButton();
            this.SettingsGroup.SuspendLayout();
            this.CancelSettingsButton.BeginInit();
            this.SaveSettingsButton.BeginInit();
            this.PrinterCombo.BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReportGrid)).BeginInit();
            this.ImageManager.BeginInit();
            this.PrintViewer.BeginInit();
            this.NotifyButton.BeginInit();
            this.PriceModeCombo.BeginInit();
            this.FlatEditBox.BeginInit();
            this.ZoomComboBox.BeginInit();
            this.ZoomOutButton.BeginInit();
            this.NextPageButton.BeginInit();
            this.PreviousPageButton.BeginInit();
            this.ZoomInButton.BeginInit();
            this.ExportButton.BeginInit();
            this.StyleButton.BeginInit();
            this.ToolsButton.BeginInit();
            this.PrintButton.BeginInit();
            this.SuspendLayout();
            // 
            // SettingsGroup
            // 
            this.SettingsGroup.BackColor = System.Drawing.Color.White;
            this.SettingsGroup.Controls.Add(this.CancelSettingsButton);
            this.SettingsGroup.Controls.Add(this.SaveSettingsButton);
            this.SettingsGroup.Controls.Add(this.PrinterCombo);
            this.SettingsGroup.Controls.Add(this.RightOffsetTextBox);
            this.SettingsGroup.Controls.Add(this.DownOffsetTextBox);
            this.SettingsGroup.Controls.Add(this.TitleLabel);
            this.SettingsGroup.Controls.Add(this.NameLabel);
            this.SettingsGroup.Controls.Add(this.CodeLabel);
            this.SettingsGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SettingsGroup.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.SettingsGroup.ForeColor = System.Drawing.Color.Black;
            this.SettingsGroup.Location = new System.Drawing.Point(423, 43);
            this.SettingsGroup.Name = "grpLabelBaseSettings";
            this.SettingsGroup.Size = new System.Drawing.Size(560, 170);
            this.SettingsGroup.TabIndex = 10;
            this.SettingsGroup.TabStop = false;
            this.SettingsGroup.Text = GetResourceString(6776);
            this.SettingsGroup.Visible = false;
            // 
            // CancelSettingsButton
            // 
            this.CancelSettingsButton.Location = new System.Drawing.Point(441, 129);
            this.CancelSettingsButton.Name = GetResourceString(6794);
            this.CancelSettingsButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(6816))));
            this.CancelSettingsButton.Size = new System.Drawing.Size(89, 27);
            this.CancelSettingsButton.TabIndex = 13;
            this.CancelSettingsButton.ClickEvent += new System.EventHandler(this.HideToolsPanel);
            // 
            // SaveSettingsButton
            // 
            this.SaveSettingsButton.Location = new System.Drawing.Point(316, 129);
            this.SaveSettingsButton.Name = "btnPrintReview";
            this.SaveSettingsButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("btnPrintReview.OcxState")));
            this.SaveSettingsButton.Size = new System.Drawing.Size(89, 27);
            this.SaveSettingsButton.TabIndex = 13;
            this.SaveSettingsButton.ClickEvent += new System.EventHandler(this.SavePrinterSetting);
            // 
            // PrinterCombo
            // 
            this.PrinterCombo.Location = new System.Drawing.Point(140, 27);
            this.PrinterCombo.Name = "CbxPrinter";
            this.PrinterCombo.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CbxPrinter.OcxState")));
            this.PrinterCombo.Size = new System.Drawing.Size(390, 25);
            this.PrinterCombo.TabIndex = 12;
            this.PrinterCombo.ClickEvent += new System.EventHandler(this.ApplyZoomChoice);
            // 
            // RightOffsetTextBox
            // 
            this.RightOffsetTextBox.Location = new System.Drawing.Point(140, 64);
            this.RightOffsetTextBox.MaxLength = 5;
            this.RightOffsetTextBox.Multiline = true;
            this.RightOffsetTextBox.Name = GetResourceString(7004);
            this.RightOffsetTextBox.Size = new System.Drawing.Size(100, 25);
            this.RightOffsetTextBox.TabIndex = 2;
            // 
            // DownOffsetTextBox
            // 
            this.DownOffsetTextBox.Location = new System.Drawing.Point(140, 99);
            this.DownOffsetTextBox.MaxLength = 5;
            this.DownOffsetTextBox.Multiline = true;
            this.DownOffsetTextBox.Name = "txtBegin";
            this.DownOffsetTextBox.Size = new System.Drawing.Size(100, 25);
            this.DownOffsetTextBox.TabIndex = 2;
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.TitleLabel.Location = new System.Drawing.Point(48, 103);
            this.TitleLabel.Name = "uiLabel1";
            this.TitleLabel.Size = new System.Drawing.Size(83, 17);
            this.TitleLabel.TabIndex = 0;
            this.TitleLabel.Text = "起始行数：";
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.NameLabel.Location = new System.Drawing.Point(47, 68);
            this.NameLabel.Name = "uiLabel3";
            this.NameLabel.Size = new System.Drawing.Size(84, 17);
            this.NameLabel.TabIndex = 0;
            this.NameLabel.Text = "标签模板：";
            // 
            // CodeLabel
            // 
            this.CodeLabel.AutoSize = true;
            this.CodeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CodeLabel.Location = new System.Drawing.Point(6, 31);
            this.CodeLabel.Name = "lblCopies";
            this.CodeLabel.Size = new System.Drawing.Size(128, 17);
            this.CodeLabel.TabIndex = 0;
            this.CodeLabel.Text = "标签打印份数：";
            // 
            // StatusLabel
            // 
            this.StatusLabel.BackColor = System.Drawing.Color.Silver;
            this.StatusLabel.Location = new System.Drawing.Point(0, 0);
            this.StatusLabel.MaximumSize = new System.Drawing.Size(1000, 1);
            this.StatusLabel.MinimumSize = new System.Drawing.Size(10, 1);
            this.StatusLabel.Name = GetResourceString(7230);
            this.StatusLabel.Size = new System.Drawing.Size(199, 1);
            this.StatusLabel.TabIndex = 15;
            // 
            // ReportGrid
            // 
            this.ReportGrid.AllowUserToAddRows = false;
            this.ReportGrid.AllowUserToDeleteRows = false;
            this.ReportGrid.AllowUserToResizeColumns = false;
            this.ReportGrid.AllowUserToResizeRows = false;
            this.ReportGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.ReportGrid.BackgroundColor = System.Drawing.Color.White;
            this.ReportGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ReportGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.ReportGrid.ColumnHeadersHeight =30;
            this.ReportGrid.ColumnHeadersHeightSizeMode =System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ReportGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ValueColumn});
            this.ReportGrid.Location = new System.Drawing.Point(0, 0);
            this.ReportGrid.MultiSelect = false;
            this.ReportGrid.Name = "grpLeftOrderSearch";
            this.ReportGrid.ReadOnly = true;
            this.ReportGrid.RowHeadersWidth = 35;
            this.ReportGrid.RowHeadersWidthSizeMode =System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ReportGrid.RowTemplate.Height = 30;
            this.ReportGrid.Size = new System.Drawing.Size(205, 764);
            this.ReportGrid.TabIndex = 17;
            this.ReportGrid.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.DrawRowNumber);
            // 
            // ValueColumn
            // 
            this.ValueColumn.DataPropertyName = GetResourceString(7282);
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ValueColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.ValueColumn.HeaderText = "公用";
            this.ValueColumn.Name = "prtDesc";
            this.ValueColumn.ReadOnly = true;
            this.ValueColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ValueColumn.Width = 150;
            // 
            // ImageManager
            // 
            this.ImageManager.Enabled = true;
            this.ImageManager.Location = new System.Drawing.Point(336, 235);
            this.ImageManager.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ImageManager.Name = GetResourceString(7336);
            this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(7364))));
            this.ImageManager.Size = new System.Drawing.Size(24, 24);
            this.ImageManager.TabIndex = 16;
            // 
            // PrintViewer
            // 
            this.PrintViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.PrintViewer.Enabled = true;
            this.PrintViewer.Location = new System.Drawing.Point(206, 43);
            this.PrintViewer.Name = "gregnBase";
            this.PrintViewer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("gregnBase.OcxState")));
            this.PrintViewer.Size = new System.Drawing.Size(1019, 721);
            this.PrintViewer.TabIndex = 14;
            // 
            // NotifyButton
            // 
            this.NotifyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NotifyButton.Location = new System.Drawing.Point(1194, 10);
            this.NotifyButton.Name = GetResourceString(7496);
            this.NotifyButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(7522))));
            this.NotifyButton.Size = new System.Drawing.Size(27, 27);
            this.NotifyButton.TabIndex = 11;
            this.NotifyButton.ClickEvent += new System.EventHandler(this.OnNotifyButtonClick);
            // 
            // PriceModeCombo
            // 
            this.PriceModeCombo.Location = new System.Drawing.Point(976, 10);
            this.PriceModeCombo.Name = GetResourceString(7566);
            this.PriceModeCombo.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(7598))));
            this.PriceModeCombo.Size = new System.Drawing.Size(130, 25);
            this.PriceModeCombo.TabIndex = 18;
            // 
            // FlatEditBox
            // 
            this.FlatEditBox.Location = new System.Drawing.Point(555, 10);
            this.FlatEditBox.Name = GetResourceString(7648);
            this.FlatEditBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(7666))));
            this.FlatEditBox.Size = new System.Drawing.Size(57, 25);
            this.FlatEditBox.TabIndex = 13;
            // 
            // ZoomComboBox
            // 
            this.ZoomComboBox.Location = new System.Drawing.Point(375, 10);
            this.ZoomComboBox.Name = GetResourceString(7702);
            this.ZoomComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(7720))));
            this.ZoomComboBox.Size = new System.Drawing.Size(96, 25);
            this.ZoomComboBox.TabIndex = 12;
            this.ZoomComboBox.ClickEvent += new System.EventHandler(this.ApplyZoomChoice);
            // 
            // ZoomOutButton
            // 
            this.ZoomOutButton.Location = new System.Drawing.Point(336, 10);
            this.ZoomOutButton.Name = "btnPrevious";
            this.ZoomOutButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("btnPrevious.OcxState")));
            this.ZoomOutButton.Size = new System.Drawing.Size(33, 27);
            this.ZoomOutButton.TabIndex = 11;
            this.ZoomOutButton.Tag = GetResourceString(796);
            this.ZoomOutButton.ClickEvent += new System.EventHandler(this.OnZoomChanged);
            // 
            // NextPageButton
            // 
            this.NextPageButton.Location = new System.Drawing.Point(513, 10);
            this.NextPageButton.Name = "btnLast";
            this.NextPageButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("btnLast.OcxState")));
            this.NextPageButton.Size = new System.Drawing.Size(33, 27);
            this.NextPageButton.TabIndex = 11;
            this.NextPageButton.Tag = GetResourceString(796);
            this.NextPageButton.ClickEvent += new System.EventHandler(this.UpdatePageStatus);
            // 
            // PreviousPageButton
            // 
            this.PreviousPageButton.Location = new System.Drawing.Point(477, 10);
            this.PreviousPageButton.Name = GetResourceString(7900);
            this.PreviousPageButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(7934))));
            this.PreviousPageButton.Size = new System.Drawing.Size(33, 27);
            this.PreviousPageButton.TabIndex = 11;
            this.PreviousPageButton.Tag = GetResourceString(830);
            this.PreviousPageButton.ClickEvent += new System.EventHandler(this.UpdatePageStatus);
            // 
            // ZoomInButton
            // 
            this.ZoomInButton.Location = new System.Drawing.Point(297, 10);
            this.ZoomInButton.Name = "btnNext";
            this.ZoomInButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("btnNext.OcxState")));
            this.ZoomInButton.Size = new System.Drawing.Size(33, 27);
            this.ZoomInButton.TabIndex = 11;
            this.ZoomInButton.Tag = GetResourceString(830);
            this.ZoomInButton.ClickEvent += new System.EventHandler(this.OnZoomChanged);
            // 
            // ExportButton
            // 
            this.ExportButton.Location = new System.Drawing.Point(885, 10);
            this.ExportButton.Name = GetResourceString(8052);
            this.ExportButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(8074))));
            this.ExportButton.Size = new System.Drawing.Size(85, 27);
            this.ExportButton.TabIndex = 11;
            this.ExportButton.ClickEvent += new System.EventHandler(this.OnExportButtonClick);
            // 
            // StyleButton
            // 
            this.StyleButton.Location = new System.Drawing.Point(760, 10);
            this.StyleButton.Name = "btnSelect";
            this.StyleButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("btnSelect.OcxState")));
            this.StyleButton.Size = new System.Drawing.Size(117, 27);
            this.StyleButton.TabIndex = 11;
            this.StyleButton.ClickEvent += new System.EventHandler(this.OnSelectHandTool);
            this.StyleButton.DropDown += new System.EventHandler(this.OnDesignMenuDropDown);
            // 
            // ToolsButton
            // 
            this.ToolsButton.Location = new System.Drawing.Point(624, 10);
            this.ToolsButton.Name = GetResourceString(8180);
            this.ToolsButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject(GetResourceString(8210))));
            this.ToolsButton.Size = new System.Drawing.Size(130, 27);
            this.ToolsButton.TabIndex = 11;
            this.ToolsButton.ClickEvent += new System.EventHandler(this.ShowToolsPanel);
            // 
            // PrintButton
            // 
            this.PrintButton.Location = new System.Drawing.Point(206, 10);
            this.PrintButton.Name = "btnFirst";
            this.PrintButton.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("btnFirst.OcxState")));
            this.PrintButton.Size = new System.Drawing.Size(85, 27);
            this.PrintButton.TabIndex = 11;
            this.PrintButton.ClickEvent += new System.EventHandler(this.OnPrintButtonClick);
            // 
            // PrintPreviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1226, 765);
            this.Controls.Add(this.NotifyButton);
            this.Controls.Add(this.PriceModeCombo);
            this.Controls.Add(this.ReportGrid);
            this.Controls.Add(this.ImageManager);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.FlatEditBox);
            this.Controls.Add(this.ZoomComboBox);
            this.Controls.Add(this.ZoomOutButton);
            this.Controls.Add(this.NextPageButton);
            this.Controls.Add(this.PreviousPageButton);
            this.Controls.Add(this.ZoomInButton);
            this.Controls.Add(this.ExportButton);
            this.Controls.Add(this.StyleButton);
            this.Controls.Add(this.ToolsButton);
            this.Controls.Add(this.PrintButton);
            this.Controls.Add(this.SettingsGroup);
            this.Controls.Add(this.PrintViewer);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(2, 31);
            this.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.Name = "PrintPreviewForm";
            this.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.SettingsGroup.ResumeLayout(false);
            this.SettingsGroup.PerformLayout();
            this.CancelSettingsButton.EndInit();
            this.SaveSettingsButton.EndInit();
            this.PrinterCombo.EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReportGrid)).EndInit();
            this.ImageManager.EndInit();
            this.PrintViewer.EndInit();
            this.NotifyButton.EndInit();
            this.PriceModeCombo.EndInit();
            this.FlatEditBox.EndInit();
            this.ZoomComboBox.EndInit();
            this.ZoomOutButton.EndInit();
            this.NextPageButton.EndInit();
            this.PreviousPageButton.EndInit();
            this.ZoomInButton.EndInit();
            this.ExportButton.EndInit();
            this.StyleButton.EndInit();
            this.ToolsButton.EndInit();
            this.PrintButton.EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
