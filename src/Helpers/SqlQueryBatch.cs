using System;
using System.Collections;
using System.Collections.Generic;
using Data_Archiver.Model;
using Data_Archiver.Services;
using MySql.Data.MySqlClient;

namespace Data_Archiver.Helpers
{
#region "Delegates"
    /// <summary>
    /// Signatures for SqlQueryBatch's ExecuteComplete and ProgressReported events.
    /// </summary>
    public delegate void SqlQueryBatchEventHandler(object sender, SqlQueryBatchEventArgs e);
    public delegate void SqlQueryProgressReportEventHandler(object sender, SqlQueryProgressReportEventArgs e);
#endregion

    /// <summary>
    /// An ordered list of queries run on one connection in one transaction. Without a connection
    /// string of its own it runs on GlobalVariables.Instance.Database.
    /// </summary>
    public class SqlQueryBatch : IEnumerable<SqlQuery>
    {
        private readonly List<SqlQuery> _queries = new List<SqlQuery>();
        private string _connectionString;

        public string ConnectionString
        {
            get { return _connectionString ?? MySQL.GenerateConnectionStringByDatabase(GlobalVariables.Instance.Database, 99999, 99999); }
            set { _connectionString = value; }
        }

        /// <summary>
        /// Raised once a run ends: true after the commit, or false with the exception after the
        /// rollback.
        /// </summary>
        public event SqlQueryBatchEventHandler ExecuteComplete;

        /// <summary>
        /// Raised after each query with the share of queries done and its command text.
        /// </summary>
        public event SqlQueryProgressReportEventHandler ProgressReported;

        public void Add(SqlQuery query)
        {
            _queries.Add(query);
        }

        /// <summary>
        /// Appends the queries of another batch, in their order.
        /// </summary>
        public void Add(SqlQueryBatch batch)
        {
            _queries.AddRange(batch._queries);
        }

        /// <summary>
        /// Runs every query in order and commits. On an error the transaction is rolled back, the
        /// error and the failing command are logged, ExecuteComplete reports false and the error
        /// is thrown again.
        /// </summary>
        public void ExecuteTransaction()
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                MySqlTransaction transaction = connection.BeginTransaction();
                string commandText = string.Empty;
                try
                {
                    for (int i = 0; i < _queries.Count; i++)
                    {
                        commandText = _queries[i].CommandText;
                        using (var command = new MySqlCommand(commandText, connection, transaction))
                        {
                            command.ExecuteNonQuery();
                        }
                        ProgressReported?.Invoke(this, new SqlQueryProgressReportEventArgs((i + 1) * 100 / _queries.Count, commandText));
                    }
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception rollbackError)
                    {
                        SqlErrorLogger.Instance.Write("Rollback failed: " + rollbackError.Message);
                    }
                    SqlErrorLogger.Instance.Write(ex.Message + Environment.NewLine + commandText);
                    ExecuteComplete?.Invoke(this, new SqlQueryBatchEventArgs(false, ex));
                    throw;
                }
            }
            ExecuteComplete?.Invoke(this, new SqlQueryBatchEventArgs(true, null));
        }

        public IEnumerator<SqlQuery> GetEnumerator()
        {
            return _queries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
