/*
 * Sets every nonzero product inventory of this branch to zero by inserting one adjusting row per
 * product into productinventoryadjust, all in a single batch run on a worker thread. The batch
 * recomputes branch inventory first, so the zeroing starts from current figures. It then seeds and
 * advances a wid counter for the new rows and finally recomputes inventory again. UserId should be
 * set before the run, because it goes into every inserted row.
 */
using Data_Archiver.Backgroundworkers;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using System;
using System.ComponentModel;

namespace Data_Archiver.BackgroundWorkers
{
    public class ResetInventoryToZeroBackgroundWorker
        : BackgroundWorker
    {
        public String UserId { private get; set; } = "1";

        public ResetInventoryToZeroBackgroundWorker()
        {
            DoWork += ResetInventoryToZeroBackgroundWorker_DoWork;
            WorkerReportsProgress = true;
        }

        private void ResetInventoryToZeroBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Stays false unless ExecuteTransaction returns; an error there propagates out of
            // DoWork.
            e.Result = false;

            SqlQueryBatch queryBatch = new SqlQueryBatch();
            queryBatch.ConnectionString = MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999);

            queryBatch.Add(new SqlQuery("SET @branchId := " + GlobalVariables.Instance.BranchId));
            queryBatch.Add(new SqlQuery("SET @userid := " + this.UserId));

            // Recompute product inventory to ensure updated branch inventory updated
            queryBatch.Add(RecomputeProductBranchInventoryBackgroundWorker
                .GetRecomputeProductBranchInventoryQueryBatch(GlobalVariables.Instance.BranchId, false));

            // The seed is the branch id followed by 7 zeros before version 3.0 and by 13 zeros
            // from then on; for example, branch 5 gives 50000000 on older databases.
            if (DatabaseHelper.LocalDatabaseVersion < 3.0m)
                queryBatch.Add(new SqlQuery("SET @wid = " + GlobalVariables.Instance.BranchId + "0000000"));
            else
                queryBatch.Add(new SqlQuery("SET @wid = " + GlobalVariables.Instance.BranchId + "0000000000000"));
            // When the branch has no adjustment rows, SELECT INTO leaves @wid at its seed;
            // otherwise @wid continues from the wid of the row with the highest id.
            queryBatch.Add(new SqlQuery(@"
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

            queryBatch.Add(new SqlQuery(@"
                LOCK TABLES 
                    productbranchinventory READ,
	                purchasereceivehead READ, purchasereceivedetail READ,
	                purchasereturnhead READ, purchasereturndetail READ,
	                productinventoryadjust WRITE,
	                saleshead READ, salesdetail READ,
	                damagehead READ, damagedetail READ,
	                stockdeliveryhead READ, stockdeliverydetail READ"));

            // Each nonzero product gets wid @wid + 1, changedquantity -inv and beforechangedqty
            // inv; for example, inv 7 yields -7 and 7.
            queryBatch.Add(new SqlQuery(@"
                INSERT INTO
                    `productinventoryadjust`
                (`wid`,`productid`,`changedquantity`,`datecreated`,`userid`,`branchid`, `istransfer`,`status`,`memo`,`beforechangedqty`)
                SELECT
                    (@wid := @wid + 1 ), `productid`, `inv` * -1, now(), @userid, @branchId, 1, 1 , 'invtozero', `inv`
                FROM
                    `productbranchinventory`
                WHERE
                    `branchid` = @branchId
                        AND `inv` <> 0;"));

            queryBatch.Add(new SqlQuery("UNLOCK TABLES"));

            queryBatch.Add(RecomputeInventoryBackgroundWorker
                .GetRecomputeInventoryQueryBatch(GlobalVariables.Instance.BranchId, true));

            queryBatch.ExecuteTransaction();

            e.Result = true;

            SqlErrorLogger.Instance.Write("[INV TO ZERO] Reset Inventory End");
        }
    }
}
