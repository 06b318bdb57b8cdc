/*
 * Suspends and restores AutoSync's access to the database, and writes trigger definitions held in
 * a DataTable out as a MySQL script. SetAutoSyncStatus(false) kills running AutoSync processes,
 * saves the current branch's stored sqlpassword in GlobalVariables, then appends the '_archiver'
 * suffix to the sqlpassword of every branch and terminal row. SetAutoSyncStatus(true) strips that
 * suffix from every row again. ExportTriggers builds one CREATE TRIGGER statement per row from
 * five columns in fixed order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Data;
using MySql.Data.MySqlClient;
using Data_Archiver.Services;
using Data_Archiver.Helpers;
using Data_Archiver.Model;

namespace Data_Archiver.Helpers
{
    public class ProcessHelper
    {
        public static bool SetAutoSyncStatus(bool status)
        {
            string branchSQLPassword = "";
            // Suffix added to stored passwords while syncing is suspended; it is emptied below
            // when the branch password already contains it, so a second suspend does not add it
            // twice.
            string archivestring = "_archiver";
            try
            {
                if (status == false)
                {
                    foreach (Process pr in Process.GetProcessesByName("AutoSync"))
                    {
                        pr.Kill();
                    }
                    DataTable branch = MySQL.GetDB("select `sqlpassword` from branch where wid = '" + GlobalVariables.Instance.BranchId + "' limit 1;", GlobalVariables.Instance.Database, false);
                    // Rows[0] throws when no branch matches BranchId, and the catch then returns
                    // false before any update runs.
                    branchSQLPassword = branch.Rows[0]["sqlpassword"].ToString();

                    if (branchSQLPassword.Contains(archivestring))
                    {
                        archivestring = "";
                    }
                    // Saved as read from the table, before the update below adds the suffix.
                    GlobalVariables.Instance.BranchDatabasePassword = branchSQLPassword;
                    // Neither update has a where clause, so every branch and terminal row is
                    // changed, not just the current branch.
                    MySQL.SetDB("update `branch` set `sqlpassword` = CONCAT(`sqlpassword`, '" + archivestring + "');", 20);
                    MySQL.SetDB("update `terminal` set `sqlpassword` = CONCAT(`sqlpassword`, '" + archivestring + "');", 20);
                }
                else
                {
                    // REPLACE removes every occurrence of the suffix, wherever it sits in the
                    // password.
                    MySQL.SetDB("update `branch` set `sqlpassword` = REPLACE(`sqlpassword`, '" + archivestring + "', '');", 20);
                    MySQL.SetDB("update `terminal` set `sqlpassword` = REPLACE(`sqlpassword`, '" + archivestring + "', '');", 20);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is only logged, even one after the branch update succeeded but
                // before the terminal update ran; the caller just sees false.
                Logger.LOG_PRINT(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads each row's items in MySQL trigger order, name, timing, event, table and body, and
        /// ends each statement with $$; delimited is used only for the optional header line.
        /// </summary>
        public static void ExportTriggers(DataTable datatable, string delimited, bool exportcolumnsheader, string file)
        {
            StreamWriter writer = new StreamWriter(file, false, System.Text.Encoding.Default);

            // Counts 1 to 5 across a row's items and restarts after the fifth, so with fewer than
            // five columns the count carries over into the next row and the parts no longer line
            // up.
            int columnscount = 1;
            // The delimiter $$ directive goes only before the first statement; it is cleared after
            // the first row is written.
            String delimiterLine = "delimiter $$\n\n";
            if (exportcolumnsheader)
            {
                string line = string.Empty;
                foreach (DataColumn dc in datatable.Columns)
                    line += dc.ColumnName + delimited;
                // Removes a single trailing character, which is the whole delimiter only when
                // delimited is one character long.
                writer.WriteLine(line.Remove(line.Length - 1, 1));  //remove the last delimiter
            }

            foreach (DataRow dr in datatable.Rows)
            {
                string line = string.Empty;
                foreach (var item in dr.ItemArray)
                {
                    if (columnscount == 1)
                    {
                        line += delimiterLine + "CREATE TRIGGER `" + item.ToString() + "`";
                    }
                    else if (columnscount == 2)
                    {
                        line += " " + item.ToString();
                    }
                    else if (columnscount == 3)
                    {
                        line += " " + item.ToString() + " ON ";
                    }
                    else if (columnscount == 4)
                    {
                        line += " `" + item.ToString() + "` FOR EACH ROW \n";
                    }
                    else if (columnscount == 5)
                    {
                        line += " " + item.ToString()   + " $$  \n\n";
                        // Reset to 0 so the increment below makes the next item start again at 1.
                        columnscount = 0;
                    }
                    columnscount++;                   
                }
                writer.WriteLine(line);
                delimiterLine = "";
            }
            writer.Flush();
            writer.Close();

        }
    }
}
