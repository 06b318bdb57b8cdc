/*
 * Appends inventory adjustment rows for the current branch: each product whose stored branch
 * inventory differs from its staging copy gets a row carrying the difference. DoWork builds one
 * SqlQueryBatch and runs it through ExecuteTransaction. In order, the batch sets session variables
 * for branch and user, adds the batch returned by RecomputeProductBranchInventoryBackgroundWorker,
 * seeds and looks up the running @wid counter, and ends with the INSERT that consumes that
 * counter.
 */
using System.ComponentModel;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;

namespace Data_Archiver.BackgroundWorkers
{
    public class InsertInventoryBackgroundWorker : BackgroundWorker
    {
        private IContainer components;

        /// <summary>
        /// Readable only inside the class; a value that long.TryParse cannot read becomes user id 0
        /// in the SQL.
        /// </summary>
        public string UserId { private get; set; } = "1";

        public InsertInventoryBackgroundWorker()
        {
            DoWork += InsertInventoryBackgroundWorker_DoWork;
            WorkerReportsProgress = true;
        }

        private void InsertInventoryBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The result turns true only after ExecuteTransaction has returned.
            e.Result = false;

            var q = new SqlQueryBatch();
            q.ConnectionString = MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999);

            q.Add(new SqlQuery("SET @branchId := " + GlobalVariables.Instance.BranchId));
            long userId;
            long.TryParse(UserId, out userId);
            q.Add(new SqlQuery("SET @userid := " + userId));

            q.Add(RecomputeProductBranchInventoryBackgroundWorker.GetRecomputeProductBranchInventoryQueryBatch(GlobalVariables.Instance.BranchId, false));

            // Seeds @wid as the branch id followed by zeros: seven below local version 3.0 and
            // thirteen otherwise. For branch 5 on version 3.0 that gives 50000000000000.
            if (DatabaseHelper.LocalDatabaseVersion < 3.0M)
            {
                q.Add(new SqlQuery(@"SET @wid = " + GlobalVariables.Instance.BranchId + "0000000"));
            } else
            {
                q.Add(new SqlQuery(@"SET @wid = " + GlobalVariables.Instance.BranchId + "0000000000000"));
            }
            

            // Replaces the seed with the wid of the branch's newest adjustment row; when the
            // branch has none, MySQL leaves @wid unchanged and the seed stands.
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

            // Each selected row takes the next @wid and a changedquantity of staging minus
            // current, so current 10 and staging 7 give beforechangedqty 10 and changedquantity
            // -3. Products without a staging match drop out, because comparing with the NULL from
            // the LEFT JOIN is never true.
            q.Add(new SqlQuery(@"
                INSERT INTO
                    `productinventoryadjust`
                    (`wid`,`productid`,`beforechangedqty`,`datecreated`,`userid`,`branchid`, `istransfer`,`status`,`memo`,`changedquantity`)
                SELECT
                    (@wid := @wid + 1 ), `productid`, `pbi_inv`, now(), @userid, @branchId, 1, 1 , 'From Archiver', (`pbi_temp_inv` - `pbi_inv`)
                FROM
                    (SELECT  pbi.`branchid`, pbi.`productid`, pbi.`inv` as `pbi_inv`, pbi_temp.`inv` as `pbi_temp_inv`, pbi.`date` 
                FROM 
                    `productbranchinventory` pbi 
                LEFT JOIN 
                    `productbranchinventory_temp` pbi_temp 
                ON 
                    pbi.productid = pbi_temp.productid
                WHERE 
                    pbi.inv <> pbi_temp.inv
                AND 
                    pbi.branchid = pbi_temp.branchid
                AND
                    pbi.branchid = @branchId) AS B;"));    

            q.ExecuteTransaction();

            e.Result = true;
            SqlErrorLogger.Instance.Write("INSERT INV] INSERT Inventory End");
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
