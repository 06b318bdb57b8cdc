/*
 * Reads single values from MySQL through the MySQL and SqlQuery helpers: a table's highest id, a
 * list of branch names and the version stored in the config table. The id and version lookups
 * swallow any failure and return 0 and -1 instead.
 */
using System;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
using System.Data.Entity;
using Data_Archiver.Model;
using Data_Archiver.Services;

namespace Data_Archiver.Helpers
{
    public class DatabaseHelper
    {
        public static readonly Database LocalDatabase;

        public static decimal LocalDatabaseVersion { get; set; }

        public static long GetMaxId(string tableName)
        {
            long maxId = 0;
            // The table name is joined straight into the query text, so it must be a bare table
            // identifier.
            DataTable dt = MySQL.GetDB("select max(id) as `id` from " + tableName + ";", GlobalVariables.Instance.Database, false);
            try
            {
                // An empty table yields max(id) as DBNull, whose string is empty, so the
                // conversion throws and the catch returns 0; a table whose top id is 57 returns
                // 57.
                maxId = Convert.ToInt64(dt.Rows[0]["id"].ToString());
            }
            catch
            {
                maxId = 0;
            }
            return maxId;
        }

        public static DataTable GetBranchList(string database)
        {
            // Branch id 10 lists every branch; any other id filters to its own row, e.g. id 3 adds
            // where `wid` = '3'.
            var branchCondition = GlobalVariables.Instance.BranchId == 10 ? "" : " where `wid` = '" + GlobalVariables.Instance.BranchId.ToString() + "'";
            return MySQL.GetDB("select concat(`wid`, ' - ', `name`) as `branchname` from branch  " + branchCondition + ";", database, false);
        }

        public static decimal GetDatabaseVersion(string database)
        {
            try
            {
                // Takes the first column of the first row; a missing row, an unreachable database
                // or a non-numeric value all fall into the empty catch and end at -1.
                return decimal.Parse(new SqlQuery(@"
                SELECT
                    `value`
                FROM
                    `config`
                WHERE
                    `particular` = 'version'
                LIMIT 1")
                {
                    ConnectionString = MySQL.GenerateConnectionStringByDatabase(
                        database, 99999, 99999)
                }.ExecuteReader().Rows[0][0].ToString());
            }
            catch { }

            return -1;
        }
    }
}
