/*
 * Copies stored branch stock figures into productbranchinventory_temp, a table created with the
 * structure of productbranchinventory when it does not exist yet. DoWork opens a connection and
 * ensures the table exists. It then runs a batch that empties the table and copies every row for
 * all branches, forwarding progress and ending with a true or false result.
 * GetRetainInventoryQueryBatch is a per-branch variant that only builds its queries for the caller
 * to run.
 */
using Data_Archiver.Enums;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using MySql.Data.MySqlClient;
using System;
using System.ComponentModel;

namespace Data_Archiver.BackgroundWorkers
{
    public class RetainInventoryBackgroundWorker : BackgroundWorker
    {
        #region local variables
        private IContainer components;
        #endregion

        #region constructor
        public RetainInventoryBackgroundWorker()
        {
            this.DoWork += RetainInventoryBackgroundWorker_DoWork;
            this.WorkerReportsProgress = true;
        }
        #endregion

        #region methods
        private void RetainInventoryBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Starts as false, so a throw before the batch finishes leaves a failed result. The
            // catch below logs the error and does not rethrow, so RunWorkerCompleted sees no Error
            // for a failure here.
            e.Result = false;
            try
            {
                var queryBatch = new SqlQueryBatch();
                using (var connection = new MySqlConnection(MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999)))
                {
                    connection.Open();
                    // The table must exist before the TRUNCATE and INSERT run. CREATE TABLE ...
                    // LIKE copies the column and index definitions but not the rows.
                    CreateTempTable(connection);
                    queryBatch.Add(new SqlQuery("TRUNCATE TABLE `productbranchinventory_temp`;"));
                    queryBatch.Add(new SqlQuery(@"
                        INSERT INTO `productbranchinventory_temp`
                        (`branchid`, `productid`, `inv`, `date`)
                        SELECT `branchid`, `productid`, `inv`, `date`
                        FROM `productbranchinventory`"));
                    queryBatch.ExecuteComplete += (object sender1, SqlQueryBatchEventArgs e1) =>
                    {
                        e.Result = e1.IsSuccess;
                    };
                    queryBatch.ProgressReported += (object sender1, SqlQueryProgressReportEventArgs e1) =>
                    {
                        ReportProgress(e1.Percentage);
                    };
                    queryBatch.ExecuteTransaction();
                    // Once ExecuteTransaction returns without throwing, the result is set to true,
                    // replacing whatever the ExecuteComplete handler stored.
                    e.Result = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LOG_PRINT("Retain Inventory failed: " + ex.Message);
                e.Result = false;
            }
        }

        public static void CreateTempTable(MySqlConnection connection)
        {
            using (var command = new MySqlCommand("CREATE TABLE IF NOT EXISTS `productbranchinventory_temp` like productbranchinventory;", connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// SHOW TABLES LIKE matches the name as a pattern in which _ and % act as wildcards.
        /// ExecuteScalar gives null when no table name comes back, which counts as absent.
        /// </summary>
        private bool TableExists(MySqlConnection connection, string tableName)
        {
            using (var command = new MySqlCommand("SHOW TABLES LIKE @tableName", connection))
            {
                command.Parameters.AddWithValue("@tableName", tableName);
                return command.ExecuteScalar() != null;
            }
        }

        /// <summary>
        /// Creates the table right away on the given connection, but only builds the queries for the
        /// caller to run. They replace the branch's earlier rows with its current stock, dated with
        /// the current time. Products with no row get inv 0.
        /// </summary>
        public static SqlQueryBatch GetRetainInventoryQueryBatch(int branchId, MySqlConnection connection)
        {
            var qb = new SqlQueryBatch
            {
                new SqlQuery("SET @branchId := " + branchId)
            };
            // Runs immediately on the given connection, so the table exists even before the
            // returned batch is executed.
            CreateTempTable(connection);
            qb.Add(new SqlQuery("DELETE FROM `productbranchinventory_temp` WHERE `branchid` = @branchId"));
            // The branch filter sits in the LEFT JOIN's ON clause rather than in WHERE, so
            // products the branch has no row for are kept instead of dropped.
            qb.Add(new SqlQuery(@"
                INSERT INTO
                    `productbranchinventory_temp`
                    (`branchid`, `productid`, `inv`, `date`)
                SELECT
                    @branchId, P.`wid` AS 'pwid',
                COALESCE(PBI.`inv`, 0) AS 'inv', NOW()
                FROM
                    `product` AS P
                LEFT JOIN `productbranchinventory` AS PBI ON P.`wid` = PBI.`productid` AND PBI.`branchid` = @branchId
                WHERE
                    P.`show` = 1 AND P.`wid` > 1"));
            return qb;
        }
        #endregion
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
