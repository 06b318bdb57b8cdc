/*
 * Provides one lazily created Logger that writes timestamped entries to SqlErrors.txt in an Errors
 * folder under the application's base directory.
 */
using System;

namespace Data_Archiver.Helpers
{
    public class SqlErrorLogger : Logger
    {
        static SqlErrorLogger _instance = null;
        public static SqlErrorLogger Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SqlErrorLogger();

                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain it.
        /// </summary>
        private SqlErrorLogger()
            : base(AppDomain.CurrentDomain.BaseDirectory + @"\Errors", @"SqlErrors.txt")
        {
            this.ShowDateTime = true;
        }
    }
}
