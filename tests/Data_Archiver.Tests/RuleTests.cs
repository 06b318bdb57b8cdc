/*
 * Checks the rules the jobs depend on, each test on the fresh fixture. The rules are: how
 * recompute derives stock and transaction summaries and when it queues sync rows; how the delete
 * worker splits the range into passes and records counts in the open flag; how its query builder
 * follows nested child tables to their parents; how a failing batch rolls back; how archive flag
 * updates merge counts; and how the branch list, version and delete table list come from the
 * schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Data_Archiver.Backgroundworkers;
using Data_Archiver.BackgroundWorkers;
using Data_Archiver.Entities;
using Data_Archiver.Enums;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using MySql.Data.MySqlClient;
using Xunit;

namespace Data_Archiver.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests : PosTest
    {
        [Fact]
        public void RecomputeBuildsStockAndSummaryFromEveryMovementWithoutSyncForBranch10()
        {
            // Every stock row is first set to 999, so each value checked below must have been
            // written by the recompute.
            Execute("UPDATE productbranchinventory SET inv = 999");
            Assert.True((bool)Run(new RecomputeInventoryBackgroundWorker()).Result);

            // 2: 100 received - 5 returned - 18 sold; 3: 50 x 2 received - 2 damaged - 10 sold;
            // 4: 40 received - 10 delivered + 3 adjusted - 2 sold + 1 added back; 5: 7 received.
            Assert.Equal("2:77.00,3:88.00,4:32.00,5:7.00", Values("SELECT CONCAT(productid, ':', inv) FROM productbranchinventory WHERE branchid = 10 ORDER BY productid"));
            // One log row per product of branch 10.
            Assert.Equal("4", Values("SELECT COUNT(*) FROM productinventorylog WHERE branchid = 10"));
            // Receipts, returns and sales are summed per product across all summary rows. Product
            // 3's 100 is its two receipts of 50.
            Assert.Equal("2:100.00:5.00:18.00,3:100.00:0.00:10.00,4:40.00:0.00:2.00,5:7.00:0.00:0.00", Values("SELECT CONCAT(productid, ':', SUM(purchasereceive), ':', SUM(purchasereturn), ':', SUM(sales)) FROM producttransactionsummary WHERE branchid = 10 GROUP BY productid ORDER BY productid"));
            // Deliveries, increasing adjustments and damage only appear branch-wide, summed over
            // all products.
            Assert.Equal("10.00:3.00:2.00", Values("SELECT CONCAT(SUM(stockdelivery), ':', SUM(adjust_inc), ':', SUM(damage)) FROM producttransactionsummary WHERE branchid = 10"));
            // Recomputing branch 10 queues no sync rows.
            Assert.Equal("0", Values("SELECT COUNT(*) FROM sync"));
        }

        [Fact]
        public void RecomputeForAnotherBranchCountsReceiptsAndQueuesSyncRows()
        {
            // Recomputes for branch 11 instead of the fixture's branch 10.
            GlobalVariables.Instance.BranchId = 11;
            Assert.True((bool)Run(new RecomputeInventoryBackgroundWorker()).Result);

            Assert.Equal("2:52.00,3:0.00,4:10.00,5:5.00", Values("SELECT CONCAT(productid, ':', inv) FROM productbranchinventory WHERE branchid = 11 ORDER BY productid"));
            // Branch 11's stock receipts land in stockreceive.
            Assert.Equal("10.00", Values("SELECT SUM(stockreceive) FROM producttransactionsummary WHERE branchid = 11"));
            // Each recomputed product of branch 11 gets a sync row addressed to branch 10, with
            // the product id as wid.
            Assert.Equal("2,3,4,5", Values("SELECT wid FROM sync WHERE tablename = 'productbranchinventory' AND branchid = 10 ORDER BY wid"));
            // Every summary row of branch 11 is queued for branch 10 under its own id.
            Assert.Equal(Values("SELECT id FROM producttransactionsummary WHERE branchid = 11 ORDER BY id"), Values("SELECT wid FROM sync WHERE tablename = 'producttransactionsummary' AND branchid = 10 ORDER BY wid"));
        }

        [Fact]
        public void DeleteRunsOnePassPerLimitAndRecordsTheCountsInTheFlag()
        {
            MySQL.InitializeTables();
            // Opens a flag row as a running job would, with flag 1 and a zero finish date. The
            // delete writes its counts into this row.
            Execute("INSERT INTO archiveflag (datestarted, datefinished, flag, branchid) VALUES (NOW(), '0000-00-00 00:00:00', 1, 10)");
            var worker = new DeleteDataBackgroundWorker { _type = Types.POSSALES, _dateFrom = From, _dateTo = To, _maxRowLimit = 1 };
            int reports = 0;
            // Counts progress reports, to compare them with the passes.
            worker.ProgressChanged += (sender, e) => reports++;

            Assert.True((bool)Run(worker).Result);
            // Three sales of branch 10 in the range (one of them back-end) give three passes.
            Assert.Equal(3, worker.batchcount);
            // One progress report per pass.
            Assert.Equal(3, reports);
            Assert.Equal("1003,1004,1101", Values("SELECT wid FROM saleshead ORDER BY wid"));
            Assert.Equal("1101", Values("SELECT wid FROM saleshead_posd"));
            // Three rows counted and three deleted.
            Assert.Equal("3:3", Values("SELECT CONCAT(possales_count, ':', possales_deleted_count) FROM archiveflag WHERE flag = 1"));

            // Collections outnumber the sales left in the range: they set the number of passes.
            Execute("INSERT INTO collectionhead VALUES (2004, 10, '2024-01-07 10:00:00'), (2005, 10, '2024-01-08 10:00:00')");
            // No sales of branch 10 remain in the range, yet the two added collections still get
            // deleted.
            Assert.True((bool)Run(new DeleteDataBackgroundWorker { _type = Types.POSSALES, _dateFrom = From, _dateTo = To, _maxRowLimit = 1 }).Result);
            Assert.Equal("2002,2003", Values("SELECT wid FROM collectionhead ORDER BY wid"));
        }

        [Fact]
        public void DeleteJoinsATableDeepInTheTreeToItsOwnParent()
        {
            // saleshead > salesline > salespart > salespartnote: part 1 lies under sale 1004, out of
            // the range, and part 2 under the POS sale 1001, in it.
            Execute("CREATE TABLE salesline (wid BIGINT, headid BIGINT); INSERT INTO salesline VALUES (1, 1001), (2, 1004)");
            // Tree of saleshead, salesline, salespart and salespartnote. Each child's ReferenceKey
            // column holds its parent's ForeignKey value. For example, salesline.headid holds
            // saleshead.wid.
            Execute("CREATE TABLE salespart (wid BIGINT, lineid BIGINT); INSERT INTO salespart VALUES (1, 2), (2, 1)");
            Execute("CREATE TABLE salespartnote (partid BIGINT); INSERT INTO salespartnote VALUES (1), (2)");
            // Builds one Tables node with at most one child. The other settings are the same for
            // every level.
            Func<string, string, string, Tables, Tables> table = (name, foreignKey, referenceKey, child) => new Tables
            {
                TableName = name, ForeignKey = foreignKey, ReferenceKey = referenceKey, HasPosd = "0", Type = "1", DateColumn = "date", ChildTable = child == null ? null : new List<Tables> { child }
            };
            var tree = new List<Tables> { table("saleshead", "wid", "", table("salesline", "wid", "headid", table("salespart", "wid", "lineid", table("salespartnote", "", "partid", null)))) };

            // @branchid is set in the same batch, on the same connection as the generated deletes.
            new SqlQueryBatch { new SqlQuery("SET @branchid = 10"), DeleteDataBackgroundWorker.GetDeleteDataQueryBatch(Types.POSSALES, From, To, 10000, tree, null, true) }.ExecuteTransaction();
            Assert.Equal("2", Values("SELECT wid FROM salesline"));
            Assert.Equal("1", Values("SELECT wid FROM salespart"));
            Assert.Equal("1", Values("SELECT partid FROM salespartnote"));
        }

        [Fact]
        public void DeleteWithNothingInTheRangeLeavesTheResultUnset()
        {
            var worker = new DeleteDataBackgroundWorker { _type = Types.POSSALES, _dateFrom = new DateTime(2020, 1, 1), _dateTo = new DateTime(2020, 1, 31), _maxRowLimit = 10000 };

            // An empty range leaves Result null rather than false, and no sale is deleted.
            Assert.Null(Run(worker).Result);
            Assert.Equal("5", Values("SELECT COUNT(*) FROM saleshead"));
        }

        [Fact]
        public void BatchRollsBackReportsFailureAndThrowsOnAFailingQuery()
        {
            var batch = new SqlQueryBatch
            {
                new SqlQuery("INSERT INTO sync (tablename, wid, branchid) VALUES ('x', 1, 10)"),
                new SqlQuery("INSERT INTO no_such_table VALUES (1)")
            };
            SqlQueryBatchEventArgs completed = null;
            batch.ExecuteComplete += (sender, e) => completed = e;

            // The second insert fails, so the batch throws the MySqlException.
            Assert.Throws<MySqlException>(() => batch.ExecuteTransaction());
            // ExecuteComplete still fires, carrying the failure and the exception.
            Assert.False(completed.IsSuccess);
            Assert.IsType<MySqlException>(completed.Result);
            // The first insert was rolled back with the rest of the transaction.
            Assert.Equal("0", Values("SELECT COUNT(*) FROM sync"));
        }

        [Fact]
        public void ArchiveFlagUpdatesFollowTheirRulesAndZeroDatesNeedTheFlag()
        {
            MySQL.InitializeTables();
            Execute("INSERT INTO archiveflag (datestarted, datefinished, flag, branchid) VALUES (NOW(), '0000-00-00 00:00:00', 1, 10)");
            // Reading the zero date fails to a null table unless the last argument is true. With
            // true it reads as DateTime.MinValue.
            Assert.Null(MySQL.GetDB("SELECT datefinished FROM archiveflag", Schema, false));
            Assert.Equal(DateTime.MinValue, MySQL.GetDB("SELECT datefinished FROM archiveflag", Schema, true).Rows[0][0]);

            // A zero count leaves the stored count alone. 5 then 4 gives counts 5 and 4 with the
            // flag still 1.
            MySQL.UpdateArchiveFlag(1, 5, 0, false);
            MySQL.UpdateArchiveFlag(1, 0, 4, false);
            Assert.Equal("5:4:1", Values("SELECT CONCAT(possales_count, ':', possales_deleted_count, ':', flag) FROM archiveflag"));
            // With a first argument of 0 against this open row, the counts stay at 5 and 4.
            MySQL.UpdateArchiveFlag(0, 9, 9, false);
            // The last argument true closes the row: flag 0 and a real finish date.
            MySQL.UpdateArchiveFlag(1, 0, 0, true);
            Assert.Equal("5:4:0:1", Values("SELECT CONCAT(possales_count, ':', possales_deleted_count, ':', flag, ':', datefinished > '2000-01-01') FROM archiveflag"));
        }

        [Fact]
        public void BranchListAndVersionComeFromTheSchema()
        {
            // With branch 10 set, the list holds every branch as "id - name".
            Assert.Equal("10 - Main,11 - North,12 - South", string.Join(",", DatabaseHelper.GetBranchList(Schema).Rows.Cast<DataRow>().Select(row => row[0])));
            GlobalVariables.Instance.BranchId = 11;
            // With branch 11 set, only branch 11 is listed.
            Assert.Equal("11 - North", string.Join(",", DatabaseHelper.GetBranchList(Schema).Rows.Cast<DataRow>().Select(row => row[0])));

            GlobalVariables.Instance.Database = "mysql";
            // The version comes from the schema argument, not from GlobalVariables' database.
            Assert.Equal(3.1m, DatabaseHelper.GetDatabaseVersion(Schema));
            GlobalVariables.Instance.Database = Schema;
            Execute("DELETE FROM config WHERE particular = 'version'");
            // With no version row, the version is -1.
            Assert.Equal(-1m, DatabaseHelper.GetDatabaseVersion(Schema));
        }

        [Fact]
        public void DeleteQueriesCoverOnlyTablesOfTheTypeThatTheSchemaHolds()
        {
            // Purchases give a single query on this schema.
            Assert.Single(DeleteDataBackgroundWorker.GetDeleteDataQueryBatch(Types.PURCHASES, From, To));

            Execute("DROP TABLE posxyzread");
            // After the first query, each table name is the text between FROM and the alias or
            // WHERE, with spaces and backticks trimmed.
            string[] tables = DeleteDataBackgroundWorker.GetDeleteDataQueryBatch(Types.POSSALES, From, To)
                .Skip(1).Select(query => query.CommandText.Split(new[] { "FROM", " as ", "WHERE" }, StringSplitOptions.None)[1].Trim(' ', '`')).ToArray();
            // Dropped posxyzread is left out. Details come before their heads, and each table
            // comes before its _posd copy.
            Assert.Equal(new[] { "salesdetail", "salesdetail_posd", "saleshead", "saleshead_posd", "collectionhead", "collectionhead_posd" }, tables);
        }
    }
}
