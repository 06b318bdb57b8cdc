/*
 * Windows Forms main window that runs a purge of POS sales for one MySQL schema and branch, then
 * either restores or clears branch inventory. At startup it shows a login and checks the
 * `archiveflag` table; a pending row restores that run's settings and turns Start into Resume.
 * Start pauses autosync, the web service and triggers, records the run, and begins a chain of
 * background workers. Each worker is started from the previous one's RunWorkerCompleted handler,
 * so only one step runs at a time. Steps share the form's fields and
 * GlobalVariables.Instance.Database/BranchId, and ValidateData ends the chain by undoing the
 * pauses.
 */
using Data_Archiver.Backgroundworkers;
using Data_Archiver.BackgroundWorkers;
using Data_Archiver.Enums;
using Data_Archiver.Functions;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Data_Archiver
{
	public partial class frmMainForm : Form
	{
		/// <summary>
		/// Selection flags set from frmDataForm or from a restored `archiveflag` row; only posSales
		/// drives row counting and deletion in this form.
		/// </summary>
		public bool allSales { get; set; }

		public bool backEndSales { get; set; }

		public bool posSales { get; set; }

		public bool purchases { get; set; }

		public bool stockTransfer { get; set; }

		/// <summary>
		/// Names of the chosen data types in a fixed order, nulls removed; SaveUserConfig joins
		/// them into the `selecteddata` column.
		/// </summary>
		public List<string> selectedDataList { get; set; }

		/// <summary>
		/// Schema name passed to mysqldump by the backup worker; BackupDatabase copies it from
		/// cbSchema.Text just before starting that worker.
		/// </summary>
		public string Database { get; set; }

		public int BranchId { get; set; }

		/// <summary>
		/// True while resuming an unfinished run; it changes how BgwDeleteData_RunWorkerCompleted
		/// reacts when nothing was deleted.
		/// </summary>
		private bool resumeFlag { get; set; }

		private string currentUser { get; set; }

		public frmMainForm()
		{
			// Controls must exist before CheckArchiveFlag, because a pending run writes its saved
			// values into them.
			this.InitializeComponent();
			frmLogin frmLogin = new frmLogin();
			frmLogin.ShowDialog();
			// Any user for whom the login form does not set isAdmin closes the main form without
			// touching the database.
			if (frmLogin.isAdmin)
			{
				// Any exception from the first database access is reported as a connection failure
				// and closes the form.
				try
				{
					Logger.LOG_PRINT("User [" + frmLogin.UserName + "] login.");
					this.currentUser = frmLogin.UserName;
					this.CheckArchiveFlag();
				}
				catch (Exception ex)
				{
					Logger.LOG_PRINT("Unable to connect to mysql. ERROR: " + ex.Message);
					frmMessageForm frmMessageForm = new frmMessageForm(0, "Unable to connect to mysql. Application is now closing.", 10);
					frmMessageForm.ShowDialog();
					this.Close();
				}
			}
			else
			{
				this.Close();
			}
		}

		private void frmMainForm_Load(object sender, EventArgs e)
		{
			// Only Purge can be picked, and the delete-archive-data option cannot be changed. A
			// restored run can still check these controls in code.
			this.rbArchive.Enabled = false;
			this.cbDeleteArchiveData.Enabled = false;
			try
			{
				// Keeps the machine awake through long runs; a failure only warns and the form
				// stays usable.
				NativeMethods.PreventSleep();
			}
			catch (Exception ex)
			{
				frmMessageForm frmMessageForm = new frmMessageForm(0, "Unable to Disable Sleep Mode in Windows! Go to Power and Sleep Options and disable the computer from going to sleep to proceed.", 0);
				frmMessageForm.ShowDialog();
				Logger.LOG_PRINT(ex.Message);
			}
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				this.tbPath.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void btnStart_Click(object sender, EventArgs e)
		{
			if (this.ValidateFields())
			{
				this.SetGlobalVariables();
				// Counts SALESHEAD rows whose date falls in the picked range, before anything is
				// paused. A count of zero stops here with nothing changed.
				if (Convert.ToInt32(MySQL.GetDB("SELECT COUNT(*) as 'cnt' FROM SALESHEAD \r\n                                                WHERE DATE(`date`) BETWEEN '" + this.dtFrom.Value.ToString("yyyy-MM-dd") + "' AND '" + this.dtTo.Value.ToString("yyyy-MM-dd") + "'").Rows[0]["cnt"].ToString()) == 0)
				{
					MessageBox.Show("There are no pos sales found between " + this.dtFrom.Value.ToString("yyyy-MM-dd") + " and " + this.dtTo.Value.ToString("yyyy-MM-dd"));
				}
				else
				{
					// Controls are locked before the confirmation so nothing changes while it is
					// open; the cancel branch unlocks them again.
					this.EnableControls(false);
					this.btnStart.Enabled = false;
					frmMessageForm frmMessageForm = new frmMessageForm(1, "Warning: The Archiver will disable Autosync and Web System to prevent data issues during the process. Click OK to proceed.", 10);
					frmMessageForm.ShowDialog();
					if (frmMessageForm._proceed)
					{
						// Autosync, the web service and triggers are switched off for the run.
						// Every path that ends the run through ValidateData, a failed backup or an
						// empty non-resumed delete turns them back on.
						ProcessHelper.SetAutoSyncStatus(false);
						ApacheHelper.SetServiceStatus(ApacheHelper.GetApacheServiceName(), new TimeSpan(0, 0, 15), false);
						DataTable dataTable = MySQL.GetDB("SELECT TRIGGER_NAME, ACTION_TIMING, EVENT_MANIPULATION, EVENT_OBJECT_TABLE, ACTION_STATEMENT\r\n                                    FROM INFORMATION_SCHEMA.TRIGGERS WHERE   TRIGGER_SCHEMA = '" + MySqlHelper.EscapeString(GlobalVariables.Instance.Database ?? string.Empty) + "';");
						// Triggers are exported to the backup path only when the schema has at
						// least one, before MySQL.SetTriggers(false).
						if (dataTable != null && dataTable.Rows.Count != 0)
						{
							ProcessHelper.ExportTriggers(dataTable, "", false, GlobalVariables.BackupTriggersPath);
						}
						MySQL.SetTriggers(false);
						// "Resume" is the button text RestoreUserConfig sets when an unfinished
						// run was found at startup.
						if (this.btnStart.Text == "Resume")
						{
							this.AppendLogs("Resuming operation.. please wait..");
							this.resumeFlag = true;
						}
						// SaveUserConfig adds a row only when no pending row exists, so a resumed
						// run keeps its original `archiveflag` row.
						this.SaveUserConfig();
						this.pbProgress.Visible = true;
						this.lbProgress.Visible = true;
						this.btnStart.Enabled = false;
						if (this.btnStart.Text == "Resume")
						{
							// COALESCE turns a null `possales_count` into 0. A positive count on
							// the newest pending row, e.g. 3500, skips backup and row counting and
							// goes straight to DeleteData.
							dataTable = MySQL.GetDB("select COALESCE(`possales_count`,0) as `cnt` from `archiveflag` where `flag` = 1 order by id desc limit 1;", GlobalVariables.Instance.Database, false);
							if (dataTable != null && Convert.ToInt32(dataTable.Rows[0]["cnt"].ToString()) > 0)
							{
								this.DeleteData();
								return;
							}
						}
						// A fresh run, or a resume whose count is 0, starts the full chain with
						// the backup.
						this.BackupDatabase();
					}
					else
					{
						// Cancelled: the form goes back to how it was, locked on resume.
						this.EnableControls(this.btnStart.Text != "Resume");
					}
				}
			}
		}

		/// <summary>
		/// Mirrors the worker's percentage on the bar and label; the other ProgressChanged handlers
		/// below do the same for their workers.
		/// </summary>
		private void BgwRowCount_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pbProgress.Value = e.ProgressPercentage;
			this.lbProgress.Text = e.ProgressPercentage.ToString() + "%";
		}

		/// <summary>
		/// On success, Keep as-is first copies inventory to a temp table, which ValidateData
		/// compares against later. Clear Inventory goes straight to deletion. On error or cancel
		/// the chain stops with only a log entry.
		/// </summary>
		private void BgwRowCount_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error == null && !e.Cancelled)
			{
				this.AppendLogs("Row count recorded successfully.");
				if (this.rbKeepAsIs.Checked)
				{
					this.RetainInventory();
					return;
				}
				this.DeleteData();
				return;
			}
			else
			{
				this.AppendLogs("Error occurred during recording row count.");
			}
		}

		private void SetGlobalVariables()
		{
			GlobalVariables.Instance.Database = this.cbSchema.SelectedItem.ToString();
			// The branch id is the text before the first space of the branch entry, e.g. "12
			// North" gives 12. A text with no space makes Substring throw.
			GlobalVariables.Instance.BranchId = Convert.ToInt32(this.cbBranch.Text.Substring(0, this.cbBranch.Text.IndexOf(" ")));
			DatabaseHelper.LocalDatabaseVersion = DatabaseHelper.GetDatabaseVersion(GlobalVariables.Instance.Database);
		}

		private void PopulateData()
		{
			BindingSource bindingSource = new BindingSource();
			// Setting DataSource raises cbSchema's selection events, which load the branch list
			// for the first schema.
			bindingSource.DataSource = MySQL.GetSchema();
			this.cbSchema.DataSource = bindingSource;
		}

		private void cbSchema_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rebinds the branch list for the new schema and reads the schema's own `branchid`
			// from its config table into GlobalVariables. LoadBranches then binds the list again.
			DataTable branchList = DatabaseHelper.GetBranchList(this.cbSchema.SelectedValue.ToString());
			this.cbBranch.DataSource = branchList;
			this.cbBranch.DisplayMember = "branchname";
			GlobalVariables.Instance.Database = this.cbSchema.SelectedValue.ToString();
			GlobalVariables.Instance.BranchId = MySQL.GetIntData("select `value` from config where particular = 'branchid';", this.cbSchema.SelectedValue.ToString());
			this.LoadBranches(GlobalVariables.Instance.Database);
		}

		private void LoadBranches(string database)
		{
			DataTable branchList = DatabaseHelper.GetBranchList(database);
			this.cbBranch.DataSource = branchList;
			this.cbBranch.DisplayMember = "branchname";
			GlobalVariables.Instance.Database = this.cbSchema.SelectedValue.ToString();
		}

		private void cbSelectData_Click(object sender, EventArgs e)
		{
			// The dialog opens with the current flags so earlier choices show as checked.
			frmDataForm frmDataForm = new frmDataForm(this.allSales, this.backEndSales, this.posSales, this.purchases, this.stockTransfer);
			frmDataForm.ShowDialog();
			this.allSales = frmDataForm._cbAll;
			this.backEndSales = frmDataForm._cbBackEndSales;
			this.posSales = frmDataForm._cbPOSSales;
			this.purchases = frmDataForm._cbPurchases;
			this.stockTransfer = frmDataForm._cbStockTransfer;
			// The order and spelling here must match the names RestoreUserConfig parses. For
			// example, POS and purchases give "POS Sales, Purchases".
			this.selectedDataList = new List<string>
			{
				this.backEndSales ? "Backend Sales" : null,
				this.posSales ? "POS Sales" : null,
				this.purchases ? "Purchases" : null,
				this.stockTransfer ? "Stock Transfer" : null
			};
			this.selectedDataList.RemoveAll((string item) => item == null);
			this.cbSelectData.Text = string.Join(", ", this.selectedDataList);
		}

		private void cbSelectData_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Swallows typing, so the combo text only changes through the selection dialog.
			e.Handled = true;
		}

		private bool ValidateFields()
		{
			// Requires from ≤ to (equal dates allowed), a path, a branch and a schema. It also
			// needs at least one of the four data flags (allSales alone is not enough), an
			// inventory option and a function option.
			return this.dtFrom.Value <= this.dtTo.Value && !(this.tbPath.Text == "") && !(this.cbBranch.Text == "") && !(this.cbSchema.Text == "") && (this.backEndSales || this.posSales || this.purchases || this.stockTransfer) && (this.rbClearInventory.Checked || this.rbKeepAsIs.Checked) && (this.rbPurge.Checked || this.rbArchive.Checked);
		}

		private void BgwBackupDatabase_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Runs on a worker thread. The folder name carries a second-resolution timestamp,
				// e.g. "ArchieverBackup_shop_<stamp>/", and the zip is that name without the slash
				// plus ".zip" beside it.
				string backupPath = this.tbPath.Text + "\\";
				string userid = MySQL._userid;
				string password = MySQL._password;
				string server = MySQL._server;
				string sqlport = MySQL._sqlport;
				string archiverDb = this.Database;
				string backupFolderName = "ArchieverBackup_" + archiverDb + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "/";
				string zipFileName = backupFolderName.Substring(0, backupFolderName.Length - 1) + ".zip";
				string backupFolder = backupPath + backupFolderName;
				string zipFile = backupPath + zipFileName;
				Directory.CreateDirectory(backupFolder);
				if (!Directory.Exists(backupPath))
				{
					Directory.CreateDirectory(backupPath);
				}
				// Tables come from the JSON table list plus the three inventory tables, each
				// dumped to its own .sql file in the backup folder.
				List<string> tableNames = DataManipulation.GetTableNames(GlobalVariables.TableListJsonPath, null);
				tableNames.Add("productinventorylog");
				tableNames.Add("productbranchinventory");
				tableNames.Add("producttransactionsummary");
				foreach (string tableName in tableNames)
				{
					this.AppendLogs("Backup " + tableName + " table.");
					// --single-transaction dumps InnoDB tables from one consistent snapshot
					// without locking them, and --quick streams rows instead of buffering whole
					// tables.
					MySQL.runProcess("mysqldump", string.Format("-r \"{0}\" -u{1} -p{2} -h{3} -P{4} {5} {6} --max_allowed_packet=1G --default-character-set=utf8 --single-transaction --quick", backupFolder + tableName + ".sql", userid, password, server, sqlport, archiverDb, tableName));
				}
				this.AppendLogs("Zipping Backup Files");
				MySQL.ZipFolder(backupFolder, zipFile);
				// Failure to remove the loose .sql folder is ignored; the zip has already been
				// written.
				try
				{
					Directory.Delete(backupFolder, true);
				}
				catch
				{
				}
				this.AppendLogs("Done Zipping Backup Files.");
			}
			catch (Exception ex)
			{
				this.AppendLogs("Backup Failed. " + ex.Message);
				// Rethrowing makes the worker report e.Error, which its completed handler treats
				// as a failed backup.
				throw;
			}
		}

		/// <summary>
		/// A failed backup ends the run before anything is deleted, and restores what the run
		/// paused; otherwise the process continues to row counting.
		/// </summary>
		private void BgwBackupDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				this.EnableControls(true);
				ProcessHelper.SetAutoSyncStatus(true);
				ApacheHelper.SetServiceStatus(ApacheHelper.GetApacheServiceName(), new TimeSpan(0, 0, 15), true);
				MySQL.UpdateArchiveFlag(1, 0, 0, true);
				MySQL.SetTriggers(true);
				this.btnStart.Enabled = true;
				this.resumeFlag = false;
				return;
			}
			this.AppendLogs("Backup Complete");
			this.RowCount();
		}

		public void AppendLogs(string message)
		{
			// First column shows the HH:mm:ss time and the subitem fills the Description column.
			ListViewItem listViewItem = new ListViewItem();
			listViewItem.Text = DateTime.Now.ToString("HH:mm:ss");
			listViewItem.SubItems.Add(message);
			// The backup worker calls this off the UI thread, so the add and the scroll are
			// marshalled onto the list view's thread.
			if (this.InvokeRequired)
			{
				this.lvEventLog.Invoke(new Action(delegate()
				{
					this.lvEventLog.Items.Add(listViewItem);
				}));
				this.lvEventLog.Invoke(new Action(delegate()
				{
					this.lvEventLog.Items[this.lvEventLog.Items.Count - 1].EnsureVisible();
				}));
			}
			else
			{
				this.lvEventLog.Items.Add(listViewItem);
				this.lvEventLog.Items[this.lvEventLog.Items.Count - 1].EnsureVisible();
			}
			Logger.LOG_PRINT(message);
		}

		private void bgwRecomputeInventory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A successful recompute is the last inventory step of Keep as-is and hands over to
			// ValidateData to finish the run.
			if ((bool)e.Result)
			{
				this.AppendLogs("Recompute inventory successful!");
				this.ValidateData();
				return;
			}
			this.AppendLogs("Recompute inventory failed!");
		}

		private void ResetInventory()
		{
			this.ResetProgress();
			// Starts only when Clear Inventory is chosen and the recompute worker is idle;
			// otherwise nothing runs and no completion follows.
			if (!this.bgwRecomputeInventory.IsBusy && this.rbClearInventory.Checked)
			{
				this.AppendLogs("Started clearing inventory..");
				this.bgwResetInventoryToZero.RunWorkerAsync();
			}
		}

		private void bgwRetainInventory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The inventory copy must exist before deletion, because later steps compare against
			// PRODUCTBRANCHINVENTORY_TEMP.
			if ((bool)e.Result)
			{
				this.AppendLogs("Copying inventory to temp table success!");
				this.DeleteData();
				return;
			}
			this.AppendLogs("Copying inventory failed!");
		}

		private bool CheckStorage()
		{
			// Compares twice AutoFileSize of the MySQL data folder with AutoFileSize of free space
			// on C:\. If C:\ is not found or not ready, free space stays 0 and any non-empty
			// folder fails.
			string systemDrive = "C:\\";
			DirectoryInfo dataFolder = new DirectoryInfo("C:\\ProgramData\\MySQL\\MySQL Server 5.5\\data");
			double freeSpace = 0.0;
			DriveInfo[] drives = DriveInfo.GetDrives();
			foreach (DriveInfo driveInfo in drives)
			{
				if (driveInfo.IsReady && driveInfo.Name == systemDrive)
				{
					freeSpace = AutoFileSize(driveInfo.AvailableFreeSpace);
				}
			}
			if (AutoFileSize(DirSize(dataFolder)) * 2.0 > freeSpace)
			{
				MessageBox.Show("You dont have enough free space to proceed.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Recursively adds up file lengths under the folder. An unreadable subfolder throws out of
		/// the whole call.
		/// </summary>
		public static long DirSize(DirectoryInfo directory)
		{
			long size = 0L;
			foreach (FileInfo fileInfo in directory.GetFiles())
			{
				size += fileInfo.Length;
			}
			foreach (DirectoryInfo subdirectory in directory.GetDirectories())
			{
				size += DirSize(subdirectory);
			}
			return size;
		}

		public static double AutoFileSize(long number)
		{
			// Divides by 1024 while the value is above 1024, at most four times, and returns a
			// bare number. For example 5,368,709,120 gives 5,242,880, then 5,120, then 5; exactly
			// 1024 is left as is.
			double size = number;
			if (size > 1024.0)
			{
				size /= 1024.0;
			}
			if (size > 1024.0)
			{
				size /= 1024.0;
			}
			if (size > 1024.0)
			{
				size /= 1024.0;
			}
			if (size > 1024.0)
			{
				size /= 1024.0;
			}
			return size;
		}

		private void BgwDeleteData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.pbProgress.Value = 0;
			// A null Result means the worker found nothing to delete; otherwise Result is cast to
			// bool.
			if (e.Result != null)
			{
				if ((bool)e.Result)
				{
					this.AppendLogs("Delete Data successful!");
					// After deletion, Keep as-is rebuilds inventory through the adjust tables and
					// Clear Inventory zeroes it.
					if (this.rbKeepAsIs.Checked)
					{
						this.InsertInventory();
						return;
					}
					this.ResetInventory();
					return;
				}
				else
				{
					this.AppendLogs("Delete Data failed!");
				}
				return;
			}
			else
			{
				this.AppendLogs("No data found to delete.");
				// On a resumed run the inventory steps still run even though this pass deleted
				// nothing.
				if (this.resumeFlag)
				{
					if (this.rbKeepAsIs.Checked)
					{
						this.InsertInventory();
						return;
					}
					this.ResetInventory();
					return;
				}
				else
				{
					// A fresh run with nothing to delete ends here and restores what
					// btnStart_Click paused, without running ValidateData.
					this.AppendLogs("Process Complete!");
					this.EnableControls(true);
					ProcessHelper.SetAutoSyncStatus(true);
					ApacheHelper.SetServiceStatus(ApacheHelper.GetApacheServiceName(), new TimeSpan(0, 0, 15), true);
					MySQL.UpdateArchiveFlag(1, 0, 0, true);
					MySQL.SetTriggers(true);
					this.btnStart.Enabled = true;
				}
			}
		}

		private void BackupDatabase()
		{
			if (!this.cbSkipBackup.Checked)
			{
				this.AppendLogs("Backup Tables");
				this.Database = this.cbSchema.Text;
				// With a worker already busy, nothing starts and the chain stops.
				if (!this.bgwRecomputeInventory.IsBusy && !this.bgwBackupDatabase.IsBusy)
				{
					this.bgwBackupDatabase.RunWorkerAsync();
					return;
				}
			}
			else
			{
				// Skipping the backup moves straight to row counting.
				this.RowCount();
			}
		}

		private void DeleteData()
		{
			this.ResetProgress();
			// Only POS sales are deleted, in batches of up to 10000 rows. With posSales false no
			// worker starts and the chain stops.
			if (this.posSales)
			{
				this.AppendLogs("Started Deleting of Data in " + Types.POSSALES.ToString());
				this.bgwDeleteData._type = Types.POSSALES;
				this.bgwDeleteData._dateFrom = this.dtFrom.Value;
				this.bgwDeleteData._dateTo = this.dtTo.Value;
				this.bgwDeleteData._maxRowLimit = 10000;
				if (!this.bgwDeleteData.IsBusy && !this.bgwBackupDatabase.IsBusy)
				{
					this.bgwDeleteData.RunWorkerAsync();
					return;
				}
			}
		}

		private void RecomputeInventory()
		{
			this.ResetProgress();
			// Runs only when backup, delete and recompute are all idle; its completed handler
			// calls ValidateData.
			if (!this.bgwRecomputeInventory.IsBusy && !this.bgwBackupDatabase.IsBusy && !this.bgwDeleteData.IsBusy)
			{
				this.AppendLogs("Started recompute inventory..");
				this.bgwRecomputeInventory.RunWorkerAsync();
			}
		}

		private void RetainInventory()
		{
			this.ResetProgress();
			// Recomputes branch and schema from the combos before the worker reads
			// GlobalVariables, using the same id-before-space parsing.
			string branchId = this.cbBranch.Text.Substring(0, this.cbBranch.Text.IndexOf(" "));
			GlobalVariables.Instance.Database = this.cbSchema.SelectedItem.ToString();
			GlobalVariables.Instance.BranchId = Convert.ToInt32(branchId);
			if (!this.bgwRetainInventory.IsBusy && this.rbKeepAsIs.Checked)
			{
				this.AppendLogs("Started copying inventory..");
				this.bgwRetainInventory.RunWorkerAsync();
			}
		}

		private void InsertInventory()
		{
			this.ResetProgress();
			string branchId = this.cbBranch.Text.Substring(0, this.cbBranch.Text.IndexOf(" "));
			GlobalVariables.Instance.Database = this.cbSchema.SelectedItem.ToString();
			GlobalVariables.Instance.BranchId = Convert.ToInt32(branchId);
			if (!this.bgwInsertInventory.IsBusy)
			{
				this.AppendLogs("Started inserting to product inventory adjust..");
				this.bgwInsertInventory.RunWorkerAsync();
			}
		}

		private void InsertNonExistingInventory()
		{
			this.ResetProgress();
			string branchId = this.cbBranch.Text.Substring(0, this.cbBranch.Text.IndexOf(" "));
			GlobalVariables.Instance.Database = this.cbSchema.SelectedItem.ToString();
			GlobalVariables.Instance.BranchId = Convert.ToInt32(branchId);
			if (!this.bgwInsertNonExistingInventory.IsBusy)
			{
				this.AppendLogs("Started inserting non-existing inventory to product inventory adjust..");
				this.bgwInsertNonExistingInventory.RunWorkerAsync();
			}
		}

		private void RowCount()
		{
			this.ResetProgress();
			if (this.posSales)
			{
				this.AppendLogs("Started Counting Rows in " + Types.POSSALES.ToString());
				this.bgwRowCount.Type = Types.POSSALES;
				this.bgwRowCount.DateFrom = this.dtFrom.Value;
				this.bgwRowCount.DateTo = this.dtTo.Value;
				// The row limit passed to the counting worker is 1,000,000,000.
				this.bgwRowCount.MaxRowLimit = 1000000000;
				this.bgwRowCount.RunWorkerAsync();
				return;
			}
			// Only POS sales are archived: with no other type to count or delete, the run ends.
			this.AppendLogs("No data found to delete.");
			this.ValidateData();
		}

		private void ValidateData()
		{
			try
			{
				// Only counts and logs; the results do not change the outcome, and any exception
				// is logged so the finishing steps below always run.
				if (this.rbClearInventory.Checked)
				{
					this.AppendLogs("Checking Inventory if cleared");
					int count = Convert.ToInt32(MySQL.GetDB(string.Format("SELECT COUNT(*) as 'CNT' FROM PRODUCTBRANCHINVENTORY WHERE INV <> 0 AND BRANCHID={0}", GlobalVariables.Instance.BranchId), GlobalVariables.Instance.Database, false).Rows[0]["CNT"].ToString());
					this.AppendLogs(string.Format("Product count that have +/- inventory: {0}", count));
				}
				else if (this.rbKeepAsIs.Checked)
				{
					this.AppendLogs("Checking Inventory If still the same");
					// Counts branch products whose inv differs from the copy made by the retain
					// step.
					int count = Convert.ToInt32(MySQL.GetDB(string.Format("SELECT COUNT(*) as 'CNT' FROM PRODUCTBRANCHINVENTORY T1\r\n                                                LEFT JOIN PRODUCTBRANCHINVENTORY_TEMP T2 \r\n                                                ON T1.branchid = T2.branchid \r\n                                                AND T1.productid = T2.productid\r\n                                                WHERE T1.branchid = {0}\r\n                                                AND T2.branchid = {1}\r\n                                                AND T1.inv <> T2.inv", GlobalVariables.Instance.BranchId, GlobalVariables.Instance.BranchId), GlobalVariables.Instance.Database, false).Rows[0]["CNT"].ToString());
					this.AppendLogs(string.Format("Product count that have different inventory after process: {0}", count));
				}
				if (this.rbPurge.Checked || this.rbArchive.Checked)
				{
					this.AppendLogs("Checking data if already cleared");
					if (this.posSales)
					{
						// Counts POS sales rows (TERMINALNO <> 0) left in the full-day range, from
						// 00:00:00 to 23:59:59; after a purge this is expected to be 0.
						int count = Convert.ToInt32(MySQL.GetDB(string.Format("SELECT COUNT(*) as 'CNT' FROM SALESHEAD WHERE TERMINALNO <> 0 AND `DATE` BETWEEN '{0}' AND '{1}' AND branchid={2}", this.dtFrom.Value.ToString("yyyy-MM-dd 00:00:00"), this.dtTo.Value.ToString("yyyy-MM-dd 23:59:59"), GlobalVariables.Instance.BranchId), GlobalVariables.Instance.Database, false).Rows[0]["CNT"].ToString());
						this.AppendLogs(string.Format("Data Count For POS Sales : {0}", count));
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LOG_PRINT(ex.Message);
			}
			// Ends the run and undoes the pauses from btnStart_Click, then clears resumeFlag so
			// the next Start is a fresh run.
			this.AppendLogs("Process Complete!");
			this.EnableControls(true);
			ProcessHelper.SetAutoSyncStatus(true);
			ApacheHelper.SetServiceStatus(ApacheHelper.GetApacheServiceName(), new TimeSpan(0, 0, 15), true);
			MySQL.UpdateArchiveFlag(1, 0, 0, true);
			MySQL.SetTriggers(true);
			this.btnStart.Enabled = true;
			this.resumeFlag = false;
		}

		private void CbBranch_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				Convert.ToInt32(this.cbBranch.Text.Substring(0, this.cbBranch.Text.IndexOf(" ")));
			}
			catch
			{
			}
		}

		private void BgwDeleteData_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// The message uses the worker's batch counters, and the percentage comes from the
			// worker's progress report.
			this.AppendLogs(string.Format("POS Sales Deleted Batch {0}/{1}", this.bgwDeleteData.batchnumber, this.bgwDeleteData.batchcount));
			this.pbProgress.Value = e.ProgressPercentage;
		}

		private void SaveUserConfig()
		{
			MySQL.InitializeTables();
			// The new id is computed here as the current maximum plus one rather than by the
			// database.
			long id = DatabaseHelper.GetMaxId("archiveflag");
			int pendingCount = 0;
			DataTable dataTable = MySQL.GetDB("select count(*) as `cnt` from `archiveflag` where `flag` = 1;", GlobalVariables.Instance.Database, false);
			try
			{
				pendingCount = Convert.ToInt32(dataTable.Rows[0]["cnt"].ToString());
			}
			catch
			{
				pendingCount = 0;
			}
			// A pending row already exists on resume, so nothing is inserted and the original
			// settings stay.
			if (pendingCount == 0)
			{
				string dateFrom = this.dtFrom.Value.ToString("yyyy-MM-dd") + " 00:00:00";
				string dateTo = this.dtTo.Value.ToString("yyyy-MM-dd") + " 23:59:59";
				// Backslashes become forward slashes before storing; RestoreUserConfig turns them
				// back.
				string directory = MySqlHelper.EscapeString(this.tbPath.Text.Replace("\\", "/"));
				string branchName = MySqlHelper.EscapeString(this.cbBranch.Text);
				string schema = MySqlHelper.EscapeString(this.cbSchema.Text);
				string selectedData = MySqlHelper.EscapeString(string.Join(", ", this.selectedDataList));
				int clearInventory = this.rbClearInventory.Checked ? 1 : 0;
				int purge = this.rbPurge.Checked ? 1 : 0;
				int skipBackup = (this.cbSkipBackup.CheckState == CheckState.Checked) ? 1 : 0;
				int deleteArchiveData = (this.cbDeleteArchiveData.CheckState == CheckState.Checked) ? 1 : 0;
				string dateStarted = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				id += 1L;
				string dateFinished = "0000-00-00 00:00:00";
				// The row is stored with flag 1, terminalno 0 and a zero datefinished; this flag-1
				// row is what marks a run as unfinished at the next start.
				MySQL.SetDB(string.Format("INSERT INTO `archiveflag` (`id`, `datestarted`, `datefinished`, `flag`, `branchid`, `terminalno`, `datefrom`, `dateto`,\r\n                            `directory`, `branchname`, `schema`, `selecteddata`, `clearinventory`, `purge`, `skipbackup`, `deletearchivedata`) \r\n                            VALUES ({0}, '{1}', '{2}', {3}, {4}, {5}, '{6}', '{7}', '{8}', '{9}', '{10}', '{11}', {12}, {13}, {14}, {15}); ", new object[]
				{
					id,
					dateStarted,
					dateFinished,
					1,
					GlobalVariables.Instance.BranchId,
					0,
					dateFrom,
					dateTo,
					directory,
					branchName,
					schema,
					selectedData,
					clearInventory,
					purge,
					skipBackup,
					deleteArchiveData
				}), 20);
			}
		}

		public int CheckArchiveFlag()
		{
			MySQL.InitializeTables();
			DataTable dataTable = MySQL.GetDB("select count(*) as `cnt` from `archiveflag` where `flag` = 1;", GlobalVariables.Instance.Database, false);
			int result;
			try
			{
				// A missing or unreadable count is treated as 0, meaning no pending run.
				result = Convert.ToInt32(dataTable.Rows[0]["cnt"].ToString());
			}
			catch
			{
				result = 0;
			}
			if (result != 0)
			{
				// A pending run restores its settings into the controls; otherwise only the schema
				// list is filled.
				this.RestoreUserConfig();
				this.resumeFlag = true;
			}
			else
			{
				this.PopulateData();
			}
			return result;
		}

		private void RestoreUserConfig()
		{
			// Reads the newest pending row; any failure below is swallowed and leaves the form at
			// its defaults.
			DataTable dataTable = MySQL.GetDB("select * from `archiveflag` where `flag` = 1 order by `id` desc limit 1;", GlobalVariables.Instance.Database, true);
			try
			{
				this.dtFrom.Value = Convert.ToDateTime(dataTable.Rows[0]["datefrom"].ToString());
				this.dtTo.Value = Convert.ToDateTime(dataTable.Rows[0]["dateto"].ToString());
				this.tbPath.Text = dataTable.Rows[0]["directory"].ToString().Replace("/", "\\");
				this.cbBranch.Text = dataTable.Rows[0]["branchname"].ToString();
				this.cbSelectData.Text = dataTable.Rows[0]["selecteddata"].ToString();
				// Splits the stored names back into flags; allSales becomes true only once all
				// four names have been seen.
				foreach (string selection in this.cbSelectData.Text.Split(','))
				{
					switch (selection.Trim())
					{
						case "Backend Sales":
							this.backEndSales = true;
							break;
						case "POS Sales":
							this.posSales = true;
							break;
						case "Purchases":
							this.purchases = true;
							break;
						case "Stock Transfer":
							this.stockTransfer = true;
							break;
					}
					if (this.backEndSales && this.posSales && this.purchases && this.stockTransfer)
					{
						this.allSales = true;
					}
				}
				// One stored bit decides each radio pair, so exactly one option per group is
				// checked.
				this.rbClearInventory.Checked = Convert.ToBoolean(dataTable.Rows[0]["clearinventory"]);
				this.rbKeepAsIs.Checked = !Convert.ToBoolean(dataTable.Rows[0]["clearinventory"]);
				this.rbPurge.Checked = Convert.ToBoolean(dataTable.Rows[0]["purge"]);
				this.rbArchive.Checked = !Convert.ToBoolean(dataTable.Rows[0]["purge"]);
				this.cbSkipBackup.Checked = Convert.ToBoolean(dataTable.Rows[0]["skipbackup"]);
				this.cbDeleteArchiveData.Checked = Convert.ToBoolean(dataTable.Rows[0]["deletearchivedata"]);
				// The schema list must be bound before selecting the saved schema. FindString
				// matches by prefix, and branches are reloaded for that schema before the saved
				// branch is selected.
				this.PopulateData();
				this.cbSchema.SelectedIndex = this.cbSchema.FindString(dataTable.Rows[0]["schema"].ToString());
				this.LoadBranches(dataTable.Rows[0]["schema"].ToString());
				this.cbBranch.SelectedIndex = this.cbBranch.FindString(dataTable.Rows[0]["branchname"].ToString());
				// Locks the controls so a resumed run keeps the saved settings.
				this.EnableControls(false);
				frmMessageForm frmMessageForm = new frmMessageForm(0, "Previous operation was unsuccessful! Archiver will restore your last configuration.", 30);
				frmMessageForm.ShowDialog();
				this.btnStart.Text = "Resume";
				this.resumeFlag = true;
			}
			catch
			{
			}
		}

		private void EnableControls(bool enable)
		{
			// Walks only the direct children of the panel, so group boxes are enabled or disabled
			// as a whole. The loop always enables btnStart, and callers that need it off disable
			// it afterwards.
			foreach (Control control in this.pnMainform.Controls)
			{
				if (control is Button)
				{
					if (control.Name == "btnBrowse")
					{
						control.Enabled = enable;
					}
					if (control.Name == "btnStart")
					{
						control.Enabled = true;
					}
				}
				else
				{
					control.Enabled = enable;
				}
			}
			// Enabling resets the button text to Start and hides progress; disabling leaves both
			// as they are.
			if (enable)
			{
				this.btnStart.Text = "Start";
				this.pbProgress.Visible = false;
				this.lbProgress.Visible = false;
			}
		}

		private void bgwResetInventoryToZero_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A successful reset is the last inventory step of Clear Inventory and hands over to
			// ValidateData.
			if ((bool)e.Result)
			{
				this.AppendLogs("Reset inventory successful!");
				this.ValidateData();
				return;
			}
			this.AppendLogs("Reset inventory failed!");
		}

		private void bgwInsertInventory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if ((bool)e.Result)
			{
				this.AppendLogs("Insert product inventory adjust successful!");
				// Counts branch products that have no row in the temp copy. Any found are inserted
				// first, then recompute runs; otherwise recompute runs directly.
				string query = string.Format("SELECT COUNT(*) as 'cnt' FROM productbranchinventory as T1 \r\n                        LEFT JOIN productbranchinventory_temp as T2\r\n                        ON T1.branchid = T2.branchid\r\n                        AND T1.productid = T2.productid\r\n                        WHERE T1.branchid = '{0}'\r\n                        AND T2.branchid IS NULL\r\n                        LIMIT 1", GlobalVariables.Instance.BranchId);
				if (Convert.ToInt32(MySQL.GetDB(query).Rows[0]["cnt"].ToString()) > 0)
				{
					this.InsertNonExistingInventory();
					return;
				}
				this.RecomputeInventory();
				return;
			}
			else
			{
				this.AppendLogs("Insert product inventory adjust failed!");
			}
		}

		private void bgwRecomputeInventory_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pbProgress.Value = e.ProgressPercentage;
			this.lbProgress.Text = e.ProgressPercentage.ToString() + "%";
		}

		private void bgwResetInventoryToZero_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pbProgress.Value = e.ProgressPercentage;
			this.lbProgress.Text = e.ProgressPercentage.ToString() + "%";
		}

		private void bgwInsertInventory_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pbProgress.Value = e.ProgressPercentage;
			this.lbProgress.Text = e.ProgressPercentage.ToString() + "%";
		}

		private void bgwRetainInventory_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pbProgress.Value = e.ProgressPercentage;
			this.lbProgress.Text = e.ProgressPercentage.ToString() + "%";
		}

		private void ResetProgress()
		{
			// Called before each step so every worker's progress starts from 0.
			this.pbProgress.Enabled = true;
			this.lbProgress.Enabled = true;
			this.pbProgress.Value = 0;
			this.lbProgress.Text = string.Empty;
		}

		private void bgwRecomputePBI_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pbProgress.Value = e.ProgressPercentage;
			this.lbProgress.Text = e.ProgressPercentage.ToString() + "%";
		}

		private void bgwRecomputePBI_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Only logs; no further step is started from this worker.
			if ((bool)e.Result)
			{
				this.AppendLogs("Recompute Product Branch Inventory successful!");
				return;
			}
			this.AppendLogs("Recompute Product Branch Inventory failed!");
		}

		private void cbSchema_SelectedValueChanged(object sender, EventArgs e)
		{
			// Does the same work as cbSchema_SelectedIndexChanged, and both handlers run when the
			// selection changes.
			DataTable branchList = DatabaseHelper.GetBranchList(this.cbSchema.SelectedValue.ToString());
			this.cbBranch.DataSource = branchList;
			this.cbBranch.DisplayMember = "branchname";
			GlobalVariables.Instance.Database = this.cbSchema.SelectedValue.ToString();
			GlobalVariables.Instance.BranchId = MySQL.GetIntData("select `value` from config where particular = 'branchid';", this.cbSchema.SelectedValue.ToString());
			this.LoadBranches(GlobalVariables.Instance.Database);
		}

		private void BgwInsertNonExistingInventory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Success continues to recompute inventory; failure stops the chain with only a log
			// entry.
			if ((bool)e.Result)
			{
				this.AppendLogs("Insert non-existing inventory in product inventory adjust successful!");
				this.RecomputeInventory();
				return;
			}
			this.AppendLogs("Insert non-existing inventory in  product inventory adjust failed!");
		}

		private void BgwInsertNonExistingInventory_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.pbProgress.Value = e.ProgressPercentage;
			this.lbProgress.Text = e.ProgressPercentage.ToString() + "%";
		}
	}
}
