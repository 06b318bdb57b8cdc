/*
 * Deletes rows of one record type and date range in repeated, capped passes on a background
 * thread. Callers set _type, the two dates and _maxRowLimit before starting the worker. DoWork
 * builds one query batch with GetDeleteDataQueryBatch and counts matching rows to size the number
 * of passes. It then runs that same batch in a transaction once per pass and reports progress
 * through ReportProgress and MySQL.UpdateArchiveFlag. GetDeleteDataQueryBatch walks the JSON table
 * list recursively and places each table's child deletes ahead of its own, so child rows are
 * removed while the header rows they join against still exist.
 */
using Data_Archiver.Entities;
using Data_Archiver.Enums;
using Data_Archiver.Functions;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Data_Archiver.BackgroundWorkers
{
    public class DeleteDataBackgroundWorker : BackgroundWorker
    {
        private IContainer components;

        /// <summary>
        /// Selects the tables whose Type string equals this enum's integer value, so POSSALES
        /// matches tables with Type "1".
        /// </summary>
        public Types _type { get; set; }
        /// <summary>
        /// Both dates are widened to whole days: queries run from 00:00:00 of _dateFrom through
        /// 23:59:59 of _dateTo.
        /// </summary>
        public DateTime _dateFrom { get; set; }
        public DateTime _dateTo { get; set; }
        /// <summary>
        /// Rows per pass, used as the LIMIT in every delete and as the pass size; it must be above
        /// zero, since DoWork divides by it.
        /// </summary>
        public int _maxRowLimit { get; set; }

        /// <summary>
        /// Pass and row counters that callers can read; DoWork resets the row totals at its start
        /// and updates all four as it runs.
        /// </summary>
        public int batchnumber { get; set; } = 0;
        public int batchcount { get; set; } = 0;
        public int totalRowCount { get; set; } = 0;
        public int deletedRowCount { get; set; } = 0;




        public DeleteDataBackgroundWorker()
        {
            DoWork += DeleteDataBackgroundWorker_DoWork;
            // ReportProgress throws unless WorkerReportsProgress is set, so it is enabled here.
            WorkerReportsProgress = true;
        }

        private void DeleteDataBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            totalRowCount = 0;
            deletedRowCount = 0;
            // The batch is built once and rerun; each run picks up new rows because deleted rows
            // no longer match the date filter and LIMIT takes the next ones.
            SqlQueryBatch queryBatch = new SqlQueryBatch();
            queryBatch.ConnectionString = MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999);
            queryBatch.Add(GetDeleteDataQueryBatch(_type, _dateFrom, _dateTo, _maxRowLimit));

            // Each pass overwrites e.Result with that run's success; a failed run rethrows out of
            // ExecuteTransaction and ends DoWork with the exception.
            queryBatch.ExecuteComplete += (sender1, e1) => { e.Result = e1.IsSuccess; };

            // The number of passes comes from the largest count, for whole days from dateFrom
            // 00:00:00 through dateTo 23:59:59, among the top tables of _type and their _posd twins.
            int freshRowCount = 0;
            foreach (Tables table in DataManipulation.GetTableList(GlobalVariables.TableListJsonPath).Where(t => t.Type == ((int)_type).ToString()))
            {
                foreach (string tableName in table.HasPosd == "1" ? new[] { table.TableName, table.TableName + "_posd" } : new[] { table.TableName })
                    freshRowCount = Math.Max(freshRowCount, MySQL.GetIntData($"SELECT COUNT(*) as 'CNT' FROM `{tableName}` WHERE `{table.DateColumn}` BETWEEN '{_dateFrom.ToString("yyyy-MM-dd 00:00:00")}' AND '{_dateTo.ToString("yyyy-MM-dd 23:59:59")}' AND branchid = {GlobalVariables.Instance.BranchId}", GlobalVariables.Instance.Database));
            }

            // With nothing to delete, DoWork returns before any flag update and leaves e.Result
            // unset.
            if (freshRowCount == 0)
                return;

            // Reads the stored total and deleted counts from the archiveflag row with flag = 1, so
            // a run can continue from earlier counts.
            DataTable flagdt = MySQL.GetDB("select `possales_count`, possales_deleted_count from `archiveflag` where `flag` = 1;", GlobalVariables.Instance.Database, false);
            
            try
            {
                // A missing row, or a value that doesn't convert, lands in the catch, and the
                // fresh count becomes the total.
                totalRowCount = Convert.ToInt32(flagdt.Rows[0]["possales_count"].ToString());
                deletedRowCount = Convert.ToInt32(flagdt.Rows[0]["possales_deleted_count"].ToString());
            }
            catch
            {
                totalRowCount = freshRowCount;
            }

            // A stored total of zero or less is treated as absent.
            if (totalRowCount <= 0)
                totalRowCount = freshRowCount;

            // The total is stored before the first pass, with 0 passed in the deleted-count
            // argument.
            MySQL.UpdateArchiveFlag(1, totalRowCount, 0, false);
            
            batchnumber = 1;
            // Example: 25000 fresh rows with a limit of 10000 give Ceiling(2.5) = 3 passes.
            batchcount = Convert.ToInt32(Math.Ceiling(freshRowCount / (decimal)_maxRowLimit));

            while (freshRowCount > 0)
            {

                queryBatch.ExecuteTransaction();
                // The percentage is rounded up: with 3 passes, pass 1 reports 34, pass 2 reports
                // 67 and pass 3 reports 100.
                ReportProgress((int)(Math.Ceiling(batchnumber / ((decimal)batchcount)*100)));
                // Blocks this worker thread for one second between passes.
                Task.Delay(1000).Wait();
                // With 25000 rows and a limit of 10000, the count goes 15000, 5000 and then -5000,
                // so the loop runs three times.
                freshRowCount -= _maxRowLimit;
                // Grows by the full limit on each pass, whatever number of rows the queries
                // actually removed.
                deletedRowCount += _maxRowLimit;
                MySQL.UpdateArchiveFlag(1, 0, deletedRowCount, false);

                

                batchnumber++;
            }
            // After the last pass, the stored deleted count is set to the total.
            MySQL.UpdateArchiveFlag(1, 0, totalRowCount, false);
        }

        /// <summary>
        /// Creates the delete queries.
        /// </summary>
        /// <param name="datefrom">The datefrom.</param>
        /// <param name="dateto">The dateto.</param>
        /// <param name="_tableList">The table list.</param>
        /// <returns></returns>
        public static SqlQueryBatch GetDeleteDataQueryBatch(Types type, DateTime datefrom, DateTime dateto, int MaxRowLimit = 10000, List<Tables> _tableList = null, List<Tables> RelationTables = null, bool recursive = false)
        {
            // Top-level calls load the full table list; recursive calls walk the ChildTable list
            // they were passed.
            List<Tables> TableList = recursive ? _tableList : DataManipulation.GetTableList(GlobalVariables.TableListJsonPath);
            SqlQueryBatch SqlQueryBatch = new SqlQueryBatch();

            // Adding @BranchId to query to avoid using multiple IN-PARAMETERS in a single query
            if (!recursive) { SqlQueryBatch.Add(new SqlQuery($"SET @branchid = {GlobalVariables.Instance.BranchId}")); }

            foreach (Tables table in TableList)
            {
                string tbname = string.Empty;
                string posdtbname = string.Empty;
                string tbdatecol = string.Empty;
                string query = string.Empty;
                string posdTablequery = string.Empty;
                string conditions = string.Empty;
                
                // Tables of another type, or tables that information_schema doesn't list in the
                // current database, add no queries.
                if ((table.Type == ((int)type).ToString()) && MySQL.GetDB($"SELECT count(*) as 'CNT' FROM information_schema.tables WHERE table_schema = '{GlobalVariables.Instance.Database}' AND table_name = '{table.TableName}'", GlobalVariables.Instance.Database, false).Rows[0]["CNT"].ToString() != "0")
                {
                    // Each top-level table starts a new ancestor chain.
                    if (!recursive && RelationTables != null)
                        RelationTables.Clear();
                    if (table.ChildTable != null)
                    {
                        // Children get a copy of the chain with this table appended, so the root
                        // is its first entry and the direct parent its last.
                        List<Tables> recursiveTables = new List<Tables>();
                        if (RelationTables != null)
                            recursiveTables.AddRange(RelationTables);
                        recursiveTables.Add(table);
                        // Child deletes are queued before this table's own delete because they
                        // find their rows by joining up to header rows that this table's delete
                        // removes.
                        SqlQueryBatch.Add(GetDeleteDataQueryBatch(type, datefrom, dateto, MaxRowLimit, table.ChildTable, recursiveTables, true));
                    }
                    // A table with a ReferenceKey is a child, and its rows are chosen through the
                    // root table's date filter rather than a date column of its own.
                    if (table.ReferenceKey != "")
                    {
                        // To make query execution faster create index for the reference key if it is missing
                        if (MySQL.GetDB($"SHOW INDEXES FROM {table.TableName} WHERE COLUMN_NAME = '{table.ReferenceKey}'", GlobalVariables.Instance.Database, false).Rows.Count == 0)
                        {
                            // Runs at once on its own, outside the batch, while the batch is still
                            // being built.
                            MySQL.SetDB($"ALTER TABLE {table.TableName} ADD INDEX `ix_archiever_{table.ReferenceKey}` (`{table.ReferenceKey}` ASC)", 20);
                        }

                        // The root of the chain supplies the table and date column that select the
                        // header rows.
                        tbname = RelationTables.First().TableName;
                        tbdatecol = RelationTables.First().DateColumn;

                        switch (tbname)
                        {
                            case "saleshead":
                            case "posxyzread":
                                // Root rows of these two tables with terminalno 0 are left out of
                                // the subquery, so their dependent rows are kept as well.
                                conditions += " AND terminalno <> 0";
                                break;
                        }
                        
                        // Builds a join chain from this table up through every ancestor below the
                        // root: A1 is its direct parent, and the last alias is the ancestor just
                        // under the root, which must have a headid column matching the root's wid.
                        if ( RelationTables.Count > 1)
                        {
                            int count = 1;
                            string leftJoin = String.Empty;
                            string leftJoinPosD = String.Empty;
                            string lastReferenceKey = String.Empty;
                            foreach (Tables relationTable in Enumerable.Reverse(RelationTables))
                            {
                                // The root is skipped here, because it joins in through the H
                                // subquery instead.
                                if (relationTable.TableName != RelationTables.First().TableName)
                                {
                                    if (count == 1)
                                    {
                                        // The first link matches this table's own ReferenceKey to
                                        // the direct parent's ForeignKey.
                                        leftJoin += $" LEFT JOIN {relationTable.TableName} as A{count} ON DD.`{table.ReferenceKey}`=A{count}.`{relationTable.ForeignKey}`";               
                                        if (table.HasPosd == "1")
                                        {
                                            leftJoinPosD += $" LEFT JOIN {relationTable.TableName + "_posd"} as A{count} ON DD.`{table.ReferenceKey}`=A{count}.`{relationTable.ForeignKey}`";
                                        }
                                        lastReferenceKey = relationTable.ReferenceKey;
                                    }
                                    else
                                    {
                                        // Later links match the previous ancestor's ReferenceKey
                                        // to this ancestor's ForeignKey.
                                        leftJoin += $" LEFT JOIN {relationTable.TableName} as A{count} ON A{count - 1}.`{lastReferenceKey}` = A{count}.`{relationTable.ForeignKey}`";
                                        if (table.HasPosd == "1")
                                        {
                                            leftJoinPosD += $" LEFT JOIN {relationTable.TableName + "_posd"} as A{count} ON A{count - 1}.`{lastReferenceKey}` = A{count}.`{relationTable.ForeignKey}`";
                                        }
                                        lastReferenceKey = relationTable.ReferenceKey;
                                    }
                                    count++;
                                }
                            }
                            // Example: for a chain saleshead, X, Y and table Z, A1 is Y and A2 is
                            // X, and Z rows go where A2.headid is a selected saleshead wid. The
                            // WHERE repeats the ON condition, so rows without a match (NULL H.wid)
                            // are kept.
                            query = $"DELETE DD FROM {table.TableName} as DD {leftJoin}" +
                                        $"\r\n                                            LEFT JOIN (SELECT `branchid`,`wid` FROM {tbname} WHERE {tbdatecol} between '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}' AND branchid = @branchid {conditions} LIMIT {MaxRowLimit}) as H ON H.wid = A{count - 1}.headid" +
                                        $"\r\n                                            WHERE H.wid = A{count - 1}.headid";
                            SqlQueryBatch.Add(new SqlQuery(query));

                            if (table.HasPosd == "1" )
                            {
                                // The _posd delete joins the _posd versions of every ancestor and
                                // of the root.
                                posdTablequery = $"DELETE DD FROM {table.TableName + "_posd"} as DD {leftJoinPosD}" +
                                                $"\r\n                                            LEFT JOIN (SELECT `branchid`,`wid` FROM {tbname + "_posd"} WHERE {tbdatecol} between '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}' AND branchid = @branchid {conditions} LIMIT {MaxRowLimit}) as H ON H.wid = A{count - 1}.headid" +
                                                $"\r\n                                            WHERE H.wid = A{count - 1}.headid";
                                SqlQueryBatch.Add(new SqlQuery(posdTablequery));
                            }
                        }
                        else
                        {
                            // With only the root above it, this table's ReferenceKey is matched
                            // directly to the root's wid.
                            query = $"DELETE D FROM {table.TableName} as D " +
                                        $"\r\n                                        LEFT JOIN (SELECT `branchid`,`wid` FROM {tbname} WHERE `{tbdatecol}` between '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}' AND branchid = @branchid {conditions} LIMIT {MaxRowLimit}) as H on H.wid = D.{table.ReferenceKey}" +
                                        $"\r\n                                        WHERE H.wid = D.{table.ReferenceKey}";
                            SqlQueryBatch.Add(new SqlQuery(query));

                            if (table.HasPosd == "1")
                            {
                                posdtbname = tbname + "_posd";
                                posdTablequery = $"DELETE D FROM {table.TableName + "_posd"} as D " +
                                                $"\r\n                                        LEFT JOIN (SELECT `branchid`,`wid` FROM {posdtbname} WHERE `{tbdatecol}` between '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}' AND branchid = @branchid {conditions} LIMIT {MaxRowLimit}) as H on H.wid = D.{table.ReferenceKey}" +
                                                $"\r\n                                        WHERE H.wid = D.{table.ReferenceKey}";
                                SqlQueryBatch.Add(new SqlQuery(posdTablequery));
                            }
                        }
                        RelationTables.Remove(table);
                    }
                    else
                    {
                        // A table without a ReferenceKey is a root and is deleted by its own date
                        // column; its children were queued above, so their deletes run first.
                        tbname = table.TableName;
                        tbdatecol = table.DateColumn;
                        if (table.HasPosd == "1")
                        {
                            posdtbname = table.TableName + "_posd";
                        }
                        switch (tbname)
                        {
                            case "saleshead":
                            case "posxyzread":
                                conditions += " AND terminalno <> 0";
                                break;
                        }
                        // LIMIT caps each run at MaxRowLimit rows, which is why DoWork repeats the
                        // batch.
                        query = $"DELETE FROM `{tbname}` WHERE {tbdatecol} between '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}' AND branchid = @branchid {conditions} LIMIT {MaxRowLimit}";
                        SqlQueryBatch.Add(new SqlQuery(query));
                        // posdtbname is set only when HasPosd is "1", so otherwise no _posd delete
                        // is added.
                        if (posdtbname != "")
                        {
                            posdTablequery = $"DELETE FROM `{posdtbname}` WHERE {tbdatecol} between '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}' AND branchid = @branchid {conditions} LIMIT {MaxRowLimit}";
                            SqlQueryBatch.Add(new SqlQuery(posdTablequery));
                        }
                    }
                }
            }

            return SqlQueryBatch;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes components when it was created, then the base worker.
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
