/*
 * Rebuilds a branch's stored stock figures from its transaction history on a background thread.
 * DoWork builds a connection string for the current database and takes the query batch from
 * GetRecomputeProductBranchInventoryQueryBatch for the branch held in GlobalVariables. It runs
 * that batch with ExecuteTransaction, forwards the batch's progress percentages through
 * ReportProgress, and makes the batch's success flag the worker's result.
 */
using Data_Archiver.Enums;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using MySql.Data.MySqlClient;
using System.ComponentModel;

namespace Data_Archiver.BackgroundWorkers
{
    public class RecomputeProductBranchInventoryBackgroundWorker : BackgroundWorker
    {
        #region local variables
        private IContainer components;
        #endregion

        #region constructor
        public RecomputeProductBranchInventoryBackgroundWorker()
        {
            // DoWork runs on a thread-pool thread once RunWorkerAsync is called. Progress
            // reporting is switched on because the handler below calls ReportProgress, which
            // throws InvalidOperationException when WorkerReportsProgress is false.
            this.DoWork += RecomputeProductBranchInventoryBackgroundWorker_DoWork;
            this.WorkerReportsProgress = true;
        }
        #endregion

        #region methods
        private void RecomputeProductBranchInventoryBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var queryBatch = new SqlQueryBatch();
            queryBatch.ConnectionString = MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999);
            queryBatch.Add(GetRecomputeProductBranchInventoryQueryBatch(GlobalVariables.Instance.BranchId, true));
            // Both handlers are attached before ExecuteTransaction is called, so they are in place
            // for the events it raises, and e.Result carries IsSuccess to RunWorkerCompleted.
            queryBatch.ExecuteComplete += (object sender1, SqlQueryBatchEventArgs e1) =>
            {
                e.Result = e1.IsSuccess;
            };
            queryBatch.ProgressReported += (object sender1, SqlQueryProgressReportEventArgs e1) =>
            {
                ReportProgress(e1.Percentage);
            };
            queryBatch.ExecuteTransaction();
        }

        public static SqlQueryBatch GetRecomputeProductBranchInventoryQueryBatch(int branchId, bool insertToSyncTable)
        {
            var qb = new SqlQueryBatch
            {
                new SqlQuery("SET @branchId := " + branchId)
            };
            qb.Add(new SqlQuery(@"
            DELETE FROM
                `productbranchinventory`
            WHERE
                `branchid` = @branchId
            "));
            // Each LEFT JOIN subquery totals one kind of movement per product for this branch,
            // counting only headers with show = 1 and status = 1, and COALESCE turns a missing
            // total into 0. Sales in the SRtn subquery ignore negative quantities but add back
            // addbackqty times addbackbigqty. Transfers out are matched on FROMbranchid, while
            // transfers in use recvqty at tobranchid. Example: received 2 x 12 = 24, sold 5, added
            // back 1, damaged 2 gives 24 - 5 + 1 - 2 = 18.
            qb.Add(new SqlQuery(@"
            INSERT INTO
                `productbranchinventory`
            (`branchid`, `productid`, `inv`, `date`)
		    SELECT * FROM (    
                SELECT @branchId, P.`wid` AS 'pwid',
			        COALESCE(PR.`qty`,0) 
			        - COALESCE(PRtn.`qty`,0)
			        - COALESCE(SRtn.`qty`,0) 
			        + COALESCE(SRtn.`rqty`,0) 
			        - COALESCE(SD.`qty`,0) 
			        + COALESCE(SR.`qty`,0) 
			        + COALESCE(ADJ.`qty`,0) 
			        - COALESCE(DMG.`qty`,0) AS 'inv', NOW()
		        FROM `product` AS P 
		        LEFT JOIN (
			        SELECT D.`productid`, SUM(D.`quantity` * D.`bigquantity`) AS 'qty'
			        FROM `purchasereceivehead` AS H, `purchasereceivedetail` AS D
			        WHERE D.`headid` = H.`wid` AND H.`show` = 1 
				        AND H.`status` = 1 AND H.`branchid` = @branchId
				        AND D.`productid` > 0
			        GROUP BY D.`productid`
		        ) AS PR ON P.`wid` = PR.`productid`
		        LEFT JOIN (
			        SELECT D.`productid`, SUM(D.`quantity` * D.`bigquantity`) AS 'qty'
			        FROM `purchasereturnhead` AS H, `purchasereturndetail` AS D
			        WHERE D.`headid` = H.`wid` AND H.`show` = 1 
				        AND H.`status` = 1 AND H.`branchid` = @branchId
				        AND D.`productid` > 0
			        GROUP BY D.`productid`
		        ) AS PRtn ON P.`wid` = PRtn.`productid`
		        LEFT JOIN (
			        SELECT D.`productid`, 
					        SUM(IF(D.`quantity` < 0,0,D.`quantity`) * D.`bigquantity`) AS 'qty',
					        SUM(D.`addbackqty` * D.`addbackbigqty`) AS 'rqty'
			        FROM `saleshead` AS H, `salesdetail` AS D
			        WHERE D.`headid` = H.`wid` AND H.`show` = 1 
				        AND H.`status` = 1 AND H.`branchid` = @branchId
				        AND D.`productid` > 0
			        GROUP BY D.`productid`
		        ) AS SRtn ON P.`wid` = SRtn.`productid`
		        LEFT JOIN (
			        SELECT D.`productid`, SUM(D.`quantity` * D.`bigquantity`) AS 'qty'
			        FROM `stockdeliveryhead` AS H, `stockdeliverydetail` AS D
			        WHERE D.`headid` = H.`wid` AND H.`show` = 1 
				        AND H.`status` = 1 AND H.`FROMbranchid` = @branchId
				        AND D.`productid` > 0
			        GROUP BY D.`productid`
		        ) AS SD ON P.`wid` = SD.`productid`
		        LEFT JOIN (
			        SELECT D.`productid`, SUM(`recvqty`) AS 'qty'
			        FROM `stockdeliveryhead` AS H, `stockdeliverydetail` AS D
			        WHERE D.`headid` = H.`wid` AND H.`show` = 1 
				        AND H.`status` = 1 AND H.`tobranchid` = @branchId
				        AND D.`productid` > 0
			        GROUP BY D.`productid`
		        ) AS SR ON P.`wid` = SR.`productid`
		        LEFT JOIN (
			        SELECT `productid`, SUM(`changedquantity`) AS 'qty'
			        FROM `productinventoryadjust`
			        WHERE `status` = 1 AND `branchid` = @branchId
				        AND `productid` > 0 
			        GROUP BY `productid`
		        ) AS ADJ ON P.`wid` = ADJ.`productid`
		        LEFT JOIN (
			        SELECT D.`productid`, SUM(D.`quantity` * D.`bigquantity`) AS 'qty'
			        FROM `damagehead` AS H, `damagedetail` AS D
			        WHERE D.`headid` = H.`wid` AND H.`show` = 1 
				        AND H.`status` = 1 AND H.`branchid` = @branchId
				        AND D.`productid` > 0
			        GROUP BY D.`productid`
		        ) AS DMG ON P.`wid` = DMG.`productid`
		        WHERE P.`show` = 1 AND P.`wid` > 1
                GROUP BY P.`wid`
            ) P"));
            return qb;
        }
        #endregion

        /// <summary>
        /// Disposes the container only on an explicit dispose and when one exists, then lets
        /// BackgroundWorker release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

}
