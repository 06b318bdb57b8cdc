using System.Data;
using MySql.Data.MySqlClient;

namespace Data_Archiver.Helpers
{
    /// <summary>
    /// One SQL statement, run on its own connection or as part of a SqlQueryBatch.
    /// </summary>
    public class SqlQuery
    {
        public string CommandText { get; set; }

        public string ConnectionString { get; set; }

        public SqlQuery(string commandText)
        {
            CommandText = commandText;
        }

        /// <summary>
        /// Runs the statement on ConnectionString and returns every row it reads.
        /// </summary>
        public DataTable ExecuteReader()
        {
            DataTable dataTable = new DataTable();
            using (var connection = new MySqlConnection(ConnectionString))
            using (var adapter = new MySqlDataAdapter(CommandText, connection))
            {
                adapter.Fill(dataTable);
            }
            return dataTable;
        }
    }
}
