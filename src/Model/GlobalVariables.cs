using System;
using System.Configuration;
using System.IO;

namespace Data_Archiver.Model
{
    /// <summary>
    /// Process-wide settings of the current run: the schema and branch worked on, and the files kept
    /// beside the application.
    /// </summary>
    public class GlobalVariables
    {
        public static readonly GlobalVariables Instance = new GlobalVariables();

        /// <summary>
        /// The tables that an archive of each data type deletes.
        /// </summary>
        public static readonly string TableListJsonPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TableList.json");

        /// <summary>
        /// The triggers exported before a run drops them, recreated when it ends.
        /// </summary>
        public static readonly string BackupTriggersPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackupTriggers.sql");

        /// <summary>
        /// Starts as the database setting.
        /// </summary>
        public string Database { get; set; } = ConfigurationManager.AppSettings["database"];

        public int BranchId { get; set; }

        /// <summary>
        /// The branch's sqlpassword as read before AutoSync was paused.
        /// </summary>
        public string BranchDatabasePassword { get; set; }

        private GlobalVariables()
        {
        }
    }
}
