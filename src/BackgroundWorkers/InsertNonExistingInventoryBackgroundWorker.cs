/*
 * Appends adjustment rows that bring to zero the current branch's inventory for products with no
 * staging row for that branch. DoWork builds one SqlQueryBatch and runs it through
 * ExecuteTransaction. In order, the batch sets session variables for branch and user, seeds and
 * looks up the running @wid counter, and ends with the INSERT that takes one counter value per
 * row.
 */
using System.ComponentModel;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;

namespace Data_Archiver.BackgroundWorkers
{
    public class InsertNonExistingInventoryBackgroundWorker : BackgroundWorker
    {
        private IContainer components;

        /// <summary>
        /// Readable only inside the class; a value that long.TryParse cannot read becomes user id 0
        /// in the SQL.
        /// </summary>
        public string UserId { private get; set; } = "1";

        public InsertNonExistingInventoryBackgroundWorker()
        {
            DoWork += InsertNonExistingInventoryBackgroundWorker_DoWork;
            WorkerReportsProgress = true;
        }

        private void InsertNonExistingInventoryBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The result turns true only after ExecuteTransaction has returned.
            e.Result = false;

            var q = new SqlQueryBatch();
            q.ConnectionString = MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999);

            q.Add(new SqlQuery("SET @branchId := " + GlobalVariables.Instance.BranchId));
            long userId;
            long.TryParse(UserId, out userId);
            q.Add(new SqlQuery("SET @userid := " + userId));

            // The seed is the branch id plus seven zeros below local version 3.0 and thirteen
            // otherwise. The lookup after it replaces the seed with the branch's newest wid
            // whenever one exists.
            if (DatabaseHelper.LocalDatabaseVersion < 3.0M)
            {
                q.Add(new SqlQuery(@"SET @wid = " + GlobalVariables.Instance.BranchId + "0000000"));
            } else
            {
                q.Add(new SqlQuery(@"SET @wid = " + GlobalVariables.Instance.BranchId + "0000000000000"));
            }
            

            q.Add(new SqlQuery(@"
                SELECT
                    `wid`
                INTO
                    @wid
                FROM
                    `productinventoryadjust`
                WHERE
                    `branchid` = @branchId
                ORDER BY
                    `id` DESC
                LIMIT 1"));

            // Product and branch both sit in the ON clause, so pbi_temp.productid IS NULL picks
            // inventory rows with no staging match for the same branch. Rows already at 0 are
            // skipped, and inv 4 gives beforechangedqty 4 and changedquantity -4.
            q.Add(new SqlQuery(@"
                INSERT INTO
                    `productinventoryadjust`
                    (`wid`,`productid`,`beforechangedqty`,`datecreated`,`userid`,`branchid`, `istransfer`,`status`,`memo`,`changedquantity`)
                SELECT
                    (@wid := @wid + 1 ), `productid`, `pbi_inv`, now(), @userid, @branchId, 1, 1 , 'From Archiver', `pbi_inv` * -1
                FROM
                    (SELECT  pbi.`branchid`, pbi.`productid`, pbi.`inv` as `pbi_inv`, pbi.`date` 
                FROM 
                    `productbranchinventory` pbi 
                LEFT JOIN 
                    `productbranchinventory_temp` pbi_temp 
                ON 
                    pbi.productid = pbi_temp.productid
                AND
                    pbi.branchid = pbi_temp.branchid
                WHERE 
                    pbi_temp.productid IS NULL
                AND
                    pbi.`inv` <> 0
                AND
                    pbi.branchid = @branchId) AS B;"));

            q.ExecuteTransaction();

            e.Result = true;
            SqlErrorLogger.Instance.Write("[INSERT NON EXISTING INV] INSERT Non-existing Inventory End");
        }

        /// <summary>
        /// Disposes the component container when disposing and one exists, then lets the base class
        /// finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
