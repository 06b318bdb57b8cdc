using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Data_Archiver.Helpers;
using Data_Archiver.Model;
using Data_Archiver.Services;
using MySql.Data.MySqlClient;
using Xunit;

namespace Data_Archiver.Tests
{
    /// <summary>
    /// Each test starts on a fresh copy of stubs/pos.sql in the schema pos_test, logged in as the
    /// login does, with the globals set as the main form sets them for branch 10.
    /// </summary>
    public abstract class PosTest
    {
        protected const string Schema = "pos_test";
        protected static readonly DateTime From = new DateTime(2024, 1, 1);
        protected static readonly DateTime To = new DateTime(2024, 1, 31);

        protected PosTest()
        {
            MySQL._userid = "archiver";
            MySQL._password = "archiver";
            using (var connection = new MySqlConnection(MySQL.GenerateConnectionStringByDatabase("", 30, 60)))
            {
                connection.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS `" + Schema + "`; CREATE DATABASE `" + Schema + "`;", connection).ExecuteNonQuery();
                connection.ChangeDatabase(Schema);
                new MySqlScript(connection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pos.sql"))).Execute();
            }
            GlobalVariables.Instance.Database = Schema;
            GlobalVariables.Instance.BranchId = 10;
            DatabaseHelper.LocalDatabaseVersion = DatabaseHelper.GetDatabaseVersion(Schema);
        }

        /// <summary>
        /// Runs the worker as the form does and waits for RunWorkerCompleted.
        /// </summary>
        protected static RunWorkerCompletedEventArgs Run(BackgroundWorker worker)
        {
            RunWorkerCompletedEventArgs completed = null;
            var done = new ManualResetEventSlim();
            worker.RunWorkerCompleted += (sender, e) => { completed = e; done.Set(); };
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                worker.RunWorkerAsync();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            Assert.True(done.Wait(TimeSpan.FromSeconds(120)), worker.GetType().Name + " did not finish");
            return completed;
        }

        /// <summary>
        /// The first column of every row, joined with commas.
        /// </summary>
        protected static string Values(string query)
        {
            DataTable table = MySQL.GetDB(query);
            Assert.NotNull(table);
            return string.Join(",", table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[0], System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A control of a form, by its field name.
        /// </summary>
        protected static T Get<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        protected static void Execute(string query)
        {
            MySQL.SetDB(query, 60);
        }
    }
}
