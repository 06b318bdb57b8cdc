/*
 * Rebuilds a branch's stored inventory, inventory log and daily transaction summary from its
 * posted documents, and can queue the results in the sync table. GetRecomputeInventoryQueryBatch
 * only assembles an SqlQueryBatch whose statements share the @branchId session variable, so
 * callers can embed it in a larger batch. DoWork wraps that batch with a connection string, maps
 * its progress and completion events onto the BackgroundWorker, and runs it as a transaction.
 */
using System.ComponentModel;
using Data_Archiver.Helpers;
using Data_Archiver.Model;

namespace Data_Archiver.Backgroundworkers
{
    public class RecomputeInventoryBackgroundWorker : BackgroundWorker
    {
        private IContainer components;

        public RecomputeInventoryBackgroundWorker()
        {
            DoWork += RecomputeInventoryBackgroundWorker_DoWork;
            // ReportProgress in DoWork throws InvalidOperationException unless this is true.
            WorkerReportsProgress = true;
        }

        private void RecomputeInventoryBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var q = new SqlQueryBatch();
            q.ConnectionString = Services.MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999);
            q.Add(GetRecomputeInventoryQueryBatch(GlobalVariables.Instance.BranchId, true));
            // Both handlers are attached before ExecuteTransaction runs. The result reaches
            // RunWorkerCompleted only if ExecuteComplete fires before DoWork returns.
            q.ExecuteComplete += (sender1, e1) =>
            {
                e.Result = e1.IsSuccess;
            };
            q.ProgressReported += (sender1, e1) =>
            {
                // Passes the batch's percentage straight to the BackgroundWorker's ProgressChanged
                // event.
                ReportProgress(e1.Percentage);
            };
            q.ExecuteTransaction();
        }

        public static SqlQueryBatch GetRecomputeInventoryQueryBatch(int branchId, bool insertToSyncTable)
        {
            var q = new SqlQueryBatch();
            q.Add(new SqlQuery("SET @branchId := " + branchId));
            // Clears the branch's inventory first, so a product that no longer qualifies is left
            // with no stale row.
            q.Add(new SqlQuery(@"
            DELETE FROM
                `productbranchinventory`
            WHERE
                `branchid` = @branchId
            "));
            // Builds one row per visible product with wid above 1. Each LEFT JOIN totals one
            // posted document type for the branch, and COALESCE turns a missing total into 0.
            // Quantities are multiplied by bigquantity, except stock receipts, which use recvqty.
            // Sales count only non-negative quantities, and add-back quantities are added back.
            // Example: receipts of 5 x 2 = 10, sales of 3 and an adjustment of +1 give inv 8.
            q.Add(new SqlQuery(@"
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
            // Under LOCK TABLES, MySQL lets the session touch only the locked tables, so
            // productbranchinventory must be locked for reading next to the log.
            q.Add(new SqlQuery(@"
            LOCK TABLES
                `productinventorylog` WRITE,
                `productbranchinventory` READ"));
            // Writes one type 0 row per rebuilt inventory row, with qty and newinv both equal to
            // inv and referencewid 0.
            q.Add(new SqlQuery(@"
            INSERT INTO
                `productinventorylog`
	        (`productid`,`branchid`,`date`,`qty`,`newinv`,`type`,`referencewid`)
	        SELECT
                `productid`, `branchid`, NOW(), `inv`, `inv`, 0, 0
            FROM
                `productbranchinventory`
            WHERE
                `branchid` = @branchId"));
            // Removes every log row of the branch, including those just written, before the same
            // insert runs again. The branch's log therefore ends with exactly one opening row per
            // inventory row.
            q.Add(new SqlQuery(@"
            DELETE FROM
                `productinventorylog`
            WHERE
                `branchid` = @branchId"));
            q.Add(new SqlQuery(@"
            LOCK TABLES
                `productinventorylog` WRITE,
                `productbranchinventory` READ"));
            q.Add(new SqlQuery(@"
            INSERT INTO
                `productinventorylog`
	        (`productid`,`branchid`,`date`,`qty`,`newinv`,`type`,`referencewid`)
	        SELECT
                `productid`, `branchid`, NOW(), `inv`, `inv`, 0, 0
	        FROM
                `productbranchinventory`
            WHERE
                `branchid` = @branchId"));
            // Ends this lock set before the summary's own lock list is taken.
            q.Add(new SqlQuery("UNLOCK TABLES"));
            // Each table the summary query reads is locked under the exact alias used there,
            // because MySQL refuses access through a name that was not locked.
            // productinventoryadjust appears twice because it is read both bare and as I2.
            q.Add(new SqlQuery(@"
            LOCK TABLES
                `producttransactionsummary` WRITE, 
	            `purchasereceivehead` AS H READ,
                `purchasereceivedetail` AS D READ,
	            `purchasereturnhead` AS H1 READ,
                `purchasereturndetail` AS D1 READ,
	            `saleshead` AS H2 READ,
                `salesdetail` AS D2 READ,
	            `productinventoryadjust` READ,
	            `productinventoryadjust` AS I2 READ,
	            `saleshead` AS H3 READ,
                `salesdetail` AS D3 READ,
	            `saleshead` AS H4 READ,
                `salesdetail` AS D4 READ,
	            `damagehead` AS H5 READ,
                `damagedetail` AS D5 READ,
	            `stockdeliveryhead` AS H6 READ,
                `stockdeliverydetail` AS D6 READ,
	            `stockdeliveryhead` AS H7 READ,
                `stockdeliverydetail` AS D7 READ,
                `productinventorylog` WRITE"));
            // Clearing the branch first lets the insert rebuild its rows from scratch.
            q.Add(new SqlQuery(@"
            DELETE FROM
                `producttransactionsummary`
            WHERE
                `branchid` = @branchId"));
            // Turns each document line into a typed row dated by its document, then sums per
            // branch, day and product, casting the day to a midnight datetime. Codes: 1 receipts,
            // 2 purchase returns, 3 positive sales, 4 negated negative sales, 5 deliveries out, 6
            // receipts in, 9 adjustments, 11 damage. A sales line with quantity -2, bigquantity 1
            // and add-back 1 x 1 adds 2 to salesreturn and 1 to damage. An adjustment of -3 gives
            // adjust_dec 3.
            q.Add(new SqlQuery(@"
            INSERT INTO `producttransactionsummary`
                (`branchid`, `date`, `productid`, `purchasereceive`, `purchasereturn`, `sales`, `salesreturn`, `stockdelivery`, `stockreceive`, `adjust_inc`, `adjust_dec`, `damage`)
            SELECT `branchid`, cast(concat(`date`, ' 00:00:00') AS datetime), `productid`, 
	            SUM(IF(`type`=1, qty, 0)) AS 'purchasereceive', 
	            SUM(IF(`type`=2, qty, 0)) AS 'purchasereturn', 
	            SUM(IF(`type`=3, qty, 0)) AS 'sales', 
	            SUM(IF(`type`=4, qty, 0)) AS 'salesreturn', 
	            SUM(IF(`type`=5, qty, 0)) AS 'stockdelivery', 
	            SUM(IF(`type`=6, qty, 0)) AS 'stockreceive', 
	            SUM(IF(`type`=9 AND qty > 0, qty, 0)) AS 'adjust_inc', 
	            SUM(IF(`type`=9 AND qty < 0, qty, 0))*-1 AS 'adjust_dec', 
	            SUM(IF(`type`=11, qty, 0)) AS 'damage'
            FROM (
	            SELECT 1 AS 'type', H.branchid, date(H.`receivedate`) AS 'date', D.productid, 
		            (D.quantity * D.bigquantity) AS 'qty'
	            FROM purchasereceivehead AS H, purchasereceivedetail AS D
	            WHERE H.wid = D.headid AND H.`show`=1 AND H.`status`=1 AND H.`branchid` = @branchId
	            UNION ALL
	            SELECT 2 AS 'type', H1.branchid, date(H1.`orderdate`) AS 'date', D1.productid, 
		            (D1.quantity * D1.bigquantity) AS 'qty'
	            FROM purchasereturnhead AS H1, purchasereturndetail AS D1
	            WHERE H1.wid = D1.headid AND H1.`show`=1 AND H1.`status`=1 AND H1.`branchid` = @branchId
	            UNION ALL
	            SELECT 3 AS 'type', H2.branchid, date(H2.`date`) AS 'date', D2.productid, 
		            (D2.quantity * D2.bigquantity) AS 'qty'
	            FROM saleshead AS H2, salesdetail AS D2
	            WHERE H2.wid = D2.headid AND H2.`show`=1 AND H2.`status`=1 AND H2.`branchid` = @branchId
	                AND D2.quantity > 0
                UNION ALL
	            SELECT 4 AS 'type', H3.branchid, date(H3.`date`) AS 'date', D3.productid, 
		            (-1*D3.quantity*D3.bigquantity) AS 'qty'
	            FROM saleshead AS H3, salesdetail AS D3
	            WHERE H3.wid = D3.headid AND H3.`show`=1 AND H3.`status`=1 AND H3.`branchid` = @branchId
		            AND D3.quantity < 0
	            UNION ALL
	            SELECT 11 AS 'type', H4.branchid, date(H4.`date`) AS 'date', D4.productid, 
		            (-1*D4.quantity*D4.bigquantity) - (D4.addbackqty * D4.addbackbigqty) AS 'qty'
	            FROM saleshead AS H4, salesdetail AS D4
	            WHERE H4.wid = D4.headid AND H4.`show`=1 AND H4.`status`=1 AND H4.`branchid` = @branchId
		            AND D4.quantity < 0
	            UNION ALL
	            SELECT 9 AS 'type', branchid, date(`datecreated`) AS 'date', productid, 
		            (changedquantity) AS 'qty'
	            FROM productinventoryadjust
	            WHERE `status`=1  AND `branchid` = @branchId AND `changedquantity` > 0
	            UNION ALL
	            SELECT 9 AS 'type', branchid, date(`datecreated`) AS 'date', productid, 
		            (changedquantity) AS 'qty'
	            FROM productinventoryadjust AS I2
	            WHERE `status`=1  AND `branchid` = @branchId AND `changedquantity` < 0
	            UNION ALL
	            SELECT 11 AS 'type', H5.branchid, date(H5.`date`) AS 'date', D5.productid, 
		            (D5.quantity*D5.bigquantity) AS 'qty'
	            FROM damagehead AS H5, damagedetail AS D5
	            WHERE H5.wid = D5.headid AND H5.`show`=1 AND H5.`status`=1 AND H5.`branchid` = @branchId
	            UNION ALL
	            SELECT 5 AS 'type', H6.FROMbranchid, date(H6.`deliverydate`) AS 'date', D6.productid, 
		            (D6.quantity*D6.bigquantity) AS 'qty'
	            FROM stockdeliveryhead AS H6, stockdeliverydetail AS D6
	            WHERE H6.wid = D6.headid AND H6.`show`=1 AND H6.`status`=1 AND H6.`FROMbranchid` = @branchId
	            UNION ALL
	            SELECT 6 AS 'type', H7.tobranchid, date(H7.`deliverydate`) AS 'date', D7.productid, 
		            (D7.recvqty) AS 'qty'
	            FROM stockdeliveryhead AS H7, stockdeliverydetail AS D7
	            WHERE H7.wid = D7.headid AND H7.`show`=1 AND H7.`status`=1 AND H7.`tobranchid` = @branchId
            ) A
            GROUP BY
                branchid, `date`, productid"));
            q.Add(new SqlQuery("UNLOCK TABLES"));
            // This checks the global branch id, not the branchId argument.
            if (insertToSyncTable && GlobalVariables.Instance.BranchId != 10)
            {
                // Clears queued entries for both tables addressed to branch 10. Then it queues one
                // entry per inventory row keyed by productid and one per summary row keyed by id.
                // Those ids come from the summary insert above, so these statements must stay
                // after it.
                q.Add(new SqlQuery(@"
                DELETE FROM
                    `sync`
                WHERE
                    `tablename` IN ('productbranchinventory', 'producttransactionsummary')
                        AND `branchid` = 10"));
                q.Add(new SqlQuery(@"
                INSERT INTO
                    `sync`
                (`tablename`, `wid`, `branchid`)
                SELECT
                    'productbranchinventory', productid, 10
                FROM
                    `productbranchinventory`
                WHERE
                    `branchid` = @branchId"));
                q.Add(new SqlQuery(@"
                INSERT INTO
                    `sync`
                (`tablename`, `wid`, `branchid`)
                SELECT
                    'producttransactionsummary', id, 10
                FROM
                    `producttransactionsummary`
                WHERE
                    `branchid` = @branchId"));
            }

            // Nothing runs here; the caller sets the connection string and executes the batch.
            return q;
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
