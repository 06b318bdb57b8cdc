using Data_Archiver.Backgroundworkers;
using Data_Archiver.BackgroundWorkers;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Data_Archiver
{
	partial class frmMainForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dtFrom = new System.Windows.Forms.DateTimePicker();
			this.dtTo = new System.Windows.Forms.DateTimePicker();
			this.pnMainform = new System.Windows.Forms.Panel();
			this.lvEventLog = new System.Windows.Forms.ListView();
			this.columnTime = new System.Windows.Forms.ColumnHeader();
			this.columnDesc = new System.Windows.Forms.ColumnHeader();
			this.cbSelectData = new System.Windows.Forms.ComboBox();
			this.gbAdvanceOptions = new System.Windows.Forms.GroupBox();
			this.cbDeleteArchiveData = new System.Windows.Forms.CheckBox();
			this.cbSkipBackup = new System.Windows.Forms.CheckBox();
			this.lbProgress = new System.Windows.Forms.Label();
			this.gbFunctions = new System.Windows.Forms.GroupBox();
			this.rbArchive = new System.Windows.Forms.RadioButton();
			this.rbPurge = new System.Windows.Forms.RadioButton();
			this.label6 = new System.Windows.Forms.Label();
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			this.btnStart = new System.Windows.Forms.Button();
			this.gbInventory = new System.Windows.Forms.GroupBox();
			this.rbKeepAsIs = new System.Windows.Forms.RadioButton();
			this.rbClearInventory = new System.Windows.Forms.RadioButton();
			this.cbSchema = new System.Windows.Forms.ComboBox();
			this.cbBranch = new System.Windows.Forms.ComboBox();
			this.lbSelectData = new System.Windows.Forms.Label();
			this.lbSchema = new System.Windows.Forms.Label();
			this.lbBranch = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.tbPath = new System.Windows.Forms.TextBox();
			this.lbDirectory = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lbDate = new System.Windows.Forms.Label();
			this.bgwBackupDatabase = new System.ComponentModel.BackgroundWorker();
			this.bgwRecomputeInventory = new Data_Archiver.Backgroundworkers.RecomputeInventoryBackgroundWorker();
			this.bgwRetainInventory = new Data_Archiver.BackgroundWorkers.RetainInventoryBackgroundWorker();
			this.bgwDeleteData = new Data_Archiver.BackgroundWorkers.DeleteDataBackgroundWorker();
			this.bgwResetInventoryToZero = new Data_Archiver.BackgroundWorkers.ResetInventoryToZeroBackgroundWorker();
			this.bgwRowCount = new Data_Archiver.BackgroundWorkers.RowCountBackgroundWorker();
			this.bgwInsertInventory = new Data_Archiver.BackgroundWorkers.InsertInventoryBackgroundWorker();
			this.bgwRecomputePBI = new Data_Archiver.BackgroundWorkers.RecomputeProductBranchInventoryBackgroundWorker();
			this.bgwInsertNonExistingInventory = new Data_Archiver.BackgroundWorkers.InsertNonExistingInventoryBackgroundWorker();
			this.pnMainform.SuspendLayout();
			this.gbAdvanceOptions.SuspendLayout();
			this.gbFunctions.SuspendLayout();
			this.gbInventory.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtFrom
			// 
			this.dtFrom.CustomFormat = "yyyy-MM-dd";
			this.dtFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtFrom.Location = new System.Drawing.Point(10, 27);
			this.dtFrom.Name = "dtFrom";
			this.dtFrom.Size = new System.Drawing.Size(157, 20);
			this.dtFrom.TabIndex = 0;
			// 
			// dtTo
			// 
			this.dtTo.CustomFormat = "yyyy-MM-dd";
			this.dtTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dtTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtTo.Location = new System.Drawing.Point(186, 27);
			this.dtTo.Name = "dtTo";
			this.dtTo.Size = new System.Drawing.Size(155, 20);
			this.dtTo.TabIndex = 1;
			// 
			// pnMainform
			// 
			this.pnMainform.AutoScroll = true;
			this.pnMainform.AutoSize = true;
			this.pnMainform.Controls.Add(this.lvEventLog);
			this.pnMainform.Controls.Add(this.cbSelectData);
			this.pnMainform.Controls.Add(this.gbAdvanceOptions);
			this.pnMainform.Controls.Add(this.lbProgress);
			this.pnMainform.Controls.Add(this.gbFunctions);
			this.pnMainform.Controls.Add(this.label6);
			this.pnMainform.Controls.Add(this.pbProgress);
			this.pnMainform.Controls.Add(this.btnStart);
			this.pnMainform.Controls.Add(this.gbInventory);
			this.pnMainform.Controls.Add(this.cbSchema);
			this.pnMainform.Controls.Add(this.cbBranch);
			this.pnMainform.Controls.Add(this.lbSelectData);
			this.pnMainform.Controls.Add(this.lbSchema);
			this.pnMainform.Controls.Add(this.lbBranch);
			this.pnMainform.Controls.Add(this.btnBrowse);
			this.pnMainform.Controls.Add(this.tbPath);
			this.pnMainform.Controls.Add(this.lbDirectory);
			this.pnMainform.Controls.Add(this.label1);
			this.pnMainform.Controls.Add(this.lbDate);
			this.pnMainform.Controls.Add(this.dtFrom);
			this.pnMainform.Controls.Add(this.dtTo);
			this.pnMainform.Location = new System.Drawing.Point(0, -2);
			this.pnMainform.Name = "pnMainform";
			this.pnMainform.Size = new System.Drawing.Size(358, 619);
			this.pnMainform.TabIndex = 2;
			// 
			// lvEventLog
			// 
			this.lvEventLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnTime,
            this.columnDesc});
			this.lvEventLog.HideSelection = false;
			this.lvEventLog.Location = new System.Drawing.Point(10, 499);
			this.lvEventLog.Name = "lvEventLog";
			this.lvEventLog.Size = new System.Drawing.Size(331, 78);
			this.lvEventLog.TabIndex = 36;
			this.lvEventLog.UseCompatibleStateImageBehavior = false;
			this.lvEventLog.View = System.Windows.Forms.View.Details;
			// 
			// columnTime
			// 
			this.columnTime.Text = "Time";
			// 
			// columnDesc
			// 
			this.columnDesc.Text = "Description";
			this.columnDesc.Width = 250;
			// 
			// cbSelectData
			// 
			this.cbSelectData.FormattingEnabled = true;
			this.cbSelectData.Location = new System.Drawing.Point(10, 180);
			this.cbSelectData.Name = "cbSelectData";
			this.cbSelectData.Size = new System.Drawing.Size(331, 21);
			this.cbSelectData.TabIndex = 35;
			this.cbSelectData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbSelectData_KeyPress);
			this.cbSelectData.Click += new System.EventHandler(this.cbSelectData_Click);
			// 
			// gbAdvanceOptions
			// 
			this.gbAdvanceOptions.Controls.Add(this.cbDeleteArchiveData);
			this.gbAdvanceOptions.Controls.Add(this.cbSkipBackup);
			this.gbAdvanceOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbAdvanceOptions.Location = new System.Drawing.Point(10, 376);
			this.gbAdvanceOptions.Name = "gbAdvanceOptions";
			this.gbAdvanceOptions.Size = new System.Drawing.Size(333, 72);
			this.gbAdvanceOptions.TabIndex = 29;
			this.gbAdvanceOptions.TabStop = false;
			this.gbAdvanceOptions.Text = "Advance Options:";
			// 
			// cbDeleteArchiveData
			// 
			this.cbDeleteArchiveData.AutoSize = true;
			this.cbDeleteArchiveData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbDeleteArchiveData.Location = new System.Drawing.Point(175, 33);
			this.cbDeleteArchiveData.Name = "cbDeleteArchiveData";
			this.cbDeleteArchiveData.Size = new System.Drawing.Size(122, 17);
			this.cbDeleteArchiveData.TabIndex = 21;
			this.cbDeleteArchiveData.Text = "Delete Archive Data";
			this.cbDeleteArchiveData.UseVisualStyleBackColor = true;
			// 
			// cbSkipBackup
			// 
			this.cbSkipBackup.AutoSize = true;
			this.cbSkipBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbSkipBackup.Location = new System.Drawing.Point(31, 33);
			this.cbSkipBackup.Name = "cbSkipBackup";
			this.cbSkipBackup.Size = new System.Drawing.Size(87, 17);
			this.cbSkipBackup.TabIndex = 20;
			this.cbSkipBackup.Text = "Skip Backup";
			this.cbSkipBackup.UseVisualStyleBackColor = true;
			// 
			// lbProgress
			// 
			this.lbProgress.AutoSize = true;
			this.lbProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbProgress.Location = new System.Drawing.Point(172, 596);
			this.lbProgress.Name = "lbProgress";
			this.lbProgress.Size = new System.Drawing.Size(10, 13);
			this.lbProgress.TabIndex = 21;
			this.lbProgress.Text = "-";
			this.lbProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbProgress.Visible = false;
			// 
			// gbFunctions
			// 
			this.gbFunctions.Controls.Add(this.rbArchive);
			this.gbFunctions.Controls.Add(this.rbPurge);
			this.gbFunctions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbFunctions.Location = new System.Drawing.Point(11, 298);
			this.gbFunctions.Name = "gbFunctions";
			this.gbFunctions.Size = new System.Drawing.Size(333, 72);
			this.gbFunctions.TabIndex = 28;
			this.gbFunctions.TabStop = false;
			this.gbFunctions.Text = "Functions:";
			// 
			// rbArchive
			// 
			this.rbArchive.AutoSize = true;
			this.rbArchive.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbArchive.Location = new System.Drawing.Point(175, 30);
			this.rbArchive.Name = "rbArchive";
			this.rbArchive.Size = new System.Drawing.Size(61, 17);
			this.rbArchive.TabIndex = 17;
			this.rbArchive.TabStop = true;
			this.rbArchive.Text = "Archive";
			this.rbArchive.UseVisualStyleBackColor = true;
			// 
			// rbPurge
			// 
			this.rbPurge.AutoSize = true;
			this.rbPurge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbPurge.Location = new System.Drawing.Point(31, 30);
			this.rbPurge.Name = "rbPurge";
			this.rbPurge.Size = new System.Drawing.Size(53, 17);
			this.rbPurge.TabIndex = 16;
			this.rbPurge.TabStop = true;
			this.rbPurge.Text = "Purge";
			this.rbPurge.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 483);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(55, 13);
			this.label6.TabIndex = 22;
			this.label6.Text = "Event log:";
			// 
			// pbProgress
			// 
			this.pbProgress.Location = new System.Drawing.Point(10, 583);
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Size = new System.Drawing.Size(331, 13);
			this.pbProgress.TabIndex = 20;
			this.pbProgress.Visible = false;
			// 
			// btnStart
			// 
			this.btnStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnStart.Location = new System.Drawing.Point(135, 454);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(91, 23);
			this.btnStart.TabIndex = 3;
			this.btnStart.Text = "Start";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// gbInventory
			// 
			this.gbInventory.Controls.Add(this.rbKeepAsIs);
			this.gbInventory.Controls.Add(this.rbClearInventory);
			this.gbInventory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbInventory.Location = new System.Drawing.Point(10, 220);
			this.gbInventory.Name = "gbInventory";
			this.gbInventory.Size = new System.Drawing.Size(333, 72);
			this.gbInventory.TabIndex = 27;
			this.gbInventory.TabStop = false;
			this.gbInventory.Text = "Inventory:";
			// 
			// rbKeepAsIs
			// 
			this.rbKeepAsIs.AutoSize = true;
			this.rbKeepAsIs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbKeepAsIs.Location = new System.Drawing.Point(176, 29);
			this.rbKeepAsIs.Name = "rbKeepAsIs";
			this.rbKeepAsIs.Size = new System.Drawing.Size(74, 17);
			this.rbKeepAsIs.TabIndex = 17;
			this.rbKeepAsIs.TabStop = true;
			this.rbKeepAsIs.Text = "Keep as-is";
			this.rbKeepAsIs.UseVisualStyleBackColor = true;
			// 
			// rbClearInventory
			// 
			this.rbClearInventory.AutoSize = true;
			this.rbClearInventory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbClearInventory.Location = new System.Drawing.Point(32, 29);
			this.rbClearInventory.Name = "rbClearInventory";
			this.rbClearInventory.Size = new System.Drawing.Size(96, 17);
			this.rbClearInventory.TabIndex = 16;
			this.rbClearInventory.TabStop = true;
			this.rbClearInventory.Text = "Clear Inventory";
			this.rbClearInventory.UseVisualStyleBackColor = true;
			// 
			// cbSchema
			// 
			this.cbSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSchema.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbSchema.FormattingEnabled = true;
			this.cbSchema.Location = new System.Drawing.Point(184, 131);
			this.cbSchema.Name = "cbSchema";
			this.cbSchema.Size = new System.Drawing.Size(157, 21);
			this.cbSchema.TabIndex = 11;
			this.cbSchema.SelectedIndexChanged += new System.EventHandler(this.cbSchema_SelectedIndexChanged);
			this.cbSchema.SelectedValueChanged += new System.EventHandler(this.cbSchema_SelectedValueChanged);
			// 
			// cbBranch
			// 
			this.cbBranch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBranch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbBranch.FormattingEnabled = true;
			this.cbBranch.Location = new System.Drawing.Point(10, 131);
			this.cbBranch.Name = "cbBranch";
			this.cbBranch.Size = new System.Drawing.Size(157, 21);
			this.cbBranch.TabIndex = 10;
			this.cbBranch.SelectedIndexChanged += new System.EventHandler(this.CbBranch_SelectedIndexChanged);
			// 
			// lbSelectData
			// 
			this.lbSelectData.AutoSize = true;
			this.lbSelectData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbSelectData.Location = new System.Drawing.Point(7, 164);
			this.lbSelectData.Name = "lbSelectData";
			this.lbSelectData.Size = new System.Drawing.Size(66, 13);
			this.lbSelectData.TabIndex = 9;
			this.lbSelectData.Text = "Select Data:";
			// 
			// lbSchema
			// 
			this.lbSchema.AutoSize = true;
			this.lbSchema.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbSchema.Location = new System.Drawing.Point(183, 115);
			this.lbSchema.Name = "lbSchema";
			this.lbSchema.Size = new System.Drawing.Size(49, 13);
			this.lbSchema.TabIndex = 8;
			this.lbSchema.Text = "Schema:";
			// 
			// lbBranch
			// 
			this.lbBranch.AutoSize = true;
			this.lbBranch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbBranch.Location = new System.Drawing.Point(7, 115);
			this.lbBranch.Name = "lbBranch";
			this.lbBranch.Size = new System.Drawing.Size(44, 13);
			this.lbBranch.TabIndex = 7;
			this.lbBranch.Text = "Branch:";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBrowse.Location = new System.Drawing.Point(255, 75);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(86, 23);
			this.btnBrowse.TabIndex = 6;
			this.btnBrowse.Text = "Browse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// tbPath
			// 
			this.tbPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbPath.ForeColor = System.Drawing.SystemColors.WindowFrame;
			this.tbPath.Location = new System.Drawing.Point(10, 77);
			this.tbPath.Multiline = true;
			this.tbPath.Name = "tbPath";
			this.tbPath.Size = new System.Drawing.Size(243, 19);
			this.tbPath.TabIndex = 5;
			this.tbPath.Text = "C:\\Users\\Administrator\\Documents\\dumps";
			// 
			// lbDirectory
			// 
			this.lbDirectory.AutoSize = true;
			this.lbDirectory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbDirectory.Location = new System.Drawing.Point(7, 61);
			this.lbDirectory.Name = "lbDirectory";
			this.lbDirectory.Size = new System.Drawing.Size(52, 13);
			this.lbDirectory.TabIndex = 4;
			this.lbDirectory.Text = "Directory:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(172, 30);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(10, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "-";
			// 
			// lbDate
			// 
			this.lbDate.AutoSize = true;
			this.lbDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbDate.Location = new System.Drawing.Point(7, 11);
			this.lbDate.Name = "lbDate";
			this.lbDate.Size = new System.Drawing.Size(33, 13);
			this.lbDate.TabIndex = 2;
			this.lbDate.Text = "Date:";
			// 
			// bgwBackupDatabase
			// 
			this.bgwBackupDatabase.WorkerReportsProgress = true;
			this.bgwBackupDatabase.WorkerSupportsCancellation = true;
			this.bgwBackupDatabase.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BgwBackupDatabase_DoWork);
			this.bgwBackupDatabase.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwBackupDatabase_RunWorkerCompleted);
			// 
			// bgwRecomputeInventory
			// 
			this.bgwRecomputeInventory.WorkerReportsProgress = true;
			this.bgwRecomputeInventory.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwRecomputeInventory_ProgressChanged);
			this.bgwRecomputeInventory.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwRecomputeInventory_RunWorkerCompleted);
			// 
			// bgwRetainInventory
			// 
			this.bgwRetainInventory.WorkerReportsProgress = true;
			this.bgwRetainInventory.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwRetainInventory_ProgressChanged);
			this.bgwRetainInventory.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwRetainInventory_RunWorkerCompleted);
			// 
			// bgwDeleteData
			// 
			this.bgwDeleteData._dateFrom = new System.DateTime(((long)(0)));
			this.bgwDeleteData._dateTo = new System.DateTime(((long)(0)));
			this.bgwDeleteData._maxRowLimit = 0;
			this.bgwDeleteData._type = Data_Archiver.Enums.Types.ALL;
			this.bgwDeleteData.batchcount = 0;
			this.bgwDeleteData.batchnumber = 0;
			this.bgwDeleteData.deletedRowCount = 0;
			this.bgwDeleteData.totalRowCount = 0;
			this.bgwDeleteData.WorkerReportsProgress = true;
			this.bgwDeleteData.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BgwDeleteData_ProgressChanged);
			this.bgwDeleteData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwDeleteData_RunWorkerCompleted);
			// 
			// bgwResetInventoryToZero
			// 
			this.bgwResetInventoryToZero.WorkerReportsProgress = true;
			this.bgwResetInventoryToZero.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwResetInventoryToZero_ProgressChanged);
			this.bgwResetInventoryToZero.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwResetInventoryToZero_RunWorkerCompleted);
			// 
			// bgwRowCount
			// 
			this.bgwRowCount.DateFrom = new System.DateTime(((long)(0)));
			this.bgwRowCount.DateTo = new System.DateTime(((long)(0)));
			this.bgwRowCount.MaxRowLimit = 0;
			this.bgwRowCount.Type = Data_Archiver.Enums.Types.ALL;
			this.bgwRowCount.WorkerReportsProgress = true;
			this.bgwRowCount.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BgwRowCount_ProgressChanged);
			this.bgwRowCount.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwRowCount_RunWorkerCompleted);
			// 
			// bgwInsertInventory
			// 
			this.bgwInsertInventory.WorkerReportsProgress = true;
			this.bgwInsertInventory.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwInsertInventory_ProgressChanged);
			this.bgwInsertInventory.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwInsertInventory_RunWorkerCompleted);
			// 
			// bgwRecomputePBI
			// 
			this.bgwRecomputePBI.WorkerReportsProgress = true;
			this.bgwRecomputePBI.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwRecomputePBI_ProgressChanged);
			this.bgwRecomputePBI.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwRecomputePBI_RunWorkerCompleted);
			// 
			// bgwInsertNonExistingInventory
			// 
			this.bgwInsertNonExistingInventory.WorkerReportsProgress = true;
			this.bgwInsertNonExistingInventory.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BgwInsertNonExistingInventory_ProgressChanged);
			this.bgwInsertNonExistingInventory.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwInsertNonExistingInventory_RunWorkerCompleted);
			// 
			// frmMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(355, 616);
			this.Controls.Add(this.pnMainform);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmMainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Data Archiver";
			this.Load += new System.EventHandler(this.frmMainForm_Load);
			this.pnMainform.ResumeLayout(false);
			this.pnMainform.PerformLayout();
			this.gbAdvanceOptions.ResumeLayout(false);
			this.gbAdvanceOptions.PerformLayout();
			this.gbFunctions.ResumeLayout(false);
			this.gbFunctions.PerformLayout();
			this.gbInventory.ResumeLayout(false);
			this.gbInventory.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DateTimePicker dtFrom;
		private DateTimePicker dtTo;
		private Panel pnMainform;
		private ComboBox cbSchema;
		private ComboBox cbBranch;
		private Label lbSelectData;
		private Label lbSchema;
		private Label lbBranch;
		private Button btnBrowse;
		private TextBox tbPath;
		private Label lbDirectory;
		private Label label1;
		private Label lbDate;
		private Button btnStart;
		private Label lbProgress;
		private ProgressBar pbProgress;
		private Label label6;
		private GroupBox gbAdvanceOptions;
		private CheckBox cbDeleteArchiveData;
		private CheckBox cbSkipBackup;
		private GroupBox gbFunctions;
		private RadioButton rbArchive;
		private RadioButton rbPurge;
		private GroupBox gbInventory;
		private RadioButton rbKeepAsIs;
		private RadioButton rbClearInventory;
		private ComboBox cbSelectData;
		private ListView lvEventLog;
		private BackgroundWorker bgwBackupDatabase;
		private Backgroundworkers.RecomputeInventoryBackgroundWorker bgwRecomputeInventory;
		private ColumnHeader columnTime;
		private ColumnHeader columnDesc;
		private BackgroundWorkers.DeleteDataBackgroundWorker bgwDeleteData;
		private BackgroundWorkers.ResetInventoryToZeroBackgroundWorker bgwResetInventoryToZero;
		private BackgroundWorkers.RowCountBackgroundWorker bgwRowCount;
		private BackgroundWorkers.RetainInventoryBackgroundWorker bgwRetainInventory;
		private BackgroundWorkers.InsertInventoryBackgroundWorker bgwInsertInventory;
		private BackgroundWorkers.RecomputeProductBranchInventoryBackgroundWorker bgwRecomputePBI;
		private BackgroundWorkers.InsertNonExistingInventoryBackgroundWorker bgwInsertNonExistingInventory;
	}
}
