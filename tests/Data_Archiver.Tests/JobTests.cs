/*
 * Runs each archiving job end to end on the fresh fixture schema. Each job's background workers
 * run one after another through Run, and the outcome is read back as comma-joined column values
 * through Values. The keep-as-is test copies stock, deletes the range's POS sales, writes the copy
 * back and recomputes. The clear test deletes the sales and then zeroes stock. The row-count test
 * checks how counts split under a limit. The last two tests cover pausing the POS sync with
 * trigger export, drop and restore, and the login dialog's accept and refuse paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Data_Archiver.Backgroundworkers;
using Data_Archiver.BackgroundWorkers;
using Data_Archiver.Enums;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using Xunit;

namespace Data_Archiver.Tests
{
    /// <summary>
    /// One test for each job, through the workers in the order the main form runs them.
    /// </summary>
    public class JobTests : PosTest
    {
        /// <summary>
        /// Builds a POS-sales delete over the fixture range. The limit is the row count per pass,
        /// and the callers pass 10000, well above the fixture's row counts.
        /// </summary>
        private static DeleteDataBackgroundWorker PosSalesDelete(int maxRowLimit)
        {
            return new DeleteDataBackgroundWorker { _type = Types.POSSALES, _dateFrom = From, _dateTo = To, _maxRowLimit = maxRowLimit };
        }

        [Fact]
        public void KeepAsIsDeletesThePosSalesOfTheRangeAndKeepsStock()
        {
            // Takes the stock copy into productbranchinventory_temp before anything is deleted.
            // The later insert steps and the check at the end compare against it.
            Assert.True((bool)Run(new RetainInventoryBackgroundWorker()).Result);
            // Stock of other branches that differs from its copy, or has none, is not branch 10's.
            Execute("UPDATE productbranchinventory SET inv = inv + 1 WHERE branchid = 11 AND productid = 2; INSERT INTO productbranchinventory VALUES (12, 4, 6, NOW())");
            // The delete runs between taking the copy and writing it back, the same order the form
            // uses.
            Assert.True((bool)Run(PosSalesDelete(10000)).Result);
            // Writes branch 10's copied stock back over the live table.
            Assert.True((bool)Run(new InsertInventoryBackgroundWorker()).Result);
            // The form's own check: product 5 has stock but no copy, so it gets its own insert.
            if (Convert.ToInt32(Values("SELECT COUNT(*) FROM productbranchinventory AS T1 LEFT JOIN productbranchinventory_temp AS T2 ON T1.branchid = T2.branchid AND T1.productid = T2.productid WHERE T1.branchid = 10 AND T2.branchid IS NULL")) > 0)
            {
                // Runs only when the count above finds branch 10 stock rows that have no copy row.
                Assert.True((bool)Run(new InsertNonExistingInventoryBackgroundWorker()).Result);
            }
            // Recompute runs last, so the final stock comes from movements that are still left
            // after the delete.
            Assert.True((bool)Run(new RecomputeInventoryBackgroundWorker()).Result);

            // Heads and details must list the same surviving wids, so the delete removed details
            // together with their heads.
            Assert.Equal("1003,1004,1101", Values("SELECT wid FROM saleshead ORDER BY wid"));
            Assert.Equal("1003,1004,1101", Values("SELECT DISTINCT headid FROM salesdetail ORDER BY headid"));
            Assert.Equal("1101", Values("SELECT wid FROM saleshead_posd"));
            Assert.Equal("1101", Values("SELECT DISTINCT headid FROM salesdetail_posd"));
            // Collections and X/Y/Z reads of the range go with the sales, each table down to its
            // survivors.
            Assert.Equal("2002,2003", Values("SELECT wid FROM collectionhead ORDER BY wid"));
            Assert.Equal("2003", Values("SELECT wid FROM collectionhead_posd"));
            Assert.Equal("3002,3003", Values("SELECT wid FROM posxyzread ORDER BY wid"));
            // Zero mismatches means the recompute agrees with the copied stock for every product
            // of branch 10 that has a copy.
            Assert.Equal("0", Values("SELECT COUNT(*) FROM productbranchinventory T1 JOIN productbranchinventory_temp T2 ON T1.branchid = T2.branchid AND T1.productid = T2.productid WHERE T1.branchid = 10 AND T1.inv <> T2.inv"));
            // Product 5 ends at zero, unlike the 7 that a recompute on the untouched fixture gives
            // in RuleTests.
            Assert.Equal("2:77.00,3:88.00,4:32.00,5:0.00", Values("SELECT CONCAT(productid, ':', inv) FROM productbranchinventory WHERE branchid = 10 ORDER BY productid"));
        }

        [Fact]
        public void ClearInventoryZeroesTheStockOfTheBranch()
        {
            Assert.True((bool)Run(PosSalesDelete(10000)).Result);
            Assert.True((bool)Run(new ResetInventoryToZeroBackgroundWorker()).Result);

            Assert.Equal("1003,1004,1101", Values("SELECT wid FROM saleshead ORDER BY wid"));
            // Only GlobalVariables' branch 10 is zeroed.
            Assert.Equal("2:0.00,3:0.00,4:0.00,5:0.00", Values("SELECT CONCAT(productid, ':', inv) FROM productbranchinventory WHERE branchid = 10 ORDER BY productid"));
            // Branch 11 keeps the same values that a recompute for branch 11 produces in
            // RuleTests.
            Assert.Equal("2:52.00,3:0.00,4:10.00,5:5.00", Values("SELECT CONCAT(productid, ':', inv) FROM productbranchinventory WHERE branchid = 11 ORDER BY productid"));
        }

        [Fact]
        public void RowCountRecordsTheCountsOfTheRangeSplitByTheLimit()
        {
            // Only the recorded counts are checked, not the worker's result. With a limit of 2,
            // the three saleshead rows of the range are recorded as 2 then 1, while
            // saleshead_posd's 2 rows and each table's single collection fit in one entry.
            Run(new RowCountBackgroundWorker { Type = Types.POSSALES, DateFrom = From, DateTo = To, MaxRowLimit = 2 });

            // Ordering by id gives the rows in the order they were recorded.
            Assert.Equal("saleshead:2,saleshead:1,collectionhead:1,saleshead_posd:2,collectionhead_posd:1", Values("SELECT CONCAT(tablename, ':', count) FROM rowcounts ORDER BY id"));
        }

        [Fact]
        public void PosSystemIsPausedAndItsTriggersDroppedAndRestored()
        {
            Assert.True(ProcessHelper.SetAutoSyncStatus(false));
            // A second pause must still succeed and must not suffix the passwords again. The check
            // below shows the suffix appears once.
            Assert.True(ProcessHelper.SetAutoSyncStatus(false));
            Assert.Equal("main10_archiver", GlobalVariables.Instance.BranchDatabasePassword);
            // Every branch and terminal password is suffixed, not only branch 10's.
            Assert.Equal("main10_archiver,north11_archiver,south12_archiver", Values("SELECT sqlpassword FROM branch ORDER BY wid"));
            Assert.Equal("term10a_archiver,term10b_archiver,term11a_archiver", Values("SELECT sqlpassword FROM terminal ORDER BY branchid, wid"));
            // Resuming strips the suffix from every row again.
            Assert.True(ProcessHelper.SetAutoSyncStatus(true));
            Assert.Equal("main10,north11,south12", Values("SELECT sqlpassword FROM branch ORDER BY wid"));
            Assert.Equal("term10a,term10b,term11a", Values("SELECT sqlpassword FROM terminal ORDER BY branchid, wid"));

            // Removes any earlier backup, so the export writes this schema's triggers alone.
            File.Delete(GlobalVariables.BackupTriggersPath);
            // The triggers are exported before SetTriggers(false), and the restore below is
            // checked against these same triggers.
            ProcessHelper.ExportTriggers(MySQL.GetDB("SELECT TRIGGER_NAME, ACTION_TIMING, EVENT_MANIPULATION, EVENT_OBJECT_TABLE, ACTION_STATEMENT FROM INFORMATION_SCHEMA.TRIGGERS WHERE TRIGGER_SCHEMA = '" + Schema + "';"), "", false, GlobalVariables.BackupTriggersPath);
            MySQL.SetTriggers(false);
            Assert.Equal("0", Values("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TRIGGERS WHERE TRIGGER_SCHEMA = '" + Schema + "'"));
            // With the triggers dropped, deleting a head must queue no sync row.
            Execute("DELETE FROM saleshead WHERE wid = 1001");
            Assert.Equal("0", Values("SELECT COUNT(*) FROM sync"));

            MySQL.SetTriggers(true);
            File.Delete(GlobalVariables.BackupTriggersPath);
            // The fixture's single trigger comes back.
            Assert.Equal("saleshead_after_delete", Values("SELECT TRIGGER_NAME FROM INFORMATION_SCHEMA.TRIGGERS WHERE TRIGGER_SCHEMA = '" + Schema + "'"));
            Execute("DELETE FROM saleshead WHERE wid = 1002");
            // The restored trigger queues one sync row for each deleted head, keyed by table name
            // and wid.
            Assert.Equal("saleshead:1002", Values("SELECT CONCAT(tablename, ':', wid) FROM sync"));
        }

        [Fact]
        public void LoginRefusesAWrongPasswordAndTakesTheAccountItAccepts()
        {
            // Clears the globals, so the check after the refused login proves the refusal left
            // them unset.
            MySQL._userid = null;
            MySQL._password = null;
            using (var login = new frmLogin())
            {
                // The refusal's message box is closed as soon as it shows.
                var closer = new Timer { Interval = 200 };
                // Each tick closes every open form except the login dialog.
                closer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form != login).ToList())
                    {
                        form.Close();
                    }
                };
                // The timer ticks on this thread while the refusal's modal message loop pumps, so
                // it can fire while PerformClick is still blocked.
                closer.Start();
                // PerformClick raises Click only on a button that can be selected, so the dialog
                // must be shown first.
                login.Show();
                Action<string, string> logIn = (user, password) =>
                {
                    // The text boxes and button are private designer fields, reached through Get's
                    // reflection.
                    Get<TextBox>(login, "tbUserName").Text = user;
                    Get<TextBox>(login, "tbPassword").Text = password;
                    Get<Button>(login, "btnLogin").PerformClick();
                };

                // Opening the connection fails, so isAdmin stays false and the globals are not
                // written.
                logIn("archiver", "wrong");
                Assert.False(login.isAdmin);
                Assert.Null(MySQL._userid);

                // Once the connection opens, the account goes into MySQL's globals and the dialog
                // closes.
                logIn("archiver", "archiver");
                // Stops the closer, so it cannot close forms after this test.
                closer.Stop();
                Assert.True(login.isAdmin);
                Assert.Equal("archiver", login.UserName);
                Assert.Equal("archiver", MySQL._userid);
                Assert.Equal("archiver", MySQL._password);
            }
        }
    }
}
