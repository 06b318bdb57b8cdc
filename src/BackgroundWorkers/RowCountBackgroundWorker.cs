/*
 * Counts sales and collection head rows for the current branch within a date range and stores the
 * counts, split into chunks of at most MaxRowLimit, in a rowcounts table. DoWork reads the table
 * list and counts each entry IsHeadTable accepts. It then makes a second pass over the entries
 * flagged HasPosd = "1", this time using the name with "_posd" appended. Each table's chunks go
 * into a fresh DataTable that SaveRowCountsToDatabase inserts, creating rowcounts first if needed.
 * DateFrom, DateTo and MaxRowLimit are read during DoWork, so they must be set before the worker
 * starts.
 */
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
using System.Linq;

namespace Data_Archiver.BackgroundWorkers
{
    public class RowCountBackgroundWorker : BackgroundWorker
    {
        private IContainer components;

        public Types Type { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        /// <summary>
        /// The largest count written in one rowcounts row. It must be above zero: with zero or
        /// less, the chunking loops in DoWork never bring rowCount down to zero.
        /// </summary>
        public int MaxRowLimit { get; set; }

        public RowCountBackgroundWorker()
        {
            this.DoWork += RowCountBackgroundWorker_DoWork;
            this.WorkerReportsProgress = true;
        }
        private void RowCountBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                using (var connection = new MySqlConnection(MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999)))
                {
                    connection.Open();
                    var tableList = DataManipulation.GetTableList(GlobalVariables.TableListJsonPath, true, null);
                    // A subset of the head tables: entries whose HasPosd string equals "1" get a
                    // second count against the table named with _posd appended.
                    var posTableList = tableList.Where(t => IsHeadTable(t.TableName) && t.HasPosd == "1").ToList();
                    var tablesToCheck = tableList.Where(t => IsHeadTable(t.TableName));
                    foreach (var table in tablesToCheck) 
                    {
                        int rowCount = GetRowCountForTable(connection, table.TableName, table.DateColumn, DateFrom, DateTo);
                        Logger.LOG_PRINT($"Row Count for {table.TableName}: {rowCount}");
                        
                        // Column names match rowcounts, so the insert command generated from
                        // SELECT * FROM rowcounts finds its values by name.
                        DataTable countsTable = new DataTable();
                        countsTable.Columns.Add("tablename", typeof(string));
                        countsTable.Columns.Add("count", typeof(int));
                        countsTable.Columns.Add("datefrom", typeof(DateTime));
                        countsTable.Columns.Add("dateto", typeof(DateTime));
                        
                        // Splits the count into chunks of MaxRowLimit with the remainder last,
                        // each carrying the full date range. For example, 2500 rows with a limit
                        // of 1000 give rows of 1000, 1000 and 500. A count of 0 adds no rows,
                        // though the empty table is still saved.
                        while (rowCount > 0)
                        {
                            int currentSegmentCount = Math.Min(MaxRowLimit, rowCount);
                            countsTable.Rows.Add(table.TableName, currentSegmentCount, DateFrom, DateTo);
                            rowCount -= currentSegmentCount;
                        }
                        Logger.LOG_PRINT("Saving counts to the database for " + table.TableName);
                        SaveRowCountsToDatabase(countsTable, connection);

                    }
                    foreach (var table in posTableList)
                    {
                        string tableName = table.TableName + "_posd";
                        int rowCount = GetRowCountForTable(connection, tableName, table.DateColumn, DateFrom, DateTo);
                        Logger.LOG_PRINT($"Row Count for {tableName}: {rowCount}");

                        DataTable countsTable = new DataTable();
                        countsTable.Columns.Add("tablename", typeof(string));
                        countsTable.Columns.Add("count", typeof(int));
                        countsTable.Columns.Add("datefrom", typeof(DateTime));
                        countsTable.Columns.Add("dateto", typeof(DateTime));

                        while (rowCount > 0)
                        {
                            int currentSegmentCount = Math.Min(MaxRowLimit, rowCount);
                            countsTable.Rows.Add(tableName, currentSegmentCount, DateFrom, DateTo);
                            rowCount -= currentSegmentCount;
                        }
                        Logger.LOG_PRINT("Saving counts to the database for " + tableName);
                        SaveRowCountsToDatabase(countsTable, connection);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LOG_PRINT($"Error in RowCountBackgroundWorker: {ex.Message}");
                // Rethrowing lets BackgroundWorker pass the exception to RunWorkerCompleted
                // through its Error property. A failed count never reaches here, because
                // GetRowCountForTable returns 0 instead.
                throw;
            }
        }

        /// <summary>
        /// Compares case-insensitively by lowering the input against a list of lowercase names.
        /// </summary>
        private bool IsHeadTable(string tableName)
        {
            var headTables = new List<string> { "saleshead", "collectionhead", "saleshead_posd", "collectionhead_posd" };
            return headTables.Contains(tableName.ToLower());
        }

        private void SaveRowCountsToDatabase(DataTable countsTable, MySqlConnection connection)
        {
            try
            {

                using (var adapter = new MySqlDataAdapter())
                {
                    // Checked on every save, so rowcounts is created the first time any table is
                    // saved.
                    if (!TableExists(connection, "rowcounts"))
                    {
                        CreateRowCountsTable(connection);
                    }

                    adapter.SelectCommand = new MySqlCommand("SELECT * FROM rowcounts", connection);
                    // MySqlCommandBuilder derives the INSERT from the SELECT command's schema.
                    // Update then runs it once for each row in the Added state, which covers every
                    // row DoWork added with Rows.Add.
                    adapter.InsertCommand = new MySqlCommandBuilder(adapter).GetInsertCommand();

                    adapter.Update(countsTable);
                }
            }
            catch (Exception e)
            {
                Logger.LOG_PRINT("Error in Saveing Row Counts To Database: " + e.Message); 
                throw;
            }
           
        }

        private bool TableExists(MySqlConnection connection, string tableName)
        {
            using (var command = new MySqlCommand("SHOW TABLES LIKE @tableName", connection))
            {
                command.Parameters.AddWithValue("@tableName", tableName);
                return command.ExecuteScalar() != null;
            }
        }

        private void CreateRowCountsTable(MySqlConnection connection)
        {
            using (var command = new MySqlCommand(@"CREATE TABLE IF NOT EXISTS `rowcounts` (`id` INT AUTO_INCREMENT PRIMARY KEY,`tablename` VARCHAR(255) NOT NULL,`count` INT NOT NULL,`datefrom` DATETIME NOT NULL,`dateto` DATETIME NOT NULL)", connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The table and date column names go into the SQL text, while the branch id is passed as a
        /// parameter. Names outside the head list return 0 without a query, and any error is logged
        /// and also gives 0, so the caller just writes no chunk rows for that table.
        /// </summary>
        private int GetRowCountForTable(MySqlConnection connection, string tableName, string dateColumn, DateTime datefrom, DateTime dateto)
        {
            try
            {
                var headTables = new List<string> { "saleshead", "collectionhead", "saleshead_posd", "collectionhead_posd" };
                int branchId = GlobalVariables.Instance.BranchId;

                string query;
                if (headTables.Contains(tableName.ToLower()))
                {
                    // The range runs from midnight on DateFrom's day to 23:59:59 on DateTo's day,
                    // and BETWEEN includes both ends. The time parts of both values are therefore
                    // ignored, and equal dates count that whole day.
                    query = $"SELECT COUNT(*) as 'CNT' FROM {tableName} WHERE {dateColumn} BETWEEN '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}'" + ($" AND branchid=@BranchId");
                }
                else if (headTables.Contains((tableName + "_posd").ToLower()))
                {
                    var newTableName = tableName + "_posd";
                    query = $"SELECT COUNT(*) as 'CNT' FROM {newTableName} WHERE {dateColumn} BETWEEN '{datefrom.ToString("yyyy-MM-dd 00:00:00")}' and '{dateto.ToString("yyyy-MM-dd 23:59:59")}'" + ($" AND branchid=@BranchId");
                }
                else
                {
                    return 0;
                }

                using (var command = new MySqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@BranchId", branchId);

                    using (var adapter = new MySqlDataAdapter(command))
                    {
                        DataTable results = new DataTable();
                        adapter.Fill(results);

                        // COUNT(*) without GROUP BY always returns exactly one row, so Rows[0]
                        // exists.
                        return Convert.ToInt32(results.Rows[0]["CNT"]);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LOG_PRINT("Error in Getting Row Count For Table: " + ex.Message);
                return 0;
            }
        }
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
            components = new System.ComponentModel.Container();
        }
    }
}
